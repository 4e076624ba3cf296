using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
namespace WelviRix
{
    partial class ProjectImport
    {
        /// <summary>
        /// Read once when the class first loads; later saved setting changes aren't picked up.
        /// </summary>
        public static int UpdateInterval = Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);

        /// <summary>
        /// Writes the active health check sheet back to the project named in A1 of the Summary
        /// sheet (or, when that one is not open, the active project). Each row's task is found by
        /// the UniqueID in column AJ, and each other column whose row-1 header names a task field
        /// gets the row's value. A date goes in as the start of its day, or the end of it for a
        /// Finish field. Blank cells, values the task already has, fields MS Project does not let
        /// change and UniqueIDs not in the project are skipped; the layout checks are those of
        /// ViewHCInProject.
        /// </summary>
        public void UpdateProject()
        {
            Microsoft.Office.Interop.MSProject.Application MSProjectApp = new Microsoft.Office.Interop.MSProject.Application();
            Excel.Worksheet summarySheet = App.Worksheets[App.Worksheets.Count];
            Excel.Worksheet currentSheet = App.ActiveSheet;
            if (summarySheet.Name != "Summary" || Convert.ToString(currentSheet.Cells[1, 36].Value) != "UniqueID")
            {
                MessageBox.Show(new Form { TopMost = true }, "The Summary Sheet is not the last sheet in this workbook or Cell AJ1 is not equal to 'UniqueID'.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string schName = Convert.ToString(summarySheet.Cells[1, 1].Value);
            Project pj;
            try
            {
                pj = MSProjectApp.Projects[schName + ".mpp"];
            }
            catch
            {
                pj = MSProjectApp.ActiveProject;
            }
            if (pj == null)
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not find an open version of " + schName + ".mpp.  Open it in MS Project first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The sheet is read in one call from A1, so row and column numbers match the array's.
            Excel.Range used = currentSheet.UsedRange;
            int lastRow = used.Row + used.Rows.Count - 1;
            int lastCol = used.Column + used.Columns.Count - 1;
            object[,] data = currentSheet.Range[currentSheet.Cells[1, 1], currentSheet.Cells[lastRow, lastCol]].Value;
            Dictionary<int, PjField> fields = new Dictionary<int, PjField>();
            for (int c = 1; c <= lastCol; c++)
            {
                try
                {
                    if (c != 36)
                    {
                        fields[c] = MSProjectApp.FieldNameToFieldConstant(Convert.ToString(data[1, c]), PjFieldType.pjTask);
                    }
                }
                catch
                {
                    // A header that names no task field is not written.
                }
            }
            Dictionary<string, Task> tasks = new Dictionary<string, Task>();
            foreach (Task t in pj.Tasks)
            {
                if (t != null)
                {
                    tasks[Convert.ToString(t.UniqueID)] = t;
                }
            }

            int changed = 0;
            List<string> missing = new List<string>();
            for (int r = 2; r <= lastRow; r++)
            {
                if (Progress.UpdateElapsedTime(UpdateInterval))
                {
                    if (Progress.cancel)
                    {
                        return;
                    }
                    Progress.UpdateProgress(Math.Round((double)r / lastRow, 2), "Updating " + pj.Name, r + " of " + lastRow + " rows");
                    System.Windows.Forms.Application.DoEvents();
                }
                string uid = Convert.ToString(data[r, 36]);
                Task task;
                if (!IsInt32(uid))
                {
                    continue;
                }
                if (!tasks.TryGetValue(uid, out task))
                {
                    missing.Add(uid);
                    continue;
                }
                foreach (KeyValuePair<int, PjField> f in fields)
                {
                    object value = data[r, f.Key];
                    string current = task.GetField(f.Value);
                    string text = Convert.ToString(value);
                    if (text == "" || text == current)
                    {
                        continue;
                    }
                    // Numbers are never taken for dates, since "1.5" reads as a date in some
                    // cultures.
                    if (!IsDouble(value) && IsDateTime(value))
                    {
                        DateTime day = Convert.ToDateTime(value);
                        if (IsDateTime(current) && Convert.ToDateTime(current).Date == day.Date)
                        {
                            continue;
                        }
                        day = Convert.ToString(data[1, f.Key]).Contains("Finish") ? EndOfDay(day) : StartOfDay(day);
                        text = day.ToString();
                    }
                    else if (IsDouble(value) && IsDouble(current) && Convert.ToDouble(value) == Convert.ToDouble(current))
                    {
                        continue;
                    }
                    try
                    {
                        task.SetField(f.Value, text);
                        changed++;
                    }
                    catch
                    {
                        // Computed fields such as ID or Outline Number cannot be set.
                    }
                }
            }
            MessageBox.Show(new Form { TopMost = true }, changed + " values updated in " + pj.Name + "." +
                (missing.Count > 0 ? "\r\nUniqueIDs not found in the project: " + string.Join(", ", missing) : ""), "Update Project");
        }
    }
}
