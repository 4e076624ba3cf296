/*
 * Scrolls the active Excel window to the first filled resource-spread cell of the selected row,
 * behind a split that keeps header rows and the first eight columns in view. It reads settings,
 * finds that cell, resets any freeze or split, sizes a new split, scrolls the panes, then
 * reprotects both sheets.
 */
using Microsoft.Office.Interop.Excel;
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        public void BCRScrollToTask()
        {
            BCRSettings BCRS = new BCRSettings(true, false);
            if (BCRS.StopProcessing == true) { return; }

            var activeRow = BCRS.ActiveRange.Row;
            var resourceRow = BCRS.BCRSheet.Range[BCRS.BCRSheet.Cells[activeRow, BCRS.ResourceSpreadStartColumn], BCRS.BCRSheet.Cells[activeRow, BCRS.ResourceSpreadFinishColumn]].Value2;
            // 1-based offset into the spread; stays 2 when every cell in the row is empty.
            var startcol = 2;
     
            for (int i = 1; i <= resourceRow.GetUpperBound(1); i++)
            {
                if (resourceRow[1, i] != null)
                {
                    startcol = i;
                    break;
                }
            }

            // Turns the offset into a sheet column, e.g. offset 3 with the spread starting at
            // column 10 gives column 12.
            startcol = startcol + BCRS.ResourceSpreadStartColumn - 1;

            Excel.Range resourceColumnHeader = BCRS.BCRSheet.Range[BCRS.BCRSheet.Cells[activeRow, startcol], BCRS.BCRSheet.Cells[activeRow, startcol]];

            App.ActiveWindow.FreezePanes = false;
            App.ActiveWindow.Split = false;

            Excel.Range BCRHeaderRow = BCRS.BCRSheet.Range[BCRS.BCRSheet.Cells[1, 1], BCRS.BCRSheet.Cells[BCRS.StartDetailRow - 1, 1]];
            double bcrYSplit = BCRHeaderRow.Height;

            // Caps the split height at 50 points so tall headers don't crowd out the detail rows.
            if(bcrYSplit > 50) { bcrYSplit = 50; }

            App.ActiveWindow.ScrollRow = 1;
            App.ActiveWindow.SplitVertical = bcrYSplit;

            Excel.Range BCRHeaderColumn = BCRS.BCRSheet.Range[BCRS.BCRSheet.Cells[activeRow, 1], BCRS.BCRSheet.Cells[activeRow, 8]];
            double bcrXsplit = BCRHeaderColumn.Width;

            if(bcrXsplit > 500) { bcrXsplit = 500; }

            App.ActiveWindow.SplitHorizontal = bcrXsplit;

            // Pane 3 is bottom-left and pane 4 is bottom-right, so the task row and column are
            // scrolled into the detail pane.
            App.ActiveWindow.Panes[3].ScrollColumn = 1;
            App.ActiveWindow.Panes[4].ScrollRow = activeRow;
            App.ActiveWindow.Panes[4].ScrollColumn = startcol;
            App.ActiveWindow.Panes[4].Activate();
            resourceColumnHeader.Activate();
            BCRS.ProtectSheet(BCRS.BCRSheet, true);
            BCRS.ProtectSheet(BCRS.BCRCopySheet, true);
        }
    }
}
