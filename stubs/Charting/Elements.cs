// Stand-in for the WinForms charting library (Mono does not implement it): the chart elements
// the add-ins set, which Chart draws plainly.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Holds the chart elements as plain property bags for Chart to read. Their collections call
    /// the chart back only on insert and clear, so removing or replacing an area, series or point
    /// does not repaint, unlike the library.
    /// </summary>
    public enum SeriesChartType
    {
        Column,
        Line
    }

    /// <summary>
    /// Only Center of the library's image alignment styles is offered, and Chart never reads it.
    /// </summary>
    public enum ChartImageAlignmentStyle
    {
        Center
    }

    // A collection that tells its chart to repaint when it changes.
    public class ChartCollection<T> : Collection<T>
    {
        internal Action Changed;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke();
        }
    }

    public class ChartAreaCollection : ChartCollection<ChartArea> { }

    public class LegendCollection : ChartCollection<Legend> { }

    public class SeriesCollection : ChartCollection<Series>
    {
        public Series Add(string name)
        {
            Series s = new Series { Name = name };
            Add(s);
            return s;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Points.Changed = Changed;
            base.InsertItem(index, item);
        }
    }

    // Percentages of the chart's size; a zero width means the whole chart.
    public class ElementPosition
    {
        public ElementPosition() { }

        public ElementPosition(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class LabelStyle
    {
        public int Angle { get; set; }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
    }

    public class Axis
    {
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        // NaN: from the data.
        public double Maximum { get; set; } = double.NaN;
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public ElementPosition Position { get; set; } = new ElementPosition();
        public Color BackColor { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class Legend
    {
        public string Name { get; set; }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : ChartCollection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            return Count - 1;
        }
    }

    public class Series
    {
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Font Font { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public DataPointCollection Points { get; } = new DataPointCollection();
    }
}
