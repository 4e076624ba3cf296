/*
 * Gathers settings-derived export flags, a shared update interval and error flag, a set of numeric
 * characters, and a nested holder of plain string fields for EVASCommon.
 */
using Excel = Microsoft.Office.Interop.Excel;
using MathNet.Numerics.LinearAlgebra.Complex;
using MathNet.Numerics.Interpolation;
using System.Windows.Forms;
using System;

namespace TelreTix
{
    partial class EVASCommon
    {
        public EVASCommon() { }

        /// <summary>
        /// Read from settings each time an instance is constructed, so existing instances keep the
        /// value they started with.
        /// </summary>
        public bool DoNotExportCA2 = Properties.Settings.Default.ChbCA2;
        public bool DoNotExportCA3 = Properties.Settings.Default.ChbCA3;


        /// <summary>
        /// Static, so it is read and converted once, when the class is first used.
        /// </summary>
        public static int UpdateInterval = Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);
        public partial class IssueFields
        {
            public string Cobra1, Cobra2, Cobra3, Cobra4, Cobra5, Cobra6, Cobra7, Cobra8, Cobra9;
            public string Cobra10, Cobra11, Cobra12, Cobra13, Cobra14, Cobra15;
            public string PF1, PF2, PF3, PF4, PF5, PF6, PF7, PF8, PF9, PF10;
            public string PF11, PF12, PF13, PF14, PF15, PF16, PF17, PF18, PF19, PF20;
            public string C1, C2, C3, C4, C5, UID;
        }
        
        /// <summary>
        /// Static, so one flag is shared by every instance.
        /// </summary>
        public static bool FieldError = false;
        /// <summary>
        /// Includes both '.' and ',' besides the digits.
        /// </summary>
        public char[] NumCharArray = "0123456789.,".ToCharArray();

    }

}
