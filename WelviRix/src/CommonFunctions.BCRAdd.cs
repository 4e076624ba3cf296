/*
 * Inserts new resource rows after the last row of the task at the top of the current selection,
 * keeping the main and copy sheets aligned row for row. It first clears any AutoFilter once the
 * user agrees, then gets sheets, columns and selection from BCRSettings. It inserts as many rows
 * as the selected areas hold, then either copies values from the task row or writes defaults into
 * the new rows. Formulas are filled down, new rows are marked and unlocked, conditional formatting
 * is rebuilt and both sheets are protected again.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    partial class CommonFunctions
    {
        public void BCRAdd(bool CopyDetails = false)
        {
            Excel.Worksheet BCRSheet = App.ActiveSheet;
            // The row is captured before the filter is removed so the view can be scrolled back to
            // it afterwards.
            int initialRow = App.ActiveCell.Row;
            if (BCRSheet.AutoFilterMode)
            {
                string Title = "Filter Detected";
                string ShowToogleMessage = "In order to add row(s), Autofilter can not be enabled since the resource must be added to the last instance of a task.\r\n\r\nWould you like to remove the Autofilter to add the new row(s)?";
                if (DialogResult.No == MessageBox.Show(new Form { TopMost = true }, ShowToogleMessage, Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // Answering No leaves the filter and sheet untouched.
                    return;
                }
                BCRSheet.AutoFilterMode = false;
                // Invalidating the ribbon control makes the filter toggle button requery its state
                // now that the filter is off.
                MyRibbon.RibbonInterface.InvalidateControl("BtnFilterToggle");
                // With four or more panes, pane 4 is the one that gets scrolled; otherwise the
                // window itself is scrolled.
                if (App.ActiveWindow.Panes.Count >= 4)
                {
                    App.ActiveWindow.Panes[4].ScrollRow = initialRow;
                }
                else
                {
                    App.ActiveWindow.ScrollRow = initialRow;
                }
            }
            BCRSettings bCRSettings = new BCRSettings(true, false);
            if (bCRSettings.StopProcessing)
            {
                return;
            }
            int ResourceRange_StartRow = bCRSettings.ResourceRange.Areas[1].Row;
            // Reads the task GUID column from the first resource row down to RowCount + 1 as a
            // 1-based two-dimensional array.
            dynamic cellTaskGuid = bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow, bCRSettings.TaskGuidColumnNumber], bCRSettings.BCRSheet.Cells[bCRSettings.RowCount + 1, bCRSettings.TaskGuidColumnNumber]].Value;
            string taskGuid = Convert.ToString(cellTaskGuid[1, 1]);
            if (taskGuid != null)
            {
                // Finds the first row whose GUID differs and moves the start row to the row just
                // before it. For example, with a start row of 10, a matching GUID in rows 10 to 12
                // and a different one in row 13, i is 4, giving 10 + 4 - 2 = 12.
                for (int i = 2; i <= cellTaskGuid.GetLength(0); i++)
                {
                    if (Convert.ToString(cellTaskGuid[i, 1]) != taskGuid)
                    {
                        ResourceRange_StartRow = ResourceRange_StartRow + i - 2;
                        break;
                    }
                }
            }
            // New rows go directly below the last row of the task.
            int startNewRow = ResourceRange_StartRow + 1;
            int numberOfNewRows = 0;
            // Each selected area adds its row count, so a multi-area selection of 2 and 3 rows
            // yields 5 new rows.
            for (int i = 1; i <= bCRSettings.ActiveAreas.Count; i++)
            {
                numberOfNewRows += bCRSettings.ActiveAreas[i].Rows.Count;
            }
            if (numberOfNewRows > 100)
            {
                MessageBox.Show(new Form { TopMost = true }, "Cannot add more than 100 rows at a time");
                // This exit path restores protection and automatic calculation before returning.
                bCRSettings.ProtectSheet(bCRSettings.BCRSheet, true);
                bCRSettings.ProtectSheet(bCRSettings.BCRCopySheet, true);
                bCRSettings.BCRSheet.Application.Calculation = Excel.XlCalculation.xlCalculationAutomatic;
                return;
            }
            bCRSettings.RemoveCompareConditionalFormating();
            int lastNewRow = ResourceRange_StartRow + numberOfNewRows;
            // The same row span is inserted in both sheets so their rows stay aligned.
            bCRSettings.BCRSheet.Range[$"{startNewRow}:{lastNewRow}"].EntireRow.Insert();
            bCRSettings.BCRCopySheet.Range[$"{startNewRow}:{lastNewRow}"].EntireRow.Insert();
            if (CopyDetails)
            {
                // Only values are pasted, for two column blocks, from the task's last row into
                // every new row.
                bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow, bCRSettings.Range1AddCopyStart], bCRSettings.BCRSheet.Cells[ResourceRange_StartRow, bCRSettings.Range1AddCopyFinish]].Copy();
                bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, bCRSettings.Range1AddCopyStart], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.Range1AddCopyFinish]].PasteSpecial(Excel.XlPasteType.xlPasteValues, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone);
                bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow, bCRSettings.Range2AddCopyStart], bCRSettings.BCRSheet.Cells[ResourceRange_StartRow, bCRSettings.Range2AddCopyFinish]].Copy();
                bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, bCRSettings.Range2AddCopyStart], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.Range2AddCopyFinish]].PasteSpecial(Excel.XlPasteType.xlPasteValues, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone);
            }
            else
            {
                object[,] arrResources = new object[numberOfNewRows,3];
                DateTime date = DateTime.Now;
                // Takes today's date with the time part set to midnight.
                date = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                for (int i = 0; i < numberOfNewRows; i++)
                {
                    arrResources[i, 0] = 0;
                    arrResources[i, 1] = date;
                    arrResources[i, 2] = date;
                }
                // The array holds three columns per row: 0, then the date twice, written in one
                // assignment from the percent-complete column to the task-finish column.
                Microsoft.Office.Interop.Excel.Range rangeResources = bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, bCRSettings.PercentCompleteColumn], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.TaskFinishColumn]];
                rangeResources.Value = arrResources;
                rangeResources.Activate();
            }
            // The range starts one column left of the calculated-date start on the main sheet but
            // not on the copy sheet, and each FillDown copies the task row's contents into the new
            // rows below.
            Microsoft.Office.Interop.Excel.Range calculatedDateRange = bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow, bCRSettings.CalculatedDateStartColumnNumber - 1], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.CalculatedDateFinishColumnNumber]];
            Microsoft.Office.Interop.Excel.Range calculatedDateRangeCopy = bCRSettings.BCRCopySheet.Range[bCRSettings.BCRCopySheet.Cells[ResourceRange_StartRow, bCRSettings.CalculatedDateStartColumnNumber], bCRSettings.BCRCopySheet.Cells[lastNewRow, bCRSettings.CalculatedDateFinishColumnNumber]];
            calculatedDateRange.FillDown();
            calculatedDateRangeCopy.FillDown();
            // Column 1 of each new row gets the formula ="Add".
            bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, 1], bCRSettings.BCRSheet.Cells[lastNewRow, 1]].Formula = "=\"Add\"";
            // Three column ranges in the new rows are unlocked so they can still be edited once
            // protection is back on.
            bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, bCRSettings.UnlockedColumnStartNumber], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.UnlockedColumnFinishNumber]].Locked = false;
            bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, bCRSettings.MultiuseColumnNumber], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.MultiuseColumnNumber]].Locked = false;
            bCRSettings.BCRSheet.Range[bCRSettings.BCRSheet.Cells[ResourceRange_StartRow + 1, bCRSettings.ResourceSpreadStartColumn], bCRSettings.BCRSheet.Cells[lastNewRow, bCRSettings.ResourceSpreadFinishColumn]].Locked = false;
            bCRSettings.AddCompareConditionalFormating(numberOfNewRows);
            // Only the row-count cell is recalculated here, not the whole sheet.
            bCRSettings.RowCountCell.Calculate();
            bCRSettings.ProtectSheet(bCRSettings.BCRSheet, true);
            bCRSettings.ProtectSheet(bCRSettings.BCRCopySheet, true);
        }
    }
}
