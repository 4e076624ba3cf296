/*
 * Marks each row of the resource areas for deletion and rewrites its time-phased values so the row
 * can be backed out. Future cells are zeroed and, unless DeleteType is "SZero", past cost is
 * reversed in a single cell. BCRSettings supplies the sheets, ranges and column numbers. Each area
 * is read into arrays, changed in memory and written back, and both sheets are then protected
 * again.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32 ;
using System.Runtime.CompilerServices ;


namespace WelviRix 
{
    partial class CommonFunctions
    {

        /// <summary>
        /// With "SZero", every non-empty cell is zeroed and nothing is reversed. "SequalsS"
        /// reverses all past cost, and "SequalsP" reverses only the share still incomplete. Any
        /// other value only zeroes future cells and sets the row markers.
        /// </summary>
        public void BCRDelete(string DeleteType )
        {
            double parsedValue = 0;
            //    Declare the Settings object and set it
            BCRSettings ThisBCR = new BCRSettings(true, false);
            // Returns before any sheet is read or written when the settings object flags that
            // processing should stop.
            if (ThisBCR.StopProcessing)
            {
                return;
            }
            var periodEndDates = ThisBCR.PEDateRange.Value ;

            DateTime dateNow = Convert.ToDateTime(ThisBCR.StatusDateRange.Value);
            // A period counts as past when its end date, taken at 23:59:59, is not after the last
            // second of the status day. dateThen, the start of that day, is the finish date given
            // to a reversed row.
            dateNow = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59);
            DateTime dateThen = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0);
            // The loop leaves this at the first period ending after the status day, which is the
            // open period. It stays 1 when every period has already ended.
            int PerformanceEndColumn = 1;
            for (int PEC = 1; PEC <= periodEndDates.GetUpperBound(1); PEC++)
            {
                DateTime ColumnDate = periodEndDates[1, PEC];
                if (ColumnDate >= dateNow)
                {
                    PerformanceEndColumn = PEC;
                    break;
                }
            }
            for (int AreaIndex = 1; AreaIndex <= ThisBCR.ResourceRange.Areas.Count; AreaIndex++)
            {
                // Resource and task-detail areas are paired by index, so both ranges need the same
                // number of areas in the same order.
                var ResourceValues = ThisBCR.ResourceRange.Areas[AreaIndex].Value2;
                var TaskDetails = ThisBCR.TaskDetailsRange.Areas[AreaIndex].Value2;
                int StartingRow = ThisBCR.ResourceRange.Areas[AreaIndex].Row;
                int rowRange = ThisBCR.ResourceRange.Areas[AreaIndex].Rows.Count;
                int EndingRow = StartingRow + rowRange - 1;
                int ColumnCount = ResourceValues.GetUpperBound(1);
                // Reset for each area, so the "Add" warning appears at most once per area.
                bool WarningIsOn = false;
                Excel.Range WWCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, 1], ThisBCR.BCRSheet.Cells[EndingRow, 2]];
                var WWRange = WWCells.Value;
                Excel.Range TaskDateCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, ThisBCR.TaskStartColumn], ThisBCR.BCRSheet.Cells[EndingRow, ThisBCR.TaskFinishColumn]];
                var TaskDateRange = TaskDateCells.Value2;
                double AccumulatedACWPDelta = 0;
                // Holds the last numeric past value seen, which the reversal excludes when it is
                // written back into that same cell.
                double CumACWPTemp = 0;
                // Rows marked "Add" cannot be replanned: they are neither zeroed nor rebooked, and
                // keep their marker.
                for (int RowIndex = 1; RowIndex <= rowRange; RowIndex++)
                {
                    // A marker containing both "Add" and "Import" is treated as an added row and
                    // skipped.
                    string marker = Convert.ToString(WWRange[RowIndex, 1]);
                    bool ImportedRow = false;
                    bool AddedRow = false;
                    if (marker != null)
                    {
                        if (marker.Contains("Import"))
                        {
                            ImportedRow = true;
                        }
                        if (marker.Contains("Add"))
                        {
                            AddedRow = true;
                        }
                    }
                    if (AddedRow)
                    {
                        if (!WarningIsOn)
                        {
                            MessageBox.Show(new Form() { TopMost = true }, "\"Add\" line detected and cannot be replanned.\r\nRestore Row(s) can be used to delete them if need be.\r\n\r\n");
                            WarningIsOn = true;
                        }
                        continue;
                    }
                    else if (ImportedRow)
                    {
                        WWRange[RowIndex, 1] = "DeleteImport";
                    }
                    else
                    {
                        WWRange[RowIndex, 1] = "Delete";
                    }
                    AccumulatedACWPDelta = 0;
                    int AddPerfMonth = 0;
                    int LastIni = 1;
                    // The row's second task-date value is kept before the loop so that zeroing a
                    // cell writes it back unchanged.
                    var AddDate = TaskDateRange[RowIndex, 2];
                    for (int ColumnIndex = 1; ColumnIndex <= ColumnCount; ColumnIndex++)
                    {
                        if (ResourceValues[RowIndex, ColumnIndex] != null)
                        {
                            // Column ColumnIndex of the area is matched to the same position in
                            // the period-end row, so both ranges must start at the same period.
                            DateTime compDate = Convert.ToDateTime(periodEndDates[1, ColumnIndex]);
                            compDate = new DateTime(compDate.Year, compDate.Month, compDate.Day, 23, 59, 59);
                            if (compDate > dateNow || DeleteType == "SZero")
                            {
                                ResourceValues[RowIndex, ColumnIndex] = 0;
                                TaskDateRange[RowIndex, 2] = AddDate;
                                LastIni = ColumnIndex;
                            }
                            else
                            {
                                // Non-numeric past cells are left as they are and add nothing to
                                // the total.
                                if (double.TryParse(Convert.ToString(ResourceValues[RowIndex, ColumnIndex]), out parsedValue))
                                {
                                    AccumulatedACWPDelta += ResourceValues[RowIndex, ColumnIndex];
                                    CumACWPTemp = ResourceValues[RowIndex, ColumnIndex];
                                }
                            }
                            if (compDate <= dateNow)
                            {
                                // Ends as the last past column holding a value, which is where the
                                // reversal goes by default.
                                AddPerfMonth = ColumnIndex;
                            }
                        }
                    }

                    if (AddPerfMonth != 0 && Math.Abs(AccumulatedACWPDelta) > 0 && DeleteType != "SZero")
                    {
                        // When the open period lies beyond the last past value, the reversal goes
                        // there instead. CumACWPTemp is cleared so that the whole past total is
                        // reversed.
                        if (PerformanceEndColumn > AddPerfMonth)
                        {
                            AddPerfMonth = PerformanceEndColumn;
                            CumACWPTemp = 0;
                        }
                        if (DeleteType == "SequalsS")
                        {
                            // For example, past values 10, 20 and 30 with 30 in the open period
                            // give -(60-30) = -30 there, so the row nets to 0.
                            ResourceValues[RowIndex, AddPerfMonth] = (AccumulatedACWPDelta - CumACWPTemp) * -1;
                            if (periodEndDates[1, LastIni] < dateThen)
                            {
                                TaskDateRange[RowIndex, 2] = dateThen;
                            }
                        }
                        if (DeleteType == "SequalsP")
                        {
                            // Defaults to 1 when percent complete is not numeric, which behaves
                            // like "SequalsS".
                            double PercentCompleteDelta = 1;
                            if (double.TryParse(Convert.ToString(TaskDetails[RowIndex, ThisBCR.PercentCompleteColumn]), out parsedValue))
                            {
                                PercentCompleteDelta = 1 - TaskDetails[RowIndex, ThisBCR.PercentCompleteColumn];
                            }
                            if (PercentCompleteDelta != 0)
                            {
                                // For example, past values 40 and 60, a later open period and 40%
                                // complete give -(100)*0.6 = -60, which leaves 40.
                                double reversal = (AccumulatedACWPDelta - CumACWPTemp) * PercentCompleteDelta * -1;
                                ResourceValues[RowIndex, AddPerfMonth] = reversal;
                                if (periodEndDates[1, LastIni] < dateThen && reversal != 0)
                                {
                                    TaskDateRange[RowIndex, 2] = dateThen;
                                }
                            }
                        }
                    }
                }
                // Unlocked before the arrays are written back, so edits in these columns stay
                // possible after the sheet is protected again.
                Excel.Range UnlockedCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, ThisBCR.UnlockedColumnStartNumber], ThisBCR.BCRSheet.Cells[EndingRow, ThisBCR.UnlockedColumnFinishNumber]];
                UnlockedCells.Locked = false;
                Excel.Range MultiuseCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, ThisBCR.MultiuseColumnNumber], ThisBCR.BCRSheet.Cells[EndingRow, ThisBCR.MultiuseColumnNumber]];
                MultiuseCells.Locked = false;
                //    Put back objects
                ThisBCR.ResourceRange.Areas[AreaIndex].Value2 = ResourceValues;
                WWCells.Value = WWRange;
                TaskDateCells.Value2 = TaskDateRange;
            }
            // Both sheets are protected again only after all areas are written.
            ThisBCR.ProtectSheet(ThisBCR.BCRSheet, true);
            ThisBCR.ProtectSheet(ThisBCR.BCRCopySheet, true);
        }
    }
}
