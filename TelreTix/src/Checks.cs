/*
 * Shows a small list window that counts the active project's tasks when it loads and writes that
 * count into a single row. The project is taken from the shared application object when the form
 * is built, and the count is made in the load handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Project = Microsoft.Office.Interop.MSProject.Project;
using Task = Microsoft.Office.Interop.MSProject.Task;
using Point = System.Drawing.Point;
namespace TelreTix
{
    public class Checks : Form
    {
        

        /// <summary>
        /// This is read at construction, so App must be set before any Checks form is created.
        /// </summary>
        public Project pj = App.ActiveProject;
        public static Microsoft.Office.Interop.MSProject.Application App;
        private IContainer components;
        private ListView LvChecks;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        public Checks()
        {
            InitializeComponent();

        }
        private void Checks_Load(object sender, EventArgs e)
        {
            // Each non-null task becomes an anonymous object. Anonymous objects compare by all
            // their property values, so the set merges two tasks only when every listed field
            // matches.
            var counted = new HashSet<object>(pj.Tasks.Cast<Task>().Where(t => t != null).Select(t => new { t.UniqueID, t.ExternalTask, t.Summary, t.BaselineFinish, t.BaselineDuration, t.PercentComplete, t.ActualFinish, t.Milestone, t.ConstraintType, t.ActualStart, t.TotalSlack, t.BaselineWork, t.BaselineCost,
                t.FinishVariance, t.PhysicalPercentComplete, t.Predecessors, t.Successors, t.Guid, t.Duration, t.Start, t.Finish }).ToList());

            int count = counted.Count;
            // The same count fills all three columns; for example, 40 distinct tasks gives the row
            // 40, 40, 40.
            ListViewItem item = new ListViewItem(new[] { Convert.ToString(count), Convert.ToString(count), Convert.ToString(count) });
            LvChecks.Items.Add(item);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ListViewGroup listViewGroup1 = new ListViewGroup("ListViewGroup", HorizontalAlignment.Left);
            ListViewGroup listViewGroup2 = new ListViewGroup("ListViewGroup", HorizontalAlignment.Left);
            LvChecks = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            this.SuspendLayout();
            // 
            // LvChecks
            // 
            LvChecks.Columns.AddRange(new ColumnHeader[] {
            columnHeader1,
            columnHeader2,
            columnHeader3,});
            listViewGroup1.Header = "ListViewGroup";
            listViewGroup1.Name = "listViewGroup1";
            listViewGroup2.Header = "ListViewGroup";
            listViewGroup2.Name = "listViewGroup2";
            LvChecks.Groups.AddRange(new ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            LvChecks.Location = new Point(30, 29);
            LvChecks.Name = "LvChecks";
            LvChecks.Size = new Size(383, 328);
            LvChecks.TabIndex = 0;
            LvChecks.UseCompatibleStateImageBehavior = false;
            // 
            // Checks
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(463, 403);
            this.Controls.Add(LvChecks);
            this.Name = "Checks";
            this.Text = "Checks";
            this.Load += new EventHandler(Checks_Load);
            this.ResumeLayout(false);
        }
    }
}
