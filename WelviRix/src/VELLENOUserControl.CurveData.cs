/*
 * Spreads a resource usage amount across the period columns of one row of BCRSheet, following a
 * chosen curve shape. CurveData takes the task's start and finish either from the Start and Finish
 * fields or, when a row is given, from that row's date cells, which it checks against the
 * period-end calendar. It then treats the first PastCellValue + 1 periods as frozen, may offer to
 * lower the amount by usage already sitting in frozen periods after StatusDate, and maps the dates
 * to first and last period indexes. The curve becomes percentage weights or, for Full Time
 * Equivalents, absolute per-period values. These are written as one row into the period columns,
 * and the usage column gets the total unless it holds a ROUND(SUM formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        /// <summary>
        /// CUsage is the amount to spread, and the freeze prompt may lower it. RowToUse 0 means
        /// WorkingRow with the dates from Start and Finish; any other row has its own date cells
        /// read and checked first. Every early return happens before anything is written to the
        /// sheet.
        /// </summary>
        public void CurveData(double CUsage, Int32 NumRows, Int32 RowToUse = 0)
        {
            DateTime TempStart;
            double parsedValue;
            DateTime TempFinish;
            // Period-end dates in sheet order. Calendar index i matches column
            // ResourceSpreadStartColumn + i, which is how the final write places values.
            List<DateTime> TaskPEDatesList = new List<DateTime>();
            foreach (dynamic PE in PEDates.Value)
            {
                DateTime TempPE = Convert.ToDateTime(PE);
                TaskPEDatesList.Add(TempPE);
            }
            DateTime CurveStart = Convert.ToDateTime(Start);
            DateTime CurveFinish = Convert.ToDateTime(Finish);
            Range UpdateSpreadRange;
            // Stays true unless the task lies wholly inside frozen periods, in which case nothing
            // in the row is touched.
            bool CurveDataFlag = true;
            if (RowToUse == 0)
            {
                // With no row given, the Start and Finish dates stay in use and no date checks
                // run.
                RowToUse = WorkingRow;
            }
            else
            {
                dynamic StartValue = BCRSheet.Cells[RowToUse, TaskStartColumnNum].Value;
                dynamic FinishValue = BCRSheet.Cells[RowToUse, TaskFinishColumnNum].Value;
                // An unparsable date, a start after the finish, or a finish past the calendar's
                // end each stop the run. CurveIssue is set to true, a message names the row, and
                // nothing is written.
                if (!DateTime.TryParse(Convert.ToString(StartValue), out TempStart))
                {
                    MessageBox.Show(new Form { TopMost = true }, "Could not convert Start in Row " + RowToUse + ". Process will stop at this row. Re-run from this row after the issue is resolved.");
                    CurveIssue = true;
                    return;
                }
                if (!DateTime.TryParse(Convert.ToString(FinishValue), out TempFinish))
                {
                    MessageBox.Show(new Form { TopMost = true }, "Could not convert Finish in Row " + RowToUse + ". Process will stop at this row. Re-run from this row after the issue is resolved.");
                    CurveIssue = true;
                    return;
                }
                if (TempStart > TempFinish)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Start is greater than Finish in Row " + RowToUse + ". Process will stop at this row. Re-run from this row after the issue is resolved.");
                    CurveIssue = true;
                    return;
                }
                // The last period-end bounds the calendar; a later finish would have no period to
                // map to.
                if (TempFinish > TaskPEDatesList[TaskPEDatesList.Count - 1])
                {
                    MessageBox.Show(new Form { TopMost = true }, "Finish is greater than Calendar Finish in Row " + RowToUse + ". Process will stop at this row. Re-run from this row after the issue is resolved.");
                    CurveIssue = true;
                    return;
                }
                CurveStart = Convert.ToDateTime(StartValue);
                CurveFinish = Convert.ToDateTime(FinishValue);
            }
            // Calendar indexes 0 through PastCellValue are frozen, so the first writable column is
            // ResourceSpreadStartColumn + PastCellValue + 1. If that is past the finish column, no
            // period is left. This return does not set CurveIssue.
            if (ResourceSpreadStartColumn + PastCellValue + 1 > ResourceSpreadFinishColumn)
            {
                MessageBox.Show(new Form { TopMost = true }, "Not enough calendar periods to add freeze periods.  Change freeze settings or add more calendar dates.");
                return;
            }
            // Every unfrozen period column of the row. The default curve reads it, and it is
            // cleared before a new spread is written.
            UpdateSpreadRange = BCRSheet.Range[BCRSheet.Cells[RowToUse, ResourceSpreadStartColumn + PastCellValue + 1], BCRSheet.Cells[RowToUse, ResourceSpreadFinishColumn]];
            CurveDataFlag = true;
            if (PastCellValue > 0)
            {
                // StatusCell is the end of the last frozen period. A task that starts on or before
                // it and ends after it straddles the freeze. One that ends on or before it is
                // skipped. One that starts after it falls through and is spread normally.
                DateTime StatusCell = TaskPEDatesList[PastCellValue];
                if (CurveStart <= StatusCell && CurveFinish > StatusCell)
                {
                    // CFinishIndex is the period holding StatusDate, and LockedRange runs from the
                    // next period through the last frozen one. Example: ends Jan 31, Feb 28, Mar
                    // 31, Apr 30, StatusDate Feb 15, PastCellValue 3 give CFinishIndex 1 and a
                    // range over the Mar and Apr columns.
                    int CFinishIndex = TaskPEDatesList.FindIndex(x => x >= TaskPEDatesList.Where(s => s >= StatusDate).Min());
                    Range LockedRange = BCRSheet.Range[BCRSheet.Cells[RowToUse, ResourceSpreadStartColumn + CFinishIndex + 1], BCRSheet.Cells[RowToUse, ResourceSpreadStartColumn + PastCellValue]];
                    double Check = App.WorksheetFunction.Sum(LockedRange);
                    // The amount is questioned only when the freeze reaches past the status date
                    // and those periods hold usage. Example: CUsage 500 with 120 locked offers
                    // 380. Yes replaces CUsage, No keeps 500, and Cancel stops with nothing
                    // written.
                    if (StatusCell > StatusDate && Check != 0)
                    {
                        double LockedRemaining = Math.Round(Check, 2);
                        double LockedTotal = Math.Round(CUsage, 2);
                        double NewTotal = Math.Round(CUsage - Check, 2);
                        string warningCaption = "Baseline Change Control";
                        string usageWarning = "There are locked periods greater than the status date (Freeze Periods). It's easy to forget to reduce your curved amount to account for these locked periods.\r\n\r\n" +
                            "Locked remaining usage is:  " + LockedRemaining + "\r\n" +
                            "You are requesting to curve the following amount to unlocked periods:  " + LockedTotal + "\r\n\r\n" +
                            "Would you like to change this amount to  :  " + Math.Round(CUsage - Check, 2) + "\r\n";
                        // This method reads UsageWarningDisplayed but never sets it.
                        if (UsageWarningDisplayed == false)
                        {
                            DialogResult dialogResult = MessageBox.Show(new Form { TopMost = true }, usageWarning, warningCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (dialogResult == DialogResult.Yes)
                            {
                                CUsage = NewTotal;
                            }
                            if (dialogResult == DialogResult.Cancel)
                            {
                                return;
                            }
                        }
                    }
                }
                else if (CurveFinish <= StatusCell)
                {
                    // Task lies wholly in frozen periods: no clearing, no spread and no usage
                    // write follow.
                    CurveDataFlag = false;
                }
            }
            if (CurveDataFlag == true)
            {
                // Set false only by the default curve when the row already holds the wanted
                // spread. Clearing and writing the period cells then both skip.
                Boolean PercentageCurve = true;
                List<double> CurveList = new List<double>();
                string CurveToUse = (string)CbCurve.SelectedValue;
                double[] CurveArray = new double[0];
                DateTime ActualStart = CurveStart;
                // The curve may not begin before the first second after the last frozen period
                // end, so its values land only in writable columns.
                if (PastCellValue > 0 && PastCellValue < TaskPEDatesList.Count)
                {
                    ActualStart = TaskPEDatesList[PastCellValue].AddSeconds(1);
                }
                if (CurveStart < ActualStart)
                {
                    CurveStart = ActualStart;
                }
                // Each index is that of the first period ending on or after the date, given
                // ascending dates. Example: ends Jan 31, Feb 28, Mar 31 with CurveStart Feb 10 and
                // CurveFinish Mar 15 give indexes 1 and 2, so UpdatedTaskPEDatesList holds Feb 28
                // and Mar 31.
                var CurveStartIndex = TaskPEDatesList.FindIndex(x => x >= TaskPEDatesList.Where(s => s >= CurveStart).Min());
                var CurveFinishIndex = TaskPEDatesList.FindIndex(x => x >= TaskPEDatesList.Where(f => f >= CurveFinish).Min());
                List<DateTime> UpdatedTaskPEDatesList = (TaskPEDatesList.Skip(CurveStartIndex)).Take(CurveFinishIndex - CurveStartIndex + 1).ToList();
                // Ten equal weights. Used for Equally By Period and as the fallback when a weight
                // list sums to zero.
                string Ten = "10, 10, 10, 10, 10, 10, 10, 10, 10, 10";
                double[,] ArrayToUse;
                string UsageCellString;

                try
                {
                // Named shapes and the ten custom settings are comma-separated weight strings
                // parsed into numbers, later passed to Curves.Spread with the period count.
                switch (CurveToUse)
                {
                    case "Back Load":
                        CurveArray = Array.ConvertAll(Curves.BackLoad.Split(','), double.Parse);
                        break;
                    case "Front Load":
                        CurveArray = Array.ConvertAll(Curves.FrontLoad.Split(','), double.Parse);
                        break;
                    case "Bell":
                        CurveArray = Array.ConvertAll(Curves.Bell.Split(','), double.Parse);
                        break;
                    case "Camel":
                        CurveArray = Array.ConvertAll(Curves.Camel.Split(','), double.Parse);
                        break;
                    case "Duck":
                        CurveArray = Array.ConvertAll(Curves.Duck.Split(','), double.Parse);
                        break;
                    case "Reverse Duck":
                        CurveArray = Array.ConvertAll(Curves.ReverseDuck.Split(','), double.Parse);
                        break;
                    case "Custom 1":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve1.Split(','), double.Parse);
                        break;
                    case "Custom 2":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve2.Split(','), double.Parse);
                        break;
                    case "Custom 3":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve3.Split(','), double.Parse);
                        break;
                    case "Custom 4":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve4.Split(','), double.Parse);
                        break;
                    case "Custom 5":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve5.Split(','), double.Parse);
                        break;
                    case "Custom 6":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve6.Split(','), double.Parse);
                        break;
                    case "Custom 7":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve7.Split(','), double.Parse);
                        break;
                    case "Custom 8":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve8.Split(','), double.Parse);
                        break;
                    case "Custom 9":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve9.Split(','), double.Parse);
                        break;
                    case "Custom 10":
                        CurveArray = Array.ConvertAll(Properties.Settings.Default.CustomCurve10.Split(','), double.Parse);
                        break;
                    case "Equally By Period":
                        CurveArray = Array.ConvertAll(Ten.Split(','), double.Parse);
                        break;

                        case "Full Time Equivalents":
                        {
                            // Full Time Equivalents builds absolute values rather than weights:
                            // each period's AvailableHours value times CUsage. A single period
                            // gets that plain product; with more, the first and last periods are
                            // scaled by how much of them the task covers.
                            List<double> CWPHList = new List<double>();
                            foreach (dynamic AH in AvailableHours.Value)
                            {
                                double periodValue = Convert.ToDouble(AH);
                                CWPHList.Add(periodValue);
                            }
                            // Skip and Take keep the AvailableHours entries for the same calendar
                            // indexes as UpdatedTaskPEDatesList.
                            List<double> UpdatedCWPHDatesList = (CWPHList.Skip(CurveStartIndex)).Take(CurveFinishIndex - CurveStartIndex + 1).ToList();
                            List<double> FTECurveList = new List<double>();
                            FTECurveList.Add(UpdatedCWPHDatesList[0] * CUsage);
                            if (UpdatedCWPHDatesList.Count() > 1)
                            {
                                FTECurveList = new List<double>();
                                DateTime StartLessOne;
                                // StartLessOne is the first second of the first curve period: one
                                // second after the previous period end. In the calendar's first
                                // period, where there is none, it is one second after StatusDate.
                                if (CurveStartIndex == 0)
                                {
                                        StartLessOne = StatusDate.AddSeconds(1);
                                }
                                else
                                {
                                    StartLessOne = TaskPEDatesList[CurveStartIndex - 1].AddSeconds(1);
                                }
                                // Share of the first period from CurveStart to its end. Example:
                                // previous end Jan 31, first end Feb 28, CurveStart Feb 14 give
                                // about 14 of 28 days, so roughly 0.5 of that period's hours.
                                double FirstMfactor = (UpdatedTaskPEDatesList[0] - CurveStart).TotalDays / (UpdatedTaskPEDatesList[0] - StartLessOne).TotalDays;
                                FTECurveList.Add(FirstMfactor * UpdatedCWPHDatesList[0] * CUsage);
                                if (UpdatedCWPHDatesList.Count() > 2)
                                {
                                    for (int i = 1; i < UpdatedCWPHDatesList.Count() - 1; i++)
                                    {
                                        FTECurveList.Add(UpdatedCWPHDatesList[i] * CUsage);
                                    }
                                }
                                // Share of the last period from its first second to CurveFinish; a
                                // finish on the period end gives about 1.
                                double LastMfactor = (CurveFinish - UpdatedTaskPEDatesList[UpdatedTaskPEDatesList.Count - 2].AddSeconds(1)).TotalDays / (UpdatedTaskPEDatesList[UpdatedTaskPEDatesList.Count - 1] - UpdatedTaskPEDatesList[UpdatedTaskPEDatesList.Count - 2].AddSeconds(1)).TotalDays;
                                FTECurveList.Add(LastMfactor * UpdatedCWPHDatesList[UpdatedCWPHDatesList.Count - 1] * CUsage);
                            }
                            CurveArray = FTECurveList.ToArray();
                            break;
                        }
                    case "Available Hours (Recommended)":
                    {
                        // Builds the same prorated hours as Full Time Equivalents but without
                        // CUsage, so they act as weights. A single period gets weight 100.
                        List<double> CWPHList = new List<double>();
                        foreach (dynamic AH in AvailableHours.Value)
                        {
                            double periodValue = Convert.ToDouble(AH);
                            CWPHList.Add(periodValue);
                        }
                        List<double> UpdatedCWPHDatesList = (CWPHList.Skip(CurveStartIndex)).Take(CurveFinishIndex - CurveStartIndex + 1).ToList();
                        List<double> CWPHCurveList = new List<double>();
                        CWPHCurveList.Add(100);
                        if (UpdatedCWPHDatesList.Count() > 1)
                        {
                            CWPHCurveList = new List<double>();
                            DateTime StartLessOne;
                            if (CurveStartIndex == 0)
                            {
                                    StartLessOne = StatusDate.AddSeconds(1);
                                }
                            else
                            {
                                StartLessOne = TaskPEDatesList[CurveStartIndex - 1].AddSeconds(1);
                            }
                            double FirstMfactor = (UpdatedTaskPEDatesList[0] - CurveStart).TotalDays / (UpdatedTaskPEDatesList[0] - StartLessOne).TotalDays;
                            CWPHCurveList.Add(FirstMfactor * UpdatedCWPHDatesList[0]);
                            if (UpdatedCWPHDatesList.Count() > 2)
                            {
                                for (int i = 1; i < UpdatedCWPHDatesList.Count() - 1; i++)
                                {
                                    CWPHCurveList.Add(UpdatedCWPHDatesList[i]);
                                }
                            }
                            double LastMfactor = (CurveFinish - UpdatedTaskPEDatesList[UpdatedTaskPEDatesList.Count - 2].AddSeconds(1)).TotalDays / (UpdatedTaskPEDatesList[UpdatedTaskPEDatesList.Count - 1] - UpdatedTaskPEDatesList[UpdatedTaskPEDatesList.Count - 2].AddSeconds(1)).TotalDays;
                            CWPHCurveList.Add(LastMfactor * UpdatedCWPHDatesList[UpdatedCWPHDatesList.Count - 1]);
                        }
                        double CWPHSumation = CWPHCurveList.Sum();
                        if (CWPHSumation != 0)
                        {
                            double[] CWPHValueArray = new double[CWPHCurveList.Count];
                            double CWPHTotal = 0;
                            for (int i = 0; i < CWPHCurveList.Count; i++)
                            {
                                // Weights become percentages of their sum. Example: 80, 160, 40
                                // sum to 280 and become about 28.57, 57.14 and 14.29.
                                CWPHValueArray[i] = CWPHCurveList[i] / CWPHSumation * 100;
                                CWPHTotal += CWPHValueArray[i];
                            }
                            // The last weight absorbs any floating-point residual so the set adds
                            // to exactly 100.
                            if (CWPHTotal != 100)
                            {
                                CWPHValueArray[CWPHValueArray.Length - 1] += 100 - CWPHTotal;
                            }
                            CurveArray = CWPHValueArray;
                        }
                        else
                        {
                            // When every covered period has zero hours, equal weights are used
                            // instead.
                            CurveArray = Array.ConvertAll(Ten.Split(','), double.Parse);
                        }
                        break;
                    }

                        default:
                    {
                        // Any other curve name uses the values already in the row's unfrozen
                        // columns as the shape. A blank cell counts as 0 in ReturnList only. A
                        // filled but non-numeric cell counts as 0 in both lists. So AvilHoursList,
                        // the weights, has one entry per non-blank cell.
                        List<double> AvilHoursList = new List<double>();
                        List<double> ReturnList = new List<double>();
                        foreach (dynamic AH in UpdateSpreadRange.Value)
                        {
                            double periodValue = 0;
                            if (AH != null)
                            {
                                if (double.TryParse(Convert.ToString(AH), out parsedValue))
                                    {
                                    periodValue = Convert.ToDouble(AH);
                                }
                                AvilHoursList.Add(periodValue);
                            }
                            ReturnList.Add(periodValue);
                        }

                        // ReturnList starts at the first period after the frozen ones, so its
                        // indexes are moved by PastCellValue + 1 onto the calendar's.
                        int NotZeroIndex = ReturnList.FindIndex(x => x != 0) + PastCellValue + 1;
                        // When every cell is zero, both FindIndex calls give -1 and both indexes
                        // become PastCellValue.
                        int LastNotZeroIndex = ReturnList.FindLastIndex(x => x != 0) + PastCellValue + 1;
                        double SumAvialberHours = AvilHoursList.Sum();
                        double SumCheck = Math.Round(SumAvialberHours, 2);
                        // If the nonzero values run exactly from the curve's first to last period
                        // and their total, rounded to 2 places, equals CUsage, the row already
                        // holds this spread. break then leaves the switch with PercentageCurve
                        // false.
                        if (NotZeroIndex == CurveStartIndex && LastNotZeroIndex == CurveFinishIndex)
                        {
                            if (SumCheck == CUsage)
                            {
                                PercentageCurve = false;
                                break;
                            }
                        }
               
                        // Otherwise the existing values are turned into percentage weights, the
                        // same way as the available-hours curve.
                        if (SumAvialberHours != 0)
                        {
                            double[] AvailableHoursArray = new double[AvilHoursList.Count];
                            double TotalAHPercentage = 0;
                            for (int i = 0; i < AvilHoursList.Count; i++)
                            {
                                AvailableHoursArray[i] = AvilHoursList[i] / SumAvialberHours * 100;
                                TotalAHPercentage += AvailableHoursArray[i];
                            }
                            if (TotalAHPercentage != 100)
                            {
                                AvailableHoursArray[AvailableHoursArray.Length - 1] += 100 - TotalAHPercentage;
                            }
                            CurveArray = AvailableHoursArray;
                        }
                        else
                        {
                            CurveArray = Array.ConvertAll(Ten.Split(','), double.Parse);
                        }
                        break;
                    }

                    }
                }
                catch
                {
                    // The bare catch takes any exception raised while building the curve, not only
                    // a parse failure, and stops before anything is written.
                    MessageBox.Show(new Form { TopMost = true }, CurveToUse + " contains a non numeric value.  \r\nUpdate curve and re-run.");
                    return;
                }

                    CurveList = new List<double>();
                    
                    ArrayToUse = new double[1, CurveArray.Length];
                    // Full Time Equivalents values are already per-period amounts and are copied
                    // straight into the one-row array. Every other curve is a weight list handed
                    // to Curves.Spread with the UpdatedTaskPEDatesList period count and CUsage.
                    if (CurveToUse == "Full Time Equivalents")
                    {
                        for (int x = 0; x < CurveArray.Length; x++)
                        {
                            CurveList.Add(CurveArray[x]);
                            if (PercentageCurve == false)
                            {
                                ArrayToUse[0, x] = CurveList[x];
                            }
                            else
                            {
                                ArrayToUse[0, x] = CurveArray[x];
                            }
                        }
                    }
                    else
                    {
                        CurveList = Curves.Spread(CurveArray, UpdatedTaskPEDatesList.Count(), CUsage);
                        // ArrayToUse is resized to however many values Curves.Spread returns.
                        ArrayToUse = new double[1, CurveList.Count];
                        for (int i = 0; i < CurveList.Count; i++)
                        {
                            ArrayToUse[0, i] = CurveList[i];
                        }
                    }

                if (PercentageCurve == true)
                {
                    // Clears every unfrozen period cell in the row, not just the curve's, so old
                    // values outside the new start and finish do not remain.
                    UpdateSpreadRange.Value = null;
                }

                // Write Usage value to BCR, in the row that was spread
                UsageCellString = Convert.ToString(BCRSheet.Cells[RowToUse, ResourceUsageColumnNum].Formula);
                // A usage formula beginning with =ROUND(SUM is kept as it is. Otherwise the spread
                // total is written, or CUsage when that total is 0. Formula also returns plain
                // values as text, and the Length test short-circuits before Substring can run past
                // a short string.
                if (UsageCellString.Length >= 10 && UsageCellString.Substring(0, 10) == "=ROUND(SUM") { } else
                {
                    if (CurveList.Sum() == 0)
                    {
                        BCRSheet.Cells[RowToUse, ResourceUsageColumnNum].Value = CUsage;
                    }
                    else
                    {
                        BCRSheet.Cells[RowToUse, ResourceUsageColumnNum].Value = CurveList.Sum();
                    }
                }
                // The write starts at the task's start period column. ArrayToUse is one row wide
                // with one value per period. Kept values (PercentageCurve false) are not written
                // over: ArrayToUse is empty then.
                if (PercentageCurve == true)
                    BCRSheet.Range[BCRSheet.Cells[RowToUse, ResourceSpreadStartColumn + CurveStartIndex], BCRSheet.Cells[RowToUse, ResourceSpreadStartColumn + CurveFinishIndex]].Value2 = ArrayToUse;
            }
        }
    }
}
