using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;

namespace TelreTix
{
    /// <summary>
    /// The Path Viewer and the logic traces behind the Paths group. A trace marks the tasks it
    /// finds in the number field of the CBFilterNum setting (every other task is set to 0), then
    /// filters and sorts the view on that field, as the Clipboard Filter does. Trace marks run
    /// 1, 2, 3... by start date; path runs write "row.path", the path number in hundredths
    /// (3.02 is row 3 of path 2), which is the form the Milestones export reads back.
    /// </summary>
    public class GANTT : Form
    {
        static Microsoft.Office.Interop.MSProject.Application App => MyRibbon.App;

        /// <summary>
        /// Loaded subprojects by name. A link into another subproject shows there as an external
        /// task carrying the Guid of the real one, so traces cross over by Guid.
        /// </summary>
        public Dictionary<string, Project> SubProjects = new Dictionary<string, Project>();

        // Up to 20 path colours, for the viewer and the export.
        static readonly Color[] PathColors = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal,
            Color.Magenta, Color.Olive, Color.Navy, Color.Maroon, Color.DarkCyan, Color.Gold, Color.Gray, Color.Lime, Color.Pink,
            Color.SkyBlue, Color.Khaki, Color.Coral, Color.Black };

        private List<KeyValuePair<double, Task>> Rows = new List<KeyValuePair<double, Task>>();

        public GANTT()
        {
            Text = "Path Viewer";
            Size = new Size(900, 500);
            DoubleBuffered = true;
            AutoScroll = true;
            Load += (s, e) => LoadRows();
        }

        public void GetSubProjectNames()
        {
            SubProjects.Clear();
            foreach (Subproject sp in App.ActiveProject.Subprojects)
            {
                try
                {
                    SubProjects[sp.SourceProject.Name] = sp.SourceProject;
                }
                catch
                {
                    // An unloaded subproject cannot be traced into.
                }
            }
        }

        public void AllPredecessors(Task t, int TLSubNum, string SubFileName, bool NewProj)
        {
            Run(t, NewProj, x => Trace(x, true, "All"));
        }

        public void Predecessors1(Task t, int TLSubNum, string SubFileName, bool NewProj)
        {
            Run(t, NewProj, x => Trace(x, true, "One"));
        }

        public void CriticalPredecessors(Task t, int TLSubNum, string SubFileName, bool NewProj)
        {
            Run(t, NewProj, x => Trace(x, true, "Crit"));
        }

        public void AllSuccessors(Task t, int TLSubNum, string SubFileName, bool NewProj)
        {
            Run(t, NewProj, x => Trace(x, false, "All"));
        }

        public void Successors1(Task t, int TLSubNum, string SubFileName, bool NewProj)
        {
            Run(t, NewProj, x => Trace(x, false, "One"));
        }

        public void CriticalSuccessors(Task t, int TLSubNum, string SubFileName, bool NewProj)
        {
            Run(t, NewProj, x => Trace(x, false, "Crit"));
        }

        /// <summary>
        /// The critical path through the task: its driving predecessors and driving successors,
        /// marked as path 1.
        /// </summary>
        public void CriticalPath(Task t, int TLSubNum, string SubFileName)
        {
            List<Task> path = Trace(t, true, "Crit").Union(Trace(t, false, "Crit")).ToList();
            MarkPaths(new List<List<Task>> { path });
        }

        /// <summary>
        /// Up to NumPaths paths into the task: path 1 holds the task and its predecessors with the
        /// lowest total slack, path 2 those with the next lowest, and so on.
        /// </summary>
        public void CriticalPathDeadlineMethod(Task t, int NumPaths, bool NewProj)
        {
            List<Task> preds = Trace(t, true, "All").Skip(1).ToList();
            var paths = preds.GroupBy(Slack).OrderBy(g => g.Key).Take(Math.Max(1, NumPaths)).Select(g => g.ToList()).ToList();
            if (paths.Count == 0)
            {
                paths.Add(new List<Task>());
            }
            paths[0].Insert(0, t);
            MarkPaths(paths);
        }

        /// <summary>
        /// Shows the task's links: type, lag and total slack of each predecessor and successor; a
        /// star marks the driving ones (lowest total slack).
        /// </summary>
        public void MoreInfo(Task t, int TLSubNum, string SubFileName)
        {
            string text = t.ID + " " + t.Name + " (" + SubFileName + ")\r\nTotal Slack: " + Days(t.TotalSlack) + "   Critical: " + (Convert.ToBoolean(t.Critical) ? "Yes" : "No");
            foreach (bool pred in new[] { true, false })
            {
                var links = Links(t, pred).ToList();
                double min = links.Count == 0 ? 0 : links.Min(l => Slack(l.Key));
                text += "\r\n\r\n" + (pred ? "Predecessors" : "Successors") + ": " + links.Count;
                foreach (KeyValuePair<Task, TaskDependency> l in links)
                {
                    text += "\r\n" + (Slack(l.Key) == min ? "* " : "   ") + l.Key.ID + " " + l.Key.Name + "   " + LinkCode(l.Value.Type)
                        + (Convert.ToDouble(l.Value.Lag) == 0 ? "" : (Convert.ToDouble(l.Value.Lag) > 0 ? "+" : "") + Days(l.Value.Lag)) + "   Total Slack " + Days(l.Key.TotalSlack);
                }
            }
            MessageBox.Show(new Form { TopMost = true }, text, "More Info");
        }

        /// <summary>
        /// Writes the tasks whose number field is not 0 to a Milestones workbook, one row per whole
        /// number (tasks sharing it are consolidated). The part after the decimal is the vertical
        /// position within the row for a summary schedule (SS) and the path number, with its own
        /// colour, for a path analysis. ForOrBase exports baseline instead of forecast dates. The
        /// workbook stays open.
        /// </summary>
        public void ExportToMSPro(PjField num, List<Task> tasks, string FileName, bool Visible, bool Delete, bool SS, bool ForOrBase)
        {
            // A task of a subproject that the master also lists is exported once.
            GetSubProjectNames();
            tasks = AllProjects().SelectMany(p => p.Tasks.Cast<Task>()).Where(x => x != null && !Convert.ToBoolean(x.ExternalTask) && Value(x, num) != 0)
                .GroupBy(x => x.Guid == "" ? (object)x : x.Guid).Select(g => g.First()).ToList();
            if (tasks.Count == 0)
            {
                throw new InvalidOperationException("No task has a value in " + App.FieldConstantToFieldName(num));
            }
            var xlApp = new Excel.Application { Visible = Visible };
            Excel.Workbook wb = xlApp.Workbooks.Add();
            Excel.Worksheet ws = wb.Worksheets[1];
            string[] header = { "Row", SS ? "Position" : "Path", "Color", "Task", "ID", ForOrBase ? "Baseline Start" : "Start", ForOrBase ? "Baseline Finish" : "Finish" };
            for (int c = 0; c < header.Length; c++)
            {
                ws.Cells[1, c + 1].Value = header[c];
            }
            int r = 2;
            foreach (Task x in tasks.OrderBy(x => Value(x, num)).ThenBy(x => Date(x.Start)))
            {
                double v = Value(x, num);
                int sub = SubNumber(v);
                object[] row = { Math.Floor(v), sub, SS ? "" : PathColors[(Math.Max(sub, 1) - 1) % PathColors.Length].Name, x.Name, x.ID,
                    ForOrBase ? x.BaselineStart : x.Start, ForOrBase ? x.BaselineFinish : x.Finish };
                for (int c = 0; c < row.Length; c++)
                {
                    ws.Cells[r, c + 1].Value = row[c];
                }
                r++;
            }
        }

        // Finds the tasks linked to t and the links through which they are; t itself comes first.
        // "One" stops after the first level, "Crit" follows only the links to the tasks with the
        // lowest total slack. Completed tasks are passed over unless CbTraceActuals is set.
        private List<Task> Trace(Task t, bool pred, string kind)
        {
            var found = new List<Task> { t };
            var todo = new Queue<Task>(found);
            while (todo.Count > 0)
            {
                List<Task> next = Links(todo.Dequeue(), pred).Select(l => l.Key)
                    .Where(x => Properties.Settings.Default.CbTraceActuals || Convert.ToDouble(x.PercentComplete) < 100).ToList();
                if (kind == "Crit" && next.Count > 0)
                {
                    double min = next.Min(Slack);
                    next = next.Where(x => Slack(x) == min).ToList();
                }
                foreach (Task x in next.Where(x => !found.Contains(x)))
                {
                    found.Add(x);
                    if (kind != "One")
                    {
                        todo.Enqueue(x);
                    }
                }
            }
            return found;
        }

        // The predecessors (or successors) of t with their links, searched in t's project and in
        // the subprojects where t shows as an external task; external ends resolve to real tasks.
        private IEnumerable<KeyValuePair<Task, TaskDependency>> Links(Task t, bool pred)
        {
            var copies = new List<Task> { t };
            copies.AddRange(SubProjects.Values.SelectMany(p => p.Tasks.Cast<Task>()).Where(x => x != null && x != t && t.Guid != "" && x.Guid == t.Guid));
            foreach (Task c in copies)
            {
                foreach (TaskDependency d in c.TaskDependencies)
                {
                    Task other = Real(pred ? d.From : d.To);
                    if ((pred ? d.To : d.From) == c && other != null && other != t)
                    {
                        yield return new KeyValuePair<Task, TaskDependency>(other, d);
                    }
                }
            }
        }

        private Task Real(Task t)
        {
            if (!Convert.ToBoolean(t.ExternalTask) || t.Guid == "")
            {
                return t;
            }
            return SubProjects.Values.SelectMany(p => p.Tasks.Cast<Task>()).FirstOrDefault(x => x != null && x.Guid == t.Guid && !Convert.ToBoolean(x.ExternalTask));
        }

        private void Run(Task t, bool NewProj, Func<Task, List<Task>> trace)
        {
            t = NewFile(t, NewProj);
            List<Task> found = trace(t);
            int i = 1;
            Mark(found.OrderBy(x => Date(x.Start)).ThenBy(x => x.ID).ToDictionary(x => x, x => (double)i++));
            SaveNewFile(NewProj);
        }

        // For the "New" traces: copies the project to Delete.mpp in the temp folder, opens the copy
        // and returns the same task (by Guid and UniqueID) there.
        private Task NewFile(Task t, bool NewProj)
        {
            if (!NewProj)
            {
                return t;
            }
            string guid = t.Guid;
            int uid = t.UniqueID;
            new MyRibbon().BtnCreateTemp(null);
            if (!App.ActiveProject.Name.StartsWith("Delete", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("The temporary project was not opened.");
            }
            GetSubProjectNames();
            return AllProjects().SelectMany(p => p.Tasks.Cast<Task>()).First(x => x != null && x.Guid == guid && x.UniqueID == uid && !Convert.ToBoolean(x.ExternalTask));
        }

        private void SaveNewFile(bool NewProj)
        {
            if (NewProj)
            {
                App.FileSaveAs();
            }
        }

        private void MarkPaths(List<List<Task>> paths)
        {
            var marks = new Dictionary<Task, double>();
            int row = 1;
            for (int p = 0; p < paths.Count; p++)
            {
                foreach (Task x in paths[p].OrderBy(x => Date(x.Start)).ThenBy(x => x.ID).Where(x => !marks.ContainsKey(x)))
                {
                    marks[x] = row++ + (p + 1) / 100.0;
                }
            }
            Mark(marks);
        }

        // Sets the number field: the marks given, 0 on every other task; then shows only the
        // marked tasks, in the order of their marks.
        private void Mark(Dictionary<Task, double> marks)
        {
            string field = Properties.Settings.Default.CBFilterNum;
            field = field.Substring(0, field.IndexOf("(") - 1);
            PjField num = App.FieldNameToFieldConstant(field, PjFieldType.pjTask);
            foreach (Task x in AllProjects().SelectMany(p => p.Tasks.Cast<Task>()).Where(x => x != null && !marks.ContainsKey(x) && Value(x, num) != 0))
            {
                x.SetField(num, "0");
            }
            foreach (KeyValuePair<Task, double> m in marks)
            {
                m.Key.SetField(num, m.Value.ToString(CultureInfo.CurrentCulture));
            }
            new CommonFunctions().ShowAll(true, true, true);
            App.SetAutoFilter(field, PjAutoFilterType.pjAutoFilterCustom, "does not equal", "0");
            App.Sort(field, Outline: "False");
        }

        private IEnumerable<Project> AllProjects()
        {
            return new[] { App.ActiveProject }.Concat(SubProjects.Values).Distinct();
        }

        // The Path Viewer: the marked tasks of the active project and its subprojects as bars.
        private void LoadRows()
        {
            GetSubProjectNames();
            string field = Properties.Settings.Default.CBFilterNum;
            PjField num = App.FieldNameToFieldConstant(field.Substring(0, field.IndexOf("(") - 1), PjFieldType.pjTask);
            Rows = AllProjects().SelectMany(p => p.Tasks.Cast<Task>()).Where(x => x != null && Value(x, num) != 0)
                .Select(x => new KeyValuePair<double, Task>(Value(x, num), x)).OrderBy(k => k.Key).ToList();
            AutoScrollMinSize = new Size(0, 20 * Rows.Count + 40);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var dated = Rows.Where(k => k.Value.Start is DateTime && k.Value.Finish is DateTime).ToList();
            if (dated.Count == 0)
            {
                e.Graphics.DrawString("No task is marked in " + Properties.Settings.Default.CBFilterNum, Font, Brushes.Black, 10, 10);
                return;
            }
            DateTime from = dated.Min(k => (DateTime)k.Value.Start), to = dated.Max(k => (DateTime)k.Value.Finish);
            double scale = (ClientSize.Width - 320) / Math.Max(1.0, (to - from).TotalDays);
            e.Graphics.TranslateTransform(0, AutoScrollPosition.Y);
            for (int i = 0; i < dated.Count; i++)
            {
                Task x = dated[i].Value;
                int y = 10 + 20 * i, sub = SubNumber(dated[i].Key);
                e.Graphics.DrawString(x.ID + " " + x.Name, Font, Brushes.Black, 5, y);
                float left = 300 + (float)(((DateTime)x.Start - from).TotalDays * scale);
                float width = Math.Max(4, (float)(((DateTime)x.Finish - (DateTime)x.Start).TotalDays * scale));
                using (var b = new SolidBrush(PathColors[(Math.Max(sub, 1) - 1) % PathColors.Length]))
                {
                    e.Graphics.FillRectangle(b, left, y + 3, width, 12);
                }
            }
        }

        private static double Value(Task t, PjField num)
        {
            double v;
            return double.TryParse(t.GetField(num), NumberStyles.Float, CultureInfo.CurrentCulture, out v) ? v : 0;
        }

        // The part after the decimal in hundredths: 3.02 gives 2, 2.1 gives 10.
        private static int SubNumber(double v)
        {
            return (int)Math.Round((v - Math.Floor(v)) * 100);
        }

        private static double Slack(Task t)
        {
            return Convert.ToDouble(t.TotalSlack);
        }

        private static DateTime Date(object d)
        {
            return d is DateTime ? (DateTime)d : DateTime.MaxValue;
        }

        private static string Days(object minutes)
        {
            return (Convert.ToDouble(minutes) / 480).ToString("0.##", CultureInfo.CurrentCulture) + "d";
        }

        private static string LinkCode(PjTaskLinkType type)
        {
            return type == PjTaskLinkType.pjFinishToStart ? "FS" : type == PjTaskLinkType.pjStartToStart ? "SS" : type == PjTaskLinkType.pjFinishToFinish ? "FF" : "SF";
        }
    }
}
