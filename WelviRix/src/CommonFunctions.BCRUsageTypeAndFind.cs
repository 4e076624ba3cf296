/*
 * Three methods write a usage-type label (currency, hours or heads) into matching cells on the BCR
 * sheet and its copy, and two methods jump from the current row to a matching entry on another
 * report sheet. The label methods each build a fresh BCRSettings, stop early if its StopProcessing
 * flag is set, skip the write when the copy cell reads "NA", and always end by calling
 * ProtectSheet on both sheets. The find methods take the value in column 4 of the active row,
 * activate the EV or TP sheet, search it and select the row of the first hit.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        public void BCRCurrency()
        {
            // Each label method builds its own BCRSettings and returns before touching any cell or
            // sheet protection when StopProcessing is true.
            BCRSettings Sett = new BCRSettings();
            if (Sett.StopProcessing == true)
            {
                return;
            }

            // The copy sheet's usage-type cell decides the branch: "NA" means totals were not
            // exported, so only a message is shown and neither cell is written.
            string Chk = Convert.ToString(Sett.UsageTypeCellCopy.Value);

            if (Chk == null || Chk == "NA")
            {
                // A temporary TopMost form is passed as the owner so the message box appears above
                // the Excel window.
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form() { TopMost = true };
                frm.TopMost = true;
                System.Windows.Forms.MessageBox.Show(frm, "Total Rows were not exported. You can still use Export Cost under the CAM Tools menu to view Total Cost");

            }
            else
            {
                // Both cells get the same label, the copy first; BCRHours and BCRFTE differ only
                // in their label ("HOURS", "HEADS") and message wording.
                Sett.UsageTypeCellCopy.Value = "CURRENCY";
                Sett.UsageTypeCell.Value = "CURRENCY";
            }

            // This runs after both branches, so both sheets are protected again even when no label
            // was written.
            Sett.ProtectSheet(Sett.BCRSheet, true);
            Sett.ProtectSheet(Sett.BCRCopySheet, true);
        }
        public void BCRHours()
        {
            BCRSettings Sett = new BCRSettings();
            if (Sett.StopProcessing == true)
            {
                return;
            }

            string Chk = Convert.ToString(Sett.UsageTypeCellCopy.Value);

            if (Chk == null || Chk == "NA")
            {
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form() { TopMost = true };
                frm.TopMost = true;
                System.Windows.Forms.MessageBox.Show(frm, "Total Rows were not exported. You can still use Export Cost under the CAM Tools menu to view Total Hours");

            }
            else
            {
                Sett.UsageTypeCellCopy.Value = "HOURS";
                Sett.UsageTypeCell.Value = "HOURS";
            }

            Sett.ProtectSheet(Sett.BCRSheet, true);
            Sett.ProtectSheet(Sett.BCRCopySheet, true);
        }
        public void BCRFTE()
        {
            BCRSettings Sett = new BCRSettings();
            if (Sett.StopProcessing == true)
            {
                return;
            }

            string Chk = Convert.ToString(Sett.UsageTypeCellCopy.Value);

            if (Chk == null || Chk == "NA")
            {
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form() { TopMost = true };
                frm.TopMost = true;
                System.Windows.Forms.MessageBox.Show(frm, "Total Rows were not exported. You can still use Export Cost under the CAM Tools menu to view Headcount");

            }
            else
            {
                Sett.UsageTypeCellCopy.Value = "HEADS";
                Sett.UsageTypeCell.Value = "HEADS";
            }

            Sett.ProtectSheet(Sett.BCRSheet, true);
            Sett.ProtectSheet(Sett.BCRCopySheet, true);
        }
        public void BCRFindEV()
        {
            try
            {
                Excel.Worksheet ActiveWorksheet = CommonFunctions.App.ActiveSheet;
                Excel.Range ActiveCell = CommonFunctions.App.ActiveCell;
                // Column 4 (D) of the active cell's row is read before switching sheets, because
                // activating EV changes ActiveSheet and ActiveCell.
                object SearchKey = (ActiveWorksheet.Cells[ActiveCell.Row, 4]).Value;
                CommonFunctions.App.ActiveWorkbook.Sheets["EV"].Activate();
                Excel.Worksheet ReportSheet = CommonFunctions.App.ActiveSheet;
                Excel.Range FirstCell = ReportSheet.Cells[1, 1];
                // The search starts after A1, so A1 is checked last on wrap-around. xlPart matches
                // substrings, so a key of 12 can land on a cell holding 120. If nothing matches,
                // Find returns null and Activate throws, which ends in the catch.
                ReportSheet.Cells.Find(What: Convert.ToString(SearchKey), After: FirstCell, LookIn: Excel.XlFindLookIn.xlFormulas,
                        LookAt: Excel.XlLookAt.xlPart, SearchDirection: Excel.XlSearchDirection.xlNext).Activate();
                // Selecting the entire row of the found cell shows the whole matching record.
                CommonFunctions.App.ActiveCell.EntireRow.Select();
            }
            catch
            {
                // This handles a missing EV sheet, a failed search or any other error in the
                // block. If the failure came after activation, the EV sheet stays active.
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form() { TopMost = true };
                frm.TopMost = true;
                System.Windows.Forms.MessageBox.Show(frm, "Could not find EV Report or the search failed");
            }
        }
        public void BCRFindTP()
        {
            try
            {
                Excel.Worksheet ActiveWorksheet = CommonFunctions.App.ActiveSheet;
                Excel.Range ActiveCell = CommonFunctions.App.ActiveCell;
                // This follows the same flow as BCRFindEV, but searches the sheet named "TP".
                object SearchKey = (ActiveWorksheet.Cells[ActiveCell.Row, 4]).Value;
                CommonFunctions.App.ActiveWorkbook.Sheets["TP"].Activate();
                Excel.Worksheet ReportSheet = CommonFunctions.App.ActiveSheet;
                Excel.Range FirstCell = ReportSheet.Cells[1, 1];
                ReportSheet.Cells.Find(What: Convert.ToString(SearchKey), After: FirstCell, LookIn: Excel.XlFindLookIn.xlFormulas,
                        LookAt: Excel.XlLookAt.xlPart, SearchDirection: Excel.XlSearchDirection.xlNext).Activate();
                CommonFunctions.App.ActiveCell.EntireRow.Select();
            }
            catch
            {
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form() { TopMost = true };
                frm.TopMost = true;
                System.Windows.Forms.MessageBox.Show(frm, "Could not find the Timephased Report or the search failed");
            }
        }


    }
}
