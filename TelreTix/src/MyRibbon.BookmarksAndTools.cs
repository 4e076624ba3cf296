/*
 * Ribbon callbacks for a Microsoft Project add-in: supertip text, ten persisted task bookmarks,
 * sort and zoom shortcuts, critical-path and status-file runs, QBD import/export, and the
 * launching of several forms. Most handlers read the selected task from App, read or write
 * TelreTix.Properties.Settings.Default, and hand the work to CommonFunctions, GANTT or QBD. Each
 * Set bookmark handler saves the settings and then invalidates its Goto and Set controls, so the
 * ribbon asks again for their callback values. Long runs share one pattern: build a Progress, show
 * the static ProgressForm, do the work, push progress to 1.0, then Close and Dispose.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.MSProject;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using WelviRix;

namespace TelreTix
{
    public partial class MyRibbon : Microsoft.Office.Core.IRibbonExtensibility
    {
        /// <summary>
        /// Chooses the hover text by comparing control.Id against fixed ids, tested in order. Every
        /// id not matched, SearchOther included, ends at the final return, which builds its text
        /// from the raw setting string.
        /// </summary>
        public string GetSupertip(Microsoft.Office.Core.IRibbonControl control)
        {
            // Read from settings on every call, so the text follows the current in-memory setting
            // value.
            string SearchOther = TelreTix.Properties.Settings.Default.CBSearchOther;
            // If the Temp variable is unset, this is null, and C# string concatenation turns it
            // into an empty string instead of throwing.
            string tempPath = System.Environment.GetEnvironmentVariable("Temp");
            if (control.Id == "SearchOther")
                return "Find a field defined in Settings - Field Options - Secondary Search "
                    + "\r\n\r\nNote: Should be something unique.  In a Master or Sub Program this will be the field that Path Tracker will use to find fields by right clicking."
                    + "\r\n\r\nWas set to " + SearchOther + " when MS Project started";
            else if (control.Id == "BtnTemp")
                return "Create a temporary project in your Temp directory (" + tempPath + ") for analysis "
                    + "\r\n\r\nDoes not work in Project Server unless you save a copy to a file directory.";
            else if (control.Id == "BtnAllPredNew")
            {
                // Each "New" branch fills the same template with CO; the only difference between
                // the six branches is this phrase.
                string CO = "all predecessors";
                return "This function will find "
                    + CO + " to the active task and present them in a new file named Delete.mpp." + "\r\n\r\nMust be ran on non-summary line item(s)"
                    + "\r\n\r\n Delete.mpp is always overwritten and saved in your PCs Temp directory " + tempPath
                    + "\r\n\r\nOnly works on File System Projects (Not Server)";
            }
            else if (control.Id == "BtnOnePredNew")
            {
                string CO = "one level of predecessors";
                return "This function will find "
                    + CO + " to the active task and present them in a new file named Delete.mpp." + "\r\n\r\nMust be ran on non-summary line item(s)"
                    + "\r\n\r\n Delete.mpp is always overwritten and saved in your PCs Temp directory " + tempPath
                    + "\r\n\r\nOnly works on File System Projects (Not Server)";
            }
            else if (control.Id == "BtnCritPredNew")
            {
                string CO = "all critical predecessors";
                return "This function will find "
                    + CO + " to the active task and present them in a new file named Delete.mpp." + "\r\n\r\nMust be ran on non-summary line item(s)"
                    + "\r\n\r\n Delete.mpp is always overwritten and saved in your PCs Temp directory " + tempPath
                    + "\r\n\r\nOnly works on File System Projects (Not Server)";
            }
            else if (control.Id == "BtnAllSuccNew")
            {
                string CO = "all successors";
                return "This function will find "
                    + CO + " to the active task and present them in a new file named Delete.mpp." + "\r\n\r\nMust be ran on non-summary line item(s)"
                    + "\r\n\r\n Delete.mpp is always overwritten and saved in your PCs Temp directory " + tempPath
                    + "\r\n\r\nOnly works on File System Projects (Not Server)";
            }
            else if (control.Id == "BtnOneSuccNew")
            {
                string CO = "one level of successors";
                return "This function will find "
                    + CO + " to the active task and present them in a new file named Delete.mpp." + "\r\n\r\nMust be ran on non-summary line item(s)"
                    + "\r\n\r\n Delete.mpp is always overwritten and saved in your PCs Temp directory " + tempPath
                    + "\r\n\r\nOnly works on File System Projects (Not Server)";
            }
            else if (control.Id == "BtnCritSuccNew")
            {
                string CO = "all driving successors";
                return "This function will find "
                    + CO + " to the active task and present them in a new file named Delete.mpp." + "\r\n\r\nMust be ran on non-summary line item(s)"
                    + "\r\n\r\n Delete.mpp is always overwritten and saved in your PCs Temp directory " + tempPath
                    + "\r\n\r\nOnly works on File System Projects (Not Server)";
            }
            else if (control.Id == "BtnAllPred")
            {
                // The branches without "New" use a shorter template that leaves out the Delete.mpp
                // and Temp directory lines.
                string CO = "all predecessors";
                return "This function will find "
                    + CO + " to the active task."
                    + "\r\n\r\nMust be ran on non-summary line item(s) ";
            }
            else if (control.Id == "BtnOnePred")
            {
                string CO = "one level of predecessors";
                return "This function will find "
                    + CO + " to the active task."
                    + "\r\n\r\nMust be ran on non-summary line item(s) ";
            }
            else if (control.Id == "BtnCritPred")
            {
                string CO = "all critical predecessors";
                return "This function will find "
                    + CO + " to the active task."
                    + "\r\n\r\nMust be ran on non-summary line item(s) ";
            }
            else if (control.Id == "BtnAllSucc")
            {
                string CO = "all successors";
                return "This function will find "
                    + CO + " to the active task."
                    + "\r\n\r\nMust be ran on non-summary line item(s) ";
            }
            else if (control.Id == "BtnOneSucc")
            {
                string CO = "one level of successors";
                return "This function will find "
                    + CO + " to the active task."
                    + "\r\n\r\nMust be ran on non-summary line item(s) ";
            }
            else if (control.Id == "BtnCritSucc")
            {
                string CO = "all driving successors";
                return "This function will find "
                    + CO + " to the active task."
                    + "\r\n\r\nMust be ran on non-summary line item(s) ";
            }

            // Fallback for any other id. It shows the whole setting, with its parenthesized part,
            // whereas BtnFindOther cuts that part off before searching.
            return "Find " + SearchOther;
        }

        /// <summary>
        /// Returns true when the value's string form parses as a date in the current culture. A
        /// null value becomes an empty string, which fails to parse, so the result is false.
        /// </summary>
        public bool IsDateTime(object PassedValue)
        {
            DateTime TestValue;
            if (DateTime.TryParse(Convert.ToString(PassedValue), out TestValue))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Works like IsDateTime but for doubles, using the default number styles. Under a culture
        /// with "," as the group separator, "1,234" parses as 1234 and returns true, while "" and
        /// null return false.
        /// </summary>
        public bool IsDouble(object PassedValue)
        {
            double TestValue;
            if (double.TryParse(Convert.ToString(PassedValue), out TestValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the About form modally, so the ribbon call returns only after the user closes it.
        /// </summary>
        public void BtnAbout(Microsoft.Office.Core.IRibbonControl control)
        {
            About frm = new About();
            frm.ShowDialog();
        }

        public void BtnSort(Microsoft.Office.Core.IRibbonControl control)
        {
            try
            {
                // The setting is expected to look like "<field> (<description>)". For "Text1
                // (Owner)", IndexOf("(") is 6, so the length is 5 and the result is "Text1",
                // without the space. The value goes into the filterNumber field. If there is no
                // "(", the length is -2 and Substring throws; the empty catch then skips the sort
                // without any message.
                filterNumber = TelreTix.Properties.Settings.Default.CBFilterNum.Substring(0, TelreTix.Properties.Settings.Default.CBFilterNum.IndexOf("(") - 1);
                // Sorts on the extracted field alone; Type.Missing leaves the other key and order
                // arguments at their defaults.
                App.Sort(filterNumber, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "False");
            }
            catch { }
        }

        /// <summary>
        /// Each call sits in its own try, so a failed window activation does not stop the timescale
        /// zoom from running.
        /// </summary>
        public void BtnZoomIn(Microsoft.Office.Core.IRibbonControl control)
        {
            try
            {
                App.WindowActivate(Type.Missing, Type.Missing, true);
            }
            catch { }
            try
            {
                App.ZoomTimescale(Type.Missing, Type.Missing, true);
            }
            catch { }

        }

        /// <summary>
        /// Quick critical-path run for the active task, using a GANTT form that is never displayed.
        /// </summary>
        public void BtnQuickCP(Microsoft.Office.Core.IRibbonControl control)
        {
            // The default of 1 stays only if Convert.ToInt32 throws. A setting that converts
            // without error, even to 0, replaces it.
            int NumPathsToPlot = 1;

            try { NumPathsToPlot = Convert.ToInt32(TelreTix.Properties.Settings.Default.CbNumPathsToRun); }
            catch { }
            // The form is created only so its methods can be called, and it is disposed right
            // after the run without being shown.
            GANTT frm = new GANTT();

            // Subproject names are collected before the path method runs, on the same form
            // instance.
            frm.GetSubProjectNames();

            // The Progress instance handles Close and Dispose, while the form to show and the
            // update call are static members of Progress.
            Progress progress = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            // App.ActiveCell.Task is read outside any try, so if no task is active the exception
            // leaves this handler.
            frm.CriticalPathDeadlineMethod(App.ActiveCell.Task, NumPathsToPlot, false);
            frm.Dispose();
            // Sets the bar to full and shows the finished text just before the form is closed.
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            progress.Close();
            progress.Dispose();
        }


        /// <summary>
        /// Slot 1 of ten identical bookmark slots; each Set/Goto pair differs only in the setting
        /// and control names.
        /// </summary>
        public void BtnSetBookmark1(Microsoft.Office.Core.IRibbonControl control)
        {
            // Stored as "UniqueID-Name". For example, task UID 42 named "Pour Slab" becomes
            // "42-Pour Slab". Parsing that string is left to CommonFunctions.BookMark.
            TelreTix.Properties.Settings.Default.Bookmark1 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            // Saved right away so the bookmark lasts beyond the current session.
            TelreTix.Properties.Settings.Default.Save();
            // Invalidating both controls makes the ribbon call their callbacks again and show the
            // new bookmark.
            RibbonInterface.InvalidateControl("GotoBookmark1");
            RibbonInterface.InvalidateControl("SetBookmark1");
        }

        /// <summary>
        /// Jumps to the task stored in slot 1.
        /// </summary>
        public void BtnGotoBookmark1(Microsoft.Office.Core.IRibbonControl control)
        {
            // When ChbSA is set, ShowAll runs first with the same five flags as the Show All
            // buttons, and only then does the jump run.
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            // Passes the whole "UniqueID-Name" string as it was stored by BtnSetBookmark1.
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark1);
        }

        /// <summary>
        /// Slot 2 setter; it follows the save-then-invalidate order of slot 1.
        /// </summary>
        public void BtnSetBookmark2(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark2 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark2");
            RibbonInterface.InvalidateControl("SetBookmark2");
        }

        /// <summary>
        /// Slot 2 jump, with the same optional ShowAll step first.
        /// </summary>
        public void BtnGotoBookmark2(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark2);
        }

        /// <summary>
        /// Slot 3 setter; it writes Bookmark3 and refreshes only the slot 3 controls.
        /// </summary>
        public void BtnSetBookmark3(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark3 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark3");
            RibbonInterface.InvalidateControl("SetBookmark3");
        }

        public void BtnGotoBookmark3(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark3);
        }

        /// <summary>
        /// Slot 4 setter; the invalidated ids must match the ribbon control ids, or the labels will
        /// not refresh.
        /// </summary>
        public void BtnSetBookmark4(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark4 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark4");
            RibbonInterface.InvalidateControl("SetBookmark4");
        }

        public void BtnGotoBookmark4(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark4);
        }

        /// <summary>
        /// Slot 5 setter, in the same form as slot 1.
        /// </summary>
        public void BtnSetBookmark5(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark5 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark5");
            RibbonInterface.InvalidateControl("SetBookmark5");
        }

        public void BtnGotoBookmark5(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark5);
        }

        /// <summary>
        /// Slot 6 setter, in the same form as slot 1.
        /// </summary>
        public void BtnSetBookmark6(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark6 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark6");
            RibbonInterface.InvalidateControl("SetBookmark6");
        }

        public void BtnGotoBookmark6(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark6);
        }

        /// <summary>
        /// Slot 7 setter, in the same form as slot 1.
        /// </summary>
        public void BtnSetBookmark7(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark7 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark7");
            RibbonInterface.InvalidateControl("SetBookmark7");
        }

        public void BtnGotoBookmark7(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark7);
        }

        /// <summary>
        /// Slot 8 setter, in the same form as slot 1.
        /// </summary>
        public void BtnSetBookmark8(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark8 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark8");
            RibbonInterface.InvalidateControl("SetBookmark8");
        }

        public void BtnGotoBookmark8(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark8);
        }

        /// <summary>
        /// Slot 9 setter, in the same form as slot 1.
        /// </summary>
        public void BtnSetBookmark9(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark9 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark9");
            RibbonInterface.InvalidateControl("SetBookmark9");
        }

        public void BtnGotoBookmark9(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark9);
        }

        /// <summary>
        /// Slot 10 setter; "GotoBookmark10" and "SetBookmark10" follow the same naming pattern as
        /// the single-digit slots.
        /// </summary>
        public void BtnSetBookmark10(Microsoft.Office.Core.IRibbonControl control)
        {
            TelreTix.Properties.Settings.Default.Bookmark10 = Convert.ToString(App.ActiveCell.Task.UniqueID) + "-" + Convert.ToString(App.ActiveCell.Task.Name);
            TelreTix.Properties.Settings.Default.Save();
            RibbonInterface.InvalidateControl("GotoBookmark10");
            RibbonInterface.InvalidateControl("SetBookmark10");
        }

        /// <summary>
        /// Slot 10 jump; ChbSA governs the ShowAll step for all ten slots together.
        /// </summary>
        public void BtnGotoBookmark10(Microsoft.Office.Core.IRibbonControl control)
        {
            if (TelreTix.Properties.Settings.Default.ChbSA == true)
            {
                CommonFunctions cf = new CommonFunctions();
                cf.ShowAll(true, true, true, true, false);
            }
            CommonFunctions.BookMark(TelreTix.Properties.Settings.Default.Bookmark10);
        }

        /// <summary>
        /// Opened with Show rather than ShowDialog, so it is modeless and Project stays usable
        /// while it is open.
        /// </summary>
        public void BtnScratchPad(Microsoft.Office.Core.IRibbonControl control)
        {
            Scratch frm1 = new Scratch();
            frm1.Show();
        }

        /// <summary>
        /// Builds a task list, then writes a status file with one of two CommonFunctions methods.
        /// </summary>
        public void BtnCobraSF(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions cf = new CommonFunctions();
            // Stays null only on the paths that return before the progress form is shown.
            List<Task> tasksList = null;

            // When ChbSelectedTasks is set, the selection is used without asking. Reading the
            // selection can throw when no task is selected; the handler then shows a message and
            // returns.
            if (TelreTix.Properties.Settings.Default.ChbSelectedTasks)
            {
                try { tasksList = App.ActiveSelection.Tasks.Cast<Task>().ToList(); }
                catch { MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task"); return; }
            }
            else
            {
                string title = "Run All Tasks?";
                string message = "Would you like to run this on all tasks?\r\n\r\nSelect Yes to choose All Tasks.\r\nSelect No to choose Selected Tasks.\r\n";

                DialogResult MessageResult;
                // A new TopMost form is passed as the owner so the prompt appears above the
                // Project window.
                MessageResult = MessageBox.Show(new Form { TopMost = true }, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                // Yes takes every task in the active project, No takes the selection, and Cancel
                // returns before any work is done.
                if (MessageResult == DialogResult.Yes)
                {
                    tasksList = App.ActiveProject.Tasks.Cast<Task>().ToList();
                }
                else if (MessageResult == DialogResult.No)
                {
                    try { tasksList = App.ActiveSelection.Tasks.Cast<Task>().ToList(); }
                    catch { MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task"); return; }
                }
                else
                    return;
            }



            Progress progress = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();
            // ChbStatusFileGBWP picks between CobraStatusFileWP and CobraStatusFile; both receive
            // the same task list.
            if (TelreTix.Properties.Settings.Default.ChbStatusFileGBWP == true)
            {
                cf.CobraStatusFileWP(tasksList);
            }
            else
            {
                cf.CobraStatusFile(tasksList);
            }
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            progress.Close();
            progress.Dispose();
        }

        /// <summary>
        /// Searches on the fixed field name "UniqueID"; no setting is involved.
        /// </summary>
        public void BtnFindUID(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions.FindField("UniqueID");
        }

        public void BtnFindOther(Microsoft.Office.Core.IRibbonControl control)
        {
            string SearchOther = TelreTix.Properties.Settings.Default.CBSearchOther;
            // Cuts the name the same way as BtnSort, e.g. "Text1 (Owner)" becomes "Text1". There
            // is no try here, so a setting without "(" makes Substring throw out of the handler.
            SearchOther = SearchOther.Substring(0, SearchOther.IndexOf("(") - 1);
            CommonFunctions.FindField(SearchOther);
        }

        public void BtnAppSettings(Microsoft.Office.Core.IRibbonControl control)
        {
            // Opens the settings form modally.
            SoltaBexProperties frm = new SoltaBexProperties();
            frm.ShowDialog();
        }

        /// <summary>
        /// Opens the EV form for the active cell's task.
        /// </summary>
        public void BtnEV(Microsoft.Office.Core.IRibbonControl control)
        {
            Task SelectedTask = null;

            try
            {
                // The Task property throws when the active cell is not on a task, which sends
                // control to the catch.
                SelectedTask = App.ActiveCell.Task;
            }
            catch
            {
                // On this failure path, calculation is set back to automatic before the message is
                // shown.
                App.Calculation = PjCalculation.pjAutomatic;
                MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                return;
            }

            EV frm = new EV();
            // ActiveTask is assigned on the EV type, not on frm, and this happens before the form
            // is shown.
            EV.ActiveTask = SelectedTask;
            frm.Show();
        }
        /// <summary>
        /// Same task check as BtnEV, but the QBD form opens modally.
        /// </summary>
        public void BtnQBD(Microsoft.Office.Core.IRibbonControl control)
        {
            Task SelectedTask = null;
            try
            {
                SelectedTask = App.ActiveCell.Task;
            }
            catch
            {
                // Restores automatic calculation before the error, as BtnEV does.
                App.Calculation = PjCalculation.pjAutomatic;
                MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                return;
            }

            QBD frm = new QBD();
            // Set on the QBD type before ShowDialog, so the value is in place when the modal form
            // opens.
            QBD.ActiveTask = SelectedTask;
            frm.ShowDialog();
        }

        /// <summary>
        /// Wraps QBD.ExportAllQBDs in the shared progress pattern.
        /// </summary>
        public void BtnExportQBD(Microsoft.Office.Core.IRibbonControl control)
        {
            Progress progress = new Progress("Exporting QBD Data");
            Progress.ProgressForm.Show();
            QBD.ExportAllQBDs();
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            progress.Close();
            progress.Dispose();
        }

        /// <summary>
        /// Asks up to two questions to choose between a full replace, an optional backup, and a
        /// partial import, then runs the matching QBD calls.
        /// </summary>
        public void BtnImportQBD(Microsoft.Office.Core.IRibbonControl control)
        {
            // Created before any prompt, so Close and Dispose at the end run on every path,
            // including Cancel.
            Progress progress = new Progress("Validating and Importing QBD Data");

            string caption = "Replace Or Add";
            string message = "Do you want to replace all the data in the QBD file?\r\n\r\nSelect Yes to Replace All\r\nSelect No to Replace only the UIDs in the import file\r\n";

            DialogResult MessageResult;
            // Cancel at this first prompt skips both branches, and only the closing progress calls
            // run.
            MessageResult = MessageBox.Show(new Form { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            if (MessageResult == DialogResult.Yes)
            {
                // User wants to replace all. Ask if they want to make a backup first
                caption = "Replace All Confirmation";
                message = "This process will replace all of your QBD data.  Would you like to export a version of your current QBD data before you replace all?\r\n\r\nSelect Yes to Replace All and create a backup\r\nSelect No to just Replace All\r\n";

                // The answer to this second prompt decides only whether a backup is made; the
                // replace-all flag is true for both Yes and No.
                MessageResult = MessageBox.Show(new Form { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Shown before the answer is checked, so Cancel here still opens the progress form
                // even though nothing is imported.
                Progress.ProgressForm.Show();
                if (MessageResult == DialogResult.Yes)
                {
                    //Backup current QBD data and then replace
                    QBD.ExportAllQBDs();
                    // Runs after ExportAllQBDs, so the backup holds the data as it was before the
                    // replacement.
                    QBD.UploadAllQBDs(true);
                }
                else if (MessageResult == DialogResult.No)
                {
                    //Just Replace
                    QBD.UploadAllQBDs(true);
                }
            }
            else if (MessageResult == DialogResult.No)
            {
                //Just replace UIDs contained in file
                Progress.ProgressForm.Show();
                // false limits the import to the UIDs in the file; both Replace All answers pass
                // true.
                QBD.UploadAllQBDs(false);
            }

            // Runs on every path, including the ones where nothing was imported.
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            progress.Close();
            progress.Dispose();
        }

        /// <summary>
        /// Uses the same five ShowAll flags as the bookmark jumps when ChbSA is set.
        /// </summary>
        public void BtnShowAll(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions cf = new CommonFunctions();
            cf.ShowAll(true, true, true, true, false);
        }

        /// <summary>
        /// Makes exactly the same call as BtnShowAll, so both controls behave the same.
        /// </summary>
        public void TBtnShowAll(Microsoft.Office.Core.IRibbonControl control)
        {
            CommonFunctions cf = new CommonFunctions();
            cf.ShowAll(true, true, true, true, false);
        }

        /// <summary>
        /// Ignores the control and calls the parameterless UpdateAvailable.
        /// </summary>
        public void BtnUpdateAvailable(Microsoft.Office.Core.IRibbonControl control)
        {
            UpdateAvailable();
        }

    }
}
