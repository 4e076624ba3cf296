/*
 * Keeps the Excel sheet's active cell tied to the task-pane control the user is working in. Each
 * MouseUp or Enter handler compares the active cell's row with the row of the cell bound to that
 * control, shows a notice if they differ, and then activates the bound cell so editing lands on
 * the queued row. GoToRow offers to jump to the task's first row and then refreshes the pane
 * through UpdateTaskPane. BtnGetResources_Click reads one sheet column until a "Grand Total"
 * entry, binds those names to the resource combo box and then calls ProtectSheet on two sheets.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        private void GoToRow()
        {
            string caption = "Go To Task Row?";
            string message = "This is not the first row instance of the task.Would you like to change the current editable row to Row " + TaskFirstInstanceRowNumber + "?";
            // Answering No leaves both the active cell and the pane unchanged; the TopMost owner
            // form keeps the prompt above other windows.
            if (DialogResult.No == MessageBox.Show(new Form { TopMost = true }, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }

            // Only the row changes and the current column is kept, e.g. an active cell at C57 with
            // TaskFirstInstanceRowNumber 12 moves to C12 before the pane is refreshed.
            BCRSheet.Cells[TaskFirstInstanceRowNumber, App.ActiveCell.Column].Activate();
            UpdateTaskPane();
        }
        
        private void BtnGetResources_Click(object sender, EventArgs e)
        {
            var bcrsettings = new CommonFunctions.BCRSettings();
            // When the settings report StopProcessing, nothing is read and the combo box keeps
            // whatever list it already had.
            if (bcrsettings.StopProcessing)
            {
                return;
            }
           
            // Data starts two rows below the settings' RowCount, e.g. RowCount 5 gives start row
            // 7. The used range's row count serves as the last row to read.
            var rowStart = bcrsettings.RowCount+2;
            var columnNumber = bcrsettings.ResourceNameColumnNumber;
            var rowstop = BCRSheet.UsedRange.Rows.Count;
            // Value of a multi-cell range comes back as a two-dimensional array indexed from 1,
            // hence i starts at 1 and the column index is always 1.
            dynamic range_resources = BCRSheet.Range[BCRSheet.Cells[rowStart, columnNumber], BCRSheet.Cells[rowstop, columnNumber]].Value;
            List<string> detectedresources = new List<string>(); //collect resources to check for errors in entry
            int i = 1;

            // Reading stops at the first "Grand Total" cell or at the array's end. For cells A, B,
            // "Grand Total", C the list is A, B. Empty cells become empty strings through
            // Convert.ToString and are kept.
            while (i <= range_resources.GetUpperBound(0) && Convert.ToString(range_resources[i, 1]) != "Grand Total")//detecting the bottom of the pivot table
            {
                detectedresources.Add(Convert.ToString(range_resources[i,1]));
                i++;
            }
            // Assigning a new list replaces the previous binding, so repeated clicks do not
            // accumulate names.
            CbResources.DataSource = detectedresources;
            bcrsettings.ProtectSheet(BCRSheet);
            bcrsettings.ProtectSheet(bcrsettings.BCRCopySheet);
        }

        private void TbName_MouseUp(object sender, MouseEventArgs e)
        {
            // The message is only a notice with no cancel option; the bound cell is activated
            // whether or not the rows matched.
            if (App.ActiveCell.Row != TaskNameCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + TaskNameCell.Row + " from row " + App.ActiveCell.Row); }
            TaskNameCell.Activate();
        }

        private void TbEVT_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != EVTCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + EVTCell.Row + " from row " + App.ActiveCell.Row); }
            EVTCell.Activate();
        }

        private void CbResources_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != ResourceNameCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + ResourceNameCell.Row + " from row " + App.ActiveCell.Row); }
            ResourceNameCell.Activate();
        }

        private void TbPC_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != PercentCompleteCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + PercentCompleteCell.Row + " from row " + App.ActiveCell.Row); }
            PercentCompleteCell.Activate();
        }

        private void DTPStart_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != TaskStartCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + TaskStartCell.Row + " from row " + App.ActiveCell.Row); }
            TaskStartCell.Activate();
        }

        private void DTPFinish_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != TaskFinishCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + TaskFinishCell.Row + " from row " + App.ActiveCell.Row); }
            TaskFinishCell.Activate();
        }

        private void CbUsageType_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != UsageTypeCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + UsageTypeCell.Row + " from row " + App.ActiveCell.Row); }
            UsageTypeCell.Activate();
        }

        private void TbNotes_MouseUp(object sender, MouseEventArgs e)
        {
            // The notes box is bound to MultiuseCell, not to a cell of its own name.
            if (App.ActiveCell.Row != MultiuseCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + MultiuseCell.Row + " from row " + App.ActiveCell.Row); }
            MultiuseCell.Activate();
        }

        private void CbCurve_MouseUp(object sender, MouseEventArgs e)
        {
            // The curve combo box and the usage box both return to UsageCell.
            if (App.ActiveCell.Row != UsageCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + UsageCell.Row + " from row " + App.ActiveCell.Row); }
            UsageCell.Activate();
        }

        private void TbUsage_MouseUp(object sender, MouseEventArgs e)
        {
            if (App.ActiveCell.Row != UsageCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + UsageCell.Row + " from row " + App.ActiveCell.Row); }
            UsageCell.Activate();
        }

        private void TbName_Enter(object sender, EventArgs e)
        {
            // Enter covers focus reached by keyboard as well as by clicking. Because it activates
            // the bound cell first, a MouseUp that follows finds the rows equal and shows no
            // second notice.
            if (App.ActiveCell.Row != TaskNameCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + TaskNameCell.Row + " from row " + App.ActiveCell.Row); }
            TaskNameCell.Activate();
        }

        private void TbEVT_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != EVTCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + EVTCell.Row + " from row " + App.ActiveCell.Row); }
            EVTCell.Activate();
        }

        private void TbPC_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != PercentCompleteCell.Row) { MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + PercentCompleteCell.Row + " from row " + App.ActiveCell.Row); }
            PercentCompleteCell.Activate();
        }
    }
}
