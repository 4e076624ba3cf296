/*
 * Edits and stores the weighted QBD steps of tasks and turns them into each task's Physical %
 * Complete. The form loads the active task's records into a grid. Saving parses the rows and
 * rewrites the whole file, keeping the other tasks' records, then applies the percentage to the
 * task. Export and import use the same ReadQBDs, WriteQBDs, Parse and Fields methods, so a file
 * written by one can be read by the other. ActiveTask must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using TelreTix.Properties;

namespace TelreTix
{
    /// <summary>
    /// Quantifiable backup data: the weighted steps of a task, kept for all tasks in the tab
    /// separated .txt file named by the QBDLocation setting (a header line, then one qbd per
    /// line). The steps drive the task's Physical % Complete: a complete step earns its weight,
    /// a started one earns its opening percentage of it when AllowOpenPC is set.
    /// </summary>
    public class QBD : Form
    {
        /// <summary>
        /// Set by the caller before the form is shown. When it is null, Load shows an error and
        /// closes the form.
        /// </summary>
        public static Task ActiveTask;
        /// <summary>
        /// This order is the column order in the file and the positions Parse reads. The grid skips
        /// UID, so grid cell i holds file field i+1, and reordering it breaks existing files.
        /// </summary>
        static readonly string[] Header = { "UID", "Name", "BaselineStart", "BaselineFinish", "ActualStart", "ActualFinish", "Weight", "OpeningPercentage", "Started", "Complete", "AllowOpenPC", "NumAcctMonths", "Owner" };
        private DataGridView Grid = new DataGridView { Dock = DockStyle.Fill };

        public QBD()
        {
            Text = "QBD";
            Size = new System.Drawing.Size(1100, 400);
            // UID is skipped because it always comes from ActiveTask. This leaves the grid cells
            // lined up with Header[1..].
            foreach (string h in Header.Skip(1))
            {
                // The three flags are check boxes. Their values come back through Convert.ToString
                // as True or False, or as empty (read as false) when a cell was never set.
                DataGridViewColumn c = h == "Started" || h == "Complete" || h == "AllowOpenPC" ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                c.Name = h;
                c.HeaderText = h;
                Grid.Columns.Add(c);
            }
            var save = new Button { Text = "Save", Dock = DockStyle.Bottom };
            save.Click += (s, e) => SaveSteps();
            Controls.Add(Grid);
            Controls.Add(save);
            Load += QBD_Load;
        }

        private void QBD_Load(object sender, EventArgs e)
        {
            if (ActiveTask == null)
            {
                MessageBox.Show(new Form { TopMost = true }, "Error, must be on a task");
                Close();
                return;
            }
            Text = "QBD - " + ActiveTask.UniqueID + " " + ActiveTask.Name;
            // Records are matched on the text of the UID. A missing file or setting gives an empty
            // grid, not an error.
            foreach (qbd q in ReadQBDs(Settings.Default.QBDLocation).Where(q => Convert.ToString(q.UID) == Convert.ToString(ActiveTask.UniqueID)))
            {
                // Dates and numbers use D and N, so the grid shows the file's text and Save can
                // parse it back with the invariant culture. MinValue shows as blank.
                Grid.Rows.Add(q.Name, D(q.BaselineStart), D(q.BaselineFinish), D(q.ActualStart), D(q.ActualFinish), N(q.Weight), N(q.OpeningPercentage), q.Started, q.Complete, q.AllowOpenPC, q.NumAcctMonths, q.Owner);
            }
        }

        // Keeps the other tasks' records, replaces this task's with the grid and updates the task.
        private void SaveSteps()
        {
            var steps = new List<qbd>();
            try
            {
                // Without this filter, the empty new-row placeholder would be saved as a blank
                // step.
                foreach (DataGridViewRow r in Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
                {
                    // Prepending the UID gives the 13 values Parse expects. A bad date or number
                    // throws here, before anything is written.
                    steps.Add(Parse(new[] { Convert.ToString(ActiveTask.UniqueID) }.Concat(r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))).ToArray()));
                }
                string uid = Convert.ToString(ActiveTask.UniqueID);
                // A bad line in the existing file also throws before the write. If every row is
                // deleted, this task's records are removed.
                WriteQBDs(Settings.Default.QBDLocation, ReadQBDs(Settings.Default.QBDLocation).Where(q => Convert.ToString(q.UID) != uid).Concat(steps).ToList());
            }
            catch (Exception ex)
            {
                MessageBox.Show(new Form { TopMost = true }, "The QBD steps were not saved: " + ex.Message);
                return;
            }
            // This runs only after a successful write, so the task's field always matches what the
            // file holds.
            Apply(ActiveTask, steps);
            Close();
        }

        public static void ExportAllQBDs()
        {
            List<qbd> all = ReadQBDs(Settings.Default.QBDLocation);
            var save = new SaveFileDialog { Filter = "Text Files (*.txt)|*.txt", RestoreDirectory = true };
            if (save.ShowDialog() == DialogResult.OK)
            {
                WriteQBDs(save.FileName, all);
            }
        }

        /// <summary>
        /// Imports a file written by ExportAllQBDs. Every line is checked first; nothing is
        /// imported when one is not valid. ReplaceAll replaces the whole QBD file, otherwise only
        /// the records of the UIDs in the import file are replaced. The tasks imported are updated.
        /// </summary>
        public static void UploadAllQBDs(bool ReplaceAll)
        {
            var open = new OpenFileDialog { Filter = "Text Files (*.txt)|*.txt" };
            if (open.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            List<qbd> import;
            var uids = new HashSet<string>();
            try
            {
                import = ReadQBDs(open.FileName);
                uids.UnionWith(import.Select(q => Convert.ToString(q.UID)));
                // With ReplaceAll off, records of UIDs absent from the import are kept, and each
                // imported UID replaces all of its old steps.
                IEnumerable<qbd> kept = ReplaceAll ? new List<qbd>() : ReadQBDs(Settings.Default.QBDLocation).Where(q => !uids.Contains(Convert.ToString(q.UID)));
                WriteQBDs(Settings.Default.QBDLocation, kept.Concat(import).ToList());
            }
            catch (Exception ex)
            {
                MessageBox.Show(new Form { TopMost = true }, "Nothing was imported.\r\n" + ex.Message);
                return;
            }
            // Only tasks of the active project whose UID appears in the import are updated. Blank
            // rows in a project show up as null tasks.
            foreach (Task t in MyRibbon.App.ActiveProject.Tasks.Cast<Task>().Where(t => t != null && uids.Contains(Convert.ToString(t.UniqueID))))
            {
                Apply(t, import.Where(q => Convert.ToString(q.UID) == Convert.ToString(t.UniqueID)).ToList());
            }
        }

        private static void Apply(Task t, List<qbd> steps)
        {
            double weight = steps.Sum(q => q.Weight);
            double earned = steps.Sum(q => q.Complete ? q.Weight : q.Started && q.AllowOpenPC ? q.Weight * q.OpeningPercentage / 100 : 0);
            // Example: a complete step of weight 10 and a started step of weight 30 at 20% with
            // AllowOpenPC give earned = 10 + 6 = 16 of 40, so pc is 40. A total weight of 0 gives
            // 0 instead of dividing by zero.
            int pc = weight == 0 ? 0 : (int)Math.Round(100 * earned / weight);
            // The field is looked up by its display name and set as text.
            t.SetField(MyRibbon.App.FieldNameToFieldConstant("Physical % Complete", PjFieldType.pjTask), Convert.ToString(pc));
        }

        // A missing file holds no records; a line that does not parse throws with its number.
        private static List<qbd> ReadQBDs(string file)
        {
            var list = new List<qbd>();
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return list;
            }
            string[] lines = File.ReadAllLines(file);
            // Starts at 1 to skip the header. The number i+1 in the error is the line's 1-based
            // position in the file.
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "")
                {
                    continue;
                }
                try
                {
                    list.Add(Parse(lines[i].Split('\t')));
                }
                catch (Exception ex)
                {
                    throw new FormatException("Line " + (i + 1) + ": " + ex.Message);
                }
            }
            return list;
        }

        private static void WriteQBDs(string file, IEnumerable<qbd> list)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new InvalidOperationException("No QBD file is set in Settings.");
            }
            // Overwrites the whole file, and the header goes first because ReadQBDs always skips
            // line one.
            File.WriteAllLines(file, new[] { string.Join("\t", Header) }.Concat(list.Select(q => string.Join("\t", Fields(q)))));
        }

        private static string[] Fields(qbd q)
        {
            return new[] { Convert.ToString(q.UID), Convert.ToString(q.Name), D(q.BaselineStart), D(q.BaselineFinish), D(q.ActualStart), D(q.ActualFinish),
                N(q.Weight), N(q.OpeningPercentage), q.Started.ToString(), q.Complete.ToString(), q.AllowOpenPC.ToString(), Convert.ToString(q.NumAcctMonths, CultureInfo.InvariantCulture), q.Owner };
        }

        private static qbd Parse(string[] f)
        {
            // A tab inside a name or owner splits it into extra fields, so the line fails this
            // count.
            if (f.Length != Header.Length || f[0].Trim() == "")
            {
                throw new FormatException("expected " + Header.Length + " values and a UID");
            }
            // Blank text reads as MinValue, 0 or false. Anything else must parse under the
            // invariant culture or the line throws.
            Func<string, DateTime> d = s => s.Trim() == "" ? DateTime.MinValue : DateTime.Parse(s, CultureInfo.InvariantCulture);
            Func<string, double> n = s => s.Trim() == "" ? 0 : double.Parse(s, CultureInfo.InvariantCulture);
            Func<string, bool> b = s => s.Trim() != "" && bool.Parse(s);
            // NumAcctMonths and Owner are kept as unparsed text.
            return new qbd(f[0].Trim(), f[1], d(f[2]), d(f[3]), d(f[4]), d(f[5]), n(f[6]), n(f[7]), b(f[8]), b(f[9]), b(f[10]), f[11], f[12]);
        }

        private static string D(DateTime d)
        {
            // Only the date is written, so any time of day is dropped. A blank string and MinValue
            // round-trip into each other.
            return d == DateTime.MinValue ? "" : d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static string N(double v)
        {
            return v.ToString(CultureInfo.InvariantCulture);
        }
    }
}
