/*
 * Each task-row input control, when entered, moves Excel's selection back to the cell it is bound
 * to, and shows a warning first if the active cell is on a different row. The resources combo box
 * also fills its list once. It reads the resource-name column of BCRSheet below the settings rows,
 * stops at a "Grand Total" marker, and then re-protects the sheet and its copy. Two click handlers
 * show help text that explains the pink and yellow field colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl
    {
        private void CbResources_Enter(object sender, EventArgs e)
        {
            // Only rows are compared, so a different column on the same row is reselected without
            // a message.
            if (App.ActiveCell.Row != ResourceNameCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + ResourceNameCell.Row + " from row " + App.ActiveCell.Row);
            }
            // The cell is activated whether or not the warning appeared, so the sheet selection
            // follows the focused control.
            ResourceNameCell.Activate();

            // An empty Items collection means the list has not been built yet; once DataSource is
            // set, later entries skip this block.
            if (this.CbResources.Items.Count == 0)
            {//build resources dropdown data exactly 1 time

                CommonFunctions.BCRSettings settings = new CommonFunctions.BCRSettings(false, false);
                // If settings reports StopProcessing, the list stays empty and the next Enter
                // tries to build it again.
                if (settings.StopProcessing) { return; }

                //reload data

                int ResourceStartRow = settings.RowCount + 2;

                int ResourceStartColumn = settings.ResourceNameColumnNumber;

                // UsedRange.Rows.Count is a count but is used here as the last row number, so the
                // two agree only when the used range begins at row 1.
                int resourceEndRow = BCRSheet.UsedRange.Rows.Count;

                Excel.Range resourceRange = BCRSheet.Range[BCRSheet.Cells[ResourceStartRow, ResourceStartColumn], BCRSheet.Cells[resourceEndRow, ResourceStartColumn]];

                // A multi-cell Value comes back as a 1-based two-dimensional array, which is why
                // the loop starts at 1 and reads column index 1.
                dynamic resourceArray = resourceRange.Value;

                List<string> resourcesList = new List<string>();

                // For example, with RowCount 3 reading starts at sheet row 5, which is array index
                // 1.
                for (int i = 1; i <= resourceArray.GetUpperBound(0); i++)
                {
                    // Rows below the "Grand Total" label are never added, and the label itself is
                    // excluded.
                    if (Convert.ToString(resourceArray[i, 1]) == "Grand Total") { break; }
                    resourcesList.Add(Convert.ToString(resourceArray[i, 1]));
                }

                this.CbResources.DataSource = resourcesList;

                // Both the BCR sheet and its copy are protected again after the read.
                settings.ProtectSheet(BCRSheet, true);
                settings.ProtectSheet(settings.BCRCopySheet, true);
            }
        }

        private void DTPStart_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != TaskStartCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + TaskStartCell.Row + " from row " + App.ActiveCell.Row);
            }
            TaskStartCell.Activate();
        }

        private void DTPFinish_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != TaskFinishCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + TaskFinishCell.Row + " from row " + App.ActiveCell.Row);
            }
            TaskFinishCell.Activate();
        }

        private void CbUsageType_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != UsageTypeCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + UsageTypeCell.Row + " from row " + App.ActiveCell.Row);
            }
            UsageTypeCell.Activate();
        }

        private void TbUsage_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != UsageCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + UsageCell.Row + " from row " + App.ActiveCell.Row);
            }
            UsageCell.Activate();
        }

        private void TbNotes_Enter(object sender, EventArgs e)
        {
            if (App.ActiveCell.Row != MultiuseCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + MultiuseCell.Row + " from row " + App.ActiveCell.Row);
            }
            MultiuseCell.Activate();
        }

        private void CbCurve_Enter(object sender, EventArgs e)
        {
            // The curve selector reuses UsageCell, so entering it selects the usage cell rather
            // than a cell of its own.
            if (App.ActiveCell.Row != UsageCell.Row)
            {
                MessageBox.Show(new Form { TopMost = true }, "Will move back to queued row " + UsageCell.Row + " from row " + App.ActiveCell.Row);
            }
            UsageCell.Activate();
        }

        private void BtnResourceEnabled_Click(object sender, EventArgs e)
        {
            string messageText = "";
            // The first paragraph depends on whether CbResources is enabled, which the text ties
            // to added rows; the colour explanations follow in both cases.
            if (!CbResources.Enabled)
            {
                messageText += "Resources can only be modified when adding rows. To edit a resource you must replan or zero out the current resource (see the Active Range Actions section below) then add a new row.\r\n\r\n";
            }
            else
            {
                messageText += "This is an added row. Resources are allowed to be updated.\r\n\r\n";
            }
            messageText += "Pink color indicates that the spread resources do not match the total in the Usage Column. May or may not be an issue.\r\n\r\n";
            messageText += "Yellow color indicates that there is a change. No action required";
            MessageBox.Show(new Form { TopMost = true }, messageText);
        }

        private void BtnPCColor_Click(object sender, EventArgs e)
        {
            string messageText = "";
            // Unlike the resource help, this text is fixed and does not depend on any control
            // state.
            messageText += "Pink color indicates that the Start Date is less than the status date and the percent complete value has not changed. May or may not be an issue.\r\n\r\n";
            messageText += "Yellow color indicates that there is a change. No action required";
            MessageBox.Show(new Form { TopMost = true }, messageText);
        }
    }


}
