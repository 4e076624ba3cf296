/*
 * Sets up a settings object for the active "Changes" worksheet. It fixes row and column positions,
 * most of them as offsets from the calculated finish column. It then reads the body row count from
 * row 1 and finds three companion worksheets by name. Each failed check shows a message, sets
 * RequiredSheetsFound to false and StopProcessing to true, and returns early, so callers should
 * test StopProcessing before using any range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix {
    partial class CommonFunctions {
        public partial class BCRSettings {
            /// <summary>
            /// UpdateColumns decides whether SetupRanges runs at the end; PromptCopy only decides
            /// whether the copied-workbook warning is shown.
            /// </summary>
            public BCRSettings(Boolean UpdateColumns = true, Boolean PromptCopy = false) {
                StartDetailRow = 3;
                CalculatedDateFinishColumnNumber = 50;
                UIDColumnNumber = 2;
                TaskNameColumnNum = 5;
                EVTColumnNum = 7;
                // These lists hold 1-based worksheet column numbers, like every other column
                // setting here.
                FormulaLockedColumns = new List<int> { 1, 44, 45, 46 };
                LockedColumns = new List<int> { 1, 39, 40, 41, 42, 43, 44, 45, 46, 49, 50 };
                FirstHiddenColumn = 8; //Column H
                LastHiddenColumn = 42; //Column AP
                NumSummaryLines = 1;
                RequiredSheetsFound = true;
                OutlineLevel = 0;

                // Only the fixed settings above are assigned when the active sheet is not named
                // "Changes"; the derived columns and ranges stay unset on that path.
                BCRSheet = App.ActiveSheet;
                if (BCRSheet.Name == "Changes") {
                    // "Copy" in cell A1 marks a copied workbook, and the warning that follows does
                    // not stop processing.
                    if (BCRSheet.Cells[1, 1].Value == "Copy") {
                        if (PromptCopy) {
                            MessageBox.Show(new Form { TopMost = true }, "Please note: Editing was not intended on a copied workbook.  This function might not behave as intended because task/resource formulas have been removed.");
                        }
                    }
                    OutlineLevel = App.ActiveSheet.Range["A1", Type.Missing].Value2;
                    // The sheet is unprotected from here on, so each later failure path calls
                    // ProtectSheet before returning.
                    UnprotectSheet(BCRSheet);
                } else {
                    MessageBox.Show(new Form { TopMost = true }, "You are not in the Changes sheet");
                    RequiredSheetsFound = false;
                    StopProcessing = true;
                    return;
                }

                // With CalculatedDateFinishColumnNumber 50 the derived columns are: start 49,
                // status date 47, usage 48, usage type 39, row count 40, first instance 41,
                // resource GUID 42, resource name 43, percent complete 44, task start 45 and task
                // finish 46.
                CalculatedDateStartColumnNumber = CalculatedDateFinishColumnNumber - 1;
                NumFormulasBeforeCalcStart = 1;
                StatusDateColumnNumber = CalculatedDateFinishColumnNumber - 3;
                // MultiuseColumnNumber is the same column number as StatusDateColumnNumber, and
                // TaskGuidColumnNumber below is the same as RowCountColumnNumber.
                MultiuseColumnNumber = CalculatedDateFinishColumnNumber - 3;
                UsageColumnNum = CalculatedDateFinishColumnNumber - 2;
                UsageTypeColumnNum = CalculatedDateFinishColumnNumber - 11;
                RowCountColumnNumber = CalculatedDateFinishColumnNumber - 10;
                TaskGuidColumnNumber = CalculatedDateFinishColumnNumber - 10;
                TaskFirstInstanceColumnNumber = CalculatedDateFinishColumnNumber - 9;
                ResourceGuidColumnNumber = CalculatedDateFinishColumnNumber - 8;
                ResourceNameColumnNumber = CalculatedDateFinishColumnNumber - 7;
                PercentCompleteColumn = CalculatedDateFinishColumnNumber - 6;
                TaskStartColumn = StatusDateColumnNumber - 2;
                TaskFinishColumn = StatusDateColumnNumber - 1;
                // The unlocked span 3–38 ends just before column 39, where LockedColumns begins.
                UnlockedColumnStartNumber = 3;
                UnlockedColumnFinishNumber = 38; //not including Calculated Date Columns
                // The two copy ranges, 3–39 and 43–47, leave out columns 40–42.
                Range1AddCopyStart = 3;
                Range1AddCopyFinish = 39;
                Range2AddCopyStart = 43;
                Range2AddCopyFinish = 47;

                RowCountCell = BCRSheet.Range[BCRSheet.Cells[1, RowCountColumnNumber], BCRSheet.Cells[1, RowCountColumnNumber]];
                object RowCountValue = RowCountCell.Value;

                int parsedNumber;
                // Convert.ToString turns a null cell into an empty string, so an empty cell fails
                // TryParse and takes the error path, as does any negative number.
                bool isNumeric = int.TryParse(Convert.ToString(RowCountValue), out parsedNumber);
                if (!isNumeric || parsedNumber < 0) {
                    MessageBox.Show(new Form { TopMost = true }, "Body row count cannot be determined. This is only possible if the sheet was unprotected and one of two cells were manipulated.\r\n\r\nColumn AN Row 1 looks for the hidden text 'SoltaBex' at the end of the task records in Column A.\r\n\r\nFix these two cells or start over and copy/paste your data.\r\n\r\nUnprotecting a sheet should be used with extreme caution!");
                    RequiredSheetsFound = false;
                    StopProcessing = true;
                    ProtectSheet(BCRSheet, true);
                    return;
                }

                // Example: a row-1 value of 25 with one summary line gives RowCount 24, so the
                // check-mark cell is B25 and the footer starts at row 25.
                RowCount = Convert.ToInt32(Convert.ToString(RowCountValue)) - NumSummaryLines;
                // PastCellValue stays at -1 unless column B of the row after RowCount holds an
                // integer.
                PastCellValue = -1;
                object CheckMarkCell = BCRSheet.Range[BCRSheet.Cells[RowCount + 1, 2], BCRSheet.Cells[RowCount + 1, 2]].Value;
                if ((CheckMarkCell != null) && int.TryParse(Convert.ToString(CheckMarkCell), out parsedNumber)) {
                    PastCellValue = Convert.ToInt32(Convert.ToString(CheckMarkCell));
                }
                // With StartDetailRow 3 the header is rows 1–2.
                HeaderRange = BCRSheet.Rows["1" + ":" + (StartDetailRow - 1), Type.Missing];
                // The footer runs from RowCount + 1 to the row count of the used range.
                FooterRange = BCRSheet.Rows[((RowCount + 1) + ":" + BCRSheet.UsedRange.Rows.Count), Type.Missing];

                Boolean PrimaryRatesSheetFound = false;
                // The names are matched exactly and case-sensitively, and the loop stops at the
                // first match.
                foreach (Excel.Worksheet tempSheet in App.Worksheets) {
                    if (tempSheet.Name == "Resources at Primary Rates") {
                        BCRPrimaryRatesSheet = tempSheet;
                        PrimaryRatesSheetFound = true;
                        break;
                    }
                }

                if (!PrimaryRatesSheetFound) {
                    MessageBox.Show(new Form { TopMost = true }, "Resources at Primary Rates Sheet Not Found");
                    ProtectSheet(BCRSheet, true);
                    RequiredSheetsFound = false;
                    StopProcessing = true;
                    return;
                }

                Boolean SecondaryRatesSheetFound = false;
                foreach (Excel.Worksheet tempSheet in App.Worksheets) {
                    if (tempSheet.Name == "Resources at Secondary Rates") {
                        BCRSecondaryRatesSheet = tempSheet;
                        SecondaryRatesSheetFound = true;
                        break;
                    }
                }

                if (!SecondaryRatesSheetFound) {
                    MessageBox.Show(new Form { TopMost = true }, "Resources at Secondary Rates Sheet Not Found");
                    ProtectSheet(BCRSheet, true);
                    RequiredSheetsFound = false;
                    StopProcessing = true;
                    return;
                }

                Boolean CopySheetFound = false;
                foreach (Excel.Worksheet tempSheet in App.Worksheets) {
                    if (tempSheet.Name == "Copy") {
                        BCRCopySheet = tempSheet;
                        // The Copy sheet is also unprotected once it is found, which is why the
                        // RangeSetupError path reprotects both sheets.
                        UnprotectSheet(BCRCopySheet);
                        CopySheetFound = true;
                        break;
                    }
                }

                if (!CopySheetFound) {
                    MessageBox.Show(new Form { TopMost = true }, "Copy Sheet Not Found");
                    ProtectSheet(BCRSheet, true);
                    RequiredSheetsFound = false;
                    StopProcessing = true;
                    return;
                }

                BCRRange = BCRSheet.UsedRange;
                // The resource spread runs from column 51 to the used range's column count. Its
                // row 1 forms PEDateRange and its row 2 forms AvailableHoursRange.
                ResourceSpreadStartColumn = CalculatedDateFinishColumnNumber + 1;
                ResourceSpreadFinishColumn = BCRRange.Columns.Count;
                PEDateRange = BCRSheet.Range[BCRSheet.Cells[1, ResourceSpreadStartColumn], BCRSheet.Cells[1, ResourceSpreadFinishColumn]];
                AvailableHoursRange = BCRSheet.Range[BCRSheet.Cells[2, ResourceSpreadStartColumn], BCRSheet.Cells[2, ResourceSpreadFinishColumn]];
                StatusDateRange = BCRSheet.Range[BCRSheet.Cells[1, StatusDateColumnNumber], BCRSheet.Cells[1, StatusDateColumnNumber]];
                UsageTypeCell = BCRSheet.Range[BCRSheet.Cells[1, UsageTypeColumnNum], BCRSheet.Cells[1, UsageTypeColumnNum]];
                // This is the same cell address (row 1, column 39) as UsageTypeCell, read on the
                // Copy sheet.
                UsageTypeCellCopy = BCRCopySheet.Range[BCRCopySheet.Cells[1, UsageTypeColumnNum], BCRCopySheet.Cells[1, UsageTypeColumnNum]];

                if (UpdateColumns) {
                    SetupRanges();
                }

                // RangeSetupError is checked even when SetupRanges was skipped. This path
                // reprotects both sheets but leaves RequiredSheetsFound as it was.
                if (RangeSetupError) {
                    ProtectSheet(BCRSheet, true);
                    ProtectSheet(BCRCopySheet, true);
                    StopProcessing = true;
                }
            }
        }
    }
}
