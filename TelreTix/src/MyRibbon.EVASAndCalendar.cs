/*
 * Ribbon handlers that run schedule checks over Microsoft Project tasks, export rates, and import,
 * store and read back a list of calendar dates. The three check buttons share one flow. They
 * confirm the current-data setting and require the active cell to be on a task. They then pick
 * either the selection or every project task and pass the list and that task to EVASCommon,
 * between showing and closing a Progress window. The calendar import reads the date cells of the
 * first sheet of an Excel workbook through COM and stores them in the calendar setting as Base64
 * text of a BinaryFormatter stream, which LoadCalendar decodes back into a list of dates.
 * SaveRateBuildups writes a list of ratebuildup objects the same way into a setting chosen by
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.MSProject;
using System.Data;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace TelreTix
{
    public partial class MyRibbon : Microsoft.Office.Core.IRibbonExtensibility
    {
        /// <summary>
        /// Runs EVASCommon.HC14 with the mode string "AllNoCP"; unlike the two EVAS handlers it
        /// passes no flag telling whether all tasks were chosen.
        /// </summary>
        public void BtnHealthCheckAllNoCP(Microsoft.Office.Core.IRibbonControl control)
        {
            // The question appears only when the setting says to use current data. Yes keeps that
            // setting, No switches it to false for this and later runs, and Cancel or closing the
            // box returns before any task is read. This handler does not call Save on the settings
            // after changing them.
            if (TelreTix.Properties.Settings.Default.ChbIgnoreBaseline14pt)
            {
                string title = "Application Settings set to current data?";
                string messageBoxText = "Are you sure you want to run this on" +
                  " current data, not the official method of running some of the" +
                  " checks on baseline data?" + "\r\n\r\n"
                  + "Select Yes to continue." + "\r\n"
                  + "Select No to run on baselined data and change the application setting.";
                // The message box is given a new TopMost form as its owner rather than no window
                // at all.
                Form frmInvisible = new Form() { TopMost = true };
                DialogResult dlgResult = MessageBox.Show(frmInvisible, messageBoxText, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        TelreTix.Properties.Settings.Default.ChbIgnoreBaseline14pt = false;
                        break;
                    default:
                        return;
                }
            }

            List<Task> tasks = null;
            // The active cell's Task must be readable before any task list is built; if reading it
            // throws, the user is told and nothing runs. This task is later passed to EVASCommon
            // alongside the list.
            Microsoft.Office.Interop.MSProject.Task SelectedTask = null;

            //validate that they are on a task:
            try { SelectedTask = App.ActiveCell.Task; }
            catch
            {
                Form frmInvisible = new Form() { TopMost = true };
                MessageBox.Show(frmInvisible, "Error, must be on a task");
                return;
            }
            // When the selected-tasks setting is on, the current selection is used without asking;
            // reading it can throw, which ends the run with the same message.
            if (TelreTix.Properties.Settings.Default.ChbSelectedTasks)
            {
                try
                {
                    tasks = (from Task t in App.ActiveSelection.Tasks select t).ToList();
                }
                catch
                {
                    Form frmInvisible = new Form() { TopMost = true };
                    MessageBox.Show(frmInvisible, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                // Otherwise the user chooses: Yes takes every task in the active project, No takes
                // the selection, and Cancel or closing the box ends the run.
                string title = "Run All Tasks?";
                string messageBoxText = "Would you like to run this on all tasks?" + "\r\n\r\n"
                  + "Select Yes to choose All Tasks." + "\r\n"
                  + "Select No to choose Selected Tasks." + "\r\n";
                Form frmInvisible = new Form() { TopMost = true };
                DialogResult dlgResult = MessageBox.Show(frmInvisible, messageBoxText, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        // Every task of the active project is copied into a List here, so the set
                        // of tasks handed on is fixed at this point.
                        tasks = (from Task t in App.ActiveProject.Tasks select t).ToList();
                        break;
                    case DialogResult.No:
                        try
                        {
                            tasks = (from Task t in App.ActiveSelection.Tasks select t).ToList();
                        }
                        catch
                        {
                            frmInvisible = new Form() { TopMost = true };
                            MessageBox.Show(frmInvisible, "Error, must be on a task");
                            return;
                        }
                        break;
                    default:
                        return;
                }
            }

            // A Progress is built first and then its static ProgressForm is shown; the check runs
            // between this and the Close and Dispose at the end of the method.
            Progress MyProgress = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            EVASCommon evs = new EVASCommon();
            evs.HC14(tasks, "AllNoCP", SelectedTask);

            // Sets the progress value to 1.00 with a completion message just before the form is
            // closed.
            Progress.UpdateProgress(1.00, "Process Complete", "Process Complete");


            MyProgress.Close();
            MyProgress.Dispose();
        }

        /// <summary>
        /// Same flow as the health check, but calls EVAS with the mode string "AllNoCP" and a flag
        /// telling whether the run covers a selection.
        /// </summary>
        public void BtnEVASNoCP(Microsoft.Office.Core.IRibbonControl control)
        {

            //check baseline data
            if (TelreTix.Properties.Settings.Default.ChbIgnoreBaseline14pt)
            {
                string title = "Application Settings set to current data?";
                string messageBoxText = "Are you sure you want to run this on" +
                  " current data, not the official method of running some of the" +
                  " checks on baseline data?" + "\r\n\r\n"
                  + "Select Yes to continue." + "\r\n"
                  + "Select No to run on baselined data and change the application setting.";
                Form frmInvisible = new Form() { TopMost = true };
                DialogResult dlgResult = MessageBox.Show(frmInvisible, messageBoxText, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        TelreTix.Properties.Settings.Default.ChbIgnoreBaseline14pt = false;
                        break;
                    default:
                        return;
                }
            }

            // selectedRun starts true and becomes false only when the user answers Yes to running
            // all tasks; it stays true when the selected-tasks setting is on or the user answers
            // No.
            bool selectedRun = true;
            List<Task> tasks = null;
            Microsoft.Office.Interop.MSProject.Task SelectedTask = null;

            //validate that they are on a task:
            try { SelectedTask = App.ActiveCell.Task; }
            catch
            {
                Form frmInvisible = new Form() { TopMost = true };
                MessageBox.Show(frmInvisible, "Error, must be on a task");
                return;
            }

            if (TelreTix.Properties.Settings.Default.ChbSelectedTasks)
            {
                try
                {
                    tasks = (from Task t in App.ActiveSelection.Tasks select t).ToList();
                }
                catch
                {
                    Form frmInvisible = new Form() { TopMost = true };
                    MessageBox.Show(frmInvisible, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                string title = "Run All Tasks?";
                string messageBoxText = "Would you like to run this on all tasks?" + "\r\n\r\n"
                  + "Select Yes to choose All Tasks." + "\r\n"
                  + "Select No to choose Selected Tasks." + "\r\n";
                Form frmInvisible = new Form() { TopMost = true };
                DialogResult dlgResult = MessageBox.Show(frmInvisible, messageBoxText, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        selectedRun = false;
                        tasks = (from Task t in App.ActiveProject.Tasks select t).ToList();
                        break;
                    case DialogResult.No:
                        try
                        {
                            tasks = (from Task t in App.ActiveSelection.Tasks select t).ToList();
                        }
                        catch
                        {
                            frmInvisible = new Form() { TopMost = true };
                            MessageBox.Show(frmInvisible, "Error, must be on a task");
                            return;
                        }
                        break;
                    default:
                        return;
                }
            }

            Progress MyProgress = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            EVASCommon evs = new EVASCommon();
            evs.EVAS(tasks, "AllNoCP", SelectedTask, selectedRun);

            Progress.UpdateProgress(1.00, "Process Complete", "Process Complete");


            MyProgress.Close();
            MyProgress.Dispose();
        }

        /// <summary>
        /// Identical to BtnEVASNoCP except that EVAS receives the mode string "All" instead of
        /// "AllNoCP".
        /// </summary>
        public void BtnEVAS(Microsoft.Office.Core.IRibbonControl control)
        {

            //check baseline data
            if (TelreTix.Properties.Settings.Default.ChbIgnoreBaseline14pt)
            {
                string title = "Application Settings set to current data?";
                string messageBoxText = "Are you sure you want to run this on" +
                  " current data, not the official method of running some of the" +
                  " checks on baseline data?" + "\r\n\r\n"
                  + "Select Yes to continue." + "\r\n"
                  + "Select No to run on baselined data and change the application setting.";
                Form frmInvisible = new Form() { TopMost = true };
                DialogResult dlgResult = MessageBox.Show(frmInvisible, messageBoxText, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        TelreTix.Properties.Settings.Default.ChbIgnoreBaseline14pt = false;
                        break;
                    default:
                        return;
                }
            }

            bool selectedRun = true;
            List<Task> tasks = null;
            Microsoft.Office.Interop.MSProject.Task SelectedTask = null;

            //validate that they are on a task:
            try { SelectedTask = App.ActiveCell.Task; }
            catch
            {
                Form frmInvisible = new Form() { TopMost = true };
                MessageBox.Show(frmInvisible, "Error, must be on a task");
                return;
            }

            if (TelreTix.Properties.Settings.Default.ChbSelectedTasks)
            {
                try
                {
                    tasks = (from Task t in App.ActiveSelection.Tasks select t).ToList();
                }
                catch
                {
                    Form frmInvisible = new Form() { TopMost = true };
                    MessageBox.Show(frmInvisible, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                string title = "Run All Tasks?";
                string messageBoxText = "Would you like to run this on all tasks?" + "\r\n\r\n"
                  + "Select Yes to choose All Tasks." + "\r\n"
                  + "Select No to choose Selected Tasks." + "\r\n";
                Form frmInvisible = new Form() { TopMost = true };
                DialogResult dlgResult = MessageBox.Show(frmInvisible, messageBoxText, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        selectedRun = false;
                        tasks = (from Task t in App.ActiveProject.Tasks select t).ToList();
                        break;
                    case DialogResult.No:
                        try
                        {
                            tasks = (from Task t in App.ActiveSelection.Tasks select t).ToList();
                        }
                        catch
                        {
                            frmInvisible = new Form() { TopMost = true };
                            MessageBox.Show(frmInvisible, "Error, must be on a task");
                            return;
                        }
                        break;
                    default:
                        return;
                }
            }

            Progress MyProgress = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            EVASCommon evs = new EVASCommon();
            // Example: with the selected-tasks setting off and Yes chosen, EVAS gets every project
            // task, "All", the task under the active cell and false.
            evs.EVAS(tasks, "All", SelectedTask, selectedRun);

            Progress.UpdateProgress(1.00, "Process Complete", "Process Complete");

            MyProgress.Close();
            MyProgress.Dispose();
        }

        public void BtnExportRates(Microsoft.Office.Core.IRibbonControl control)
        {
            // Brings the active project and its top pane to the front before the rate file is
            // built.
            App.ActiveProject.Activate();
            App.WindowActivate(TopPane: true);
            // Setting StatusBar to true shows the bar before the text is written; assigning false
            // after CreateRateFile hands it back to Project's own messages.
            App.StatusBar = true;
            App.StatusBar = "Gathering Resource Information";

            CommonFunctions cf = new CommonFunctions();
            cf.CreateRateFile();

            App.StatusBar = false;
        }
        public void BtnViewCalendar(Microsoft.Office.Core.IRibbonControl control)
        {
            // The form is shown modally, so this handler returns only after the user closes it.
            TelreTix.AcctCalendar fCal = new TelreTix.AcctCalendar();
            fCal.ShowDialog();
        }
        /// <summary>
        /// Serializes the whole list with BinaryFormatter, encodes the bytes as Base64 and writes
        /// them to the calendar setting, replacing whatever was stored; Save persists the change.
        /// LoadCalendar reads this same format back.
        /// </summary>
        private void SaveCalendar(List<calendar> calendar)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binForm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                binForm.Serialize(memStream, calendar);
                // Serialize leaves the stream positioned at its end; without rewinding, Read would
                // copy nothing and the buffer would stay zero-filled.
                memStream.Position = 0;
                byte[] buffer = new byte[(int)memStream.Length];
                memStream.Read(buffer, 0, buffer.Length);

                TelreTix.Properties.Settings.Default.calendar = Convert.ToBase64String(buffer);
                TelreTix.Properties.Settings.Default.Save();
            }
        }
        /// <summary>
        /// Returns the stored dates as objects, or null when decoding, deserializing or casting the
        /// setting throws, so callers must treat null apart from an empty list.
        /// </summary>
        public static List<Object> LoadCalendar()
        {
            try
            {
                using (MemoryStream memStream = new MemoryStream(Convert.FromBase64String(TelreTix.Properties.Settings.Default.calendar)))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binForm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                    // Only the CalendarDate of each stored calendar entry is kept, boxed as Object
                    // in a new list.
                    var dates = ((List<calendar>)(binForm.Deserialize(memStream))).Select<calendar, Object>(x => x.CalendarDate).ToList();
                    // Walks backward so RemoveAt never shifts an entry not yet checked. Example:
                    // with three entries whose middle one fails Convert.ToDateTime, index 2 is
                    // kept, index 1 removed and index 0 kept, leaving two dates.
                    for (int i = dates.Count - 1; i >= 0; i--)
                    {
                        try { Convert.ToDateTime(dates[i]); }
                        catch
                        {
                            dates.RemoveAt(i);
                        }
                    }
                    return dates;
                }
            }
            catch { return null; }
        }

        public void BtnCalendar(Microsoft.Office.Core.IRibbonControl control)
        {
            // A new Excel instance is started before the file is chosen, so both branches below
            // must quit and release it.
            xlApp = new Microsoft.Office.Interop.Excel.Application();

            OpenFileDialog calendarFile = new OpenFileDialog
            {
                Title = "Select Standard Cobra 5.1+ Export Calendar Report. ColumnA: Calendar Name B: Date C: Hours D: Label.",
                Filter = "Excel Files|*.xls;*.xlsx;*.xlsm",
            };
            // The dialog's result is not checked; a cancelled dialog is recognised by its empty
            // FileName below.
            calendarFile.ShowDialog();

            if (calendarFile.FileName != null && calendarFile.FileName != "")
            {
                Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
                Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Open(calendarFile.FileName);
                // Application.Worksheets refers to the active workbook, which in this fresh
                // instance is the one just opened.
                Microsoft.Office.Interop.Excel.Worksheet worksheet = xlApp.Worksheets.Item[1];
                // The Value of a multi-cell used range is a 1-based two-dimensional array, read
                // once so the loop does not call into Excel per cell. A used range of a single
                // cell yields one value instead, and GetUpperBound then throws into the catch
                // below.
                dynamic range = worksheet.UsedRange.Cells.Value;

                List<calendar> calendars = new List<calendar>();

                try
                {

                    // Rows run from 1 to the array's upper bound in its first dimension, and only
                    // index 2 is read. That is the second column of the used range, column B when
                    // the range starts at column A. Example: a header row plus twelve date rows
                    // gives rows 1 to 13; the header fails IsDateTime, so twelve entries are
                    // saved.
                    for (int rCnt = 1; rCnt <= range.GetUpperBound(0); rCnt++)
                    {
                        dynamic cellValue = range[rCnt, 2];
                        if (IsDateTime(cellValue))
                        {
                            calendars.Add(new calendar(cellValue));
                        }
                    }
                    // Only a sheet read to the end replaces the stored calendar.
                    SaveCalendar(calendars);
                }
                catch
                {
                    // A failed read keeps the stored calendar and imports nothing.
                    calendars.Clear();
                    // Because calendars was cleared just above, a failed read shows this message
                    // and then also the no-valid-data message below.
                    Form frmInvisible = new Form() { TopMost = true };
                    MessageBox.Show(frmInvisible, "Something went wrong. Make sure the calendar is in the correct format!");
                }


                //Cleanup:
                GC.Collect();
                // Collecting and waiting for finalizers releases runtime wrappers for COM objects
                // reached only through temporaries, such as UsedRange and Cells, so they do not
                // keep Excel alive.
                GC.WaitForPendingFinalizers();

                //close and reslease
                workbook.Close(0);
                // The workbook is closed without saving before Quit. Each held reference is then
                // fully released, inner objects first and the application last.
                xlApp.Quit();
                Marshal.FinalReleaseComObject(worksheet);
                Marshal.FinalReleaseComObject(workbook);
                Marshal.FinalReleaseComObject(workbooks);
                Marshal.FinalReleaseComObject(xlApp);

                // The count is read after cleanup, so a count of zero means either no date rows
                // were found or the read failed.
                var count = calendars.Count;
                if (count == 0)
                {
                    Form frmInvisible = new Form() { TopMost = true };
                    MessageBox.Show(frmInvisible, "No valid data found. Make sure the calendar is in the correct format!");
                }
                else
                {
                    Form frmInvisible = new Form() { TopMost = true };
                    // The count is of rows whose second-column value passed IsDateTime, not of all
                    // rows in the sheet.
                    MessageBox.Show(frmInvisible, count + " periods imported successfully!");
                }

            }
            else
            {
                // No file was chosen: the Excel instance started above is quit and released
                // without opening anything, and no message is shown.
                xlApp.Quit();
                Marshal.FinalReleaseComObject(xlApp);
            }

        }

        /// <summary>
        /// Uses the same encoding as SaveCalendar, but the Base64 text goes to whichever setting
        /// PropertyName names. The name must match a defined setting, because the settings indexer
        /// throws for an unknown property.
        /// </summary>
        private void SaveRateBuildups(List<ratebuildup> ratebuildups, string PropertyName)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binForm = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                binForm.Serialize(memStream, ratebuildups);
                memStream.Position = 0;
                byte[] buffer = new byte[(int)memStream.Length];
                memStream.Read(buffer, 0, buffer.Length);

                TelreTix.Properties.Settings.Default[PropertyName] = Convert.ToBase64String(buffer);
                TelreTix.Properties.Settings.Default.Save();
            }
        }
    }
}
