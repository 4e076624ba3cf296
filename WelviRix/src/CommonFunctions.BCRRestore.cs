/*
 * Restores rows or cells on the sheet held by BCRSettings to the values kept at the same addresses
 * on its parallel copy sheet. BCRRestore works on whole selected row areas: it notes rows whose
 * first-column text contains "Add", copies the copy sheet's formulas back over each area, then
 * deletes the noted rows from both sheets and re-adds compare formatting shifted by the number
 * deleted. BCRRestoreCells copies back only visible selected cells and refuses any selection with
 * an area starting in column A. Both confirm with the user first, stop if BCRSettings sets
 * StopProcessing, and end by protecting both sheets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        public void BCRRestore()
        {
            // Remove Added Rows and Display a confirmation message box
            string Lmessage = "Any row selected that was added will be deleted.  For all other entries this will change the selected values back to its original state and cannot be undone.\r\n\r\nAre you sure you want to continue?\r\n";
            string LmessageBoxTitle = "Confirm Restore";
            if (MessageBox.Show(new Form { TopMost = true }, Lmessage, LmessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            var BCRSettings = new BCRSettings(true, false);
            if (BCRSettings.StopProcessing) return;
            // Compare formatting is taken off before rows are rewritten or deleted, and added back
            // at the end with an offset for the deleted rows.
            BCRSettings.RemoveCompareConditionalFormating();
            var aryAddedRowsToDelete = new List<int>();
            var totRows = 0;
            for (int AreaIndexBCR = 1, loop = BCRSettings.CurrentRange.Areas.Count; AreaIndexBCR <= loop; AreaIndexBCR++)
            {
                int StartRow = BCRSettings.CurrentRange.Areas[AreaIndexBCR].Row;
                int RowCount = BCRSettings.CurrentRange.Areas[AreaIndexBCR].Rows.Count;
                totRows += BCRSettings.CurrentRange.Areas[AreaIndexBCR].Rows.Count;
                int EndRow = StartRow + RowCount - 1;
                dynamic OldValues = BCRSettings.CurrentRange.Areas[AreaIndexBCR].Formula;
                // The Formula array is 1-based, so row i of the array is sheet row StartRow + i -
                // 1; an area starting at row 10 maps i = 3 to row 12.
                for (int iRecordIndexBCR = 1; iRecordIndexBCR <= OldValues.GetUpperBound(0); iRecordIndexBCR++)
                {
                    // Only the area's first column is tested, and a null value yields no match
                    // rather than an error.
                    if (Convert.ToString(OldValues[iRecordIndexBCR, 1])?.ToString().Contains("Add") == true) aryAddedRowsToDelete.Add(StartRow + iRecordIndexBCR - 1);
                }

                BCRSettings.BCRSheet.Range[BCRSettings.BCRSheet.Cells[StartRow, 1], BCRSettings.BCRSheet.Cells[EndRow, BCRSettings.ResourceSpreadFinishColumn]].Locked = true;
                // The block read from the copy sheet spans columns 1 to ResourceSpreadFinishColumn
                // over the same rows as the area.
                Microsoft.Office.Interop.Excel.Range NewValues = BCRSettings.BCRCopySheet.Range[BCRSettings.BCRCopySheet.Cells[StartRow, 1], BCRSettings.BCRCopySheet.Cells[EndRow, BCRSettings.ResourceSpreadFinishColumn]];
                BCRSettings.CurrentRange.Areas[AreaIndexBCR].Formula = NewValues.Formula;
            }

            // Ascending order lets Incrementor track the upward shift from earlier deletions: rows
            // 5 and 8 delete row 5, then row 8, now at 7, as 8 - 1.
            aryAddedRowsToDelete.Sort();
            int SelectedRow = BCRSettings.SelectedRowStart;
            int Incrementor = 0;
            foreach (int DeleteRow in aryAddedRowsToDelete)
            {
                SelectedRow = DeleteRow - Incrementor;
                Microsoft.Office.Interop.Excel.Range deleteRow = BCRSettings.BCRSheet.Rows[SelectedRow + ":" + SelectedRow];
                // The same row goes from the copy sheet too, keeping both sheets row-aligned for
                // later compares and restores.
                Microsoft.Office.Interop.Excel.Range deleteRowCS = BCRSettings.BCRCopySheet.Rows[SelectedRow + ":" + SelectedRow];
                deleteRow.EntireRow.Delete(Type.Missing);
                deleteRowCS.EntireRow.Delete(Type.Missing);
                Incrementor += 1;
            }

            // Passes minus the count of deleted rows so the formatting range shrinks to match.
            BCRSettings.AddCompareConditionalFormating(Incrementor * -1);
            BCRSettings.ProtectSheet(BCRSettings.BCRSheet, true);
            BCRSettings.ProtectSheet(BCRSettings.BCRCopySheet, true);
        }

        public void BCRRestoreCells()
        {
            // Display a confirmation message box
            string Lmessage = "This will change the selected values back to its original state and cannot be undone.\r\n\r\nAre you sure you want to continue?\r\n";
            string LmessageBoxTitle = "Confirm Restore";
            if (MessageBox.Show(new Form { TopMost = true }, Lmessage, LmessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            var BCRSettings = new BCRSettings(true, false);
            if (BCRSettings.StopProcessing) return;
            Microsoft.Office.Interop.Excel.Range cellB1 = BCRSettings.BCRSheet.Range["B1"];
            // B1 joins the selection in the union, so it is restored too; hidden or filtered cells
            // are excluded by the visible-cells filter.
            Microsoft.Office.Interop.Excel.Range AoR = App.Union(cellB1, App.Selection).SpecialCells(Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeVisible);
            for (int AreaIndexBCR = 1, loop = AoR.Areas.Count; AreaIndexBCR <= loop; AreaIndexBCR++)
            {
                // Any area starting in column A aborts before any cell is written, still
                // re-protecting both sheets.
                if (AoR.Areas[AreaIndexBCR].Column == 1)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Cannot Restore Cell(s) in Column A.\r\n\r\nUse Restore Row(s) or select cells not in Column A!");
                    BCRSettings.ProtectSheet(BCRSettings.BCRSheet, true);
                    BCRSettings.ProtectSheet(BCRSettings.BCRCopySheet, true);
                    return;
                }
            }

            for (int AreaIndexBCR = 1, loop = AoR.Areas.Count; AreaIndexBCR <= loop; AreaIndexBCR++)
            {
                // The copy sheet is read at the same address text, so each area gets its own
                // original formulas.
                dynamic NewValues = BCRSettings.BCRCopySheet.Range[AoR.Areas[AreaIndexBCR].Address].Formula;
                AoR.Areas[AreaIndexBCR].Formula = NewValues;
            }

            BCRSettings.ProtectSheet(BCRSettings.BCRSheet, true);
            BCRSettings.ProtectSheet(BCRSettings.BCRCopySheet, true);
        }
    }
}
