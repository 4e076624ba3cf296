/*
 * Serves as the ribbon callback class for an Excel add-in: Excel calls its public methods by name
 * to run button clicks, fetch button images (GetImage) and read a toggle state (IsButtonToggled).
 * Most click handlers create a fresh CommonFunctions per click and forward to one BCR method with
 * a fixed argument, so nothing is carried between clicks on the ribbon side. The import and export
 * handlers wrap a CobraImport or ProjectImport call between showing a Progress form and closing
 * it. The static App is the host Excel application the handlers act on and must be set before any
 * callback uses it. xlApp is a second Excel instance that BtnLoadCobraCAP creates, fills with
 * reports, quits and releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Diagnostics;

using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    [ComVisible(true)]
    public partial class MyRibbon : Microsoft.Office.Core.IRibbonExtensibility
    {
        private Microsoft.Office.Core.IRibbonUI ribbon;
        /// <summary>
        /// Host Excel application shared by every callback. It is static, so all instances read the
        /// same value. Any handler that touches it before it is assigned fails with a
        /// NullReferenceException.
        /// </summary>
        public static Excel.Application App;
        /// <summary>
        /// The control hosted in the current task pane. BtnEAD replaces it on each click, and
        /// taskPaneValue_VisibleChanged calls UpdateTaskPane on whichever control is current.
        /// </summary>
        private VELLENOUserControl myVELLENOUserControl1;
        /// <summary>
        /// Pane built by BtnEAD. The visibility handler reads its Visible state.
        /// </summary>
        private Microsoft.Office.Tools.CustomTaskPane myCustomTaskPane;
        public static Microsoft.Office.Core.IRibbonUI RibbonInterface;
        /// <summary>
        /// Separate Excel instance owned by BtnLoadCobraCAP. It is assigned at the start of that
        /// method and the report helpers run against it. It is quit and released at the end of that
        /// method but not set back to null, so it must be reassigned before it is used again.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.Application xlApp;

        public MyRibbon()
        {
        }

        /// <summary>
        /// Attached in BtnEAD. VisibleChanged fires when the pane opens and when it closes, so the
        /// Visible check keeps the refresh to the opening case only.
        /// </summary>
        private void taskPaneValue_VisibleChanged(object sender, System.EventArgs e)
        {
            if (myCustomTaskPane.Visible == true)
            {   // This logic is to update the sendto listbox every time a user shows it.
                myVELLENOUserControl1.UpdateTaskPane();
            }
        }

        //Button click event Routine
        public void BtnEAD(Microsoft.Office.Core.IRibbonControl control)
        {
            // Screen updating is off while the old pane is removed and the new one is sized and
            // shown, and it is turned back on at the end of the method.
            App.ScreenUpdating = false;
            // Runs before the new pane is added, so each click builds a new VELLENOUserControl
            // instead of reusing the earlier one.
            Globals.ThisAddIn.RemoveTaskPanes();
            myVELLENOUserControl1 = new VELLENOUserControl();
            // The width is read from the control before it goes into the pane. It is then applied
            // to the pane below, because the pane does not take its size from the control.
            int width = myVELLENOUserControl1.Width;
            //This event will create the custom task pane but will allow the user to close it and reopen it via the menu selection
            myCustomTaskPane = Globals.ThisAddIn.PaneCollection.Add(myVELLENOUserControl1, "Edit Row Wizard", App.ActiveWindow);
            // The handler is attached before Visible is set to true. This means the first show
            // already raises VisibleChanged and runs UpdateTaskPane.
            myCustomTaskPane.VisibleChanged += new EventHandler(taskPaneValue_VisibleChanged);
            myCustomTaskPane.Width = width;
            myCustomTaskPane.Visible = true;
            App.ScreenUpdating = true;
        }

        /// <summary>
        /// Returns the AutoFilterMode of the active sheet: true when that sheet has AutoFilter
        /// turned on, false otherwise. An exception raised while reading the property is caught and
        /// reported as false. The Checked argument is not read.
        /// </summary>
        public bool IsButtonToggled(Microsoft.Office.Core.IRibbonControl control, bool Checked = false)
        {
            Worksheet xlsh = App.ActiveSheet;
            try
            {
                if (xlsh.AutoFilterMode)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        //Filter Function for Changes Report
        //Button click event Routine
        public void BtnFilter(Microsoft.Office.Core.IRibbonControl control, bool Checked)
        {
            // The pressed state Excel passes in is not forwarded; BCRFilter works from the
            // workbook itself.
            CommonFunctions f = new CommonFunctions();
            f.BCRFilter();
        }

        //Image Function
        //Provide Images to Buttons
        public System.Drawing.Bitmap GetImage(Microsoft.Office.Core.IRibbonControl control)
        {
            // Compares control.Id against each id in turn and returns the bitmap stored under the
            // matching resource name. An id with no branch falls through to null. If a resource
            // name is missing, GetObject gives null and the cast passes null on. A resource that
            // is not a bitmap makes the cast throw InvalidCastException.
            if (control.Id == "MenuFlag")
            {
                // Menu ids and button ids can point to the same image. For example, MenuZero and
                // the three BtnDelete ids all map to zero40.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("menuflag40");
            }
            else if (control.Id == "MenuEdit")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("editmenu");
            }
            else if (control.Id == "MenuZero")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("zero40");
            }
            else if (control.Id == "MenuRestore")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("undorows40");
            }
            else if (control.Id == "MenuMove")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("move40");
            }
            else if (control.Id == "MenuHide")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("hide40");
            }
            else if (control.Id == "MenuSort")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sort40");
            }
            else if (control.Id == "MenuScroll")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("activate40");
            }
            else if (control.Id == "MenuTotals")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sigma40");
            }
            else if (control.Id == "BtnHC")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("health36");
            }
            else if (control.Id == "BtnFlag")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("flag40");
            }
            else if (control.Id == "BtnUnflag")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("unflag40");
            }
            else if (control.Id == "BtnNew")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("newwbblue40");
            }
            else if (control.Id == "BtnEAD")
            {
                // BtnEAD and BtnEdit share the edit40 image.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("edit40");
            }
            else if (control.Id == "BtnEdit")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("edit40");
            }
            else if (control.Id == "BtnDeleteZero")
            {
                // BtnDeleteZero, BtnDeleteSP and BtnDeleteSS all use zero40, so only the labels
                // set elsewhere tell these buttons apart.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("zero40");
            }
            else if (control.Id == "BtnDeleteSP")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("zero40");
            }
            else if (control.Id == "BtnDeleteSS")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("zero40");
            }
            else if (control.Id == "BtnAdd")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("add_row40");
            }
            else if (control.Id == "BtnRestore")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("undorows40");
            }
            else if (control.Id == "BtnRestoreCells")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("undorows40");
            }
            else if (control.Id == "BtnMove")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("move40");
            }
            else if (control.Id == "BtnMoveUp")
            {
                // The single-step move buttons use their own up and down images, while BtnMove
                // shares move40 with MenuMove.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sort_up40");
            }
            else if (control.Id == "BtnMoveDown")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sort_down40");
            }
            else if (control.Id == "BtnHide")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("hide40");
            }
            else if (control.Id == "BtnUnhide")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("visible40");
            }
            else if (control.Id == "BtnFilterToggle")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("filterblue40");
            }
            else if (control.Id == "BtnSortA")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sorta40");
            }
            else if (control.Id == "BtnSortD")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sortd40");
            }
            else if (control.Id == "BtnScrollToResource")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("divider40");
            }
            else if (control.Id == "BtnRemoveSplit")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("dividerx40");
            }
            else if (control.Id == "BtnCurrency")
            {
                // BtnCurrency, BtnHours and BtnFTE share sigma40 with MenuTotals.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sigma40");
            }
            else if (control.Id == "BtnHours")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sigma40");
            }
            else if (control.Id == "BtnFTE")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("sigma40");
            }
            else if (control.Id == "BtnCobra")
            {
                // BtnCobra and BtnCobraTO share the CobraA36 image.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "BtnCalendar")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("calendar");
            }
            else if (control.Id == "BtnRateBuildupsP")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("rates40");
            }
            else if (control.Id == "BtnRateBuildupsS")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("rates40");
            }
            else if (control.Id == "BtnRates")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("CobraRates");
            }
            else if (control.Id == "BtnLoadCobraCAP")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("gantt36");
            }
            else if (control.Id == "BtnCobraExport")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportarrow");
            }
            else if (control.Id == "BtnCobraExportMultiple")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportarrow");
            }
            else if (control.Id == "BtnCobraTO")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "BtnFindEV")
            {
                // The three find buttons all use find36.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("find36");
            }
            else if (control.Id == "BtnFindTP")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("find36");
            }
            else if (control.Id == "BtnFindTasks")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("find36");
            }
            else if (control.Id == "BtnCompareCopy")
            {
                // All five compare ids map to cobraexportdollar.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportdollar");
            }
            else if (control.Id == "BtnCompareFiles")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportdollar");
            }
            else if (control.Id == "BtnCompareCopyMultiple")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportdollar");
            }
            else if (control.Id == "BtnCompareCopyMultipleDifferent")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportdollar");
            }
            else if (control.Id == "BtnCompareMainMultipleDifferent")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("cobraexportdollar");
            }
            else if (control.Id == "BtnProj")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("link40");
            }
            else if (control.Id == "GalleryHelp")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("about40");
            }
            else if (control.Id == "BtnAppSettings")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("Settings36");
            }
            else if (control.Id == "UAImage")
            {
                // UAImage, WebImage and BugImage are image ids matched here like the button ids.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("download40");
            }
            else if (control.Id == "WebImage")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("internet");
            }
            else if (control.Id == "BugImage")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("bug40");
            }
            else if (control.Id == "BtnAbout")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("help40");
            }
            else if (control.Id == "GlEvents")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("bolt40");
            }
            else if (control.Id == "BtnEnableEvents")
            {
                // GlEvents and BtnEnableEvents share bolt40.
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("bolt40");
            }
            else if (control.Id == "BtnEnableDragAndDrop")
            {
                return (System.Drawing.Bitmap)global::WelviRix.Properties.Resources.ResourceManager.GetObject("drag40");
            }
            // Reached for any id not listed above, so a new ribbon control needs its own branch to
            // get an image.
            return null;
        }

        //Button click event Routine
        public void BtnFlag(Microsoft.Office.Core.IRibbonControl control)
        {
            // A new CommonFunctions is created on every click; no instance is kept on the ribbon.
            CommonFunctions f = new CommonFunctions();
            f.BCRFlag();
        }

        //Button click event Routine
        public void BtnUnflag(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRUnflag();
        }

        //Button click event Routine
        public void BtnBCRDeleteZero(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // The three delete handlers call the same BCRDelete and differ only in the mode
            // string: "SZero", "SequalsP" or "SequalsS". The string must match exactly what
            // BCRDelete checks for.
            f.BCRDelete("SZero");
        }


        //Button click event Routine
        public void BtnBCRDeleteSP(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRDelete("SequalsP");
        }

        //Button click event Routine
        public void BtnBCRDeleteSS(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRDelete("SequalsS");
        }

        //Button click event Routine
        public void BtnBCRAdd(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // The add handler always passes false to BCRAdd.
            f.BCRAdd(false);
        }

        //Button click event Routine
        public void BtnBCRRestore(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // BCRRestore and BCRRestoreCells are separate methods, reached from BtnBCRRestore and
            // BtnBCRRestoreCells.
            f.BCRRestore();
        }

        //Button click event Routine
        public void BtnBCRRestoreCells(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRRestoreCells();
        }

        //Button click event Routine
        public void BtnBCRMove(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // BtnBCRMove, BtnBCRMoveUp1 and BtnBCRMoveDown1 share BCRMove and differ only in the
            // integer they pass: 0, -1 and 1.
            f.BCRMove(0);
        }

        //Button click event Routine
        public void BtnBCRMoveUp1(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRMove(-1);
        }

        //Button click event Routine
        public void BtnBCRMoveDown1(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRMove(1);
        }

        //Button click event Routine
        public void BtnHide(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRHide();
        }

        //Button click event Routine
        public void BtnUnhide(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRUnhide();
        }

        //Button click event Routine
        public void BtnSortA(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // The two sort handlers pass "ascending" or "descending" as text. BCRSort reads the
            // direction from that string, so the spelling matters.
            f.BCRSort("ascending");
        }

        //Button click event Routine
        public void BtnSortD(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRSort("descending");
        }

        //Button click event Routine
        public void BtnScrollTo(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRScrollToTask();
        }

        //Button click event Routine
        public void BtnRemoveSplit(Microsoft.Office.Core.IRibbonControl control)
        {
            // Unfreezing panes alone can leave the window split. Split is cleared afterwards so
            // that neither frozen panes nor split bars remain.
            App.ActiveWindow.FreezePanes = false;
            App.ActiveWindow.Split = false;
        }

        //Button click event Routine
        public void BtnCurrency(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRCurrency();
        }

        //Button click event Routine
        public void BtnHours(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRHours();
        }

        //Button click event Routine
        public void BtnFTE(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRFTE();
        }

        //Button click event Routine
        public void BtnNew(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRNew();
        }

        public void BtnLoadCobraCAP(Microsoft.Office.Core.IRibbonControl control)
        {
            // Progress is used through its static members ProgressForm, ChangeStep and
            // UpdateProgress while this instance exists. The instance is closed and disposed at
            // the end of the method.
            Progress LoadCobraStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();

            // The reports are opened in this second Excel instance, separate from App, and the
            // instance is quit once the import is done.
            xlApp = new Excel.Application();
            // These locals start as null or false. Cleanup then releases only what was actually
            // assigned and closes only workbooks flagged as opened.
            bool EVBool = false;
            Microsoft.Office.Interop.Excel.Workbook xlEVWb = null;
            Microsoft.Office.Interop.Excel.Worksheet xlEVSheet = null;
            List<EarnedValue> CAPList = null;
            List<EarnedValue> WPList = null;
            bool TPBool = false;
            Microsoft.Office.Interop.Excel.Workbook xlTPWb = null;
            Microsoft.Office.Interop.Excel.Worksheet xlTPSheet = null;
            try
            {
                // The EV report is gathered only when its setting is on. If the setting is off,
                // its sheet, workbook and both lists stay null and reach ImportCobraData as nulls.
                if (WelviRix.Properties.Settings.Default.ChbCobraEV)
                {
                    // The helper returns the sheet, the workbook, a flag telling whether the
                    // report was opened, and the CA and WP lists.
                    var data = CobraProjectDataReport();
                    xlEVSheet = data.xlEVSheet;
                    EVBool = data.EVReportOpened;
                    xlEVWb = data.xlEVWb;
                    CAPList = data.CAList;
                    WPList = data.WPList;
                    // Renaming, outline and freeze steps only affect how the sheet looks. Their
                    // errors are swallowed so the gathered data still reaches the import.
                    try
                    {
                        xlEVSheet.Name = "EV";
                        // Expands the row outline up to level 5 so grouped rows are shown.
                        xlEVSheet.Outline.ShowLevels(5);
                        Microsoft.Office.Interop.Excel.Window visWindow = xlApp.ActiveWindow;
                        if (visWindow.FreezePanes)
                        {
                            visWindow.FreezePanes = false;
                        }
                        // Selecting row 3 before freezing keeps rows 1 and 2 fixed at the top. The
                        // freeze applies to xlApp's active window, so it lands on the EV sheet
                        // only if that sheet is the active one there.
                        xlEVSheet.Rows[3].Select();
                        visWindow.FreezePanes = true;
                    }
                    catch
                    {
                    }
                    Progress.ChangeStep("Finished Gathering EV Data");
                }
            }
            catch
            {
                // Any failure in the EV block shows this warning and the process goes on.
                // Variables keep whatever was assigned before the throw: if CobraProjectDataReport
                // itself throws, all of them stay null.
                MessageBox.Show(new Form { TopMost = true }, "Something went wrong gathering EV Data. Continuing without data.","Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            try
            {
                // The timephased report follows the same pattern under its own setting. It has no
                // lists, and only the sheet, the workbook and the opened flag are kept.
                if (WelviRix.Properties.Settings.Default.ChbCobraTP)
                {
                    var data = CobraTimephasedReport();
                    xlTPSheet = data.xlTPSheet;
                    TPBool = data.TPReportOpened;
                    xlTPWb = data.xlTPWb;
                    try
                    {
                        xlTPSheet.Name = "TP";
                        xlTPSheet.Outline.ShowLevels(5);
                        Excel.Window visWindow = xlApp.ActiveWindow;
                        if (visWindow.FreezePanes)
                        {
                            visWindow.FreezePanes = false;
                        }
                        // Selecting row 2 before freezing keeps only row 1 fixed.
                        xlTPSheet.Rows[2].Select();
                        visWindow.FreezePanes = true;
                        
                    }
                    catch
                    {
                    }

                    Progress.ChangeStep("Finished Importing Time-phased Report");
                }
            }
            catch
            {
                // A failure here leaves the TP variables as they were and still lets the import
                // run with whatever EV data was gathered.
                MessageBox.Show(new Form { TopMost = true }, "Something went wrong importing the Timephased Report. Continuing without it.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Runs whether or not either report loaded. ImportCobraData receives nulls for any
            // report that was skipped or failed.
            cobraImport.ImportCobraData(false, xlEVWb, xlEVSheet, xlTPSheet, CAPList, WPList);
            try
            {
                // Forcing a collection and waiting for finalizers lets runtime wrappers left
                // behind by the import let go of their COM objects. Otherwise the extra Excel
                // process can keep running after Quit.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Only workbooks the helper reported as opened are closed, while the release calls
                // below run for any non-null reference. The EV workbook is closed before its sheet
                // and workbook wrappers are released.
                if (EVBool)
                {
                    // 0 is passed as the save-changes argument, so the report closes without being
                    // saved.
                    xlEVWb.Close(0);
                }
                if (xlEVSheet != null)
                {
                    Marshal.FinalReleaseComObject(xlEVSheet);
                }
                if (xlEVWb != null)
                {
                    Marshal.FinalReleaseComObject(xlEVWb);
                }
                // The TP workbook goes through the same close-then-release order as the EV one.
                if (TPBool)
                {
                    xlTPWb.Close(0);
                }
                if (xlTPSheet != null)
                {
                    Marshal.FinalReleaseComObject(xlTPSheet);
                }
                if (xlTPWb != null)
                {
                    Marshal.FinalReleaseComObject(xlTPWb);
                }
            }
            catch
            {
            }
            // The separate Excel instance is no longer needed once its reports are closed.
            xlApp.Quit();
            // Drops the wrapper's reference count to zero so Excel can end the process. Any error
            // in the block above was swallowed, so this step is still reached.
            Marshal.FinalReleaseComObject(xlApp);
            // The final progress update comes before the form is closed and disposed.
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            LoadCobraStatus.Close();
            LoadCobraStatus.Dispose();
        }

        public void BtnRates(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress CreateRateStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();

            // CreateRateFile runs between the Progress show and close, just like the import
            // handlers.
            cobraImport.CreateRateFile();
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            CreateRateStatus.Close();
            CreateRateStatus.Dispose();
        }

        public void BtnCobraExport(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress CobraFBStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            // MultipleCobraExports arguments across the handlers: BtnCobraExport passes
            // ThisFile,false,false,false,Changes and BtnCobraExportMultiple passes Multiple with
            // the same flags. BtnCompareCopy passes ThisFile,true,false,false,Changes and
            // BtnCompareCopyMultiple passes Multiple with those flags.
            // BtnCompareCopyMultipleDifferent passes Multiple,true,true,false,Copy,
            // BtnCompareMainMultipleDifferent passes Multiple,true,true,false,Changes, and
            // BtnCompareFiles passes ThisFile,true,false,true,Changes.
            cobraImport.MultipleCobraExports("ThisFile", false, false, false, "Changes");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            CobraFBStatus.Close();
            CobraFBStatus.Dispose();
        }

        public void BtnCobraExportMultiple(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress CobraFBStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            // The only change from BtnCobraExport is "Multiple" in place of "ThisFile".
            cobraImport.MultipleCobraExports("Multiple", false, false, false, "Changes");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            CobraFBStatus.Close();
            CobraFBStatus.Dispose();
        }

        public void BtnFindEV(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // The three find handlers each forward to their own BCRFind method with no argument.
            f.BCRFindEV();
        }

        public void BtnFindTP(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRFindTP();
        }

        public void BtnFindTasks(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            f.BCRFindTasks();
        }

        //Copy for Unformatted
        public void BtnCompareCopy(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress alertStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            // Differs from BtnCobraExport only in the first flag, which is true here.
            cobraImport.MultipleCobraExports("ThisFile", true, false, false, "Changes");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            alertStatus.Close();
            alertStatus.Dispose();
        }

        public void BtnCompareCopyMultiple(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress alertStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            cobraImport.MultipleCobraExports("Multiple", true, false, false, "Changes");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            alertStatus.Close();
            alertStatus.Dispose();
        }

        public void BtnCompareCopyMultipleDifferent(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress alertStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            // This is the only handler that passes "Copy" as the last argument; the rest pass
            // "Changes".
            cobraImport.MultipleCobraExports("Multiple", true, true, false, "Copy");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            alertStatus.Close();
            alertStatus.Dispose();
        }

        public void BtnCompareMainMultipleDifferent(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress alertStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            // Same flags as BtnCompareCopyMultipleDifferent, with "Changes" in place of "Copy".
            cobraImport.MultipleCobraExports("Multiple", true, true, false, "Changes");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            alertStatus.Close();
            alertStatus.Dispose();
        }

        //With Formatting
        public void BtnCompareFiles(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress alertStatus = new Progress("Starting Process");
            Progress.ProgressForm.Show();
            CobraImport cobraImport = new CobraImport();
            // This is the only handler with the third flag set to true.
            cobraImport.MultipleCobraExports("ThisFile", true, false, true, "Changes");
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            alertStatus.Close();
            alertStatus.Dispose();
        }

        public void BtnProj(Microsoft.Office.Core.IRibbonControl control)
        {
            // The progress caption is set at construction; the project update runs between show
            // and close.
            Progress importProjectStatus = new Progress("Gathering MS Project Information");
            Progress.ProgressForm.Show();
            ProjectImport projectImport = new ProjectImport();
            projectImport.UpdateProject();
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            importProjectStatus.Close();
            importProjectStatus.Dispose();
        }

        public void BtnViewHCInProject(Microsoft.Office.Core.IRibbonControl control)
        {
            ProjectImport projectImport = new ProjectImport();
            // Runs without a progress form, unlike BtnProj.
            projectImport.ViewHCInProject();
        }

        public void BtnEnableEvents(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions f = new CommonFunctions();
            // Events are turned back on by CommonFunctions; this handler only forwards the click.
            f.EnableEvents();
        }

        public void BtnEnableDragAndDrop(Microsoft.Office.Core.IRibbonControl control)
        {
            // Sets both host-level options on App, so the change covers every workbook open in
            // that Excel instance and not only the active sheet.
            App.CellDragAndDrop = true;
            App.DisplayAlerts = true;
            // The message is shown after the settings are changed; it does not ask for
            // confirmation.
            MessageBox.Show(new Form { TopMost = true }, "Warning: This should only be used if Excel closes without warning or you ended the Excel instance.  Do not use this in a 'Changes' worksheet. The only way to fix a drag and drop error is to format paint a good row to the bad or restore the row(s) and use copy and paste instead. \r\n\r\nDrag and Drop Enabled");
        }

        public void BtnAppSettings(Microsoft.Office.Core.IRibbonControl control)
        {
            ExcelSoltaBexProperties f = new ExcelSoltaBexProperties();
            // ShowDialog blocks the ribbon callback until the settings dialog is closed.
            f.ShowDialog();
        }

        public void BtnUpdateAvailable(Microsoft.Office.Core.IRibbonControl control)
        {
            UpdateAvailable();
        }

        public void BtnVisitVELLENO(Microsoft.Office.Core.IRibbonControl control)
        {
           
                try
                {
                    // Process.Start with a web address opens it in the default browser. Any
                    // exception, such as no handler being registered, ends in the message below.
                    Process.Start("https://addin-vendor.example");
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, "Could not open site. \r\nPossibly due to Internet Connectivity.");
                }
            
        }

        public void BtnReportBug(Microsoft.Office.Core.IRibbonControl control)
        {
            try
            {
                // Uses the same open-or-warn pattern as BtnVisitVELLENO, and adds a contact line
                // to the failure message.
                Process.Start("https://addin-vendor.example/Home/Bugs");
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not open site. \r\nPossibly due to Internet Connectivity.\r\nEmail support@addin-vendor.example to report an issue.");
            }
        }

        public void BtnAbout(Microsoft.Office.Core.IRibbonControl control)
        {
            About f = new About();
            // The About dialog is modal, like the settings dialog.
            f.ShowDialog();
        }

        /// <summary>
        /// Reads the latest version number from a remote XML file, compares it with ThisVersion and
        /// offers the download page when the remote one is higher. The wait cursor set at the start
        /// is reset at the end.
        /// </summary>
        public void UpdateAvailable()
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Stays null if loading fails or the file has no version element. The null is then
            // handled by the branches below.
            string latestVersion = null;
            // The latest version is read from the version element of a remote XML file. On any
            // failure latestVersion stays null and a message is shown, then the code goes on to the
            // comparison.
            try { latestVersion = XDocument.Load("http://addin-vendor.example/Files/version.xml").Root.Element("version").Value; }
            catch { MessageBox.Show(new Form { TopMost = true }, "Couldn't determine version from the site\r\nor no Internet Connectivity.  Report a bug. \r\nCurrent Version: " + ThisVersion); }

            // new Version throws for text it cannot parse. For example, a remote value of "3" has
            // only one part and is rejected. That exception is caught below and shows the same
            // message as a failed download.
            try
            {
                // The versions are compared part by part as numbers, so 1.0.10 is newer than
                // 1.0.9. A null latestVersion never enters this branch and falls through to the null check.
                if (latestVersion != null && new Version(ThisVersion) < new Version(latestVersion))
                {
                    string sMsg = "New version detected. (" + latestVersion + ")";
                    const string sCaption = "Download the new version?";
                    const MessageBoxButtons btnButtons = MessageBoxButtons.YesNo;
                    const MessageBoxIcon icnIcon = MessageBoxIcon.Question;

                    DialogResult dr = MessageBox.Show(new Form { TopMost = true }, sCaption, sMsg, btnButtons, icnIcon);
                    // Only a Yes answer opens the download page; No does nothing further.
                    if (dr == DialogResult.Yes)
                    {
                        Process.Start("https://addin-vendor.example/Home/Download");
                    }
                }
                else if (latestVersion == null)
                {
                    // Reached after a failed load. The user has already seen the message from the
                    // load's catch, so two messages appear in a row.
                    MessageBox.Show(new Form { TopMost = true }, "Could not detect the latest version. \r\nPossibly due to Internet Connectivity.Current Version: " + ThisVersion);
                }
                else
                {
                    // Reached when the versions are equal or the installed one is higher. For
                    // example, ThisVersion 2.0 against a remote 1.9 also lands here.
                    MessageBox.Show(new Form { TopMost = true }, "The latest version (" + ThisVersion + ") is installed");
                }
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not detect the latest version. \r\nPossibly due to Internet Connectivity.Current Version: " + ThisVersion);
            }
            // Restores the cursor on every path, because all failures above are caught.
            Cursor.Current = Cursors.Default;
        }

    }
}
