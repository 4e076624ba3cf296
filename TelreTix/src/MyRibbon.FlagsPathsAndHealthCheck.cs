/*
 * Ribbon button handlers for a Microsoft Project add-in. Each reads the active project through App
 * and its options from Properties.Settings.Default, then hands the heavier work to GANTT,
 * CommonFunctions, EVASCommon and Progress. The flag commands write list positions from the
 * clipboard or from saved bookmarks into a number field, then filter and sort the view by that
 * field. The path commands set the shared NewProj field before RoutePath, which finds the matching
 * subproject task and calls the chosen GANTT method. Class fields such as pj, filterNumber and
 * iuid are overwritten on every run, and handlers that edit many tasks switch calculation to
 * manual and set it back to automatic before they return.
 */
using System;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Interop.MSProject;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace TelreTix
{
    public partial class MyRibbon : Office.IRibbonExtensibility
    {
        #region General Ribbon Pieces

        // Show our Website when the button is clicked
        public void BtnVisitVELLENO(Office.IRibbonControl control)
        {
            // Process.Start with a web address opens it through the shell's default handler, and
            // any exception it throws becomes a message box instead of escaping the ribbon
            // callback.
            try
            {
                Process.Start("https://planning-tools.example");
            }
            catch
            {
                // A throwaway TopMost form as owner keeps the message box in front of the Project
                // window; the same pattern is used for every message in this class.
                MessageBox.Show(new Form { TopMost = true }, "Could not open site. \r\nPossibly due to Internet Connectivity.");
            }
        }

        // Show bug submittal Website when the button is clicked
        public void BtnReportBug(Office.IRibbonControl control)
        {
            // Same handling as BtnVisitVELLENO, but the failure message also gives an email
            // contact.
            try
            {
                Process.Start("https://planning-tools.example/Home/Bugs");
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not open site. \r\nPossibly due to Internet Connectivity.\r\nEmail support@planning-tools.example to report an issue.");
            }
        }
        /// <summary>
        /// Returns true when the file cannot be opened exclusively for read/write.
        /// FileMode.OpenOrCreate creates an empty file at that path if none exists. Only
        /// IOException is caught, so other errors such as UnauthorizedAccessException reach the
        /// caller.
        /// </summary>
        public bool IsFileLocked(string filename)
        {
            bool Locked = false;
            try
            {
                FileStream fs = File.Open(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                fs.Close();
            }
            catch (IOException)
            {
                // Before reporting the lock, the open project named "Delete.mpp" (the temp copy
                // made by BtnCreateTemp) is activated and closed without saving.
                App.Projects["Delete.mpp"].Activate();
                App.FileCloseEx(PjSaveType.pjDoNotSave, true, Type.Missing);
                Locked = true;
            }
            return Locked;
        }
        #endregion

        #region Flag Tasks
        /// <summary>
        /// Both flag buttons share ClipboardFilter; the bookmark variant first rewrites the
        /// clipboard from the saved bookmarks.
        /// </summary>
        public void BtnFilterOnCP(Office.IRibbonControl control)
        {
            ClipboardFilter();
        }

        public void BtnBookmarkClipboardFilter(Office.IRibbonControl control)
        {
            ClipboardFilter("Bookmark");
        }
        /// <summary>
        /// Gives listed tasks flag numbers by their position in a pasted list. Step 1 clears the
        /// flag number field on every task where it isn't "0"; step 2 writes 1, 2, 3... into the
        /// listed tasks; the view is then filtered to non-zero flags and sorted by that field.
        /// CBFilterCF decides whether the list holds IDs or Unique IDs. Because the method is
        /// static, pj, filterNumber, iuid and App are static members shared with every instance.
        /// </summary>
        public static void ClipboardFilter(string Source = "NA")
        {
            // Prog owns the shared Progress.ProgressForm; normal and "No" exits close Prog, while
            // cancel exits close the form directly.
            Progress Prog = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();
            if (Source == "Bookmark")
            {
                // The unique IDs that the bookmarks ("UniqueID-Name") begin with are joined one per
                // line and put on the clipboard, so the bookmark path reuses the same parsing as a
                // pasted list. This overwrites whatever the user had copied.
                Clipboard.SetText(string.Join("\n",
                    Convert.ToString(Properties.Settings.Default.Bookmark1 + "\r\n" + Properties.Settings.Default.Bookmark2 + "\r\n" +
                    Properties.Settings.Default.Bookmark3 + "\r\n" + Properties.Settings.Default.Bookmark4 + "\r\n" +
                    Properties.Settings.Default.Bookmark5 + "\r\n" + Properties.Settings.Default.Bookmark6 + "\r\n" +
                    Properties.Settings.Default.Bookmark7 + "\r\n" + Properties.Settings.Default.Bookmark8 + "\r\n" +
                    Properties.Settings.Default.Bookmark9 + "\r\n" + Properties.Settings.Default.Bookmark10).Split('\n').Select(b => b.Split('-')[0])));
            }
            // Only checked for null further down; the text itself is read later with
            // Clipboard.GetText.
            IDataObject clipboardData = Clipboard.GetDataObject();
            int firstFlaggedId = 0;
            pj = App.ActiveProject;
            PjFieldType type = PjFieldType.pjTask;
            string filter = Properties.Settings.Default.CBFilterCF;
            // The flag field name is the setting text before " (": for "Number1 (Flag)" IndexOf
            // gives 8, so Substring(0, 7) yields "Number1". A setting without "(" makes the length
            // -2 and Substring throws.
            filterNumber = Properties.Settings.Default.CBFilterNum.Substring(0, Properties.Settings.Default.CBFilterNum.IndexOf("(") - 1);
            PjField flagField = App.FieldNameToFieldConstant(filterNumber, type);
            PjField idField = App.FieldNameToFieldConstant(filterCF, type);
            // In a master project the row ID is not a usable key, so only the Unique ID list is
            // allowed there. In that case nothing is flagged, but the view steps at the end still
            // run.
            if (pj.Subprojects.Count != 0 && filter == "ID")
            {
                MessageBox.Show(new Form { TopMost = true }, "Cannot use ID field to filter in a Master Project");
            }
            else
            {
                CommonFunctions cf = new CommonFunctions();
                // ShowAll is called twice, first with all flags true and then with the user's
                // summary, indent and outline settings.
                cf.ShowAll(true,true,true);
                cf.ShowAll(Properties.Settings.Default.cbShowSummary, Properties.Settings.Default.cbIndent, Properties.Settings.Default.cbOutline, false, true);
                // With an empty clipboard, no flags are reset or written, but the filter and sort
                // below are still applied.
                if (clipboardData != null)
                {
                    // Resets all flags
                    var lines = Clipboard.GetText().Replace("\r", "").Split('\n').Distinct().ToArray();
                    // Null entries are skipped, and only tasks whose flag is not "0" are reset, so
                    // the warning counts just the tasks flagged by earlier runs. ToList fixes the
                    // set, so the count and the loop see the same tasks.
                    var tasksToReset = (pj.Tasks.Cast<Task>().Where(t => t != null).Where(t => t.GetField(flagField) != "0")).ToList();
                    // Warning msg about unflagging tasks
                    if (Properties.Settings.Default.ChbWarn == true)
                    {
                        int resetCount = tasksToReset.Count;
                        if (resetCount >= 1)
                        {
                            string title = "Number Flag Update For Prior Runs";
                            string message = "There are " + resetCount + " tasks to set to 0 in " + "\r\n" + Properties.Settings.Default.CBFilterNum + "\r\n\r\nContinue?\r\n(This warning can be disabled in Application Options)" + "\r\n";
                            // Answering No here returns before calculation is switched to manual,
                            // so there is nothing to restore.
                            if (MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                Progress.UpdateProgress(1, "Process Complete", "Process Complete");
                                Prog.Close();
                                Prog.Dispose();
                                return;
                            }
                        }
                    }

                    // Manual calculation stops Project from rescheduling after each SetField;
                    // every return after this point sets it back to automatic.
                    App.Calculation = PjCalculation.pjManual;
                    
                    int resetNumber = 1;
                    int resetTotal = tasksToReset.Count;
                    foreach (Task tp in tasksToReset)
                    {
                        // The progress form and the cancel flag are handled only when
                        // UpdateElapsedTime returns true, which limits how often the UI is
                        // refreshed.
                        if (Progress.UpdateElapsedTime(UpdateInterval))
                        {
                            // Fraction done, rounded to two places: task 50 of 200 gives 0.25.
                            double SNPercent = Math.Round((double)resetNumber / resetTotal, 2);
                            // Cancelling leaves the flags already cleared as they are and skips
                            // the filter and sort.
                            if (Progress.cancel)
                            {
                                Progress.ProgressForm.Close();
                                Progress.ProgressForm.Dispose();
                                App.Calculation = PjCalculation.pjAutomatic;
                                return;
                            }
                            Progress.UpdateProgress(SNPercent, "Step 1 of 2: Setting " + filterNumber + " to 0", resetNumber + " of " + resetTotal + " tasks updated");
                            System.Windows.Forms.Application.DoEvents();
                        }
                        resetNumber += 1;
                        try
                        {
                            // An empty string is written to clear the flag.
                            tp.SetField(flagField, "");
                        }
                        catch
                        {
                            // After the first failed write the message is shown once and the reset
                            // loop stops, but flagging still goes ahead.
                            MessageBox.Show(new Form { TopMost = true }, "Writable Number Flag cannot be a formula. Check your Application Settings - Field Options");
                            break;
                        }
                    }
                    Progress.UpdateProgress(1, "Step 1 of 2 Complete", "Step 1 of 2 Complete");
                    if (Properties.Settings.Default.ChbWarn == true && lines.Length >= 1)
                    {
                        string title = "Number Flag Update For This Run";
                        string message = "There are " + lines.Length + " tasks to Flag by Ordering in " + "\r\n" + Properties.Settings.Default.CBFilterNum + "\r\n\r\nContinue?\r\n(This warning can be disabled in Application Options)";
                        if (MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            App.Calculation = PjCalculation.pjAutomatic;
                            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
                            Prog.Close();
                            Prog.Dispose();
                            return;
                        }
                    }
                    // i is the flag number, taken from the position in the deduplicated list.
                    // Clipboard "12\r\n7\r\n12\r\n" becomes "12\n7\n12\n", which splits to
                    // ["12","7","12",""] and dedupes to ["12","7",""]. Task 12 gets 1 and task 7
                    // gets 2, and the empty entry is skipped.
                    int i = 0;
                    // IDtold makes only the first bad or missing entry raise a message; later ones
                    // fail silently.
                    bool IDtold = false;
                    bool FirstTask = false;
                    int lineCount = lines.Length;
                    int j = 1;
                    foreach (string f in lines)
                    {
                        j += 1;
                        if (Progress.UpdateElapsedTime(UpdateInterval))
                        {
                            double SNPercent = Math.Round(((double)j / (double)lineCount), 2);
                            if (Progress.cancel)
                            {
                                Progress.ProgressForm.Close();
                                Progress.ProgressForm.Dispose();
                                App.Calculation = PjCalculation.pjAutomatic;
                                return;
                            }
                            Progress.UpdateProgress(SNPercent, "Step 2 of 2: Flagging " + filterNumber, j + " of " + lineCount + " tasks flagged");
                            System.Windows.Forms.Application.DoEvents();
                        }
                        i += 1;
                        // Empty entries are skipped, but i has already advanced, so they still use
                        // up a flag number.
                        if (f != "")
                        {
                            try
                            {
                                // Non-numeric text, such as a header row, throws a FormatException
                                // from Convert.ToInt32 and lands in the same catch as an ID that
                                // isn't found.
                                iuid = Convert.ToInt32(f);
                                // "ID" indexes Tasks by row ID; any other setting looks the task
                                // up through Tasks.UniqueID.
                                if (filter == "ID")
                                    pj.Tasks[iuid].SetField(flagField, Convert.ToString(i));
                                else //filter == "Unique ID"
                                    pj.Tasks.UniqueID[iuid].SetField(flagField, Convert.ToString(i));
                                // Records the first task written, in list order; the final Find
                                // jumps to it.
                                if (FirstTask == false)
                                {
                                    FirstTask = true;
                                    firstFlaggedId = iuid;
                                }
                            }
                            catch (Exception ex)
                            {
                                if (IDtold == false)
                                {
                                    MessageBox.Show(new Form { TopMost = true }, "Invalid " + filter + " in list. \r\n" + f + " was not found. Will continue to try and find the rest of the tasks in the list but will not inform you of any other tasks not found.\r\n\r\n" + ex.Message + "");
                                    IDtold = true;
                                }
                            }
                        }
                    }
                }
                // Setting up the grouping and filter to be applied at the end of processing.
                App.SetAutoFilter(filterNumber, PjAutoFilterType.pjAutoFilterCustom, "does not equal", "0");
                App.OptionsViewEx(DisplayNameIndent: Properties.Settings.Default.cbIndent);
                // Sorting on the flag field with Outline "False" orders the filtered tasks by list
                // position and ignores the outline hierarchy.
                App.Sort(filterNumber, Outline: "False");
                // Also reached after a reset-loop break, which restores calculation on that path.
                App.Calculation = PjCalculation.pjAutomatic;
            }
            // Each view step is wrapped on its own and its errors are ignored, so one failing step
            // doesn't stop the ones after it.
            try
            {
                App.WindowActivate(TopPane: true);
            }
            catch
            {
            }
            App.SelectAll();
            try
            {
                App.ZoomTimescale(Selection: true);
            }
            catch
            {
            }

            // firstFlaggedId stays 0 when nothing was flagged, and the search then looks for 0.
            try
            {
                if (filter == "ID")
                    App.Find("ID", "equals", Convert.ToString(firstFlaggedId));
                else
                    App.Find("Unique ID", "equals", Convert.ToString(firstFlaggedId));
            }
            catch
            {
            }
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            Prog.Close();
            Prog.Dispose();
        }
        #endregion

        #region Critical Path
        /// <summary>
        /// Runs a critical path from the selected task. In a master project the selected task is
        /// matched to a subproject and run there with that subproject's 1-based position; otherwise
        /// position 0 and the project's own name are passed.
        /// </summary>
        public void BtnRunCP(Office.IRibbonControl control)
        {
            // Calculation is set to manual before the task is read, so each early return must
            // restore it.
            App.Calculation = PjCalculation.pjManual;
            pj = App.ActiveProject;
            Task t = null;
            try
            {
                // Reading ActiveCell.Task throws when the cursor is not on a task, which ends the
                // command.
                t = App.ActiveCell.Task;
            }
            catch
            {
                App.Calculation = PjCalculation.pjAutomatic;
                MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                return;
            }

            var openSubs = new List<string>();
            if (pj.Subprojects.Count > 0)
            {
                // Reading SourceProject.Name fails for a subproject that isn't loaded, so this
                // loop also checks that every subproject is open before any work starts.
                foreach (Subproject sp in pj.Subprojects)
                {
                    try
                    {
                        openSubs.Add(sp.SourceProject.Name);
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, "All Subprojects must be loaded.");
                        App.Calculation = PjCalculation.pjAutomatic;
                        return;
                    }
                    sp.Application.Calculation = PjCalculation.pjManual;
                }
                // A null or ID-0 selection in a master project does nothing.
                if (t != null && t.ID != 0)
                {
                    int z = 0;
                    foreach (Subproject sp in pj.Subprojects)
                    {
                        sp.Application.Calculation = PjCalculation.pjManual;
                        z += 1;
                        // Each subproject is checked at the same ID, with the Count test keeping
                        // the index in range. The task only counts as found when the Guid matches,
                        // so with three subprojects and a match in the third, z is 3.
                        if (t.ID <= sp.SourceProject.Tasks.Count && sp.SourceProject.Tasks[t.ID].Guid == t.Guid)
                        {
                            CriticalPath(sp.SourceProject.Tasks[t.ID], z, sp.SourceProject.Name);
                        }
                        sp.Application.Calculation = PjCalculation.pjAutomatic;
                    }
                }
            }
            else
            {
                CriticalPath(t,0, pj.Name);
            }
            App.Calculation = PjCalculation.pjAutomatic;

        }
        #endregion

        #region Export to MS Pro
        /// <summary>
        /// Exports flagged tasks through GANTT.ExportToMSPro. The first prompt picks the number
        /// field: Yes means Summary Schedule (BtnMSProSS, then a forecast/baseline prompt), No
        /// means Path Analysis (CBFilterNum), and Cancel at either prompt ends the command.
        /// </summary>
        public void BtnMSPro(Office.IRibbonControl control)
        {
            bool SS = false;
            // True means baseline dates; it is set only by answering No to the forecast prompt.
            bool ForOrBase = false;
            // Never changed here, so ExportToMSPro always receives false.
            bool Delete = false;
            pj = App.ActiveProject;

            // Determine is a Summary Schedule or Path Analysis
            string pathAnalysisSetting = Properties.Settings.Default.CBFilterNum;
            string summaryScheduleSetting = Properties.Settings.Default.BtnMSProSS;
            string title = "Summary Schedule? Cancel if you haven't flagged any tasks!";
            string message = "Is this a Summary Schedule or Path Analysis" + "\r\n\r\n" + "Yes for a Summary Schedule" + "\r\n" + "No for Path Analysis" + "\r\n" +
                "\r\n" + "Note: Both types consolidate but Path Analysis should not have any of these. (e.g. assigning 2.1 to 2 tasks exports them to MS Pro Row 2). The portion after the decimal for Summary Schedules defines the rows vertical position. For Path Analysis, the value after the decimal defines the path number and has a different color per path (up to 20 paths)" + "\r\n\r\n" +
                "Summary Schedules are currently set to " + summaryScheduleSetting + "\r\nPath Analysis is set to " + pathAnalysisSetting;
            DialogResult dialogResult = MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                SS = true;
                title = "Export Forecast Dates?";
                message = "Do you want to export Forecast Dates?" + "\r\n" + "\r\n" + "Yes to Export Forecast Dates" + "\r\n" + "No to Export Baseline Dates";
                dialogResult = MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                }
                else if (dialogResult == DialogResult.No)
                {
                    ForOrBase = true;

                }
                else
                {
                    return;
                }
            }
            else if (dialogResult == DialogResult.No)
            {
                SS = false;
            }
            else
            {
                return;
            }
            // Same " (" parsing as ClipboardFilter. CBFilterNum is parsed even for Summary
            // Schedules, so it must contain "(" in both cases or Substring throws.
            string filter = pathAnalysisSetting.Substring(0, pathAnalysisSetting.IndexOf("(") - 1);
            if (SS == true)
            {
                filter = summaryScheduleSetting.Substring(0, summaryScheduleSetting.IndexOf("(") - 1);
            }
            PjField numberField = App.FieldNameToFieldConstant(filter, PjFieldType.pjTask);
            GANTT G = new GANTT();
            try
            {
                // Master projects get ShowAll(true, true, true) before export; single projects are
                // exported with the view as it is.
                if (pj.Subprojects.Count > 0) {
                    CommonFunctions cf = new CommonFunctions();
                    cf.ShowAll(true, true, true);
                }
                G.ExportToMSPro(numberField, null, null, true, Delete, SS, ForOrBase);
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Milestones Pro could not be opened or there was a problem creating the file. Make sure MS Pro is installed and your defined number field is correctly populated.");
            }
            // Runs after both success and a caught failure.
            G.Dispose();
        }
        #endregion

        #region Graphical Critical Path and Predecessor/Successor Functions
        /// <summary>
        /// TLSubNum is the 1-based subproject position, or 0 for a project without subprojects; one
        /// GANTT instance reads the subproject names, runs the trace and is disposed.
        /// </summary>
        public void CriticalPath(Task t, int TLSubNum, string SubFileName)
        {
            GANTT G = new GANTT();
            G.GetSubProjectNames();
            G.CriticalPath(t, TLSubNum, SubFileName);
            G.Dispose();
        }


        public void BtnRunCPDM(Office.IRibbonControl control)
        {
        }

        /// <summary>
        /// Copies the active project file to Delete.mpp in the Temp folder and opens the copy; any
        /// failure not caught inside shows the outer message.
        /// </summary>
        public void BtnCreateTemp(Office.IRibbonControl control)
        {
            try
            {
                string destPath = "";
                // Built from the project's folder and file name, so the project must be a saved
                // file on disk.
                string sourcePath = App.ActiveProject.Path + @"\" + App.ActiveProject.Name;
                try
                {
                    // Tries the "Temp" variable and falls back to "temp" if that throws.
                    destPath = Environment.GetEnvironmentVariable("Temp") + @"\Delete.mpp";
                }
                catch
                {
                    try
                    {
                        destPath = Environment.GetEnvironmentVariable("temp") + @"\Delete.mpp";
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, "Could not determine your\r\nTemporary Directory Environment Variable\r\nSubmit a bug report to have it added.");
                        return;
                    }
                }
                // An open copy, listed as "Delete.mpp" or "Delete", is closed without saving first
                // so Project does not hold the file during the delete; if neither is open, both
                // errors are ignored.
                try
                {
                    App.Projects["Delete.mpp"].Activate();
                    App.FileCloseEx(PjSaveType.pjDoNotSave, true, Type.Missing);
                }
                catch
                {
                        try
                        {
                            App.Projects["Delete"].Activate();
                            App.FileCloseEx(PjSaveType.pjDoNotSave, true, Type.Missing);
                        }
                        catch
                        {
                        }
                }
                try
                {
                    // The exclusive open creates an empty file if none exists, and its errors are
                    // ignored.
                    System.IO.File.Open(destPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None).Close();
                }
                catch
                {
                }
                if (System.IO.File.Exists(destPath) == true)
                {
                    // ReadOnly is cleared first so File.Delete can succeed on a read-only copy.
                    System.IO.File.SetAttributes(destPath, System.IO.File.GetAttributes(destPath) & ~FileAttributes.ReadOnly);
                    System.IO.File.Delete(destPath);
                }
                // Overwrite is true, so the copy still works if the earlier delete was skipped.
                System.IO.File.Copy(sourcePath, destPath, true);
                // pjPromptPool lets Project ask how to handle a shared resource pool when the copy
                // uses one.
                App.FileOpenEx(destPath, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, PjPoolOpen.pjPromptPool);
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not create Temporary File.  Does not work in Project Server.");
            }
        }
        /// <summary>
        /// All twelve path buttons follow this pattern: six set NewProj to false and the six "New"
        /// variants set it to true. NewProj must be set before RoutePath, because GANTTPath reads
        /// it.
        /// </summary>
        public void BtnRunAllPredecessors(Office.IRibbonControl control)
        {
            NewProj = false;
            RoutePath("All Pred");
        }

        public void BtnRunPredecessors1(Office.IRibbonControl control)
        {
            NewProj = false;
            RoutePath("One Pred");
        }

        public void BtnRunCriticalPredecessors(Office.IRibbonControl control)
        {
            NewProj = false;
            RoutePath("Crit Pred");
        }

        public void BtnRunAllSuccessors(Office.IRibbonControl control)
        {
            NewProj = false;
            RoutePath("All Succ");
        }

        public void BtnRunSuccessors1(Office.IRibbonControl control)
        {
            NewProj = false;
            RoutePath("One Succ");
        }

        public void BtnRunCriticalSuccessors(Office.IRibbonControl control)
        {
            NewProj = false;
            RoutePath("Crit Succ");
        }

        public void BtnRunAllPredecessorsNew(Office.IRibbonControl control)
        {
            NewProj = true;
            RoutePath("All Pred");
        }

        public void BtnRunPredecessors1New(Office.IRibbonControl control)
        {
            NewProj = true;
            RoutePath("One Pred");
        }

        public void BtnRunCriticalPredecessorsNew(Office.IRibbonControl control)
        {
            NewProj = true;
            RoutePath("Crit Pred");
        }

        public void BtnRunAllSuccessorsNew(Office.IRibbonControl control)
        {
            NewProj = true;
            RoutePath("All Succ");
        }

        public void BtnRunSuccessors1New(Office.IRibbonControl control)
        {
            NewProj = true;
            RoutePath("One Succ");
        }

        public void BtnRunCriticalSuccessorsNew(Office.IRibbonControl control)
        {
            NewProj = true;
            RoutePath("Crit Succ");
        }

        /// <summary>
        /// Same subproject matching as BtnRunCP, but one catch covers the whole run, including
        /// errors raised inside the GANTT methods, so any of them shows the same message.
        /// </summary>
        public void RoutePath(string PathType)
        {
            App.Calculation = PjCalculation.pjManual;
            pj = App.ActiveProject;
            try
            {
                // Reading ActiveCell.Task off a task throws straight into the outer catch.
                Task t = App.ActiveCell.Task;
                var openSubs = new List<string>();
                if (pj.Subprojects.Count > 0)
                {
                    foreach (Subproject sp in pj.Subprojects)
                    {
                        try
                        {
                            openSubs.Add(sp.SourceProject.Name);
                        }
                        catch
                        {
                            MessageBox.Show(new Form { TopMost = true }, "All Subprojects must be loaded.");
                            // Unlike BtnRunCP, a subproject that isn't loaded shows the message
                            // and ends only this loop; the matching below still runs.
                            break;
                        }
                        sp.Application.Calculation = PjCalculation.pjManual;
                    }
                    if (t != null && t.ID != 0)
                    {
                        int z = 0;
                        foreach(Subproject sp in pj.Subprojects)
                        {
                            sp.Application.Calculation = PjCalculation.pjManual;
                            z += 1;
                            // The task is matched by Guid at the same ID in each subproject, and z
                            // becomes that subproject's 1-based position.
                            if (t.ID <= sp.SourceProject.Tasks.Count && sp.SourceProject.Tasks[t.ID].Guid == t.Guid)
                            {
                                GANTTPath(sp.SourceProject.Tasks[t.ID], z, PathType, sp.SourceProject.Name);
                            }
                            sp.Application.Calculation = PjCalculation.pjAutomatic;
                        }
                    }
                }
                else
                {
                    GANTTPath(t, 0, PathType, pj.Name);
                }

            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Error, Are you on a non summary task line or null task?" + "\r\n"+ " If you're working in Project Server, save the file to your PC then run since this function creates a copy of your current file in your Temp directory");
            }
            // Reached after both success and the catch, so calculation is always set back to
            // automatic.
            App.Calculation = PjCalculation.pjAutomatic;
        }

        /// <summary>
        /// Dispatches on the PathType strings sent by the buttons. A string that matches no case
        /// does nothing, and "More Info" is the only case that doesn't pass NewProj.
        /// </summary>
        public void GANTTPath(Task t, int TLSubNum, string PathType, string SubFileName)
        {
            var G = new GANTT();
            G.GetSubProjectNames();
            switch (PathType)
            {
                case "All Pred":
                    {
                        G.AllPredecessors(t, TLSubNum, SubFileName, NewProj);
                        break;
                    }

                case "One Pred":
                    {
                        G.Predecessors1(t, TLSubNum, SubFileName, NewProj);
                        break;
                    }

                case "Crit Pred":
                    {
                        G.CriticalPredecessors(t, TLSubNum, SubFileName, NewProj);
                        break;
                    }

                case "All Succ":
                    {
                        G.AllSuccessors(t, TLSubNum, SubFileName, NewProj);
                        break;
                    }

                case "One Succ":
                    {
                        G.Successors1(t, TLSubNum, SubFileName, NewProj);
                        break;
                    }

                case "Crit Succ":
                    {
                        G.CriticalSuccessors(t, TLSubNum, SubFileName, NewProj);
                        break;
                    }

                case "More Info":
                    {
                        G.MoreInfo(t, TLSubNum, SubFileName);
                        break;
                    }
            }
            G.Dispose();
        }
        #endregion

        #region More Info
        /// <summary>
        /// Goes through RoutePath, so More Info gets the same selection and subproject matching as
        /// the path buttons.
        /// </summary>
        public void BtnMoreInfo(Office.IRibbonControl control)
        {
            RoutePath("More Info");
        }
        #endregion

        #region Health Check

        /// <summary>
        /// Runs the 14-point check (EVASCommon.HC14) on all tasks or on the selection, with the
        /// active task passed along.
        /// </summary>
        public void BtnHealthCheck(Office.IRibbonControl control)
        {
            List<Task> taskList;
            Task ActiveT;
            if (Properties.Settings.Default.ChbIgnoreBaseline14pt == true)
            {
                string title = "Application Settings set to current data?";
                string message = "Are you sure you want to run this on current data, not the official method of running some of the checks on baseline data?" + "\r\n\r\n" + "Select Yes to continue." + "\r\n" + "Select No to run on baselined data and change the application setting.";
                DialogResult result = MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                { }
                else if (result == DialogResult.No)
                {
                    // No switches the setting off and carries on, so the checks use baseline data
                    // for this run.
                    Properties.Settings.Default.ChbIgnoreBaseline14pt = false;
                }
                else
                {
                    return;
                }
            }
            taskList = null;
            ActiveT = null;
            try
            {
                // An active task is required even when all tasks are chosen, because it is passed
                // to HC14.
                ActiveT = App.ActiveCell.Task;
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                return;
            }
            // With ChbSelectedTasks set, the selection is used without asking; otherwise Yes means
            // all tasks, No means the selection and Cancel ends the command.
            if (Properties.Settings.Default.ChbSelectedTasks == true)
            {
                try
                {
                    taskList = App.ActiveSelection.Tasks.Cast<Task>().ToList();
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                string title = "Run All Tasks?";
                string message = "Would you like to run this on all tasks?" + "\r\n\r\n" + "Select Yes to choose All Tasks." + "\r\n" + "Select No to choose Selected Tasks.\r\n";
                DialogResult result = MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    taskList = App.ActiveProject.Tasks.Cast<Task>().ToList();
                }
                else if (result == DialogResult.No)
                {
                    try
                    {
                        taskList = App.ActiveSelection.Tasks.Cast<Task>().ToList();
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            Progress Prog = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();
            var evasCommon = new EVASCommon();
            // The task list, the "All" argument and the active task go to HC14, and the progress
            // form is closed when it returns.
            evasCommon.HC14(taskList, "All", ActiveT);
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            Prog.Close();
            Prog.Dispose();
            
        }

        #endregion
    }
}
