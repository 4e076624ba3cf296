/*
 * Turns the current Excel selection into row-clipped ranges for editing on the BCR sheet and its
 * copy sheet. SetupRanges reads the last detail row from a count cell and splits the selected rows
 * into visible areas. It clips each area to the band from StartDetailRow to RowCount. The clipped
 * rows build four ranges: task details, resource spread, the full current row span, and the same
 * rows on BCRCopySheet. Problems are shown in a topmost message box and recorded in
 * RangeSetupError instead of being thrown, so that flag is what signals failure.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;

namespace WelviRix
{
    partial class CommonFunctions
    {
        public partial class BCRSettings
        {
            /// <summary>
            /// The first area that reaches the detail rows sets up the four ranges, then each later
            /// area is clipped the same way and unioned in.
            /// </summary>
            public void SetupRanges()
            {
                // Last editable row: a count cell of 50 with 2 summary lines gives 48.
                RowCount = Convert.ToInt32(RowCountCell.Value) - NumSummaryLines;
                ActiveRange = (Range)CommonFunctions.App.Selection;
                try
                {
                    // EntireRow means only the rows of the selection matter, not its columns;
                    // SpecialCells throws when no visible cells are found, and the catch turns
                    // that into a flagged error.
                    ActiveAreas = ActiveRange.EntireRow.SpecialCells(XlCellType.xlCellTypeVisible).Areas;
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, "Filtered or hidden cell/range selected!\r\nSelect a visible cell/range and try again");
                    RangeSetupError = true;
                    return;
                }
                Range Area = null;
                int AreaCounter = 1;
                // Excel Areas are 1-based. Row + Rows.Count exceeds StartDetailRow only when the
                // area's last row is at or after StartDetailRow; with StartDetailRow 3, an area of
                // rows 1–2 gives 1+2=3 and is passed over.
                for (int idx = 1; idx <= ActiveAreas.Count; idx++)
                {
                    if (ActiveAreas[idx].Row + ActiveAreas[idx].Rows.Count > StartDetailRow)
                    {
                        Area = ActiveAreas[idx];
                        // Remembers where the later loop over the remaining areas resumes.
                        AreaCounter = idx;
                        break;
                    }
                }
                if (Area == null)
                {
                    System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, "Cannot edit ranges ending before rows 1 or 2\r\nor ranges begining after row " + RowCount);
                    RangeSetupError = true;
                    return;
                }
                EditRowCount = Area.Rows.Count;
                SelectedRowStart = Area.Row;
                // Trims rows above the detail band: an area of rows 1–10 with StartDetailRow 3
                // becomes rows 3–10 with a count of 8.
                if (SelectedRowStart < StartDetailRow)
                {
                    EditRowCount -= StartDetailRow - SelectedRowStart;
                    SelectedRowStart = StartDetailRow;
                }
                SelectedRowFinish = SelectedRowStart + EditRowCount - 1;
                if ((SelectedRowFinish < StartDetailRow) || (SelectedRowStart > RowCount))
                {
                    System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, "Cannot edit ranges ending before rows 1 or 2\r\nor ranges begining after row " + RowCount);
                    RangeSetupError = true;
                    return;
                }
                if (SelectedRowStart > RowCount)
                {
                    SelectedRowStart = RowCount;
                }
                // Cuts the area off at RowCount so the summary lines stay outside; with RowCount
                // 7, rows 3–10 become rows 3–7.
                if (SelectedRowFinish > RowCount)
                {
                    SelectedRowFinish = RowCount;
                }
                // Task details span column 1 to the calculated finish date column, while the
                // resource range covers only the spread columns.
                TaskDetailsRange = BCRSheet.Range[BCRSheet.Cells[SelectedRowStart, 1], BCRSheet.Cells[SelectedRowFinish, this.CalculatedDateFinishColumnNumber]];
                ResourceRange = BCRSheet.Range[BCRSheet.Cells[SelectedRowStart, this.ResourceSpreadStartColumn], BCRSheet.Cells[SelectedRowFinish, this.ResourceSpreadFinishColumn]];
                this.CurrentRange = BCRSheet.Range[BCRSheet.Cells[SelectedRowStart, 1], BCRSheet.Cells[SelectedRowFinish, ResourceSpreadFinishColumn]];
                // Takes the same rows and columns on BCRCopySheet, so PriorRange lines up cell for
                // cell with CurrentRange.
                this.PriorRange = this.BCRCopySheet.Range[BCRCopySheet.Cells[SelectedRowStart, 1], this.BCRCopySheet.Cells[SelectedRowFinish, ResourceSpreadFinishColumn]];
                if (ActiveAreas.Count > AreaCounter)
                {
                    for (int AreaNum = AreaCounter + 1; AreaNum <= ActiveAreas.Count; AreaNum++)
                    {
                        Area = ActiveAreas[AreaNum];
                        EditRowCount = Area.Rows.Count;
                        SelectedRowStart = Area.Row;
                        // An area starting after RowCount is skipped here instead of ending the
                        // setup with an error.
                        if (SelectedRowStart > RowCount)
                        {
                            continue;
                        }
                        if (SelectedRowStart < StartDetailRow)
                        {
                            EditRowCount -= StartDetailRow - SelectedRowStart;
                            SelectedRowStart = StartDetailRow;
                        }
                        SelectedRowFinish = SelectedRowStart + EditRowCount - 1;
                        // Returning here keeps the areas already unioned into the four ranges.
                        if ((SelectedRowFinish < StartDetailRow) || (SelectedRowStart > RowCount))
                        {
                            System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, "Cannot edit ranges ending before rows 1 or 2\r\nor ranges begining after row " + RowCount);
                            RangeSetupError = true;
                            return;
                        }
                        if (SelectedRowStart > RowCount)
                        {
                            SelectedRowStart = RowCount;
                        }
                        if (SelectedRowFinish > RowCount)
                        {
                            SelectedRowFinish = RowCount;
                        }
                        // Union merges this area into each range, so the four ranges keep covering
                        // the same rows across all visible areas.
                        TaskDetailsRange = CommonFunctions.App.Union(TaskDetailsRange, BCRSheet.Range[BCRSheet.Cells[SelectedRowStart, 1], BCRSheet.Cells[SelectedRowFinish, this.CalculatedDateFinishColumnNumber]]);
                        ResourceRange = CommonFunctions.App.Union(ResourceRange, BCRSheet.Range[BCRSheet.Cells[SelectedRowStart, this.ResourceSpreadStartColumn], BCRSheet.Cells[SelectedRowFinish, ResourceSpreadFinishColumn]]);
                        this.CurrentRange = CommonFunctions.App.Union(this.CurrentRange, BCRSheet.Range[BCRSheet.Cells[SelectedRowStart, 1], BCRSheet.Cells[SelectedRowFinish, ResourceSpreadFinishColumn]]);
                        this.PriorRange = CommonFunctions.App.Union(this.PriorRange, this.BCRCopySheet.Range[BCRCopySheet.Cells[SelectedRowStart, 1], this.BCRCopySheet.Cells[SelectedRowFinish, ResourceSpreadFinishColumn]]);
                    }
                }
            }
        }
    }
}
