using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using Tools = Microsoft.Office.Tools;


namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        /// <summary>
        /// Handles the update button: re-reads the queued row, refuses the update if the row no
        /// longer matches the snapshot taken when it was queued, validates the pane's inputs,
        /// writes them back, then restores calculation and protection.
        /// </summary>
        private void BtnUpdateRow_Click(object sender, EventArgs e)
        {
            UsageWarningDisplayed = false;

            int activeRow = App.ActiveCell.Row;

            // If the active row is not the same as the queued row, verify that the active row
            // is the intended row for updates.
            if (activeRow != WorkingRow)
            {
                // No re-queues the active row, Cancel abandons the update, and Yes activates the
                // queued row in the active column before continuing.
                string title = $"Update Row {WorkingRow}?";
                string message = $"The active cell is not equal to the queued row. Are you sure you want to update row {WorkingRow}?\r\n\r\nSelect Yes to continue to update row {WorkingRow}.\r\nSelect No to queue row {activeRow}.";

                DialogResult result = MessageBox.Show(
                    new Form { TopMost = true },
                    message,
                    title,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (result == DialogResult.No)
                {
                    UpdateTaskPane();
                    return;
                }
                else if (result == DialogResult.Cancel)
                    return;
                else // The user wants to continue with the queued row
                    BCRSheet.Cells[WorkingRow, App.ActiveCell.Column].Activate();
            }




            // Get the range for the task.
            Excel.Range CurrentRowRange = (BCRSheet.Range[BCRSheet.Cells[WorkingRow, 1], BCRSheet.Cells[WorkingRow, ResourceSpreadFinishColumn]]);

            // Put the range for the row into an array (of objects/variants).
            CurrentRowData = CurrentRowRange.Value;

            //  Get the values in the current task row
            // TaskName - string - Column 2
            TaskName = CurrentRowData[1, TaskNameColumnNum];
            // Event - string - Column 3
            EVT = CurrentRowData[1, EVTColumnNum];
            // Percent Complete - number - Column 4
            PC = CurrentRowData[1, PercentCompleteColumnNum];
            // Usage Type - number/string  - Column 5
            UsageType = CurrentRowData[1, UsageTypeColumnNum];
            // Resource - string - Column 6
            Resource = CurrentRowData[1, ResourceNameColumnNum];
            // Start - string(for date) - Column 7
            // MMM/dd/yyyy format in VELLENO spreadsheet
            Start = CurrentRowData[1, TaskStartColumnNum];
            // Finish - string(for date) - Column 8
            // MMM/dd/yyyy format in VELLENO spreadsheet
            Finish = CurrentRowData[1, TaskFinishColumnNum];

            // The out target for TryParse: the parsed start and finish are kept as dates, as
            // UpdateTaskPane keeps them.
            DateTime parsedDate = default(DateTime);

            // Dates that can't be read are replaced by the current date.
            if (!DateTime.TryParse(Convert.ToString(Start), out parsedDate))
                parsedDate = CurrentDate;
            Start = parsedDate;

            if (!DateTime.TryParse(Convert.ToString(Finish), out parsedDate))
                parsedDate = CurrentDate;
            Finish = parsedDate;

            // Usage - number - Column 13
            Usage = CurrentRowData[1, ResourceUsageColumnNum];

            // Usage that cannot be read as a number compares as 0, so an empty usage cell matches
            // a snapshot of 0.
            double parsedNumber = 0.0;
            double currentUsage = 0.0;

            if (Double.TryParse(Convert.ToString(Usage), out parsedNumber))
                currentUsage = Math.Round(Convert.ToDouble(Usage), 2);

            // Get Multiuse cell value - string - Column 18
            Multiuse = CurrentRowData[1, MultiuseColumnNum];



            // If the task name is an empty string, convert it to "null" so that
            // the data can be compared correctly.
            if (TaskName == null)
                TaskName = "null";

            // If the event is an empty string, convert it to "null" so that
            // the data can be compared correctly.
            if (EVT == null)
                EVT = "null";

            // If the usage type is an empty string, convert it to "null" so that
            // the data can be compared correctly.
            if (UsageType == null)
                UsageType = "null";

            // If the percent complete is an empty string, convert it to "null" so that
            // the data can be compared correctly.
            if (PC == null)
                PC = "null";

            // If the resource is an empty string, convert it to "null" so that
            // the data can be compared correctly.
            if (Resource == null)
                Resource = "null";

            // If the multiuse cell is empty, convert it to "null" so that
            // the data can be compared correctly.
            if (Multiuse == null)
                Multiuse = "null";

            // Concatenate the task data in this row so it vcan be seen if the
            // task data has been changed by another process.
            if ((string)(TaskName + EVT + UsageType + PC + Resource + Start.ToString("MM/dd/yyyy") + Finish.ToString("MM/dd/yyyy") + currentUsage + Multiuse) != QueuedData)
            {
                // Refusing here keeps a stale pane from overwriting values another process wrote,
                // because the concatenated row must equal QueuedData exactly, including the date
                // format and the rounded usage.
                MessageBox.Show(new Form { TopMost = true }, "Spreadsheet values have changed since this row was queued. The row will be queued again and updates will have to be re-entered.");
                UpdateTaskPane();
                return;
            }


            // Starts out of range so that unparseable text fails the 0 to 1 check below; for
            // example, "45" becomes 0.45 and "150" becomes 1.5, which is rejected.
            double percentComplete = -1;

            if (Double.TryParse(TbPC.Text, out parsedNumber))
                percentComplete = Convert.ToDouble(TbPC.Text) / 100;

            if (percentComplete < 0 || percentComplete > 1)
            {
                MessageBox.Show(new Form { TopMost = true }, "Percent Complete must be between 0 and 100!");
                return;
            }

            double newUsage = 0;

            if (Double.TryParse(TbUsage.Text, out parsedNumber))
                newUsage = Math.Round(Convert.ToDouble(TbUsage.Text), 2);
            else
            {
                MessageBox.Show(new Form { TopMost = true }, "Usage must be a number!");
                return;
            }

            if (CbResources.SelectedIndex == -1)
            {
                MessageBox.Show(new Form { TopMost = true }, "You must select a resources!");
                return;
            }

            if (CbUsageType.SelectedIndex == -1)
            {
                MessageBox.Show(new Form { TopMost = true }, "You must select a usage type!");
                return;
            }

            if (DTPStart.Value > DTPFinish.Value)
            {
                MessageBox.Show(new Form { TopMost = true }, "Start Date is greater than the Finish Date!");
                return;
            }

            // An unreadable latest date becomes DateTime.MaxValue, so the finish check below never
            // rejects.
            LatestPEDate = LatestPEDateCell.Value;

            if (!DateTime.TryParse(Convert.ToString(LatestPEDate), out parsedDate))
                LatestPEDate = System.DateTime.MaxValue;

            if (DTPFinish.Value > Convert.ToDateTime(LatestPEDate))
            {
                MessageBox.Show(new Form { TopMost = true }, "Finish Date is greater than Calendar exported from MS Project");
                return;
            }


            // Only "Hours" maps to Work; every other selected usage type is written as Cost.
            string WorkOrCost = (string)CbUsageType.SelectedValue;

            if (WorkOrCost == "Hours")
                WorkOrCost = "Work";
            else
                WorkOrCost = "Cost";

            // Settings are created after all input checks pass; StopProcessing ends the update
            // before any cell is written.
            CommonFunctions.BCRSettings BCRValues = new CommonFunctions.BCRSettings(false, false);

            if (BCRValues.StopProcessing == true)
                return;

            // Calculation is switched to manual once every check has passed, just before the first
            // cell is written, and back to automatic at the end.
            BCRSheet.Application.Calculation = XlCalculation.xlCalculationManual;

            // Get the edit
            string edtType = Convert.ToString(EditRow.Value);

            // Determine if task is Imported (from IA)
            bool isImported = false;
            // Markers are matched by substring, so a value such as "EditImport" still counts as
            // imported.
            bool isAdded = false;
            bool isDeleted = false;

            if (edtType != null)
            {
                if (edtType.Contains("Import"))
                    isImported = true;

                if (edtType.Contains("Add"))
                    isAdded = true;

                if (edtType.Contains("Delete"))
                    isDeleted = true;

            }

            // Added and deleted rows keep their marker; every other row becomes Edit, or
            // EditImport when it was imported, so the import origin is not lost.
            if (isAdded == false && isDeleted == false)
            {
                if (isImported == true)
                    EditRow.Value = "EditImport";
                else
                    EditRow.Value = "Edit";
            }



            // ---------------------   Start of task data updates   ---------------------

            // Task Name, Description, Event

            BCRSheet.Range[BCRSheet.Cells[WorkingRow, BCRValues.UnlockedColumnStartNumber], BCRSheet.Cells[WorkingRow, BCRValues.UnlockedColumnFinishNumber]].Locked = false;
            MultiuseCell.Locked = false;


            // Name, event, usage type, percent, resource and dates are written only on the task's
            // first instance or when no first-instance row is set; other instances keep their
            // values, while usage and notes are always written.
            if (TaskFirstInstanceBool || TaskFirstInstanceRowNumber == 0)
            {
                TaskNameCell.Value = TbName.Text;
                TaskName = TbName.Text;

                EVTCell.Value = TbEVT.Text;
                EVT = TbEVT.Text;

                UsageTypeCell.Value = WorkOrCost;
                UsageType = WorkOrCost;
                PercentCompleteCell.Value = percentComplete;
                PC = percentComplete;

                ResourceNameCell.Value = CbResources.SelectedValue;
                Resource = CbResources.SelectedValue;

                TaskStartCell.Value = DTPStart.Value;
                Start = DTPStart.Value;

                TaskFinishCell.Value = DTPFinish.Value;
                Finish = DTPFinish.Value;
            }


            // Resource usage, usage type, and curve
            // Unprotect the range so it can be modified.
            if (isDeleted == false)
            {
                // Deleted rows must be restored before their resources can change, so their usage
                // curve and Usage are left as they were.
                ResourceRange.Locked = false;

                // Spreads the whole new usage as a constant curve; the arguments 1 and 0 give the
                // 100% constant shape.
                CurveData(newUsage, 1, 0);  // 100% constant
                Usage = newUsage;
            }
            else
                System.Windows.Forms.MessageBox.Show(new Form { TopMost = true }, "Replanned Rows (Deleted) resources can not be updated.\r\nUse Restore Row(s) then Edit if resources need to be modified.");

            // Miscellaneous
            // Update the miscellaneous value for the task

            MultiuseCell.Value = TbNotes.Text;
            // The cached fields are refreshed with what was written so they reflect the row as it
            // now stands.
            Multiuse = TbNotes.Text;

            // Show the colors for the PC, start, finish, usage type and usage
            BtnPCColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(PercentCompleteCell.DisplayFormat.Interior.Color));
            // DisplayFormat is used so the colour includes conditional formatting, which the plain
            // Interior would not show.
            BtnStartColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(TaskStartCell.DisplayFormat.Interior.Color));
            BtnFinishColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(TaskFinishCell.DisplayFormat.Interior.Color));
            BtnUsageColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(UsageCell.DisplayFormat.Interior.Color));
            BtnResourceEnabled.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(ResourceNameCell.DisplayFormat.Interior.Color));


            // Restored before protection, so formulas recalculate against the newly written
            // values.
            BCRSheet.Application.Calculation = XlCalculation.xlCalculationAutomatic;

            // Both the sheet and its copy are re-protected after the ranges above were unlocked.
            BCRValues.ProtectSheet(BCRSheet, true);
            BCRValues.ProtectSheet(BCRValues.BCRCopySheet, true);


            if (MoveToNext == true)
            {
                // The next row is activated before UpdateTaskPane so the pane queues the next row.
                BCRSheet.Cells[NextRow, App.ActiveCell.Column].Activate();
                UpdateTaskPane();
            }
        }
    }
}
