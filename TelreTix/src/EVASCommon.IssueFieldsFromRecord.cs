/*
 * Builds an IssueFields from a dynamically typed record and a string array: the record's
 * Cobra1–Cobra15, PF1–PF20 and UniqueID fill the matching fields, and the array's first five
 * entries fill C1–C5.
 */
using System;

namespace TelreTix
{
    partial class EVASCommon
    {
        public partial class IssueFields
        {
            public IssueFields(dynamic TO, ref string[] c)
            {
                // Members are bound at run time, so a record missing a name, or with a value that
                // cannot cast to string, throws here.
                Cobra1 = (string)TO.Cobra1;
                Cobra2 = (string)TO.Cobra2;
                Cobra3 = (string)TO.Cobra3;
                Cobra4 = (string)TO.Cobra4;
                Cobra5 = (string)TO.Cobra5;
                Cobra6 = (string)TO.Cobra6;
                Cobra7 = (string)TO.Cobra7;
                Cobra8 = (string)TO.Cobra8;
                Cobra9 = (string)TO.Cobra9;
                Cobra10 = (string)TO.Cobra10;
                Cobra11 = (string)TO.Cobra11;
                Cobra12 = (string)TO.Cobra12;
                Cobra13 = (string)TO.Cobra13;
                Cobra14 = (string)TO.Cobra14;
                Cobra15 = (string)TO.Cobra15;
                PF1 = (string)TO.PF1;
                PF2 = (string)TO.PF2;
                PF3 = (string)TO.PF3;
                PF4 = (string)TO.PF4;
                PF5 = (string)TO.PF5;
                PF6 = (string)TO.PF6;
                PF7 = (string)TO.PF7;
                PF8 = (string)TO.PF8;
                PF9 = (string)TO.PF9;
                PF10 = (string)TO.PF10;
                PF11 = (string)TO.PF11;
                PF12 = (string)TO.PF12;
                PF13 = (string)TO.PF13;
                PF14 = (string)TO.PF14;
                PF15 = (string)TO.PF15;
                PF16 = (string)TO.PF16;
                PF17 = (string)TO.PF17;
                PF18 = (string)TO.PF18;
                PF19 = (string)TO.PF19;
                PF20 = (string)TO.PF20;

                // c needs at least five elements; a four-element array throws at c[4].
                C1 = c[0];
                C2 = c[1];
                C3 = c[2];
                C4 = c[3];
                C5 = c[4];

                // Convert.ToString turns a non-string identifier into text, e.g. 42 becomes "42".
                UID = Convert.ToString(TO.UniqueID);
            }
        }
    }
}
