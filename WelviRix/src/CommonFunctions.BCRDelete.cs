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
        /// DeleteType selects the rebooking rule: "SZero" zeroes every period, "SequalsS" reverses
        /// past actuals, "SequalsP" reverses them scaled by remaining percent complete.
        /// </summary>
        public void BCRDelete(string DeleteType )
        {
            double AddTemp = 0;
            //    Declare the Settings object and set it
            BCRSettings ThisBCR = new BCRSettings(true, false);
            if (ThisBCR.StopProcessing)
            {
                return;
            }
            var performanceStartDate = ThisBCR.PEDateRange.Value ;

            DateTime dateNow = Convert.ToDateTime(ThisBCR.StatusDateRange.Value);
            // Pushing the status date to 23:59:59 makes any column dated on that day count as on
            // or before it.
            dateNow = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 23, 59, 59);
            DateTime dateThen = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0);
            int PerformanceEndColumn = 1;
            // Stays 1 if no column date reaches the status date, so rebooking then falls back to
            // the first column.
            for (int PEC = 1; PEC <= performanceStartDate.GetUpperBound(1); PEC++)
            {
                DateTime ColumnDate = performanceStartDate[1, PEC];
                if (ColumnDate >= dateThen)
                {
                    PerformanceEndColumn = PEC;
                    break;
                }
            }
            for (int ObjectIndex = 1; ObjectIndex <= ThisBCR.ResourceRange.Areas.Count; ObjectIndex++)
            {
                var CriticalityRange = ThisBCR.ResourceRange.Areas[ObjectIndex].Value2;
                var PlannedRange = ThisBCR.TaskDetailsRange.Areas[ObjectIndex].Value2;
                int StartingRow = ThisBCR.ResourceRange.Areas[ObjectIndex].Row;
                int rowRange = ThisBCR.ResourceRange.Areas[ObjectIndex].Rows.Count;
                int EndingRow = StartingRow + rowRange - 1;
                int ColumnCount = CriticalityRange.GetUpperBound(1);
                bool WarningIsOn = false;
                Excel.Range WWCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, 1], ThisBCR.BCRSheet.Cells[EndingRow, 2]];
                var WWRange = WWCells.Value;
                Excel.Range TaskDateCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, ThisBCR.TaskStartColumn], ThisBCR.BCRSheet.Cells[EndingRow, ThisBCR.TaskFinishColumn]];
                var TaskDateRange = TaskDateCells.Value2;
                double AccumulatedACWPDelta = 0;
                double CumACWPTemp = 0;
                // Rows marked "Add" cannot be replanned: they are neither zeroed nor rebooked, and
                // keep their marker.
                for (int FirstAddRow = 1; FirstAddRow <= rowRange; FirstAddRow++)
                {
                    // Convert.ToString turns an empty cell into an empty string, so only a
                    // non-string null would skip the marker checks.
                    string foo = Convert.ToString(WWRange[FirstAddRow, 1]);
                    bool ImportedRow = false;
                    bool AddedRow = false;
                    if (foo != null)
                    {
                        if (foo.Contains("Import"))
                        {
                            ImportedRow = true;
                        }
                        if (foo.Contains("Add"))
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
                        // Imported rows keep their origin in the marker so they stay
                        // distinguishable from ordinary deletions.
                        WWRange[FirstAddRow, 1] = "DeleteImport";
                    }
                    else
                    {
                        WWRange[FirstAddRow, 1] = "Delete";
                    }
                    // Reset per row so one row's actuals never carry into the next.
                    AccumulatedACWPDelta = 0;
                    int AddPerfMonth = 0;
                    int LastIni = 1;
                    var AddDate = TaskDateRange[FirstAddRow, 2];
                    for (int LastAddRow = 1; LastAddRow <= ColumnCount; LastAddRow++)
                    {
                        if (CriticalityRange[FirstAddRow, LastAddRow] != null)
                        {
                            DateTime compDate = Convert.ToDateTime(performanceStartDate[1, LastAddRow]);
                            compDate = new DateTime(compDate.Year, compDate.Month, compDate.Day, 23, 59, 59);
                            // Periods after the status date are always zeroed; with "SZero" every
                            // period is zeroed, past actuals included.
                            if (compDate > dateNow || DeleteType == "SZero")
                            {
                                CriticalityRange[FirstAddRow, LastAddRow] = 0;
                                TaskDateRange[FirstAddRow, 2] = AddDate;
                                // Remembers the last column cleared, whose date later decides
                                // whether the finish date is moved.
                                LastIni = LastAddRow;
                            }
                            else
                            {
                                // Non-numeric cells are skipped so text in a period does not break
                                // the sum.
                                if (double.TryParse(Convert.ToString(CriticalityRange[FirstAddRow, LastAddRow]), out AddTemp))
                                {
                                    AccumulatedACWPDelta += CriticalityRange[FirstAddRow, LastAddRow];
                                    // Holds the value of the latest past period, which is left out
                                    // of the reversal when the booking lands in that same column.
                                    CumACWPTemp = CriticalityRange[FirstAddRow, LastAddRow];
                                }
                            }
                            if (compDate <= dateNow)
                            {
                                // Ends as the last period on or before the status date that has a
                                // value.
                                AddPerfMonth = LastAddRow;
                            }
                        }
                    }

                    if (AddPerfMonth != 0 && Math.Abs(AccumulatedACWPDelta) > 0 && DeleteType != "SZero")
                    {
                        // When the status period lies after the last filled past period, the
                        // reversal goes into the status period and nothing is excluded; e.g.
                        // actuals 10 and 5 give -15 there instead of -10 in the period holding 5.
                        if (PerformanceEndColumn > AddPerfMonth)
                        {
                            AddPerfMonth = PerformanceEndColumn;
                            CumACWPTemp = 0;
                        }
                        if (DeleteType == "SequalsS")
                        {
                            // Overwrites the last past period with the negated earlier actuals;
                            // e.g. 10 and 5 with the target on the 5 gives -10.
                            CriticalityRange[FirstAddRow, AddPerfMonth] = (AccumulatedACWPDelta - CumACWPTemp) * -1;
                            if (performanceStartDate[1, LastIni] < dateThen)
                            {
                                TaskDateRange[FirstAddRow, 2] = dateThen;
                            }
                        }
                        if (DeleteType == "SequalsP")
                        {
                            // Defaults to a full reversal when percent complete is not numeric.
                            double PercentCompleteDelta = 1;
                            if (double.TryParse(Convert.ToString(PlannedRange[FirstAddRow, ThisBCR.PercentCompleteColumn]), out AddTemp))
                            {
                                // E.g. 40% complete (0.4) reverses 60% of the actuals.
                                PercentCompleteDelta = 1 - PlannedRange[FirstAddRow, ThisBCR.PercentCompleteColumn];
                            }
                            // A task already at 100% needs no rebooking.
                            if (PercentCompleteDelta != 0)
                            {
                                double yearDelta = (AccumulatedACWPDelta - CumACWPTemp) * PercentCompleteDelta * -1;
                                CriticalityRange[FirstAddRow, AddPerfMonth] = yearDelta;
                                if (performanceStartDate[1, LastIni] < dateThen && yearDelta != 0)
                                {
                                    TaskDateRange[FirstAddRow, 2] = dateThen;
                                }
                            }
                        }
                    }
                }
                // Re-unlocks the editable columns before the sheets are protected again at the
                // end.
                Excel.Range UnlockedCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, ThisBCR.UnlockedColumnStartNumber], ThisBCR.BCRSheet.Cells[EndingRow, ThisBCR.UnlockedColumnFinishNumber]];
                UnlockedCells.Locked = false;
                Excel.Range MultiuseCells = ThisBCR.BCRSheet.Range[ThisBCR.BCRSheet.Cells[StartingRow, ThisBCR.MultiuseColumnNumber], ThisBCR.BCRSheet.Cells[EndingRow, ThisBCR.MultiuseColumnNumber]];
                MultiuseCells.Locked = false;
                //    Put back objects
                ThisBCR.ResourceRange.Areas[ObjectIndex].Value2 = CriticalityRange;
                WWCells.Value = WWRange;
                TaskDateCells.Value2 = TaskDateRange;
            }
            // Protection is applied only after all areas are written, since writes to locked cells
            // would fail.
            ThisBCR.ProtectSheet(ThisBCR.BCRSheet, true);
            ThisBCR.ProtectSheet(ThisBCR.BCRCopySheet, true);
        }
    }
}
