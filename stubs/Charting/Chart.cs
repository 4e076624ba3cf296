// Stand-in for the WinForms charting library (Mono does not implement it): a plain control that
// draws each series as columns or a polyline scaled to its chart area.
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Draws each chart area as a plain plot with its own fixed four colours, and supports only
    /// column and line series. Unlike the library, it never reads the axis label angle, a series'
    /// font or legend name, or the back image and secondary colour settings. Each change to an
    /// area, legend, series or point collection repaints the whole control.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick };

        public Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ChartAreas.Changed = Legends.Changed = Series.Changed = Invalidate;
        }

        public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();
        public LegendCollection Legends { get; } = new LegendCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public ChartImageAlignmentStyle BackImageAlignment { get; set; }
        public Color BackSecondaryColor { get; set; }

        public void BeginInit() { }

        public void EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            foreach (ChartArea a in ChartAreas)
            {
                ElementPosition p = a.Position;
                RectangleF r = p.Width > 0 ? new RectangleF(Width * p.X / 100, Height * p.Y / 100, Width * p.Width / 100, Height * p.Height / 100) : ClientRectangle;
                if (!a.BackColor.IsEmpty)
                {
                    using (Brush b = new SolidBrush(a.BackColor))
                    {
                        g.FillRectangle(b, r);
                    }
                }
                RectangleF plot = new RectangleF(r.X + 40, r.Y + 10, r.Width - 50, r.Height - 35);
                Series[] list = Series.Where(s => (s.ChartArea ?? ChartAreas[0].Name) == a.Name).ToArray();
                DataPoint[] all = list.SelectMany(s => s.Points).ToArray();
                double xMax = !double.IsNaN(a.AxisX.Maximum) ? a.AxisX.Maximum : all.Select(d => d.XValue + 1).DefaultIfEmpty(1).Max();
                double yMax = !double.IsNaN(a.AxisY.Maximum) ? a.AxisY.Maximum : all.Select(d => d.YValues[0]).DefaultIfEmpty(1).Max();
                xMax = xMax > 0 ? xMax : 1;
                yMax = yMax > 0 ? yMax : 1;
                Func<double, float> px = x => plot.Left + (float)(x / xMax) * plot.Width;
                Func<double, float> py = y => plot.Bottom - (float)(y / yMax) * plot.Height;

                // Axes, grid lines and labels.
                g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                for (int i = 0; i <= 5; i++)
                {
                    double y = yMax * i / 5;
                    if (a.AxisY.MajorGrid.Enabled && i > 0)
                    {
                        g.DrawLine(Pens.LightGray, plot.Left, py(y), plot.Right, py(y));
                    }
                    g.DrawString(y.ToString("0.#"), Font, Brushes.Black, r.X + 2, py(y) - 7);
                }
                double step = a.AxisX.Interval > 0 ? a.AxisX.Interval : Math.Max(1, Math.Ceiling(xMax / 10));
                for (double x = a.AxisX.IntervalOffset; x < xMax; x += step)
                {
                    if (a.AxisX.MajorGrid.Enabled && x > 0)
                    {
                        g.DrawLine(Pens.LightGray, px(x), plot.Top, px(x), plot.Bottom);
                    }
                    g.DrawString(x.ToString("0.#"), Font, Brushes.Black, px(x) - 6, plot.Bottom + 4);
                }

                // Each series: columns, or a polyline through its points.
                for (int k = 0; k < list.Length; k++)
                {
                    Color c = Palette[k % Palette.Length];
                    PointF[] pts = list[k].Points.Select(d => new PointF(px(d.XValue), py(d.YValues[0]))).ToArray();
                    if (list[k].ChartType == SeriesChartType.Line && pts.Length > 1)
                    {
                        using (Pen pen = new Pen(c, 2))
                        {
                            g.DrawLines(pen, pts);
                        }
                    }
                    else if (list[k].ChartType != SeriesChartType.Line)
                    {
                        float w = plot.Width / (float)xMax * 0.6f;
                        using (Brush b = new SolidBrush(c))
                        {
                            foreach (PointF pt in pts)
                            {
                                g.FillRectangle(b, pt.X - w / 2, Math.Min(pt.Y, plot.Bottom), w, Math.Abs(plot.Bottom - pt.Y));
                            }
                        }
                    }
                }
            }

            // Legend: the names of the series shown in it, top right.
            if (Legends.Count > 0)
            {
                Series[] shown = Series.Where(s => s.IsVisibleInLegend).ToArray();
                for (int k = 0; k < shown.Length; k++)
                {
                    using (Brush b = new SolidBrush(Palette[k % Palette.Length]))
                    {
                        // Every series marked visible in the legend is listed at one fixed
                        // top-right spot, even with several legends, whereas the library places
                        // each series in the legend it names.
                        g.DrawString(shown[k].Name, Font, b, Width - 120, 10 + 16 * k);
                    }
                }
            }
        }
    }
}
