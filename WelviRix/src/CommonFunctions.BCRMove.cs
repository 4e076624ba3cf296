/*
 * Moves the block of rows that holds the current selection up, down or to an entered row. It works
 * on the sheet supplied by BCRSettings and repeats every cut-and-insert on that object's copy
 * sheet, so both sheets keep the same row layout. A task is a run of adjacent rows that share one
 * value in the task guid column. The selection is first widened to whole tasks, and the
 * neighbouring task above and below is found the same way. MoveBy 1 moves the block past the task
 * below, -1 places it before the task above, and 0 asks for a row and snaps to the edge of the
 * task at that row. Every exit after the conditional formatting is removed calls
 * AddCompareConditionalFormating(0) and ProtectSheet on both sheets.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic;

using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        /// <summary>
        /// MoveBy is 1 to move down, -1 to move up and 0 to prompt for a destination row, which is
        /// handled by the final else branch of the move step.
        /// </summary>
        public void BCRMove(int MoveBy)
        {
            // The active sheet is used only for the autofilter check; the rows are moved on
            // BCRStructure.BCRSheet and BCRCopySheet.
            Microsoft.Office.Interop.Excel.Worksheet _BCRSheet = App.ActiveSheet;
            BCRSettings BCRStructure = null;
            int RowStart;
            int RowEnd;
            int SelectedRowStart;
            int SelectedRowFinish;
            int DestinationEnd;
            int RowCount;
            dynamic TaskArray;
            dynamic TaskArrayBelow;
            string TaskGuid;
            int MoveToRow;
            int MoveBeforeRow;
            int TaskIndex;
            int FirstMovedRow;
            int LastMovedRow;
            Microsoft.Office.Interop.Excel.Range rngAfter;
            Microsoft.Office.Interop.Excel.Range rngTask;
            Microsoft.Office.Interop.Excel.Range rngTaskBelow;
            Microsoft.Office.Interop.Excel.Range rngBefore;
            string MyTitle;
            string MyMessage;

            // See if the Autofilter is enabled.  If yet, inform the user that they will only be move appropriately
            // if the autofilter is disabled.
            if (_BCRSheet.AutoFilterMode == true)
            {
                MyTitle = "Filter Detected";
                MyMessage = "In order to move row(s), Autofilter can not be enabled since the row(s) must be moved"
                    + " above or below the last instance of a task. Also, all selected rows must be contiguous or"
                    + " you will an abort message." + "\r\n\r\n" + "Would you like to remove the Autofilter to attempt"
                    + " to move the row(s)?";

                // If user says "No", simply return without doing anything.  Else, turn off the Autofilter.
                if (MessageBox.Show(new Form { TopMost = true }, MyMessage, MyTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // Setting AutoFilterMode to false removes the filter, and the ribbon's filter
                // toggle is invalidated so that it redraws its state.
                _BCRSheet.AutoFilterMode = false;
                MyRibbon.RibbonInterface.InvalidateControl("BtnFilterToggle");
            }

            // BCRSettings supplies the sheets, the selected row span, RowCount, StartDetailRow and
            // the guid column used below, and StopProcessing lets it cancel the move.
            BCRStructure = new BCRSettings(true, false);

            if (BCRStructure.StopProcessing == true)
            {
                return;
            }
            // More than one area means the selection is not contiguous and cannot be cut as one
            // block. This exit comes before the formatting is removed, so it only calls
            // ProtectSheet.
            if (BCRStructure.ResourceRange.Areas.Count > 1)
            {
                MessageBox.Show(new Form { TopMost = true }, "Cannot move when selected rows are not contiguous!");
                BCRStructure.ProtectSheet(BCRStructure.BCRSheet, true);
                BCRStructure.ProtectSheet(BCRStructure.BCRCopySheet, true);
                return;
            }

            // Removed here and re-added by AddCompareConditionalFormating(0) on every later exit.
            BCRStructure.RemoveCompareConditionalFormating();

            // RowStart and RowEnd become the first row of the task above and the first row of the
            // selected task. DestinationEnd becomes the last selected row and RowCount the last
            // row of the task below; both keep BCRStructure.RowCount when no boundary is found.
            RowStart = 1;
            RowEnd = 1;
            SelectedRowStart = BCRStructure.SelectedRowStart;
            SelectedRowFinish = BCRStructure.SelectedRowFinish;
            DestinationEnd = BCRStructure.RowCount;
            RowCount = BCRStructure.RowCount;

            // Read the task guids above and below the selection
            rngTask = BCRStructure.BCRSheet.Range[BCRStructure.BCRSheet.Cells[1, BCRStructure.TaskGuidColumnNumber], BCRStructure.BCRSheet.Cells[SelectedRowStart, BCRStructure.TaskGuidColumnNumber]];
            // The range ends at RowCount + 1 so the scan can reach the row after the last detail
            // row.
            rngTaskBelow = BCRStructure.BCRSheet.Range[BCRStructure.BCRSheet.Cells[SelectedRowFinish, BCRStructure.TaskGuidColumnNumber], BCRStructure.BCRSheet.Cells[BCRStructure.RowCount + 1, BCRStructure.TaskGuidColumnNumber]];
            // Value of a multi-cell range is a 1-based two-dimensional array. Because rngTask
            // starts at row 1, TaskArray[r, 1] is sheet row r. TaskArrayBelow[k, 1] is sheet row
            // SelectedRowFinish + k - 1.
            TaskArray = rngTask.Value;
            TaskArrayBelow = rngTaskBelow.Value;

            // Search upward for the task above the selected task and the first row of that task
            TaskGuid = Convert.ToString(TaskArray[SelectedRowStart, 1]);

            // When neither row yields a guid, the task above is taken to be just the single row
            // SelectedRowStart - 1.
            if (TaskGuid == null && Convert.ToString(TaskArray[SelectedRowStart - 1, 1]) == null)
            {
                RowStart = SelectedRowStart - 1;
                RowEnd = SelectedRowStart;
            }
            else
            {
                string PreviousGuid = "";
                int PreviousRow = 0;

                // Scanning up from SelectedRowStart, the first differing guid marks the last row
                // of the task above, and the row after it is the first row of the selected task,
                // even if the selection began mid-task. Example: task Z in rows 7-9, task A in
                // rows 10-12, selection starting at row 11: rows 11 and 10 match and row 9
                // differs, so RowEnd = 10 and, for now, RowStart = 9.
                for (int Counter = TaskArray.GetLength(0); Counter >= 1; Counter--)
                {
                    if (Convert.ToString(TaskArray[Counter, 1]) != TaskGuid)
                    {
                        PreviousGuid = Convert.ToString(TaskArray[Counter, 1]);
                        PreviousRow = Counter;
                        RowEnd = Counter + 1;
                        RowStart = Counter;
                        break;
                    }
                }

                // PreviousRow stays 0 when every row up to the top matches. RowStart and RowEnd
                // are then both 1, which the up-move check below rejects.
                if (PreviousRow != 0)
                {
                    bool LineFound = false;

                    // Continuing the example, rows 8 and 7 hold Z and row 6 differs, so RowStart =
                    // 7. If no other guid is met before StartDetailRow, RowStart is set to
                    // StartDetailRow.
                    for (int Counter = PreviousRow - 1; Counter >= BCRStructure.StartDetailRow; Counter--)
                    {
                        if (Convert.ToString(TaskArray[Counter, 1]) != PreviousGuid)
                        {
                            LineFound = true;
                            RowStart = Counter + 1;
                            break;
                        }
                    }

                    if (!LineFound)
                    {
                        RowStart = BCRStructure.StartDetailRow;
                    }
                }
            }

            // Search downward for the last row of the selected task and the last row of the task below it
            TaskGuid = Convert.ToString(TaskArrayBelow[1, 1]);

            // When the last selected row and the row after it both lack a guid, the block ends at
            // SelectedRowFinish and the task below is the single next row.
            if (TaskGuid == null && Convert.ToString(TaskArrayBelow[2, 1]) == null)
            {
                RowCount = SelectedRowFinish + 1;
                DestinationEnd = SelectedRowFinish;
            }
            else
            {
                string NextGuid = "";
                int NextRow = 0;

                // Index k maps to sheet row SelectedRowFinish + k - 1, so the row before the first
                // differing guid is SelectedRowFinish + k - 2. Example: a selection ending at row
                // 11, task A in rows 10-12 and task B in rows 13-15: row 13 is k = 3, so
                // DestinationEnd = 12.
                for (int Counter = 2; Counter <= TaskArrayBelow.GetLength(0); Counter++)
                {
                    if (Convert.ToString(TaskArrayBelow[Counter, 1]) != TaskGuid)
                    {
                        NextGuid = Convert.ToString(TaskArrayBelow[Counter, 1]);
                        NextRow = Counter;
                        DestinationEnd = SelectedRowFinish + Counter - 2;
                        break;
                    }
                }

                if (NextRow != TaskArrayBelow.GetLength(0))
                {
                    // The same mapping finds the end of the next task: in the example, row 16 is k
                    // = 6, which gives RowCount = 15.
                    for (int Counter = NextRow + 1; Counter <= TaskArrayBelow.GetLength(0); Counter++)
                    {
                        if (Convert.ToString(TaskArrayBelow[Counter, 1]) != NextGuid)
                        {
                            RowCount = SelectedRowFinish + Counter - 2;
                            break;
                        }
                    }
                }
            }

            MoveToRow = 0;

            if (MoveBy == 0)
            {
                // Interaction.InputBox pre-fills this default and returns an empty string when it
                // is cancelled, which is handled as a quiet exit.
                string RowEntered = "3";
                RowEntered = Interaction.InputBox("If moving up, task(s) will be moved above the entered row. If moving down, task(s) will be moved below."
                    + "\r\n\r\n" + "Note: All resources of the selected task(s) is/are moved and will be moved above or below the task of the row selected of the entered row."
                    + "\r\n\r\n" + "Enter the desired row location of the selected task(s)!", "Enter Row", RowEntered, -1, -1);

                if (RowEntered == "")
                {
                    BCRStructure.AddCompareConditionalFormating(0);
                    BCRStructure.ProtectSheet(BCRStructure.BCRSheet, true);
                    BCRStructure.ProtectSheet(BCRStructure.BCRCopySheet, true);
                    return;
                }

                // Convert.ToInt32 only tests the entry here; any non-numeric entry becomes -1 and
                // then fails the range check.
                try
                {
                    Convert.ToInt32(RowEntered);
                }
                catch
                {
                    RowEntered = "-1";
                }

                MoveToRow = Convert.ToInt32(RowEntered);

                // Besides the detail range, the first row of the selected task itself is rejected,
                // because the block would stay where it is.
                if (MoveToRow < BCRStructure.StartDetailRow || MoveToRow > BCRStructure.RowCount || MoveToRow == RowEnd)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Invalid Row Entered!\r\n\r\nMust be >= 3 and <= " + BCRStructure.RowCount + "\r\nand not equal to the current row");
                    BCRStructure.AddCompareConditionalFormating(0);
                    BCRStructure.ProtectSheet(BCRStructure.BCRSheet, true);
                    BCRStructure.ProtectSheet(BCRStructure.BCRCopySheet, true);
                    return;
                }
            }

            // Up moves insert before the first row of the task above.
            MoveBeforeRow = RowStart;

            // RowStart equals RowEnd only when the upward scan met no other guid, so there is no
            // task above to move past.
            if (MoveBeforeRow < BCRStructure.StartDetailRow || RowStart == RowEnd)
            {
                if (MoveBy == -1)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Cannot move before Header Rows");
                    BCRStructure.AddCompareConditionalFormating(0);
                    BCRStructure.ProtectSheet(BCRStructure.BCRSheet, true);
                    BCRStructure.ProtectSheet(BCRStructure.BCRCopySheet, true);
                    return;
                }
            }

            // TaskIndex is the last row of the task below; a value past BCRStructure.RowCount
            // means there is no detail task below to move past.
            TaskIndex = RowCount;
            FirstMovedRow = 3;
            LastMovedRow = 3;

            if (TaskIndex > BCRStructure.RowCount && MoveBy == 1)
            {
                MessageBox.Show(new Form { TopMost = true }, "Cannot move beyond summary line");
                BCRStructure.AddCompareConditionalFormating(0);
                BCRStructure.ProtectSheet(BCRStructure.BCRSheet, true);
                BCRStructure.ProtectSheet(BCRStructure.BCRCopySheet, true);
                return;
            }
            // The block runs from the first row of the first selected task to the last row of the
            // last one, at the same rows on both sheets. These ranges are fixed here, so later
            // changes to RowEnd or DestinationEnd do not change what is cut.
            Excel.Range BlockRange = BCRStructure.BCRSheet.Rows[$"{RowEnd}:{DestinationEnd}"];
            Excel.Range BlockRangeCopy = BCRStructure.BCRCopySheet.Rows[$"{RowEnd}:{DestinationEnd}"];

            // Move the rows
            if (MoveBy == 1)
            {
                // Inserting at the row after the task below places the block under that task, and
                // since the cut rows sat above it, the block then ends at the old TaskIndex.
                // Example: a block in rows 10-12 and task B in rows 13-15 are inserted at row 16;
                // B ends up in rows 10-12 and the block in rows 13-15, so FirstMovedRow = 15 - 2 =
                // 13.
                TaskIndex = TaskIndex + 1;
                rngAfter = BCRStructure.BCRSheet.Rows[$"{TaskIndex}:{TaskIndex}"];
                rngAfter.Insert(XlInsertShiftDirection.xlShiftDown, BlockRange.Cut());
                rngAfter = BCRStructure.BCRCopySheet.Rows[$"{TaskIndex}:{TaskIndex}"];
                rngAfter.Insert(XlInsertShiftDirection.xlShiftDown, BlockRangeCopy.Cut());
                TaskIndex = TaskIndex - 1;
                FirstMovedRow = TaskIndex - (DestinationEnd - RowEnd);
                LastMovedRow = TaskIndex;
            }
            else if (MoveBy == -1)
            {
                // Inserting at the first row of the task above gives the block that task's
                // starting row: a block in rows 10-12 placed before Z in rows 7-9 lands in rows
                // 7-9, and Z shifts to rows 10-12.
                rngBefore = BCRStructure.BCRSheet.Rows[$"{MoveBeforeRow}:{MoveBeforeRow}"];
                rngBefore.Insert(XlInsertShiftDirection.xlShiftDown, BlockRange.Cut());
                rngBefore = BCRStructure.BCRCopySheet.Rows[$"{MoveBeforeRow}:{MoveBeforeRow}"];
                rngBefore.Insert(XlInsertShiftDirection.xlShiftDown, BlockRangeCopy.Cut());
                FirstMovedRow = MoveBeforeRow;
                LastMovedRow = MoveBeforeRow + (DestinationEnd - RowEnd);
            }
            else
            {
                // A destination at or below the start of the selection is moved to the row after
                // its task; a destination above it is moved to its task's first row.
                if (MoveToRow >= SelectedRowStart)
                {
                    // User entered a destination row below the selection: move after the last row of the task at that row
                    TaskArrayBelow = ((Excel.Range)BCRStructure.BCRSheet.Range[BCRStructure.BCRSheet.Cells[MoveToRow, BCRStructure.TaskGuidColumnNumber], BCRStructure.BCRSheet.Cells[BCRStructure.RowCount + 1, BCRStructure.TaskGuidColumnNumber]]).Value;
                    // TaskArrayBelow is reread from MoveToRow, so TaskArrayBelow[k, 1] here is sheet row
                    // MoveToRow + k - 1.
                    TaskGuid = Convert.ToString(TaskArrayBelow[1, 1]);

                    // A target row with no guid is treated as a one-row task, so the block goes
                    // directly after it.
                    if (TaskGuid == null)
                    {
                        MoveToRow++;
                    }
                    else
                    {
                        // DestinationEnd is only a temporary here. Example: a block in rows 10-12
                        // and an entry of 14 inside task B in rows 13-15: row 16 is k = 3, so
                        // DestinationEnd = 15 and MoveToRow = 16. After the move, FirstMovedRow =
                        // 16 - 3 = 13 and LastMovedRow = 15.
                        for (int Counter = 2; Counter <= TaskArrayBelow.GetLength(0); Counter++)
                        {
                            if (Convert.ToString(TaskArrayBelow[Counter, 1]) != TaskGuid)
                            {
                                DestinationEnd = MoveToRow + Counter - 2;
                                MoveToRow = DestinationEnd + 1;
                                break;
                            }
                        }
                    }

                    // The cut rows sat above the target, so once they are removed the block ends
                    // at MoveToRow - 1 and starts BlockRange.Rows.Count rows earlier.
                    FirstMovedRow = MoveToRow - BlockRange.Rows.Count;
                    LastMovedRow = MoveToRow - 1;
                }
                else
                {
                    // User entered a destination row above the selection: move before the first row of the task at that row
                    rngTask = BCRStructure.BCRSheet.Range[BCRStructure.BCRSheet.Cells[1, BCRStructure.TaskGuidColumnNumber], BCRStructure.BCRSheet.Cells[MoveToRow, BCRStructure.TaskGuidColumnNumber]];
                    TaskArray = rngTask.Value;
                    TaskGuid = Convert.ToString(TaskArray[MoveToRow, 1]);

                    // With no guid at the target row, MoveToRow stays as entered and the block is
                    // inserted directly before it.
                    if (TaskGuid != null)
                    {
                        // The scan goes up from the entered row to the first row of its task: an
                        // entry of 8 in task Z at rows 7-9 meets a different guid at row 6, so the
                        // insert goes before row 7. Reassigning RowEnd here does not affect
                        // BlockRange.
                        for (int Counter = TaskArray.GetLength(0); Counter >= 1; Counter--)
                        {
                            if (Convert.ToString(TaskArray[Counter, 1]) != TaskGuid)
                            {
                                RowEnd = Counter + 1;
                                MoveToRow = RowEnd;
                                break;
                            }
                        }
                    }

                    FirstMovedRow = MoveToRow;
                    LastMovedRow = MoveToRow + BlockRange.Rows.Count - 1;
                }

                // The same insert row is used on the copy sheet, which keeps the two sheets
                // aligned.
                rngAfter = BCRStructure.BCRSheet.Rows[$"{MoveToRow}:{MoveToRow}"];
                rngAfter.Insert(XlInsertShiftDirection.xlShiftDown, BlockRange.Cut());
                rngAfter = BCRStructure.BCRCopySheet.Rows[$"{MoveToRow}:{MoveToRow}"];
                rngAfter.Insert(XlInsertShiftDirection.xlShiftDown, BlockRangeCopy.Cut());
            }

            // Select the moved rows
            rngAfter = BCRStructure.BCRSheet.Rows[$"{FirstMovedRow}:{LastMovedRow}"];
            // Selecting the moved rows keeps the selection on the task that was just moved.
            rngAfter.Select();

            // Only prompted moves scroll, since they can jump far from the visible area. In a
            // window split into four panes the fourth pane is scrolled, otherwise the window
            // itself.
            if (MoveBy == 0)
            {
                if (App.ActiveWindow.Panes.Count >= 4)
                {
                    App.ActiveWindow.Panes[4].ScrollRow = FirstMovedRow;
                }
                else
                {
                    App.ActiveWindow.ScrollRow = FirstMovedRow;
                }
            }

            // Restores the formatting removed earlier and calls ProtectSheet on both sheets, as
            // the early exits do.
            BCRStructure.AddCompareConditionalFormating(0);
            BCRStructure.ProtectSheet(BCRStructure.BCRSheet, true);
            BCRStructure.ProtectSheet(BCRStructure.BCRCopySheet, true);
        }
    }
}
