/*
 * Explains the finish-date coloring for the current row in a message box. A click adds one warning
 * per failed check to a single string, then shows that text or a no-issues note. It reads values
 * already loaded on the control and changes none of them.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using System.Xml.Linq;
using System.Security;
using System.Data.SqlClient;

namespace WelviRix
{
    public partial class VELLENOUserControl: UserControl
    {
        /// <summary>
        /// The checks run in a fixed order, so the first-instance warning always comes first in the
        /// text.
        /// </summary>
        private void BtnFinishColor_Click(object sender, EventArgs e)
        {
            string warning = "";
            // A disabled finish picker marks a repeated instance of a task, whose dates can only
            // be edited on its first row.
            if (!DTPFinish.Enabled)
                warning = warning + "Cannot update task dates from this row. You will need to update row " + Convert.ToString(TaskFirstInstanceRowNumber) + " and this row will be updated as well." + "\r\n\r\n" + 
                    "Click the top right button (Red X) to navigate to the first instance of the task.\r\n\r\n";
            
            // Percent complete is compared as text against "100".
            if (Convert.ToString(PercentCompleteT100) == "100" && Finish > StatusDateBOD)
            {
                // Display warning
                warning = warning + "Finish Date (" + Finish.ToString("MM/dd/yyyy") + ") is greater than Status Date (" +
                StatusDateBOD.ToString("MM/dd/yyyy") + ") and Task is 100 Percent Complete. Update the Finish of the task " +
                "to make it before the Status Date; or make Percent Complete less than 100 " +
                "(Warning: this could result in negative earned value)\r\n\r\n";
            }
            else
            {
                // This check runs only when the first date check did not fire, and flags an open
                // task already due by the status date.
                if (Convert.ToString(PercentCompleteT100) != "100" && Finish <= StatusDateBOD)
                {
                    warning = warning + "Finish Date (" + Finish.ToString("MM/dd/yyyy") + ") is less or equal to Status Date (" + StatusDateBOD.ToString("MM/dd/yyyy") + ") and Task is open (Percent Complete Not 100 Percent). Update Percent Complete or push out the " +
                    "Finish of the task\r\n\r\n"; 
                }
            }



            // An empty string means every check passed.
            if (warning == "")
                warning = "No Issues Found. Yellow color indicates that there is a change. No action required";

            // A topmost owner form keeps the message box above other windows.
            Form form1 = new Form();
            form1.TopMost = true;
            MessageBox.Show(form1, warning);
        }


    }
} 
