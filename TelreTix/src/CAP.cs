/*
 * Shows a window holding one line chart, and keeps the project that was active in the shared
 * application object when the window was created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Project = Microsoft.Office.Interop.MSProject.Project;
using Point = System.Drawing.Point;

namespace TelreTix
{

    public class CAP : Form
    {
        

        /// <summary>
        /// This is read when the form is created, so App must be assigned first; a null App throws
        /// before InitializeComponent runs.
        /// </summary>
        public Project pj = App.ActiveProject;
        public List<double> TimePhasedTotal;
        public static Microsoft.Office.Interop.MSProject.Application App;
        private IContainer components;
        private Chart chart1;
        public CAP()
        {
            InitializeComponent();
        }

        private void CAP_Load(object sender, EventArgs e)
        {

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
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Series series1 = new Series();
            chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((ISupportInitialize)(this.chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // chart1
            // 
            this.chart1.BackImageAlignment = ChartImageAlignmentStyle.Center;
            this.chart1.BackSecondaryColor = Color.White;
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new Point(7, 12);
            this.chart1.Name = "chart1";
            this.chart1.Padding = new Padding(0, 0, 75, 0);
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Font = new System.Drawing.Font("Tahoma", 7.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart1.Series.Add(series1);
            this.chart1.Size = new Size(1143, 790);
            this.chart1.TabIndex = 23;
            this.chart1.Text = "chart1";
            // 
            // CAP
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(1156, 814);
            this.Controls.Add(this.chart1);
            this.KeyPreview = true;
            this.Name = "CAP";
            this.Text = "Visual Planner (Resources)";
            this.Load += new EventHandler(CAP_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
