// Stand-in for the Excel host: cell formats, comments and conditional formats, kept in ClosedXML styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    // Colours are Excel's BGR numbers (red + green * 256 + blue * 65536).
    public class Interior
    {
        readonly Func<IXLStyle> read;
        readonly Func<IEnumerable<IXLStyle>> write;
        internal Interior(Func<IXLStyle> r, Func<IEnumerable<IXLStyle>> w) { read = r; write = w; }

        // No fill reads as white, as in Excel.
        public dynamic Color
        {
            get => read().Fill.PatternType == XLFillPatternValues.None ? 16777215 : Bgr(read().Fill.BackgroundColor);
            set { foreach (var s in write()) s.Fill.BackgroundColor = FromBgr(value); }
        }

        internal static int Bgr(XLColor c)
        {
            try { var k = c.Color; return k.R | k.G << 8 | k.B << 16; } catch (Exception) { return 0; }
        }

        internal static XLColor FromBgr(object v)
        {
            int n = Convert.ToInt32(v);
            return XLColor.FromArgb(n & 255, n >> 8 & 255, n >> 16 & 255);
        }
    }

    public class Font
    {
        readonly IXLStyle style;
        internal Font(IXLStyle s) { style = s; }
        public dynamic Color { get => Interior.Bgr(style.Font.FontColor); set => style.Font.FontColor = Interior.FromBgr(value); }
    }

    // Conditional formats are not evaluated, so the displayed fill is the cell's own.
    public class DisplayFormat
    {
        internal DisplayFormat(Interior i) { Interior = i; }
        public Interior Interior { get; }
    }

    public class Comment
    {
        readonly IXLComment comment;
        internal Comment(IXLComment c) { comment = c; }
        public bool Visible { get => comment.Visible; set => comment.Visible = value; }
    }

    // The sheet's conditional formats that apply to any cell of the range.
    public class FormatConditions : IEnumerable
    {
        readonly Range range;
        internal FormatConditions(Range r) { range = r; }
        bool Mine(IXLConditionalFormat f) => f.Ranges.Any(x => range.Boxes.Any(b => b.Touches(x.RangeAddress)));
        List<FormatCondition> List => range.Sheet.X.ConditionalFormats.Where(Mine).Select(f => new FormatCondition(range.Sheet, f)).ToList();

        public int Count => List.Count;
        public dynamic this[object Index] => List[Convert.ToInt32(Index) - 1];
        public IEnumerator GetEnumerator() => List.GetEnumerator();
        public void Delete() => range.Sheet.X.ConditionalFormats.Remove(Mine);

        // Only expression rules (xlExpression) are asked for; the rule goes on the first area.
        public dynamic Add(XlFormatConditionType Type, object Operator = null, object Formula1 = null, object Formula2 = null,
            object String = null, object TextOperator = null, object DateOperator = null, object ScopeType = null)
        {
            // Type and all arguments except Formula1 are ignored, so any condition type becomes an
            // expression rule on Formula1; Excel instead uses Type and Operator, for example to
            // build a cell-value comparison.
            var b = range.Boxes[0];
            var f = range.Sheet.X.Range(b.R1, b.C1, b.R2, b.C2).AddConditionalFormat();
            f.WhenIsTrue(Formula1.ToString().TrimStart('='));
            return new FormatCondition(range.Sheet, f);
        }
    }

    public class FormatCondition
    {
        readonly Worksheet sheet;
        readonly IXLConditionalFormat format;
        internal FormatCondition(Worksheet s, IXLConditionalFormat f) { sheet = s; format = f; }

        public string Formula1 => format.Values.Count > 0 ? "=" + format.Values[1].Value : null;
        public Range AppliesTo => new Range(sheet, format.Ranges.Select(r => Box.Of(r.RangeAddress)));
        public bool StopIfTrue { get => format.StopIfTrue; set => format.SetStopIfTrue(value); }
        public Interior Interior => new Interior(() => format.Style, () => new[] { format.Style });
        public Font Font => new Font(format.Style);
    }
}
