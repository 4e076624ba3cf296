/*
 * Runs reports from Microsoft Project tasks through a private Excel instance. Each ribbon button
 * picks tasks from the current selection or the whole project, creates a new Excel application in
 * the shared xlApp field, and has CommonFunctions.RunAssignmentCAP collect assignment data. If the
 * matching settings are on and that data is not null, it opens a Cobra project data workbook and a
 * timephased workbook, and passes their sheets and lists to CommonFunctions.BCR. It then closes
 * the workbooks, releases the COM objects and quits Excel. xlApp must be set before
 * CobraTimephasedReport runs, because that method opens its file through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using TelreTix.Properties;

namespace TelreTix
{
    public partial class MyRibbon : IRibbonExtensibility
    {
        /// <summary>
        /// Lets the user pick a timephased workbook, opens it in xlApp, and returns the open flag,
        /// the workbook and its first sheet together. After a cancelled dialog the result holds
        /// false and two nulls. The caller owns the returned workbook and sheet and must close and
        /// release them.
        /// </summary>
        public TPData CobraTimephasedReport()
        {
            bool TPReportOpened = false;
            Workbook xlTPWb = null;
            Workbooks workbooks = null;
            Worksheet xlTPSheet = null;

            OpenFileDialog cobraTPReportPath = new OpenFileDialog
            {
                Title = @"Select a Cobra Timephased report.",
                Filter = @"Excel Files|*.xls;*.xlsx;*.xlsm"
            };

            // The dialog result is not checked. After Cancel, FileName stays an empty string, and
            // the test below treats that as no file chosen.
            cobraTPReportPath.ShowDialog();
            string ctpPath = cobraTPReportPath.FileName;

            if (ctpPath != null && ctpPath != "")
            {
                workbooks = xlApp.Workbooks;
                // Each Type.Missing fills one optional parameter of Workbooks.Open, so Excel uses
                // its default for each of them.
                xlTPWb = workbooks.Open(cobraTPReportPath.FileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                // The flag is set only after Open returns, so if the open throws, the exception
                // reaches the caller without a workbook being marked for closing.
                TPReportOpened = true;
                // Worksheets on the Application object refers to the active workbook, which after
                // Open is the one just opened. The index is 1-based, so this takes its first
                // sheet.
                xlTPSheet = xlApp.Worksheets[1];
            }
            // Only the Workbooks collection wrapper is released here. The opened workbook and
            // sheet stay alive for the caller.
            if (workbooks != null)
            {
                Marshal.FinalReleaseComObject(workbooks);
            }
            return new TPData
            {
                TPReportOpened = TPReportOpened,
                xlTPSheet = xlTPSheet,
                xlTPWb = xlTPWb
            };
        }

        // EV Data Button
        public void BtnEVData(IRibbonControl control)
        {
            // Handler for the EV Data button. BtnBCR repeats the same steps line for line. BtnFCR
            // differs only in the cost field and the flag it passes to BCR.
            CommonFunctions functions = new CommonFunctions();
            List<Microsoft.Office.Interop.MSProject.Task> tasks = null;

            // With the selected-tasks setting on, the prompt is skipped and only the current
            // selection is used.
            if (Settings.Default.ChbSelectedTasks)
            {
                // If reading the selection's tasks fails, the handler warns and returns before any
                // progress form or Excel instance exists, so nothing needs cleaning up.
                try { tasks = App.ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                catch
                {
                    // A new TopMost form is passed as owner so the message box appears above the
                    // Project window.
                    var owner = new Form() { TopMost = true };
                    MessageBox.Show(owner, @"Error, must be on a task");
                    return;
                }
            }
            else
            {
                const string caption = @"Run All Tasks?";
                const string message = @"Would you like to run this on all tasks?" + "\r\n" + "\r\n" +
                                       @"Select Yes to choose All Tasks." + "\r\n" +
                                       @"Select No to choose Selected Tasks." + "\r\n";
                // Yes takes every task in the active project and No takes the selection. Cancel,
                // or closing the box, returns without doing anything.
                var dia = MessageBox.Show(new Form() { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dia == DialogResult.Yes) { tasks = App.ActiveProject.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                else if (dia == DialogResult.No)
                {
                    try { tasks = App.ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                    catch
                    {
                        var owner = new Form() { TopMost = true };
                        MessageBox.Show(owner, @"Error, must be on a task");
                        return;
                    }
                }
                else return;
            }
            // The constructed Progress object is closed and disposed at the end. The window is
            // shown and updated through static Progress members in between.
            Progress prog = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            // A fresh Excel instance is stored in the xlApp field. CobraTimephasedReport opens its
            // file through it and ActiveWindow below reads from it, so this assignment must come
            // first. It is quit and released at the end of this method.
            xlApp = new Microsoft.Office.Interop.Excel.Application();

            // Assignment data is gathered from the BaselineCost field. A null result skips both
            // report imports below.
            CommonFunctions.CAPData capData = functions.RunAssignmentCAP(tasks, "BaselineCost", "", false, true, false, false, false, false, false);

            // These locals start as false and null so the cleanup at the end can tell which
            // imports actually produced objects. An import that is switched off or fails leaves
            // its values unset.
            bool evReportOpened = false;
            Workbook xlEVWb = null;
            Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = null;
            List<EarnedValue> WPList = null;

            bool tpReportOpened = false;
            Workbook xlTPWb = null;
            Worksheet xlTPSheet = null;

            #region EV Data

            try
            {
                // The outer try turns any failure of the import into a warning, and the report
                // continues without EV data.
                if (Settings.Default.ChbCobraEV && capData != null)
                {
                    EVData evData = CobraProjectDataReport();

                    xlEVSheet = evData.xlEVSheet;
                    evReportOpened = evData.EVReportOpened;
                    xlEVWb = evData.xlEVWb;
                    CAList = evData.CAList;
                    WPList = evData.WPList;

                    // Renaming, outline and freeze panes only change how the sheet looks. The
                    // inner catch ignores their failures so the imported data is still used.
                    try
                    {
                        xlEVSheet.Name = @"EV";
                        // ShowLevels(5) expands the row outline down to level 5.
                        xlEVSheet.Outline.ShowLevels(5);

                        Window xlWindow = xlApp.ActiveWindow;
                        // Panes that are already frozen are unfrozen first, so the next freeze
                        // uses the newly selected row. Freezing at row 3 keeps rows 1 and 2 in
                        // view while scrolling.
                        if (xlWindow.FreezePanes)
                        {
                            xlWindow.FreezePanes = false;
                        }
                        
                        xlEVSheet.Rows[3].Select();
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        // ignore
                    }
                    Progress.ChangeStep("Finished Gathering EV Data");
                }
            }
            catch 
            {
                MessageBox.Show(new Form() { TopMost = true }, @"Something went wrong gathering EV Data. Continuing without data.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            #endregion

            #region Timephase Report

            try
            {
                // This follows the same pattern as the EV import. If the file dialog was
                // cancelled, xlTPSheet is null, so the renaming below throws into the inner catch
                // and is ignored.
                if (Settings.Default.ChbCobraTP && capData != null)
                {
                    TPData tpData = CobraTimephasedReport();

                    xlTPSheet = tpData.xlTPSheet;
                    tpReportOpened = tpData.TPReportOpened;
                    xlTPWb = tpData.xlTPWb;

                    try
                    {
                        xlTPSheet.Name = @"TP";
                        xlTPSheet.Outline.ShowLevels(5);

                        Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes)
                        {
                            xlWindow.FreezePanes = false;
                        }

                        // Row 2 is selected here, so only row 1 stays frozen at the top.
                        xlTPSheet.Rows[2].Select();
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        // ignore
                    }
                    Progress.ChangeStep("Finished Importing Time-phased Report");
                }
            }
            catch
            {
                MessageBox.Show(new Form() { TopMost = true }, @"Something went wrong importing the Timephased Report. Continuing without it.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion

            // BCR receives the assignment data and whatever sheets and lists were imported, with
            // null for any import that was skipped or failed. The second argument is false here
            // and in BtnBCR, and true in BtnFCR.
            functions.BCR(capData, false, xlEVSheet, xlTPSheet, CAList, WPList);

            try
            {
                // Forcing a collection and waiting for finalizers releases runtime wrappers left
                // by intermediate calls such as ActiveWindow, Outline and Rows, which could
                // otherwise keep Excel running.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Close(0) closes without saving. Each workbook is closed before its wrappers are
                // released. An exception here skips the remaining releases, but Quit below still
                // runs.
                if (evReportOpened) { xlEVWb.Close(0); }
                if (xlEVSheet != null) { Marshal.FinalReleaseComObject(xlEVSheet); }
                if (xlEVWb != null) { Marshal.FinalReleaseComObject(xlEVWb); }
                if (tpReportOpened) { xlTPWb.Close(0); }
                if (xlTPSheet != null) { Marshal.FinalReleaseComObject(xlTPSheet); }
                if (xlTPWb != null) { Marshal.FinalReleaseComObject(xlTPWb); }
            }
            catch
            {
                // ignored
            }

            // Quitting and then releasing xlApp ends the Excel instance created at the start of
            // this method.
            xlApp.Quit();
            Marshal.FinalReleaseComObject(xlApp);

            // Progress is set to complete before the form is closed and disposed.
            Progress.UpdateProgress(1, @"Process Complete", @"Process Complete");
            prog.Close();
            prog.Dispose();
        }

        public void BtnBCR(IRibbonControl control) //BCR Report
        {
            // Handler for the BCR Report button. It takes the same task selection, import, report
            // and cleanup steps as BtnEVData, with BaselineCost data and false passed to BCR.
            CommonFunctions functions = new CommonFunctions();
            List<Microsoft.Office.Interop.MSProject.Task> tasks = null;

            if (Settings.Default.ChbSelectedTasks)
            {
                try { tasks = App.ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                catch
                {
                    var owner = new Form() { TopMost = true };
                    MessageBox.Show(owner, @"Error, must be on a task");
                    return;
                }
            }
            else
            {
                const string caption = @"Run All Tasks?";
                const string message = @"Would you like to run this on all tasks?" + "\r\n" + "\r\n" +
                                       @"Select Yes to choose All Tasks." + "\r\n" +
                                       @"Select No to choose Selected Tasks." + "\r\n";
                var dia = MessageBox.Show(new Form() { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // As in BtnEVData, Yes means all tasks, No means the selection, and any other
                // answer returns.
                if (dia == DialogResult.Yes) { tasks = App.ActiveProject.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                else if (dia == DialogResult.No)
                {
                    try { tasks = App.ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                    catch
                    {
                        var owner = new Form() { TopMost = true };
                        MessageBox.Show(owner, @"Error, must be on a task");
                        return;
                    }
                }
                else return;
            }
            
            Progress prog = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            // The new Excel instance replaces whatever xlApp held before. Each run creates its own
            // instance and quits it before returning.
            xlApp = new Microsoft.Office.Interop.Excel.Application();

            // BaselineCost is read, as in BtnEVData.
            CommonFunctions.CAPData capData = functions.RunAssignmentCAP(tasks, "BaselineCost", "", false, true, false, false, false, false, false);

            bool evReportOpened = false;
            Workbook xlEVWb = null;
            Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = null;
            List<EarnedValue> WPList = null;

            bool tpReportOpened = false;
            Workbook xlTPWb = null;
            Worksheet xlTPSheet = null;

            #region EV Data

            try
            {
                if (Settings.Default.ChbCobraEV && capData != null)
                {
                    // A failure inside this call is reported by the warning below, and BCR then
                    // runs without EV sheets or lists.
                    EVData evData = CobraProjectDataReport();

                    xlEVSheet = evData.xlEVSheet;
                    evReportOpened = evData.EVReportOpened;
                    xlEVWb = evData.xlEVWb;
                    CAList = evData.CAList;
                    WPList = evData.WPList;

                    try
                    {
                        xlEVSheet.Name = @"EV";
                        xlEVSheet.Outline.ShowLevels(5);

                        Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes)
                        {
                            xlWindow.FreezePanes = false;
                        }

                        // Row 3 is frozen, as in the EV Data handler.
                        xlEVSheet.Rows[3].Select();
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        // ignore
                    }
                    Progress.ChangeStep("Finished Gathering EV Data");
                }
            }
            catch
            {
                MessageBox.Show(new Form() { TopMost = true }, @"Something went wrong gathering EV Data. Continuing without data.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion

            #region Timephase Report

            try
            {
                if (Settings.Default.ChbCobraTP && capData != null)
                {
                    // A cancelled dialog gives tpReportOpened false, so the cleanup does not try
                    // to close a timephased workbook.
                    TPData tpData = CobraTimephasedReport();

                    xlTPSheet = tpData.xlTPSheet;
                    tpReportOpened = tpData.TPReportOpened;
                    xlTPWb = tpData.xlTPWb;

                    try
                    {
                        xlTPSheet.Name = @"TP";
                        xlTPSheet.Outline.ShowLevels(5);

                        Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes)
                        {
                            xlWindow.FreezePanes = false;
                        }

                        xlTPSheet.Rows[2].Select();
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        // ignore
                    }
                    Progress.ChangeStep("Finished Importing Time-phased Report");
                }
            }
            catch
            {
                MessageBox.Show(new Form() { TopMost = true }, @"Something went wrong importing the Timephased Report. Continuing without it.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion

            // Any sheet or list that was not imported is passed as null.
            functions.BCR(capData, false, xlEVSheet, xlTPSheet, CAList, WPList);

            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Both workbooks are closed without saving, each before its own release.
                if (evReportOpened) { xlEVWb.Close(0); }
                if (xlEVSheet != null)	{ Marshal.FinalReleaseComObject(xlEVSheet); }
                if (xlEVWb != null)	{ Marshal.FinalReleaseComObject(xlEVWb); }
                if (tpReportOpened) { xlTPWb.Close(0); }
                if (xlTPSheet != null) { Marshal.FinalReleaseComObject(xlTPSheet); }
                if (xlTPWb != null) { Marshal.FinalReleaseComObject(xlTPWb); }
            }
            catch
            {
                // ignored
            }
            
            // Quit runs even if the release block above failed partway.
            xlApp.Quit();
            Marshal.FinalReleaseComObject(xlApp);
            
            Progress.UpdateProgress(1, @"Process Complete", @"Process Complete");
            prog.Close();
            prog.Dispose();
        }

        public void BtnFCR(IRibbonControl control) //FCR Report
        {
            // Handler for the FCR Report button. It follows BtnEVData step for step, apart from
            // reading the Cost field and passing true to BCR.
            CommonFunctions functions = new CommonFunctions();
            List<Microsoft.Office.Interop.MSProject.Task> tasks = null;

            if (Settings.Default.ChbSelectedTasks)
            {
                try { tasks = App.ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                catch
                {
                    var owner = new Form() { TopMost = true };
                    MessageBox.Show(owner, @"Error, must be on a task");
                    return;
                }
            }
            else
            {
                const string caption = @"Run All Tasks?";
                const string message = @"Would you like to run this on all tasks?" + "\r\n" + "\r\n" +
                                       @"Select Yes to choose All Tasks." + "\r\n" +
                                       @"Select No to choose Selected Tasks." + "\r\n";
                var dia = MessageBox.Show(new Form() { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Cancel returns here, before any Excel instance is started.
                if (dia == DialogResult.Yes) { tasks = App.ActiveProject.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                else if (dia == DialogResult.No)
                {
                    try { tasks = App.ActiveSelection.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().ToList(); }
                    catch
                    {
                        var owner = new Form() { TopMost = true };
                        MessageBox.Show(owner, @"Error, must be on a task");
                        return;
                    }
                }
                else return;
            }
            
            Progress prog = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            // The Excel instance is created before RunAssignmentCAP, as in the other two handlers.
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            // The Cost field is used here instead of BaselineCost, so the assignment data come
            // from the task costs rather than the baseline.
            CommonFunctions.CAPData capData = functions.RunAssignmentCAP(tasks, "Cost", "", false, true, false, false, false, false, false);

            bool evReportOpened = false;
            Workbook xlEVWb = null;
            Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = null;
            List<EarnedValue> WPList = null;

            bool tpReportOpened = false;
            Workbook xlTPWb = null;
            Worksheet xlTPSheet = null;

            #region EV Data
            try
            {
                // Both imports still depend on their settings and on non-null assignment data.
                if (Settings.Default.ChbCobraEV && capData != null)
                {
                    EVData evData = CobraProjectDataReport();

                    xlEVSheet = evData.xlEVSheet;
                    evReportOpened = evData.EVReportOpened;
                    xlEVWb = evData.xlEVWb;
                    CAList = evData.CAList;
                    WPList = evData.WPList;

                    try
                    {
                        xlEVSheet.Name = @"EV";
                        xlEVSheet.Outline.ShowLevels(5);

                        Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes)
                        {
                            xlWindow.FreezePanes = false;
                        }

                        // Freezing at row 3 keeps the first two rows of the EV sheet in view.
                        xlEVSheet.Rows[3].Select();
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        // ignore
                    }
                    Progress.ChangeStep("Finished Gathering EV Data");
                }
            }
            catch
            {
                MessageBox.Show(new Form() { TopMost = true }, @"Something went wrong gathering EV Data. Continuing without data.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion
            #region Timephase Report
            try
            {
                if (Settings.Default.ChbCobraTP && capData != null)
                {
                    TPData tpData = CobraTimephasedReport();

                    xlTPSheet = tpData.xlTPSheet;
                    tpReportOpened = tpData.TPReportOpened;
                    xlTPWb = tpData.xlTPWb;

                    try
                    {
                        xlTPSheet.Name = @"TP";
                        xlTPSheet.Outline.ShowLevels(5);

                        Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes)
                        {
                            xlWindow.FreezePanes = false;
                        }

                        // Freezing at row 2 keeps the first row of the TP sheet in view.
                        xlTPSheet.Rows[2].Select();
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        // ignore
                    }
                    Progress.ChangeStep("Finished Importing Time-phased Report");
                }
            }
            catch
            {
                MessageBox.Show(new Form() { TopMost = true }, @"Something went wrong importing the Timephased Report. Continuing without it.", @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            #endregion

            // Passing true is the only difference in this call from the BCR Report and EV Data
            // handlers.
            functions.BCR(capData, true, xlEVSheet, xlTPSheet, CAList, WPList);

            try
            {
                // The forced collection runs before the closes and releases, matching the other
                // handlers.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (evReportOpened) { xlEVWb.Close(0); }
                if (xlEVSheet != null) { Marshal.FinalReleaseComObject(xlEVSheet); }
                if (xlEVWb != null) { Marshal.FinalReleaseComObject(xlEVWb); }
                if (tpReportOpened) { xlTPWb.Close(0); }
                if (xlTPSheet != null) { Marshal.FinalReleaseComObject(xlTPSheet); }
                if (xlTPWb != null) { Marshal.FinalReleaseComObject(xlTPWb); }
            }
            catch
            {
                // ignored
            }
            
            // Quit then release ends this run's Excel instance.
            xlApp.Quit();
            Marshal.FinalReleaseComObject(xlApp);
            
            // Progress is set to 1 with a completion message, and then the form is closed and
            // disposed.
            Progress.UpdateProgress(1, @"Process Complete", @"Process Complete");
            prog.Close();
            prog.Dispose();       
   
        }
    }
}
