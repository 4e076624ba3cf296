using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    partial class CommonFunctions
    {

        public partial class BCRSettings
        {
            /// <summary>
            /// Disables some properties to increase good performance and removes the protection
            /// </summary>
            /// <param name="sheet"></param>
            public void UnprotectSheet(Worksheet sheet)
            {
                // ProtectSheet turns screen updating and automatic calculation back on, so the two
                // calls are meant to be used as a pair.
                CommonFunctions.App.ScreenUpdating = false;

                // prevent calculations
                sheet.Application.Calculation = XlCalculation.xlCalculationManual;

                // unprotect
                sheet.Unprotect();

                // 2014-08-07 - Support for column hiding
                // Store actual visibility state of columns; hidden columns to List; after that show all columns for processing
                if (sheet.Name == "Changes")
                {
                    // Built only for the Changes sheet, one entry per used-range column in
                    // left-to-right order. ProtectSheet reads it back by position, so it must be
                    // filled before line 41 unhides everything.
                    ColumnVisibilityStatus = new List<bool>();
                    foreach (Excel.Range column in sheet.UsedRange.EntireColumn.Columns)
                    {
                        ColumnVisibilityStatus.Add(column.Hidden);
                    }
                }
                // Every column is shown so later processing sees all of them. The saved state is
                // put back when ProtectSheet runs with RestoreVisible set.
                sheet.Columns.EntireColumn.Hidden = false;
            }

            /// <summary>
            /// Protects the given sheet
            /// </summary>
            /// <param name="sheet"></param>
            public void ProtectSheet(Worksheet sheet, bool RestoreVisible = true)
            {
                // 2019-03-21
                if (sheet.Name == "Changes" & RestoreVisible)
                {
                    // The whole used range is unlocked first so that only the cells locked below
                    // stay locked. The Locked flag only takes effect once Protect is called.
                    sheet.UsedRange.Locked = false;

                    // update all columns to which should not by edited
                    foreach (int column in LockedColumns)
                    {
                        Range range = (Range)sheet.Columns[column];

                        if (FormulaLockedColumns.Contains(column))
                        {
                            // lock formulas
                            try
                            {
                                // SpecialCells throws when the column holds no formulas, which is
                                // why the catch is there. Only formula cells get locked, so value
                                // cells in the column stay editable.
                                range.SpecialCells(XlCellType.xlCellTypeFormulas).Locked = true;
                            }
                            catch
                            {
                                // ignore empty columns
                            }
                        }
                        else
                        {
                            // lock whole column
                            range.Locked = true;
                        }
                    }

                    // update headers and footers
                    if (HeaderRange != null)
                    {
                        HeaderRange.Locked = true;
                    }

                    if (FooterRange != null)
                    {
                        FooterRange.Locked = true;
                    }

                    // 2014-08-07 - Support for column hiding
                    // Restore previous visibility state of columns
                    for (int col = 0; col < ColumnVisibilityStatus.Count; col++)
                    {
                        ((Range)sheet.Range[sheet.Cells[1, col + 1], sheet.Cells[1, col + 1]]).EntireColumn.Hidden = ColumnVisibilityStatus[col];
                    }

                    // 2016-07-18
                    // we allow resource speadfrom greater then 1 to support two planers
                    if (PastCellValue >= 0)
                    {
                        // This locks the past-period columns from ResourceSpreadStartColumn
                        // through ResourceSpreadStartColumn + PastCellValue. A PastCellValue of 0
                        // locks one column and 2 locks three, across detail rows
                        // StartDetailRow..RowCount.
                        Range range = BCRSheet.Range[BCRSheet.Cells[StartDetailRow, ResourceSpreadStartColumn], BCRSheet.Cells[RowCount, ResourceSpreadStartColumn + PastCellValue]];
                        range.Locked = true;
                    }
                }

                if (sheet != null)
                {
                    // 2019-03-19 this was tricky as locked cells simply does not work if there is sort button in the table to enable sorting by column
                    //http://social.msdn.microsoft.com/forums/en-US/vsto/thread/135a2c81-abc6-4254-bfa0-fb2bf774ff8f
                    // sorting stays disabled, formatting columns and filtering are allowed

                    sheet.Protect(
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                true,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                Type.Missing,
                                true,
                                Type.Missing);
                }

                // allow calculations
                sheet.Application.Calculation = XlCalculation.xlCalculationAutomatic;

                CommonFunctions.App.ScreenUpdating = true;
            }

            /// <summary>
            /// Removes conditional formated cells from the sheet and store it in the global variable
            /// </summary>
            public void RemoveCompareConditionalFormating()
            {
                Range range = BCRSheet.UsedRange;

                // A new list replaces any earlier cache, so only the most recent removal can be
                // restored.
                CommonFunctions.OldFCs = new List<CommonFunctions.OldFormatConditions>();

                //save conditions into the list
                // 2016-08-24 - we need to save conditions into the cell formatin condition itself
                foreach (Excel.FormatCondition fc in range.FormatConditions)
                {
                    // The values are copied out here because the FormatCondition objects are gone
                    // after the Delete below.
                    CommonFunctions.OldFCs.Add(new OldFormatConditions(fc.Formula1, fc.AppliesTo, fc.StopIfTrue, fc.Interior.Color, fc.Font.Color));
                }

                // This clears the conditions on every cell of the sheet, not only the used range
                // that was read.
                BCRSheet.Cells.FormatConditions.Delete();
            }

            /// <summary>
            /// Adds cached conditional formating
            /// </summary>
            /// <param name="RowCountChange">To add extra rows to the formatting</param>
            public void AddCompareConditionalFormating(int RowCountChange = 0)
            {
                // can be changed by "Selected Rows Only" condition
                int rowCnt = RowCount + RowCountChange;

                // post conditions back
                // we need to do our best as the conditions were applied on different ranges (rows)
                foreach (CommonFunctions.OldFormatConditions fc in CommonFunctions.OldFCs)
                {
                    Range appliesTo = fc.AppliesTo;

                    // This is the last row the range would reach if it started at StartDetailRow.
                    // For example, 10 rows with StartDetailRow 5 gives 14, which is then compared
                    // with rowCnt.
                    int lastRowFromStart = appliesTo.Rows.Count + StartDetailRow - 1;

                    // 2019-03-21
                    if (appliesTo.Row > StartDetailRow || lastRowFromStart != rowCnt)
                    {
                        // 2019-03-21
                        // part of the range was removed so we need to extendit

                        // Resource Spread has always origin in A1
                        if (appliesTo.Row != 1)
                        {
                            int firstColumn = appliesTo.Column;
                            int lastColumn = firstColumn + appliesTo.Columns.Count - 1;

                            // The range keeps its columns and is stretched to cover
                            // StartDetailRow..rowCnt. For example, columns 3..5 with
                            // StartDetailRow 5 and rowCnt 20 become C5:E20.
                            appliesTo = (Range)BCRSheet.Range[BCRSheet.Cells[StartDetailRow, firstColumn], BCRSheet.Cells[rowCnt, lastColumn]];
                            fc.AppliesTo = appliesTo;
                        }
                    }

                    fc.AppliesTo.FormatConditions.Add(XlFormatConditionType.xlExpression,
                    Type.Missing, fc.Formula, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    // Add appends the new condition, so it sits at the last index of the
                    // collection and can be read back to set its colours.
                    Excel.FormatCondition newFc = (Excel.FormatCondition)fc.AppliesTo.FormatConditions[fc.AppliesTo.FormatConditions.Count];

                    newFc.Interior.Color = fc.IntColor;
                    newFc.Font.Color = fc.FontColor;
                    // StopIfTrue is restored from the saved value so rule precedence behaves as it
                    // did before removal.
                    newFc.StopIfTrue = fc.StopIfTrue;
                }
            }
        }
    }
}
