/*
 * Hides, unhides and toggles filtering on the BCR worksheet through Excel interop. Hide and filter
 * each build a BCRSettings first and return early when its StopProcessing flag is set; otherwise
 * they change the sheet, then call ProtectSheet on the BCR sheet and its copy. Unhide uses no
 * settings and acts on the active sheet.
 */
using Microsoft.Office.Interop.Excel;
using System;

using Control = System.Windows.Forms.Control;

namespace WelviRix
{
    partial class CommonFunctions
    {

        public void BCRHide()
        {
            BCRSettings Settings = new BCRSettings(false, false);

        
            if (Settings.StopProcessing) return;

            // Hides every column from FirstHiddenColumn to LastHiddenColumn inclusive; row 1 only
            // picks out the columns.
            Settings.BCRSheet.Range[Settings.BCRSheet.Cells[1, Settings.FirstHiddenColumn], Settings.BCRSheet.Cells[1, Settings.LastHiddenColumn]].EntireColumn.Hidden = true;
            Settings.ProtectSheet(Settings.BCRSheet, false);
            Settings.ProtectSheet(Settings.BCRCopySheet, true);

        }


        public void BCRUnhide()
        {
            App.ActiveSheet.Columns.EntireColumn.Hidden = false;
        }


        public void BCRFilter()
        {
            BCRSettings Settings = new BCRSettings(false, false);

            if (Settings.StopProcessing)
            {
                // Makes the ribbon re-query the filter toggle button even though the filter was
                // left unchanged.
                MyRibbon.RibbonInterface.InvalidateControl("BtnFilterToggle");
                return;
            }
       
            // Headers sit one row above the first detail row, so StartDetailRow 5 gives header row
            // 4.
            int headerRow = Settings.StartDetailRow - 1;

            Microsoft.Office.Interop.Excel.Range range = Settings.BCRSheet.Range[Settings.BCRSheet.Cells[headerRow, 1], Settings.BCRSheet.Cells[Settings.RowCount, Settings.ResourceSpreadFinishColumn]];
            if (false == Settings.BCRSheet.AutoFilterMode)
            {
                //Display filter dropdowns
                range.AutoFilter(1, Type.Missing, XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing );
            }
            else
            {
                //Remove filter dropdowns
                Settings.BCRSheet.AutoFilterMode = false;
            }

            Settings.ProtectSheet(Settings.BCRSheet, true);
            Settings.ProtectSheet(Settings.BCRCopySheet, true);
        }


    }
}
