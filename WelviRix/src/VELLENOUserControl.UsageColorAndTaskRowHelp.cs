/*
 * Two button handlers explain a row in message boxes: one describes what the usage cell colours
 * mean and warns when a fully complete row still has hours, the other either explains a task-level
 * or added row or passes control to GoToRow.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
            private void BtnUsageColor_Click(object sender, EventArgs e)
        {
            string message = "";

            double hours = 0;
            // If Usage does not parse as a number, hours stays 0, so the completion warning is
            // suppressed.
            if (double.TryParse(Convert.ToString(Usage), out hours))
            {
                hours = Convert.ToDouble(Usage);
            }

            // This is a text comparison, so only an exact "100" matches; for example, "100.0" does
            // not trigger the warning.
            if (Convert.ToString(PercentCompleteT100) == "100" && hours != 0)
            {
                message = message + "This row is 100% complete and Hours (" + Convert.ToString(hours) + ") are not equal to zero.\r\n\r\n";
            }

            message += "If Cell is Pink a change has been detected in the Percent Complete, Start or Finish and hours are recommended to be updated.\r\n\r\n";
            message += "Yellow color indicates that there is a change. No action required";

            // Using a top-most form as owner keeps the message box in front of other windows.
            Form f = new Form { TopMost = true };
            MessageBox.Show(f, message);
        }

        private void BtnTaskRowMessage_Click(object sender, EventArgs e)
        {


            // A row number of 0 gets the same message as a first-instance task row.
            if (TaskFirstInstanceBool == true || TaskFirstInstanceRowNumber == 0)
            {
                Form f = new Form { TopMost = true };
                MessageBox.Show(f, "This is a task level row or an added row, you can enter task level details here");
            }
           
            else
            {
                GoToRow();
            }
        }

    }
}
