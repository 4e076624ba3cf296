/*
 * Imports a rate buildup table from an Excel workbook into application settings, reads such a
 * table back from settings, and starts CAP runs over Microsoft Project tasks from ribbon buttons.
 * On import, a file dialog picks a workbook, and the first 24 columns of its first sheet are read
 * in two bulk reads. The header row is saved as one comma-joined setting, and rows with a date in
 * column 3 become ratebuildup objects handed to SaveRateBuildups under the caller's property name.
 * The CAP buttons pick the whole project or the current selection, then wrap a CommonFunctions run
 * in a progress form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using MSP = Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Interop.Excel;

namespace TelreTix
{
public partial class MyRibbon : Microsoft.Office.Core.IRibbonExtensibility
{
    /// <summary>
    /// Reads the named setting as base64 text and deserializes it with BinaryFormatter as a
    /// List&lt;ratebuildup&gt;. Any failure lands in the catch, which shows a message and returns
    /// null, so callers must check for null. Failures include a null setting, bad base64, or a
    /// payload of another type.
    /// </summary>
    public static List<ratebuildup> LoadRateBuildups(string PropertyName)
    {
        try
        {
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(Properties.Settings.Default[PropertyName] as string)))
            {
                BinaryFormatter formatter = new BinaryFormatter();

                // Entries with a null BuildupFile or BuildupName are dropped, so five stored
                // entries with one unnamed come back as four.
                return ((List<ratebuildup>)formatter.Deserialize(ms)).Where(x => x.BuildupFile != null).Where(x => x.BuildupName != null).ToList();
            }
        }
        catch
        {
            // The throwaway TopMost form owns the message box so it appears above the host window.
            Form TopMostForm = new Form { TopMost = true };
            MessageBox.Show(TopMostForm, "Rate File could not be loaded.  Make sure one exists and it is in the correct format.");
            return null;
        }
    }
    /// <summary>
    /// Each ribbon callback passes its own settings property name, so primary and secondary tables
    /// are stored apart while sharing one header setting.
    /// </summary>
    public void BtnRateBuildupsPrimary(Microsoft.Office.Core.IRibbonControl control)
    {
        BtnRateBuildups("primaryratebuildups");
    }
    public void BtnRateBuildupsSecondary(Microsoft.Office.Core.IRibbonControl control)
    {
        BtnRateBuildups("secondaryratebuildups");
    }
    /// <summary>
    /// Starts a new Excel instance and keeps it in the xlApp field for this call. Every path
    /// through the method quits and releases that instance.
    /// </summary>
    public void BtnRateBuildups(string PropertyName)
    {
        xlApp = new Microsoft.Office.Interop.Excel.Application();

        OpenFileDialog open = new OpenFileDialog();
        open.Title = "Select Rate File. Create Rate File from Cobra Data will create one. Row 1 Headers required.";
        open.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

        // The dialog result is not checked. A cancel leaves FileName empty, which sends control to
        // the else branch below.
        open.ShowDialog();

        if (open.FileName != null && open.FileName != "")
        {
            Microsoft.Office.Interop.Excel.Workbooks xlWorkBooks = xlApp.Workbooks;
            Microsoft.Office.Interop.Excel.Workbook xlWorkBook = null;
            Microsoft.Office.Interop.Excel.Worksheet _worksheet = null;
            Microsoft.Office.Interop.Excel.Range xlRange1 = null;
            try
            {
                xlWorkBook = xlWorkBooks.Open(open.FileName);

                // Application.Worksheets refers to the active workbook, which is the one just
                // opened, so index 1 is its first sheet.
                _worksheet = xlApp.Worksheets[1];
                xlRange1 = _worksheet.Cells;

                int rowCount = _worksheet.UsedRange.Rows.Count;
                // Fixed at 24 because each ratebuildup is built from exactly 24 cells per row.
                int colCount = 24;

                object[,] heads = new object[1, colCount];
                object[,] arr = new object[rowCount, colCount];

                Microsoft.Office.Interop.Excel.Range headrange = _worksheet.Range[_worksheet.Cells[1, 1], _worksheet.Cells[1, colCount]];
                // Value on a multi-cell range returns a 1-based object[,], which replaces the
                // arrays allocated above and is why the loops index from 1.
                heads = headrange.Cells.Value;

                Microsoft.Office.Interop.Excel.Range tablerange = _worksheet.Range[_worksheet.Cells[1, 1], _worksheet.Cells[rowCount, colCount]];
                arr = tablerange.Cells.Value;

                List<ratebuildup> RateBuildups = new List<ratebuildup>();

                string RateHeader = "";
                // Joins the header cells with commas, naming blank ones "RB" plus the column
                // number. Convert.ToString turns an empty cell's null into "". For example,
                // "Name", blank and "Date" give "Name,RB2,Date".
                for (int i = 1; i <= colCount; i++)
                {
                    if (i == 1)
                    {
                        string HeadCell = Convert.ToString(heads[1, i]);
                        if (HeadCell == "")
                        {
                            HeadCell = "RB" + i;
                        }
                        RateHeader = HeadCell;
                    }
                    else
                    {
                        string HeadCell = Convert.ToString(heads[1, i]);
                        if (HeadCell == "")
                        {
                            HeadCell = "RB" + i;
                        }
                        RateHeader = RateHeader + "," + HeadCell;
                    }
                }
                // The header is saved before any rows are checked, so it changes even when no row
                // qualifies.
                Properties.Settings.Default.ratebuildupHeader = RateHeader;
                Properties.Settings.Default.Save();

                // Column 3 decides which rows are kept. A row is kept only when that cell's text
                // parses as a date, so the header row (e.g. "Start") and blank or text rows are
                // skipped.
                for (int i = 1; i <= rowCount; i++)
                {
                    DateTime test;
                    if (DateTime.TryParse(Convert.ToString(arr[i, 3]), out test))
                    {
                        // Cells map to constructor arguments by position, column 1 first, so
                        // reordering sheet columns reorders fields.
                        RateBuildups.Add(new ratebuildup(arr[i, 1], arr[i, 2], arr[i, 3], arr[i, 4], arr[i, 5], arr[i, 6], arr[i, 7], arr[i, 8], arr[i, 9], arr[i, 10], arr[i, 11], arr[i, 12], arr[i, 13], arr[i, 14], arr[i, 15], arr[i, 16], arr[i, 17], arr[i, 18], arr[i, 19], arr[i, 20], arr[i, 21], arr[i, 22], arr[i, 23], arr[i, 24]));
                    }
                }
                // The property name from the caller decides which setting receives the list.
                SaveRateBuildups(RateBuildups, PropertyName);
            }
            finally
            {
                // Collecting and finalizing first lets go of COM wrappers not released by hand,
                // such as UsedRange and the header and table ranges, before Excel is told to quit.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                // The workbook is still null when it could not be opened.
                xlWorkBook?.Close(0);
                xlApp.Quit();
                Marshal.FinalReleaseComObject(xlRange1);
                Marshal.FinalReleaseComObject(_worksheet);
                Marshal.FinalReleaseComObject(xlWorkBook);
                Marshal.FinalReleaseComObject(xlWorkBooks);
                Marshal.FinalReleaseComObject(xlApp);
            }

            // Reached only when the try block finishes without throwing. An exception still runs
            // the cleanup and then propagates to the caller.
            Form TopMostForm = new Form { TopMost = true };
            MessageBox.Show(TopMostForm, "Rates Buildup imported successfully!");
        }
        else
        {
            // No file was chosen, but the Excel instance started above must still be shut down and
            // released.
            xlApp.Quit();
            Marshal.FinalReleaseComObject(xlApp);
        }
    }
    /// <summary>
    /// Runs task-level CAP on tasks chosen by the shared prompt logic, with OneBox passed as the
    /// last argument.
    /// </summary>
    public void BtnCAP(Microsoft.Office.Core.IRibbonControl control)
    {
        bool OneBox = false;
        // Contains is case-sensitive, so only control ids with "One" in that exact case set
        // OneBox.
        if (control.Id.Contains("One"))
        {
            OneBox = true;
        }
        CommonFunctions CF = new CommonFunctions();
        List<MSP.Task> AllTasks = null;

        // With the setting off, the user chooses: Yes uses every project task, No uses the
        // selection, and Cancel or closing the box returns before any progress form appears. With
        // it on, the selection is used without asking.
        if (Properties.Settings.Default.ChbSelectedTasks == false)
        {
            string caption = "Run All Tasks?";

            string message = "Would you like to run this on all tasks?" + Environment.NewLine + Environment.NewLine;
            message += "Select Yes to choose All Tasks." + Environment.NewLine;
            message += "Select No to choose Selected Tasks." + Environment.NewLine;

            DialogResult result = MessageBox.Show(new Form { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                AllTasks = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
            }
            else if (result == DialogResult.No)
            {
                try
                {
                    // Reading the selection's tasks throws when the selection is not on tasks. The
                    // catch turns that into a message and stops.
                    AllTasks = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch
                {
                    Form TopMostForm = new Form { TopMost = true };

                    MessageBox.Show(TopMostForm, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            try
            {
                AllTasks = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
            }
            catch
            {
                Form TopMostForm = new Form { TopMost = true };

                MessageBox.Show(TopMostForm, "Error, must be on a task");
                return;
            }
        }

        // The progress form is shown before the run and closed after it. The run is an ordinary
        // call on this thread, so closing waits until it returns.
        Progress progressform = new Progress("Gathering Task Information");
        Progress.ProgressForm.Show();

        // Differs from the assignment buttons in calling RunACAP with empty strings and OneBox as
        // the final argument.
        CF.RunACAP(AllTasks, "", "", true, false, false, OneBox);

        Progress.UpdateProgress(1, "Process Complete", "Process Complete");
        progressform.Close();
        progressform.Dispose();
    }

    /// <summary>
    /// Uses every task in the active project with no prompt, passing "Same" for both string
    /// arguments and OneBox as false.
    /// </summary>
    public void BtnCAPTaskCompareProjects(Microsoft.Office.Core.IRibbonControl control)
    {

        CommonFunctions CF = new CommonFunctions();
        List<MSP.Task> AllTasks = null;

        AllTasks = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();

        Progress progressform = new Progress("Gathering Task Information");
        Progress.ProgressForm.Show();

        CF.RunACAP(AllTasks, "Same", "Same", true, false, true, false);

        Progress.UpdateProgress(1, "Process Complete", "Process Complete");
        progressform.Close();
        progressform.Dispose();
    }

/// <summary>
/// Follows the same selection flow as BtnCAP but calls RunAssignmentCAP, with empty first and
/// second strings and OneBox last.
/// </summary>
public void BtnCAPAssignment(Microsoft.Office.Core.IRibbonControl control)
    {
        bool OneBox = false;
        if (control.Id.Contains("One"))
        {
            OneBox = true;
        }

        CommonFunctions CF = new CommonFunctions();
        List<MSP.Task> AllTasks = null;

        if (Properties.Settings.Default.ChbSelectedTasks == false)
        {
            string caption = "Run All Tasks?";

            string message = "Would you like to run this on all tasks?" + Environment.NewLine + Environment.NewLine;
            message += "Select Yes to choose All Tasks." + Environment.NewLine;
            message += "Select No to choose Selected Tasks." + Environment.NewLine;

            DialogResult result = MessageBox.Show(new Form { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                AllTasks = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
            }
            else if (result == DialogResult.No)
            {
                try
                {
                    AllTasks = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch
                {
                    Form TopMostForm = new Form { TopMost = true };

                    MessageBox.Show(TopMostForm, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            try
            {
                AllTasks = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
            }
            catch
            {
                Form TopMostForm = new Form { TopMost = true };

                MessageBox.Show(TopMostForm, "Error, must be on a task");
                return;
            }
        }


        Progress progressform = new Progress("Gathering Task Information");
        Progress.ProgressForm.Show();
        CF.RunAssignmentCAP(AllTasks, "", "", true, false, false, false, false, false, OneBox);

        Progress.UpdateProgress(1, "Process Complete", "Process Complete");
        progressform.Close();
        progressform.Dispose();
    }

    /// <summary>
    /// Identical to BtnCAPAssignment except that "BaselineCost" is passed as the second argument to
    /// RunAssignmentCAP.
    /// </summary>
    public void BtnCAPAssignmentBLCT(Microsoft.Office.Core.IRibbonControl control)
    {
        bool OneBox = false;
        if (control.Id.Contains("One"))
        {
            OneBox = true;
        }

        CommonFunctions CF = new CommonFunctions();
        List<MSP.Task> AllTasks = null;
        if (Properties.Settings.Default.ChbSelectedTasks == false)
        {
            string caption = "Run All Tasks?";

            string message = "Would you like to run this on all tasks?" + Environment.NewLine + Environment.NewLine;
            message += "Select Yes to choose All Tasks." + Environment.NewLine;
            message += "Select No to choose Selected Tasks." + Environment.NewLine;

            DialogResult result = MessageBox.Show(new Form { TopMost = true }, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                AllTasks = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
            }
            else if (result == DialogResult.No)
            {
                try
                {
                    AllTasks = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch
                {
                    Form TopMostForm = new Form { TopMost = true };

                    MessageBox.Show(TopMostForm, "Error, must be on a task");
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            try
            {
                AllTasks = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
            }
            catch
            {
                Form TopMostForm = new Form { TopMost = true };

                MessageBox.Show(TopMostForm, "Error, must be on a task");
                return;
            }
        }

        Progress progressform = new Progress("Gathering Task Information");
        Progress.ProgressForm.Show();
        // Only this argument separates the baseline-cost run from the plain assignment run.
        CF.RunAssignmentCAP(AllTasks, "BaselineCost", "", true, false, false, false, false, false, OneBox);

        Progress.UpdateProgress(1, "Process Complete", "Process Complete");
        progressform.Close();
        progressform.Dispose();
    }
   
}
}
