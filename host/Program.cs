// The host example's start: OfficeHost.exe <WelviRix|TelreTix> [document] [--select N,N…] [--click ControlId …] [--out DIR]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: OfficeHost <WelviRix|TelreTix> [document] [--select N,N...] [--click ControlId ...] [--out DIR]");
                return 2;
            }
            string document = null, outDir = ".";
            List<int> select = null;
            List<string> clicks = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--select": select = args[++i].Split(',').Select(int.Parse).ToList(); break;
                    case "--out": outDir = args[++i]; break;
                    case "--click":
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
        private readonly Dictionary<string, Control> buttons = new Dictionary<string, Control>();
        private bool filling;

        public HostWindow(Host host)
        {
            this.host = host;
            Text = "OfficeHost - " + host.AddIn;
            Size = new Size(1200, 800);
            FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 260, AutoScroll = true };
            foreach (XElement e in host.Controls)
            {
                string id = (string)e.Attribute("id");
                ButtonBase b = e.Name.LocalName == "button" ? new Button() : (ButtonBase)new CheckBox { Appearance = Appearance.Button };
                b.AutoSize = true;
                b.Name = id;
                b.TextImageRelation = TextImageRelation.ImageBeforeText;
                b.Click += (s, a) => Run(() => host.Click(id));
                buttons[id] = b;
                Refresh(id);
                ribbon.Controls.Add(b);
            }
            host.RibbonUI.ControlInvalidated += Refresh;
            grid.SelectionChanged += (s, a) =>
            {
                if (!filling)
                {
                    List<int> rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(c => (int)grid.Rows[c.RowIndex].Tag).Distinct().ToList();
                    Run(() => host.Select(rows));
                }
            };
            Controls.Add(grid);
            Controls.Add(ribbon);
            FillGrid();
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.ToString(), "Add-in error");
            }
            FillGrid();
            foreach (string id in buttons.Keys.ToList())
            {
                Refresh(id);
            }
        }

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
                    int firstRow = used.Row, firstCol = used.Column, rows = used.Rows.Count, cols = used.Columns.Count;
                    for (int c = 0; c < cols; c++)
                    {
                        grid.Columns.Add("C" + (firstCol + c), ColumnName(firstCol + c));
                    }
                    for (int r = 0; r < rows; r++)
                    {
                        object[] values = new object[cols];
                        for (int c = 0; c < cols; c++)
                        {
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
                foreach (string column in new[] { "ID", "UniqueID", "Name", "Start", "Finish", "% Complete" })
                {
                    grid.Columns.Add(column, column);
                }
                foreach (MSProject.Task t in host.Project.VisibleTasks)
                {
                    if (t != null)
                    {
                        int i = grid.Rows.Add(t.ID, t.UniqueID, new string(' ', 2 * (t.OutlineLevel - 1)) + t.Name, t.Start, t.Finish, t.PercentComplete);
                        grid.Rows[i].Tag = t.ID;
                    }
                }
            }
            grid.ClearSelection();
            filling = false;
        }
    }
}
