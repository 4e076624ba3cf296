using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System;
namespace WelviRix
{
    partial class ProjectImport
    {
        /// <summary>
        /// Read once when the class first loads; later saved setting changes aren't picked up.
        /// </summary>
        public static int UpdateInterval = Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);
    }
}
