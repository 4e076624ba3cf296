// The host example's start: OfficeHost.exe <WelviRix|TelreTix> [document] [--select N,N…] [--click ControlId …] [--out DIR]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace OfficeHost
{
    /// <summary>
    /// Reads the command line, starts a Host from the first argument and the optional document, and
    /// applies any selection. It then either plays back the given clicks without a window or runs a
    /// HostWindow until it closes. Either way it ends with SaveAll into the output directory.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms and the Office COM interop both need the main thread to be a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // The first argument is required, so with no arguments the usage text is printed and
            // the exit code is 2.
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: OfficeHost <WelviRix|TelreTix> [document] [--select N,N...] [--click ControlId ...] [--out DIR]");
                return 2;
            }
            string document = null, outDir = ".";
            List<int> select = null;
            List<string> clicks = new List<string>();
            // Options are read from index 1 on, because args[0] names the add-in. Any argument
            // that is not an option is taken as the document, and the last such argument wins.
            for (int i = 1; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // Takes the next argument as a comma list, so "--select 3,5" gives [3, 5]; a
                    // non-numeric entry makes int.Parse throw.
                    case "--select": select = args[++i].Split(',').Select(int.Parse).ToList(); break;
                    case "--out": outDir = args[++i]; break;
                    case "--click":
                        // Takes every following argument up to the next one starting with "--", so
                        // "--click A B --out x" clicks A and then B.
                        while (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
                        {
                            clicks.Add(args[++i]);
                        }
                        break;
                    default: document = args[i]; break;
                }
            }
            Host host = Host.Start(args[0], document);
            if (select != null)
            {
                host.Select(select);
            }
            // When clicks are given they run in order with no window shown; only when there are
            // none does the interactive window open.
            if (clicks.Count > 0)
            {
                foreach (string id in clicks)
                {
                    host.Click(id);
                }
            }
            else
            {
                System.Windows.Forms.Application.Run(new HostWindow(host));
            }
            host.SaveAll(outDir);
            return 0;
        }
    }

    // One button or checkbox per ribbon control, and a grid of the open document whose selection
    // is the stand-in's selection.
    public class HostWindow : Form
    {
        private readonly Host host;
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        /// <summary>
        /// Maps each ribbon control id to its Button or CheckBox, so that Refresh can update a
        /// control found by id alone.
        /// </summary>
        private readonly Dictionary<string, Control> buttons = new Dictionary<string, Control>();
        /// <summary>
        /// filling is true while FillGrid rebuilds the grid, so the SelectionChanged events that
        /// rebuilding raises are not sent back to the host. shown stays false until the Shown
        /// event, so the grid's own automatic pick of its first cell is ignored too.
        /// </summary>
        private bool filling, shown;

        public HostWindow(Host host)
        {
            this.host = host;
            Text = "OfficeHost - " + host.AddIn;
            Size = new Size(1200, 800);
            FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 260, AutoScroll = true };
            foreach (XElement e in host.Controls)
            {
                string id = (string)e.Attribute("id");
                // Only elements named "button" become plain Buttons; any other kind becomes a
                // CheckBox drawn as a toggle button, whose state comes from host.Pressed.
                ButtonBase b = e.Name.LocalName == "button" ? new Button() : (ButtonBase)new CheckBox { Appearance = Appearance.Button };
                b.AutoSize = true;
                b.Name = id;
                b.TextImageRelation = TextImageRelation.ImageBeforeText;
                // id is a fresh variable on each pass, so each handler clicks its own control.
                b.Click += (s, a) => Run(() => host.Click(id));
                buttons[id] = b;
                Refresh(id);
                ribbon.Controls.Add(b);
            }
            // Whenever the host reports a control as invalidated, that one control's label, image
            // and state are read again.
            host.RibbonUI.ControlInvalidated += Refresh;
            grid.SelectionChanged += (s, a) =>
            {
                if (filling || !shown)
                {
                    return;
                }
                // Excel receives the pick as an address string built by Address. For a project,
                // the task IDs kept in the row Tags are sent with duplicates removed, since
                // several cells of one row may be selected.
                if (host.Excel != null)
                {
                    string cells = Address();
                    Run(() => host.Select(cells), true);
                }
                else
                {
                    List<int> rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(c => (int)grid.Rows[c.RowIndex].Tag).Distinct().ToList();
                    Run(() => host.Select(rows), true);
                }
            };
            Controls.Add(grid);
            Controls.Add(ribbon);
            FillGrid();
            // The grid picks its first cell when it is shown: the stand-in's selection (--select) is shown again.
            Shown += (s, a) =>
            {
                FillGrid();
                shown = true;
            };
        }

        // The cells picked in the grid as an Excel address: whole rows (picked by their headers) or
        // blocks, each run of cells along a row joined with the same run in the rows below.
        private string Address()
        {
            // Each block is {firstRow, firstCol, lastRow, lastCol} in sheet coordinates. A row
            // picked by its header yields column 0, which marks a whole row. Consecutive columns
            // collapse into one run, and a run extends a block that ends on the row above with the
            // same columns. For example, B2, C2, B3 and C3 give {2,2,2,3}, which row 3 grows into
            // {2,2,3,3}, written as "B2:C3".
            List<int[]> blocks = new List<int[]>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                int r = (int)row.Tag;
                List<int> cols = row.Selected ? new List<int> { 0 } : row.Cells.Cast<DataGridViewCell>().Where(c => c.Selected).Select(c => (int)grid.Columns[c.ColumnIndex].Tag).ToList();
                for (int i = 0; i < cols.Count; i++)
                {
                    int first = cols[i];
                    while (i + 1 < cols.Count && cols[i + 1] == cols[i] + 1)
                    {
                        i++;
                    }
                    int[] above = blocks.FirstOrDefault(b => b[2] == r - 1 && b[1] == first && b[3] == cols[i]);
                    if (above != null)
                    {
                        above[2] = r;
                    }
                    else
                    {
                        blocks.Add(new[] { r, first, r, cols[i] });
                    }
                }
            }
            // A block of whole rows is written as "4:5"; any other block is written from its
            // corner cells.
            return string.Join(",", blocks.Select(b => b[1] == 0 ? b[0] + ":" + b[2] : ColumnName(b[1]) + b[0] + ":" + ColumnName(b[3]) + b[2]));
        }

        // Runs an action, then shows what it changed; a selection picked in the grid is shown already.
        private void Run(Action action, bool picked = false)
        {
            // Exceptions thrown by the add-in are shown in a message box, so the form stays open.
            try
            {
                action();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.ToString(), "Add-in error");
            }
            // When the selection was picked in the grid, refilling would clear the cells the user
            // is still picking, so the method returns here.
            if (picked)
            {
                return;
            }
            // An MS Project that the Excel add-in made visible shows in a window of its own, with its add-in's ribbon.
            List<HostWindow> windows = System.Windows.Forms.Application.OpenForms.OfType<HostWindow>().ToList();
            // A project window is opened at most once: only while every open HostWindow is an
            // Excel one and Host.Started is visible. Adding it to the list lets the loop below
            // fill it as well.
            if (host.Excel != null && Host.Started != null && Host.Started.Visible && windows.All(w => w.host.Excel != null))
            {
                HostWindow project = new HostWindow(Host.Start("TelreTix", null));
                project.Show();
                windows.Add(project);
            }
            // Every open window is refilled, so a change made through one window's add-in also
            // shows in the other.
            foreach (HostWindow w in windows)
            {
                w.FillGrid();
            }
            foreach (string id in buttons.Keys.ToList())
            {
                Refresh(id);
            }
        }

        /// <summary>
        /// Ids that are not in this window are ignored. If a label, image or pressed callback
        /// throws, the exception is swallowed and the control keeps its previous look.
        /// </summary>
        private void Refresh(string id)
        {
            Control b;
            if (!buttons.TryGetValue(id, out b))
            {
                return;
            }
            XElement e = host.Control(id);
            try
            {
                b.Text = host.Label(e);
                ((ButtonBase)b).Image = host.Image(e);
                if (b is CheckBox)
                {
                    ((CheckBox)b).Checked = host.Pressed(e);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns a 1-based column number into sheet letters. For example, 28 is above 26, so it
        /// becomes ColumnName(1) = "A" plus 'A' + 27 % 26 = 'B', giving "AB"; 26 gives "Z".
        /// </summary>
        private static string ColumnName(int column)
        {
            return column > 26 ? ColumnName((column - 1) / 26) + (char)('A' + (column - 1) % 26) : ((char)('A' + column - 1)).ToString();
        }

        // The active sheet's used cells, or the project's tasks; each row's Tag is its sheet row or task ID.
        private void FillGrid()
        {
            filling = true;
            grid.Columns.Clear();
            grid.Rows.Clear();
            if (host.Excel != null)
            {
                dynamic ws = host.Excel.ActiveSheet;
                if (ws != null)
                {
                    dynamic used = ws.UsedRange;
                    // The used range need not start at A1. If it starts at B3, the first grid
                    // column is headed "B" with Tag 2 and the first row has Tag 3. Address and
                    // ShowSelection rely on these Tags being real sheet coordinates.
                    int firstRow = used.Row, firstCol = used.Column, rows = used.Rows.Count, cols = used.Columns.Count;
                    for (int c = 0; c < cols; c++)
                    {
                        grid.Columns.Add("C" + (firstCol + c), ColumnName(firstCol + c));
                        grid.Columns[c].Tag = firstCol + c;
                    }
                    for (int r = 0; r < rows; r++)
                    {
                        object[] values = new object[cols];
                        for (int c = 0; c < cols; c++)
                        {
                            // Convert.ToString turns an empty cell's null value into an empty
                            // string.
                            values[c] = Convert.ToString(ws.Cells[firstRow + r, firstCol + c].Value2);
                        }
                        int i = grid.Rows.Add(values);
                        grid.Rows[i].Tag = firstRow + r;
                        grid.Rows[i].HeaderCell.Value = (firstRow + r).ToString();
                    }
                }
            }
            else if (host.Project.ActiveProject != null)
            {
                // The task name sits at index 2, which is the column ShowSelection makes current.
                foreach (string column in new[] { "ID", "UniqueID", "Name", "Start", "Finish", "% Complete" })
                {
                    grid.Columns.Add(column, column);
                }
                // Null entries in VisibleTasks are skipped. Each name is indented by two spaces
                // per outline level below 1, so the grid shows the task hierarchy.
                foreach (MSProject.Task t in host.Project.VisibleTasks)
                {
                    if (t != null)
                    {
                        int i = grid.Rows.Add(t.ID, t.UniqueID, new string(' ', 2 * (t.OutlineLevel - 1)) + t.Name, t.Start, t.Finish, t.PercentComplete);
                        grid.Rows[i].Tag = t.ID;
                    }
                }
            }
            // The selection is applied again while filling is still true, so it is not echoed back
            // to the host.
            ShowSelection();
            filling = false;
        }

        // Shows the stand-in's selection: the active cell and the selected cells of the active sheet, or
        // the selected tasks.
        private void ShowSelection()
        {
            grid.ClearSelection();
            List<DataGridViewCell> cells = grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).ToList();
            if (host.Excel != null && host.Excel.ActiveSheet != null)
            {
                Excel.Range active = host.Excel.ActiveCell, sel = host.Excel.Selection;
                // Excel's Areas collection is 1-based, so the indexes run from 1 to Count.
                List<Excel.Range> areas = Enumerable.Range(1, sel.Areas.Count).Select(i => sel.Areas[i]).ToList();
                // The test is half-open on each axis: for an area B2:C3, Row is 2 and Rows.Count
                // is 2, so only rows 2 and 3 are inside.
                Func<DataGridViewCell, Excel.Range, bool> inside = (cell, a) => (int)cell.OwningRow.Tag >= a.Row && (int)cell.OwningRow.Tag < a.Row + a.Rows.Count
                    && (int)cell.OwningColumn.Tag >= a.Column && (int)cell.OwningColumn.Tag < a.Column + a.Columns.Count;
                // Setting CurrentCell changes the grid's selection, so the Selected flags are set
                // after it. If the active cell lies outside the used range, CurrentCell becomes
                // null.
                grid.CurrentCell = cells.FirstOrDefault(c => inside(c, active));
                cells.ForEach(c => c.Selected = areas.Any(a => inside(c, a)));
            }
            else if (host.Project != null && host.Project.ActiveProject != null && host.Project.ActiveSelection.Tasks != null)
            {
                List<int> ids = host.Project.ActiveSelection.Tasks.Cast<MSProject.Task>().Select(t => t.ID).ToList();
                // The first selected task's name cell becomes current, and every cell of each
                // selected task's row is then selected.
                grid.CurrentCell = cells.FirstOrDefault(c => (int)c.OwningRow.Tag == ids[0] && c.ColumnIndex == 2);
                cells.ForEach(c => c.Selected = ids.Contains((int)c.OwningRow.Tag));
            }
        }
    }
}
