/*
 * Finds the schedule row's Unique ID on the VELLENO sheet and selects the matching row, and holds
 * the shared Excel state and settings types for the BCR work. BCRFindTasks reads the active row,
 * switches sheets, then searches, so it depends on the active sheet and cell when it is called.
 * OldFormatConditions keeps the parts of one conditional format. StartOfDay and EndOfDay set a
 * DateTime to the first or last whole second of its day. BCRSettings only holds the sheets, column
 * numbers, ranges and flags that other code fills in and reads.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelviRix;

namespace WelviRix
{
    partial class CommonFunctions
    {
        #region Details about Items


        public void BCRFindTasks()  // find the missing tasks in the BCR file
        {   //find missing tasks

            try
            {
                // Both of these must be read before VELLENO is activated, because App.ActiveSheet
                // and App.ActiveCell change after that.
                Worksheet ScheduleSheet = App.ActiveSheet;                                              // this is the active Data Sheet
                Microsoft.Office.Interop.Excel.Range CurrentCell = App.ActiveCell;                      // this is the active Data Sheet cell
                object CurrentUID = ScheduleSheet.Cells[CurrentCell.Row, 4].Value;                      //this is the Unique ID #.  It is used to do the search

                // Activating the VELLENO sheet changes App.ActiveSheet, so the schedule sheet and UID
                // must be read before this line. A missing VELLENO sheet throws here and shows the
                // same message as a failed search.
                App.ActiveWorkbook.Sheets["VELLENO"].Activate();
                Worksheet BCRWorksheetMain = App.ActiveSheet;

                Microsoft.Office.Interop.Excel.Range FirstCell = BCRWorksheetMain.Cells[1, 1];
                // LookAt xlPart matches any cell that contains the ID, so ID 12 also matches a
                // cell holding 112 if that cell comes first. Excel starts the search after A1 and
                // wraps around, so A1 is checked last. If nothing matches, Find returns null,
                // Activate throws, and the catch shows its message.
                BCRWorksheetMain.Cells.Find(What: Convert.ToString(CurrentUID), After: FirstCell, LookIn: Microsoft.Office.Interop.Excel.XlFindLookIn.xlFormulas, LookAt: Microsoft.Office.Interop.Excel.XlLookAt.xlPart, SearchDirection: XlSearchDirection.xlNext).Activate();
                // The whole found row stays selected and VELLENO stays the active sheet when the
                // method returns.
                App.ActiveCell.EntireRow.Select();
            }
            catch
            {
                // A new TopMost form is passed as the owner so the message box is shown above the
                // Excel window.
                MessageBox.Show(new Form { TopMost = true }, "Could not find the Schedule Status File 'VELLENO' report or the search failed");
            }
        }    //find missing tasks


        #endregion

        /// <summary>
        /// These initializers run once, when a CommonFunctions instance is built. Each holds the
        /// value at that time, not a live reading, and App must be static to be used here.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Workbook ActWb = App.ActiveWorkbook;
        public bool DragAndDropSetting = App.CellDragAndDrop;
        public bool STandReduceFontSize = Properties.Settings.Default.ChbSTFS1;

        #region saved formatting info

        /// <summary>
        /// Holds the formula, target range, stop-if-true flag, fill colour and font colour of one
        /// conditional format. The constructor copies each argument into the field of the same
        /// meaning.
        /// </summary>
        public class OldFormatConditions
        {
            public string Formula;
            public Microsoft.Office.Interop.Excel.Range AppliesTo;
            public bool StopIfTrue;
            /// <summary>
            /// The colours are kept as object, as they are read from Excel.
            /// </summary>
            public object IntColor;
            public object FontColor;

            public OldFormatConditions(string oFormula, Microsoft.Office.Interop.Excel.Range oAppliesTo, Boolean oStopIfTrue, object oIntColor, object oFontColor)
            {
                Formula = oFormula;
                AppliesTo = oAppliesTo;
                StopIfTrue = oStopIfTrue;
                IntColor = oIntColor;
                FontColor = oFontColor;

            }
        }

        #endregion

        #region BCR setup class

        #region date functions

        public static DateTime StartOfDay(DateTime DateToChange)
        {
            // Keeps the year, month and day and sets the time to 00:00:00. For example, 14:35:10
            // becomes 00:00:00 on the same day. The result's Kind is Unspecified.
            DateToChange = new DateTime(DateToChange.Year, DateToChange.Month, DateToChange.Day, 0, 0, 0);
            return DateToChange;
        }   //set date to the start of the day
        public static DateTime EndOfDay(DateTime DateToChange)
        {
            // Sets the time to 23:59:59 with zero fractional seconds. For example, 08:10:00
            // becomes 23:59:59 on the same day.
            DateToChange = new DateTime(DateToChange.Year, DateToChange.Month, DateToChange.Day, 23, 59, 59);
            return DateToChange;
        }   //set date to the end of the day
        #endregion

        public partial class BCRSettings
        {
            #region variables
            /// <summary>
            /// BCRSheet and BCRCopySheet are plain references. Nothing in this class sets them.
            /// </summary>
            public Worksheet BCRSheet;
            public Worksheet BCRCopySheet;

            public Worksheet BCRPrimaryRatesSheet;
            public Worksheet BCRSecondaryRatesSheet;

            /// <summary>
            /// The column and row numbers below are plain ints, which default to 0 until set.
            /// </summary>
            public int StartDetailRow;

            public int CalculatedDateFinishColumnNumber;
            public int UIDColumnNumber; public int TaskNameColumnNum;
            public int EVTColumnNum;

            /// <summary>
            /// These private lists start as null. The class declares them but does not create them.
            /// </summary>
            private List<int> FormulaLockedColumns;
            private List<int> LockedColumns;
            public int FirstHiddenColumn;
            public int LastHiddenColumn;
            public int NumSummaryLines;
            public int CalculatedDateStartColumnNumber;
            public int NumFormulasBeforeCalcStart;
            public int ResourceSpreadStartColumn;
            public int ResourceSpreadFinishColumn;
            public int RowCountColumnNumber;
            public int TaskGuidColumnNumber;
            public int ResourceGuidColumnNumber;
            public int EditRowCount;
            #endregion

            public int SelectedRowStart; public int SelectedRowFinish;
            public int RowCount; 
            public int PastCellValue;
            public int StatusDateColumnNumber;
            public int TaskStartColumn; public int TaskFinishColumn; public int PercentCompleteColumn;

            public int ResourceNameColumnNumber;
            public int UsageTypeColumnNum;
            public int TaskFirstInstanceColumnNumber;
            public int UsageColumnNum;

            public int MultiuseColumnNumber;

            public int UnlockedColumnStartNumber; public int UnlockedColumnFinishNumber;

            public int Range1AddCopyStart; public int Range1AddCopyFinish;
            public int Range2AddCopyStart; public int Range2AddCopyFinish;

            public Microsoft.Office.Interop.Excel.Areas ActiveAreas;

            public Microsoft.Office.Interop.Excel.Range BCRRange; public Microsoft.Office.Interop.Excel.Range ActiveRange;
            public Microsoft.Office.Interop.Excel.Range RowCountCell;
            public Microsoft.Office.Interop.Excel.Range UsageTypeCell; public Microsoft.Office.Interop.Excel.Range UsageTypeCellCopy;

            public Microsoft.Office.Interop.Excel.Range TaskDetailsRange;
            public Microsoft.Office.Interop.Excel.Range ResourceRange;
            public Microsoft.Office.Interop.Excel.Range PEDateRange;
            public Microsoft.Office.Interop.Excel.Range AvailableHoursRange;

            public Microsoft.Office.Interop.Excel.Range StatusDateRange;
            public Microsoft.Office.Interop.Excel.Range CurrentRange;
            public Microsoft.Office.Interop.Excel.Range PriorRange;

            public Microsoft.Office.Interop.Excel.Range HeaderRange;
            public Microsoft.Office.Interop.Excel.Range FooterRange;

            /// <summary>
            /// Callers read these flags. Nothing here sets them.
            /// </summary>
            public bool RequiredSheetsFound;
            public bool RangeSetupError;
            public bool StopProcessing;

            public object OutlineLevel;


            /// <summary>
            /// Like the other private lists, this is null until something assigns it.
            /// </summary>
            private List<Boolean> ColumnVisibilityStatus;
        }
        #endregion

    }
}
