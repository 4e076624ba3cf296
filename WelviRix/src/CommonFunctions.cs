/*
 * Hooks Excel workbook and worksheet events to police editing and the view a workbook is saved
 * with. EnableEvents registers each workbook once in a static set and attaches this instance's
 * handlers. A selection change cancels a pending cut and warns the user, and a sheet named
 * "Changes" turns off drag-and-drop while it is active. BeforeSave stores the active workbook,
 * sheet and cell and shows A1 of "Changes" with screen updating off; AfterSave reads those fields
 * to return. The static App must be set before EnableEvents or any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools;
using System.Xml.XPath;
using System.Windows.Forms.DataVisualization.Charting;

namespace WelviRix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// Shared by every instance; all handlers reach Excel through it.
        /// </summary>
        public static Excel.Application App;

        private Excel.DocEvents_SelectionChangeEventHandler Event_SelectionChange;
        private Excel.DocEvents_ChangeEventHandler Event_Change;
        private Excel.WorkbookEvents_BeforeCloseEventHandler Event_BeforeClose;
        private Excel.WorkbookEvents_BeforeSaveEventHandler Event_BeforeSave;
        private Excel.WorkbookEvents_AfterSaveEventHandler Event_AfterSave;
        private Excel.WorkbookEvents_SheetActivateEventHandler Event_SheetActivated;
        private Excel.WorkbookEvents_SheetDeactivateEventHandler Event_SheetDeactivated;
        /// <summary>
        /// Static, so a workbook registered by any instance is skipped by every other instance.
        /// </summary>
        private static readonly HashSet<Excel.Workbook> EventsWorkbooks = new HashSet<Excel.Workbook>();
        public int changeattemps;
        /// <summary>
        /// Written by BeforeSave and read by AfterSave. BeforeSave nulls them first, so a failed
        /// capture cannot restore an earlier save's position.
        /// </summary>
        public Excel.Workbook SaveActWb;
        public Excel.Worksheet SaveActSh;
        public Excel.Range SaveActCell;
        public Excel.Worksheet SaveChangeWs;

        public bool SaveAsCameFromClose;

        public static List<OldFormatConditions> OldFCs;

        private void Change(Excel.Range Target)
        {
        }

        private void SelectionChange(Excel.Range Target)
        {
            // Clearing CutCopyMode (0 acts as false) abandons the cut before it can be pasted.
            if (App.CutCopyMode == Excel.XlCutCopyMode.xlCut)
            {
                App.CutCopyMode = 0;
                // The topmost owner keeps the box above Excel, and the using block disposes it
                // afterwards.
                using (Form owner = new Form { TopMost = true })
                    MessageBox.Show(owner, "Please DO NOT Cut and Paste. Use Copy and Paste; then delete the source.");
            }
        }

        private void SheetActivated(dynamic ActiveWs)
        {
            try
            {
                Excel.Workbook ActWb = App.ActiveWorkbook;
                // Any error, such as having no active sheet, is ignored.
                if (App.ActiveSheet.Name == "Changes")
                {
                    App.CellDragAndDrop = false;
                }
            }
            catch { }
        }

        private void BeforeSave(bool SaveAsUI, ref bool Cancel)
        {
            SaveActWb = null;
            SaveActSh = null;
            SaveActCell = null;
            SaveChangeWs = null;

            try
            {
                SaveActWb = App.ActiveWorkbook;
                SaveActSh = App.ActiveSheet;
                SaveActCell = App.ActiveCell;
            }
            catch { }

            // Runs even if the capture failed. Without a "Changes" sheet the lookup throws, the
            // catch restores screen updating, and the save goes ahead from the current sheet.
            try
            {
                SaveActWb = App.ActiveWorkbook;
                SaveChangeWs = SaveActWb.Sheets["Changes"];
                // Stays off through the save and AfterSave turns it back on, which hides the jump
                // to Changes.
                App.ScreenUpdating = false;
                SaveChangeWs.Activate();
                Excel.Range SaveChangeCell = SaveChangeWs.Cells[1, 1];
                SaveChangeCell.Activate();
                // The workbook is stored scrolled to the top-left of Changes.
                App.ActiveWindow.ScrollRow = SaveChangeCell.Row;
                App.ActiveWindow.ScrollColumn = SaveChangeCell.Column;
            }
            catch
            {
                App.ScreenUpdating = true;
            }
        }

        private void AfterSave(bool Success)
        {
            try
            {
                // Activation goes workbook, then sheet, then cell, because a cell activates only
                // on the active sheet. A field left null throws, and the catch restores screen
                // updating.
                SaveActWb.Activate();
                SaveActSh.Activate();
                SaveActCell.Activate();
                App.ScreenUpdating = true;
            }
            catch
            {
                App.ScreenUpdating = true;
            }
        }

        private void SheetDeactivated(dynamic ActiveWs)
        {
            // Runs on leaving any sheet, undoing what SheetActivated set for Changes.
            App.CellDragAndDrop = DragAndDropSetting;
        }

        /// <summary>
        /// Turns Excel's events back on and attaches the handlers above to the active workbook:
        /// SelectionChange and Change on each of its worksheets, the save, activate and deactivate
        /// events on the workbook. The handlers belong to this instance, so the drag-and-drop
        /// setting they restore is the one captured when it was created.
        /// </summary>
        public void EnableEvents()
        {
            App.EnableEvents = true;
            // Another click on the same workbook attaches nothing more.
            if (!EventsWorkbooks.Add(ActWb))
            {
                return;
            }
            Event_SelectionChange = new Excel.DocEvents_SelectionChangeEventHandler(SelectionChange);
            Event_Change = new Excel.DocEvents_ChangeEventHandler(Change);
            // Only worksheets present now get these handlers.
            foreach (Excel.Worksheet ws in ActWb.Worksheets)
            {
                ws.SelectionChange += Event_SelectionChange;
                ws.Change += Event_Change;
            }
            Event_BeforeSave = new Excel.WorkbookEvents_BeforeSaveEventHandler(BeforeSave);
            Event_AfterSave = new Excel.WorkbookEvents_AfterSaveEventHandler(AfterSave);
            Event_SheetActivated = new Excel.WorkbookEvents_SheetActivateEventHandler(SheetActivated);
            Event_SheetDeactivated = new Excel.WorkbookEvents_SheetDeactivateEventHandler(SheetDeactivated);
            ActWb.BeforeSave += Event_BeforeSave;
            ActWb.AfterSave += Event_AfterSave;
            ActWb.SheetActivate += Event_SheetActivated;
            ActWb.SheetDeactivate += Event_SheetDeactivated;
        }
    }
}
