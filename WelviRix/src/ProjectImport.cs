/*
 * Tests whether a value's text parses as a date, 32-bit integer or double, and widens a date to
 * the first or last whole second of its day.
 */
using System;
using System.Windows.Forms;

namespace WelviRix
{
    partial class ProjectImport
    {
        public static Microsoft.Office.Interop.Excel.Application App;
        public bool IsDateTime(Object PassedValue)
        {
            DateTime DateValue;
            // Convert.ToString turns null into an empty string, which fails to parse, so null
            // returns false; parsing follows the current culture.
            if (DateTime.TryParse(Convert.ToString(PassedValue), out DateValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IsInt32(Object PassedValue)
        {
            int IntValue;
            // Decimals such as "12.0" and values past Int32 range such as 3000000000 return false.
            if (Int32.TryParse(Convert.ToString(PassedValue), out IntValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IsDouble(Object PassedValue)
        {
            double DoubleValue;
            // Default styles accept exponents and group separators, so "1e3" returns true.
            if (Double.TryParse(Convert.ToString(PassedValue), out DoubleValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public DateTime StartOfDay(DateTime DateToChange)
        {
            // Time is dropped and Kind is not carried over: this constructor sets it to Unspecified.
            DateToChange = new DateTime(DateToChange.Year, DateToChange.Month, DateToChange.Day, 0, 0, 0);
            return DateToChange;
        }
        public DateTime EndOfDay(DateTime DateToChange)
        {
            // Milliseconds are zero, so 23:59:59.500 falls after this bound.
            DateToChange = new DateTime(DateToChange.Year, DateToChange.Month, DateToChange.Day, 23, 59, 59);
            return DateToChange;
        }
    }
}
