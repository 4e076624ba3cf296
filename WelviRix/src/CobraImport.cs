/*
 * Part of CobraImport that keeps two static Excel application references shared by all instances,
 * plus two checks on a value's text form. Each check converts the value to a string, tries to
 * parse it as a date or a double, and returns only whether that succeeded.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Tools.Excel;
using System.Data.OleDb;

namespace WelviRix
{
    partial class CobraImport
    {
        //Excel Global variables
        public static Excel.Application xlApp;
        public static Excel.Application App;



        //Check which type of variable
        public bool IsDateTime(Object PassedValue)
        {

            DateTime parsedDate;
            // Parsing follows the current culture, so the same text can pass on one machine and
            // fail on another. A null value becomes an empty string and returns false.
            if (DateTime.TryParse(Convert.ToString(PassedValue), out parsedDate))
            {
                return true;
            }
            return false;
        }

        public bool IsDouble(Object PassedValue)
        {

            double parsedNumber;
            // Text with the culture's thousands separator, such as 1,234 under English settings,
            // also counts as a double.
            if (double.TryParse(Convert.ToString(PassedValue), out parsedNumber))
            {
                return true;
            }
            return false;
        }
    }
}
