// Stand-in for the Excel host: Range, one or more rectangular areas of a worksheet's cells, read
// and written through ClosedXML (which also evaluates the formulas).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : IEnumerable
    {
        internal readonly Worksheet Sheet;
        internal readonly List<Box> Boxes;
        readonly int mode; // 0 cells, 1 rows, 2 columns: what indexing, Count and foreach step through

        internal Range(Worksheet s, IEnumerable<Box> boxes, int m = 0)
        {
            Sheet = s;
            Boxes = boxes.ToList();
            mode = m;
        }

        internal Range(Worksheet s, Box b, int m = 0) : this(s, new[] { b }, m) { }

        IXLWorksheet X => Sheet.X;
        Box B => Boxes[0];
        Application App => Sheet.Book.App;
        Range At(int r, int c) => new Range(Sheet, new Box(r, c, r, c));
        IXLRange XR(Box b) => X.Range(b.R1, b.C1, b.R2, b.C2);

        public Application Application => App;
        public Worksheet Worksheet => Sheet;
        public int Row => B.R1;
        public int Column => B.C1;
        public int Count => mode == 1 ? B.Rows : mode == 2 ? B.Cols : (int)Boxes.Sum(b => (long)b.Rows * b.Cols);
        public Range Cells => new Range(Sheet, Boxes);
        public Range Rows => new Range(Sheet, Boxes, 1);
        public Range Columns => new Range(Sheet, Boxes, 2);
        public Range EntireRow => new Range(Sheet, Boxes.Select(b => new Box(b.R1, 1, b.R2, Box.MaxCol)));
        public Range EntireColumn => new Range(Sheet, Boxes.Select(b => new Box(1, b.C1, Box.MaxRow, b.C2)));
        public Areas Areas => new Areas(Boxes.Select(b => new Range(Sheet, b)).ToList());
        public string Address => string.Join(",", Boxes);
        public RangeIndexer Offset => new RangeIndexer((r, c) => new Range(Sheet, Boxes.Select(b => new Box(b.R1 + Xl.Int(r), b.C1 + Xl.Int(c), b.R2 + Xl.Int(r), b.C2 + Xl.Int(c)))));
        public double Height => Enumerable.Range(B.R1, B.Rows).Sum(Sheet.RowPoints);
        public double Width => Enumerable.Range(B.C1, B.Cols).Sum(Sheet.ColumnPoints);
        public Interior Interior => new Interior(() => X.Cell(B.R1, B.C1).Style, () => Boxes.Select(StyleOf));
        public DisplayFormat DisplayFormat => new DisplayFormat(Interior);
        public FormatConditions FormatConditions => new FormatConditions(this);

        // Value of one cell, or a 1-based [row, column] array for the first area; Value2 gives dates as
        // serial numbers; Formula gives "=..." for formula cells and the constant as text otherwise.
        public dynamic Value { get => Read(1); set => Write(value); }
        public dynamic Value2 { get => Read(2); set => Write(value); }
        public dynamic Formula { get => Read(0); set => Write(value); }
        public dynamic get_Value(object RangeValueDataType = null) => Read(1);

        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get => ItemAt(RowIndex, ColumnIndex);
            set => ItemAt(RowIndex, ColumnIndex).Value = value;
        }

        public dynamic NumberFormat
        {
            get => X.Cell(B.R1, B.C1).Style.NumberFormat.Format is string f && f != "" ? f : "General";
            set { foreach (var b in Boxes) StyleOf(b).NumberFormat.Format = (string)value; }
        }

        public dynamic Locked
        {
            get => X.Cell(B.R1, B.C1).Style.Protection.Locked;
            set { foreach (var b in Boxes) StyleOf(b).Protection.Locked = (bool)value; }
        }

        // Hidden applies to whole rows or whole columns, as in Excel.
        public dynamic Hidden
        {
            get => B.WholeCols ? Cols(B).All(c => c.IsHidden) : RowsOf(B).All(r => r.IsHidden);
            set
            {
                foreach (var b in Boxes)
                {
                    if (b.WholeCols) foreach (var c in Cols(b)) { if ((bool)value) c.Hide(); else c.Unhide(); }
                    else foreach (var r in RowsOf(b)) { if ((bool)value) r.Hide(); else r.Unhide(); }
                }
            }
        }

        public dynamic ColumnWidth
        {
            get => X.Column(B.C1).Width;
            set { foreach (var b in Boxes) foreach (var c in Cols(b)) c.Width = Convert.ToDouble(value); }
        }

        public Comment Comment => X.Cell(B.R1, B.C1) is IXLCell c && c.HasComment ? new Comment(c.GetComment()) : null;

        // Like Excel, a cell can hold only one comment.
        public Comment AddComment(object Text = null)
        {
            var c = X.Cell(B.R1, B.C1);
            if (c.HasComment) throw new COMException("The cell already has a comment.");
            var k = c.CreateComment();
            if (Text != null) k.AddText(Text.ToString());
            return new Comment(k);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var b in Boxes)
            {
                if (mode == 1) for (int r = b.R1; r <= b.R2; r++) yield return new Range(Sheet, new Box(r, b.C1, r, b.C2));
                else if (mode == 2) for (int c = b.C1; c <= b.C2; c++) yield return new Range(Sheet, new Box(b.R1, c, b.R2, c));
                else for (int r = b.R1; r <= b.R2; r++) for (int c = b.C1; c <= b.C2; c++) yield return At(r, c);
            }
        }

        public void Select() => Sheet.Choose(this);

        // A cell inside the current selection becomes the active cell; anything else is selected.
        public void Activate()
        {
            if (App.ActiveWorkbook == Sheet.Book && Sheet.Book.Active == Sheet && Count == 1 && Sheet.Sel.Boxes.Any(b => b.Has(B.R1, B.C1))) Sheet.Cur = this;
            else Select();
        }

        public void Calculate() => Sheet.Book.XL.RecalculateAllFormulas();

        public dynamic Copy()
        {
            App.CutCopyMode = XlCutCopyMode.xlCopy;
            App.Clipboard = this;
            return true;
        }

        public dynamic Cut()
        {
            App.CutCopyMode = XlCutCopyMode.xlCut;
            App.Clipboard = this;
            return true;
        }

        // Pastes the copied range; a target larger than the source repeats it, a single cell takes its size.
        public dynamic PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll, XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, object SkipBlanks = null, object Transpose = null)
        {
            var src = App.Clipboard ?? throw new COMException("There is nothing to paste.");
            Box s = src.B, t = B;
            if (t.Rows * t.Cols == 1) t = new Box(t.R1, t.C1, t.R1 + s.Rows - 1, t.C1 + s.Cols - 1);
            var from = new IXLCell[s.Rows, s.Cols];
            var vals = new XLCellValue[s.Rows, s.Cols];
            for (int r = 0; r < s.Rows; r++) for (int c = 0; c < s.Cols; c++) vals[r, c] = Xl.Val(from[r, c] = src.X.Cell(s.R1 + r, s.C1 + c));
            for (int r = 0; r < t.Rows; r++)
                for (int c = 0; c < t.Cols; c++)
                {
                    var cell = X.Cell(t.R1 + r, t.C1 + c);
                    if (Paste == XlPasteType.xlPasteValues) cell.Value = vals[r % s.Rows, c % s.Cols]; else cell.CopyFrom(from[r % s.Rows, c % s.Cols]);
                }
            Sheet.Changed(this);
            return true;
        }

        // Copies the top row of each area (formulas shifted, formats too) into the rows below it.
        public dynamic FillDown()
        {
            foreach (var b in Boxes) for (int c = b.C1; c <= b.C2; c++) for (int r = b.R1 + 1; r <= b.R2; r++) X.Cell(r, c).CopyFrom(X.Cell(b.R1, c));
            Sheet.Changed(this);
            return true;
        }

        // Inserts blank cells here; if a Cut is pending, its whole rows are moved here instead, as Excel's
        // "Insert Cut Cells" does.
        public dynamic Insert(object Shift = null, object CopyOrigin = null)
        {
            var cut = App.CutCopyMode == XlCutCopyMode.xlCut ? App.Clipboard : null;
            if (cut != null && cut.Sheet == Sheet && cut.B.WholeRows && B.WholeRows)
            {
                MoveRows(cut.B, B.R1);
                App.CutCopyMode = 0;
                return true;
            }
            bool right = Xl.Given(Shift) && Convert.ToInt32(Shift) == (int)XlInsertShiftDirection.xlShiftToRight;
            foreach (var b in Boxes)
            {
                if (b.WholeRows) KeepLinks(r => r >= b.R1 ? r + b.Rows : r, () => X.Row(b.R1).InsertRowsAbove(b.Rows));
                else if (b.WholeCols) X.Column(b.C1).InsertColumnsBefore(b.Cols);
                else if (right) XR(b).InsertColumnsBefore(b.Cols);
                else XR(b).InsertRowsAbove(b.Rows);
            }
            return true;
        }

        void MoveRows(Box s, int to)
        {
            int n = s.Rows;
            if (to >= s.R1 && to <= s.R2 + 1) return;
            int from = s.R1 >= to ? s.R1 + n : s.R1;
            // A moved row lands at to and the others shift with the insert there; then the rows
            // below those deleted at from go up.
            Func<int, int> row = r => r >= s.R1 && r <= s.R2 ? to + r - s.R1 : r >= to ? r + n : r;
            KeepLinks(r => row(r) >= from + n ? row(r) - n : row(r), () => ShiftRows(n, to, from));
        }

        void ShiftRows(int n, int to, int from)
        {
            X.Row(to).InsertRowsAbove(n);
            int last = X.LastColumnUsed(XLCellsUsedOptions.All)?.ColumnNumber() ?? 1;
            X.Range(from, 1, from + n - 1, last).CopyTo(X.Cell(to, 1));
            for (int i = 0; i < n; i++)
            {
                IXLRow a = X.Row(from + i), d = X.Row(to + i);
                d.Height = a.Height;
                d.OutlineLevel = a.OutlineLevel;
                if (a.IsHidden) d.Hide();
            }
            X.Rows(from, from + n - 1).Delete();
        }

        // ClosedXML fails when it shifts a hyperlink onto another link's cell, so the links are taken
        // off while rows shift and put back on the rows their cells went to (none for a deleted row).
        void KeepLinks(Func<int, int> row, Action shift)
        {
            var links = X.Hyperlinks.Select(h => (h, h.Cell.Address.RowNumber, h.Cell.Address.ColumnNumber)).ToList();
            foreach (var l in links) X.Hyperlinks.Delete(l.h);
            shift();
            foreach (var (h, r, c) in links) if (row(r) > 0) X.Cell(row(r), c).SetHyperlink(h);
        }

        // Whole rows and whole columns are removed (bottom or right first); other cells shift up.
        public dynamic Delete(object Shift = null)
        {
            // ClosedXML cannot shift a formula that names a sheet the workbook lacks once it has
            // calculated; adding and removing a scratch sheet makes it drop what it built.
            Sheet.Book.XL.AddWorksheet("~del" + Guid.NewGuid().ToString("N").Substring(0, 8)).Delete();
            if (Boxes.All(b => b.WholeRows)) foreach (var (lo, hi) in Xl.RunsDown(Boxes.SelectMany(b => Enumerable.Range(b.R1, b.Rows))))
                    KeepLinks(r => r > hi ? r - (hi - lo + 1) : r < lo ? r : 0, () => X.Rows(lo, hi).Delete());
            else if (Boxes.All(b => b.WholeCols)) foreach (var (lo, hi) in Xl.RunsDown(Boxes.SelectMany(b => Enumerable.Range(b.C1, b.Cols)))) X.Columns(lo, hi).Delete();
            else foreach (var b in Boxes.OrderByDescending(b => b.R1)) XR(b).Delete(XLShiftDeletedCells.ShiftCellsUp);
            return true;
        }

        // Searches the filled cells by rows, starting after After (or the top-left cell) and wrapping round.
        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null,
            XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            string what = Convert.ToString(What);
            bool whole = Xl.Given(LookAt) && Convert.ToInt32(LookAt) == (int)XlLookAt.xlWhole;
            int kind = !Xl.Given(LookIn) || Convert.ToInt32(LookIn) == (int)XlFindLookIn.xlFormulas ? 0 : 1;
            var how = Xl.True(MatchCase) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Func<int, int, long> key = (r, c) => (long)r * Box.MaxCol + c;
            var hits = Boxes.Select(Used).Where(b => b != null).SelectMany(b => XR(b.Value).CellsUsed())
                .Where(c => Convert.ToString(Get(c, kind)) is string t && (whole ? string.Equals(t, what, how) : t.IndexOf(what, how) >= 0))
                .Select(c => key(c.Address.RowNumber, c.Address.ColumnNumber)).Distinct().OrderBy(k => k).ToList();
            if (hits.Count == 0) return null;
            var a = After as Range ?? At(B.R1, B.C1);
            long from = key(a.Row, a.Column);
            long hit = SearchDirection == XlSearchDirection.xlPrevious ? hits.LastOrDefault(k => k < from) : hits.FirstOrDefault(k => k > from);
            if (hit == 0) hit = SearchDirection == XlSearchDirection.xlPrevious ? hits.Last() : hits[0];
            return At((int)(hit / Box.MaxCol), (int)(hit % Box.MaxCol));
        }

        // Visible: the blocks of rows (and, unless whole rows are asked, columns) that are not hidden.
        // Formulas: the cells holding formulas, joined down each column. None found raises Excel's error.
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            var found = new List<Box>();
            foreach (var b in Boxes)
            {
                if (Type == XlCellType.xlCellTypeFormulas)
                {
                    if (Used(b) is Box u)
                        foreach (var col in XR(u).CellsUsed(c => c.HasFormula).GroupBy(c => c.Address.ColumnNumber))
                            foreach (var (lo, hi) in Xl.RunsDown(col.Select(c => c.Address.RowNumber))) found.Add(new Box(lo, col.Key, hi, col.Key));
                }
                else
                    foreach (var (r1, r2) in Shown(b.R1, b.R2, true))
                        foreach (var (c1, c2) in b.WholeRows ? new[] { (b.C1, b.C2) } : Shown(b.C1, b.C2, false)) found.Add(new Box(r1, c1, r2, c2));
            }
            if (found.Count == 0) throw new COMException("No cells were found.");
            return new Range(Sheet, found.OrderBy(b => b.R1).ThenBy(b => b.C1));
        }

        // Runs of rows (or columns) lo..hi that are not hidden; those past the last defined one are shown.
        IEnumerable<(int, int)> Shown(int lo, int hi, bool rows)
        {
            int last = rows ? X.Rows().Select(r => r.RowNumber()).DefaultIfEmpty(0).Max() : X.Columns().Select(c => c.ColumnNumber()).DefaultIfEmpty(0).Max();
            int start = -1;
            for (int i = lo; i <= hi; i++)
            {
                if (i > last) { yield return (start < 0 ? i : start, hi); yield break; }
                bool hidden = rows ? X.Row(i).IsHidden : X.Column(i).IsHidden;
                if (!hidden && start < 0) start = i;
                if (hidden && start >= 0) { yield return (start, i - 1); start = -1; }
            }
            if (start >= 0) yield return (start, hi);
        }

        // Turns the filter arrows on for this range; a single row takes in the filled rows below it.
        public dynamic AutoFilter(object Field = null, object Criteria1 = null, XlAutoFilterOperator Operator = XlAutoFilterOperator.xlAnd, object Criteria2 = null, object VisibleDropDown = null)
        {
            if (X.AutoFilter.IsEnabled) return true;
            var b = B;
            if (b.Rows == 1) b.R2 = Math.Max(b.R1, X.LastRowUsed()?.RowNumber() ?? b.R1);
            if (b.WholeRows) b.C2 = X.LastColumnUsed()?.ColumnNumber() ?? 1;
            XR(b).SetAutoFilter();
            return true;
        }

        // Sorts the rows of the first area by the key column. Rows are moved whole through a scratch
        // sheet, so formulas keep their relative references as in Excel; blanks go last.
        public dynamic Sort(object Key1 = null, XlSortOrder Order1 = XlSortOrder.xlAscending)
        {
            var b = B;
            int k = (Key1 as Range)?.Column ?? b.C1;
            int sign = Order1 == XlSortOrder.xlDescending ? -1 : 1;
            Comparison<XLCellValue> cmp = (x, y) =>
            {
                int rx = Xl.Rank(x), ry = Xl.Rank(y);
                if (rx == 4 || ry == 4 || rx != ry) return rx == 4 || ry == 4 ? rx.CompareTo(ry) : sign * rx.CompareTo(ry);
                return sign * (rx == 0 ? x.GetUnifiedNumber().CompareTo(y.GetUnifiedNumber()) : rx == 1 ? string.Compare(x.GetText(), y.GetText(), StringComparison.CurrentCultureIgnoreCase) : rx == 2 ? x.GetBoolean().CompareTo(y.GetBoolean()) : 0);
            };
            var order = Enumerable.Range(b.R1, b.Rows).OrderBy(r => Xl.Val(X.Cell(r, k)), Comparer<XLCellValue>.Create(cmp)).ToList();
            var tmp = Sheet.Book.XL.AddWorksheet("~sort" + Guid.NewGuid().ToString("N").Substring(0, 8));
            XR(b).CopyTo(tmp.Cell(b.R1, b.C1));
            for (int i = 0; i < order.Count; i++) tmp.Range(order[i], b.C1, order[i], b.C2).CopyTo(X.Cell(b.R1 + i, b.C1));
            tmp.Delete();
            Sheet.Changed(this);
            return true;
        }

        public dynamic AutoFit()
        {
            foreach (var b in Boxes) if (Used(b) is Box u) X.Columns(u.C1, u.C2).AdjustToContents();
            return true;
        }

        // The part of b that lies within the sheet's filled cells, so scans skip the empty rest.
        Box? Used(Box b)
        {
            var u = X.RangeUsed();
            if (u == null) return null;
            int r2 = Math.Min(b.R2, u.RangeAddress.LastAddress.RowNumber), c2 = Math.Min(b.C2, u.RangeAddress.LastAddress.ColumnNumber);
            return r2 < b.R1 || c2 < b.C1 ? (Box?)null : new Box(b.R1, b.C1, r2, c2);
        }

        IXLStyle StyleOf(Box b) => b.WholeRows && b.WholeCols ? X.Style : b.WholeRows ? X.Rows(b.R1, b.R2).Style : b.WholeCols ? X.Columns(b.C1, b.C2).Style : XR(b).Style;
        IEnumerable<IXLRow> RowsOf(Box b) => Enumerable.Range(b.R1, b.Rows).Select(X.Row);

        // Very wide spans (whole sheets) only visit the columns the sheet defines.
        IEnumerable<IXLColumn> Cols(Box b) => b.Cols > 2000 ? X.Columns().Where(c => c.ColumnNumber() >= b.C1 && c.ColumnNumber() <= b.C2).ToList() : Enumerable.Range(b.C1, b.Cols).Select(X.Column);

        Range ItemAt(object row, object col)
        {
            var b = B;
            if (row is string s)
            {
                var p = Box.Parse(s);
                var q = new Box(b.R1 + p.R1 - 1, b.C1 + p.C1 - 1, b.R1 + p.R2 - 1, b.C1 + p.C2 - 1);
                if (mode == 1) { q.C1 = b.C1; q.C2 = b.C2; }
                if (mode == 2) { q.R1 = b.R1; q.R2 = b.R2; }
                return new Range(Sheet, q);
            }
            int i = Convert.ToInt32(row);
            if (Xl.Given(col)) return At(b.R1 + i - 1, b.C1 + Convert.ToInt32(col) - 1);
            if (mode == 1) return new Range(Sheet, new Box(b.R1 + i - 1, b.C1, b.R1 + i - 1, b.C2));
            if (mode == 2) return new Range(Sheet, new Box(b.R1, b.C1 + i - 1, b.R2, b.C1 + i - 1));
            return At(b.R1 + (i - 1) / b.Cols, b.C1 + (i - 1) % b.Cols);
        }

        object Read(int kind)
        {
            var b = B;
            if (b.Rows == 1 && b.Cols == 1) return Get(X.Cell(b.R1, b.C1), kind);
            var a = (object[,])Array.CreateInstance(typeof(object), new[] { b.Rows, b.Cols }, new[] { 1, 1 });
            for (int r = 0; r < b.Rows; r++) for (int c = 0; c < b.Cols; c++) a[r + 1, c + 1] = Get(X.Cell(b.R1 + r, b.C1 + c), kind);
            return a;
        }

        // An array fills the area from its top-left (a 1-D array is one row, repeated down; cells beyond
        // the array get #N/A); a single value goes to every cell, a formula shifted as Excel shifts it.
        void Write(object v)
        {
            foreach (var b in Boxes)
            {
                if (v is Array a)
                {
                    bool flat = a.Rank == 1;
                    int n0 = a.GetLength(0), n1 = flat ? n0 : a.GetLength(1), l0 = a.GetLowerBound(0), l1 = flat ? l0 : a.GetLowerBound(1);
                    for (int r = 0; r < b.Rows; r++)
                        for (int c = 0; c < b.Cols; c++)
                            Put(X.Cell(b.R1 + r, b.C1 + c), c >= n1 || (!flat && r >= n0) ? XLError.NoValueAvailable : flat ? a.GetValue(l0 + c) : a.GetValue(l0 + r, l1 + c));
                    continue;
                }
                var first = X.Cell(b.R1, b.C1);
                Put(first, v);
                for (int r = b.R1; r <= b.R2; r++)
                    for (int c = b.C1; c <= b.C2; c++)
                        if (r != b.R1 || c != b.C1) { if (first.HasFormula) X.Cell(r, c).FormulaR1C1 = first.FormulaR1C1; else Put(X.Cell(r, c), v); }
            }
            Sheet.Changed(this);
        }

        internal static object Get(IXLCell c, int kind)
        {
            if (kind == 0 && c.HasFormula) return "=" + c.FormulaA1;
            var v = Xl.Val(c);
            var cc = CultureInfo.CurrentCulture;
            switch (v.Type)
            {
                case XLDataType.Blank: return kind == 0 ? "" : null;
                case XLDataType.Boolean: return kind == 0 ? (v.GetBoolean() ? "TRUE" : "FALSE") : (object)v.GetBoolean();
                case XLDataType.Text: return v.GetText();
                case XLDataType.Error: return kind == 0 ? v.ToString() : (object)Xl.ErrorCodes[(int)v.GetError()];
                case XLDataType.DateTime:
                    var d = v.GetDateTime();
                    return kind == 0 ? d.ToString(d.TimeOfDay == TimeSpan.Zero ? "d" : "G", cc) : kind == 2 ? d.ToOADate() : (object)d;
                // A formula's number comes as a date where its cell is formatted as one, as Excel gives it.
                case XLDataType.Number when kind == 1 && c.HasFormula && Xl.IsDate(c): return DateTime.FromOADate(v.GetUnifiedNumber());
                default: return kind == 0 ? v.GetUnifiedNumber().ToString(cc) : (object)v.GetUnifiedNumber();
            }
        }

        // Stores a value as Excel does: "=..." becomes a formula, number and date text becomes a number
        // or date unless the cell is formatted as text.
        internal static void Put(IXLCell c, object v)
        {
            switch (v)
            {
                case null: case System.Reflection.Missing _: c.Value = Blank.Value; break;
                case string s when s.Length > 1 && s[0] == '=':
                    try { c.FormulaA1 = s.Substring(1); } catch (Exception) { c.Value = s; }
                    break;
                case string s: c.Value = Xl.FromText(c, s); break;
                case bool x: c.Value = x; break;
                case DateTime d: c.Value = d; break;
                case XLError e: c.Value = e; break;
                case IConvertible n when !(n is char): c.Value = n.ToDouble(CultureInfo.InvariantCulture); break;
                default: c.Value = v.ToString(); break;
            }
        }
    }

    public class Areas
    {
        readonly List<Range> list;
        internal Areas(List<Range> l) { list = l; }
        public int Count => list.Count;
        public Range this[int Index] => list[Index - 1];
    }

    // Indexed properties such as Worksheet.Range[...] and Range.Offset[...]; setting one sets its Value.
    public sealed class RangeIndexer
    {
        readonly Func<object, object, Range> get;
        internal RangeIndexer(Func<object, object, Range> g) { get = g; }

        public dynamic this[object Cell1, object Cell2 = null]
        {
            get => get(Cell1, Cell2);
            set => get(Cell1, Cell2).Value = value;
        }
    }

    // One rectangular block of cells, 1-based and inclusive.
    internal struct Box
    {
        public const int MaxRow = 1048576, MaxCol = 16384;
        public static readonly Box All = new Box(1, 1, MaxRow, MaxCol);
        public int R1, C1, R2, C2;

        public Box(int r1, int c1, int r2, int c2)
        {
            R1 = Math.Min(r1, r2);
            R2 = Math.Min(Math.Max(r1, r2), MaxRow);
            C1 = Math.Min(c1, c2);
            C2 = Math.Min(Math.Max(c1, c2), MaxCol);
        }

        public int Rows => R2 - R1 + 1;
        public int Cols => C2 - C1 + 1;
        public bool WholeRows => C1 == 1 && C2 == MaxCol;
        public bool WholeCols => R1 == 1 && R2 == MaxRow;
        public bool Has(int r, int c) => r >= R1 && r <= R2 && c >= C1 && c <= C2;
        public bool Touches(IXLRangeAddress a) => a.FirstAddress.RowNumber <= R2 && a.LastAddress.RowNumber >= R1 && a.FirstAddress.ColumnNumber <= C2 && a.LastAddress.ColumnNumber >= C1;
        public static Box Of(IXLRangeAddress a) => new Box(a.FirstAddress.RowNumber, a.FirstAddress.ColumnNumber, a.LastAddress.RowNumber, a.LastAddress.ColumnNumber);

        // "A1", "$A$1:$C$9", "3:5" (whole rows), "B:D" (whole columns), with or without a sheet name.
        public static Box Parse(string address)
        {
            var p = address.Substring(address.LastIndexOf('!') + 1).Split(':');
            Corner(p[0], out int r1, out int c1);
            int r2 = r1, c2 = c1;
            if (p.Length > 1) Corner(p[1], out r2, out c2);
            return new Box(r1 == 0 ? 1 : r1, c1 == 0 ? 1 : c1, r2 == 0 ? MaxRow : r2, c2 == 0 ? MaxCol : c2);
        }

        static void Corner(string s, out int r, out int c)
        {
            s = s.Replace("$", "").Trim();
            int i = 0;
            for (c = 0; i < s.Length && char.IsLetter(s[i]); i++) c = c * 26 + char.ToUpperInvariant(s[i]) - 'A' + 1;
            r = i < s.Length ? int.Parse(s.Substring(i)) : 0;
        }

        static string Col(int c)
        {
            string s = "";
            for (; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        public override string ToString() => WholeRows && !WholeCols ? $"${R1}:${R2}" : WholeCols && !WholeRows ? $"${Col(C1)}:${Col(C2)}"
            : $"${Col(C1)}${R1}" + (Rows * Cols == 1 ? "" : $":${Col(C2)}${R2}");
    }

    internal static class Xl
    {
        // Excel's error values (#NULL!, #DIV/0!, #VALUE!, #REF!, #NAME?, #NUM!, #N/A) in ClosedXML's XLError order.
        public static readonly int[] ErrorCodes = { -2146826288, -2146826281, -2146826273, -2146826265, -2146826259, -2146826252, -2146826246 };

        public static bool IsDate(IXLCell c) => c.Style.NumberFormat.NumberFormatId >= 14 && c.Style.NumberFormat.NumberFormatId <= 22 || (c.Style.NumberFormat.Format ?? "").ToLowerInvariant().Contains("yy");

        public static bool Given(object o) => o != null && !(o is System.Reflection.Missing);
        public static int Int(object o) => Given(o) ? Convert.ToInt32(o) : 0;
        public static bool True(object o) => o is bool b ? b : Given(o) && !(o is string) && o is IConvertible n && n.ToDouble(CultureInfo.InvariantCulture) != 0;

        // A cell's value, its formula evaluated; the stored value if the formula cannot be.
        public static XLCellValue Val(IXLCell c)
        {
            try { return c.Value; } catch (Exception) { return c.CachedValue; }
        }

        // Excel's sort groups: numbers and dates, text, logicals, errors, blanks.
        public static int Rank(XLCellValue v) => v.IsBlank ? 4 : v.IsUnifiedNumber ? 0 : v.IsText ? 1 : v.IsBoolean ? 2 : 3;

        public static XLCellValue FromText(IXLCell c, string s)
        {
            if (s.Length == 0) return Blank.Value;
            var f = c.Style.NumberFormat;
            if (f.Format == "@" || f.NumberFormatId == 49 || !s.Any(char.IsDigit)) return s;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)) return d;
            if (char.IsDigit(s[0]) && s.IndexOfAny(new[] { '/', '-', ':' }) > 0 && DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime t)) return t;
            return s;
        }

        // Distinct numbers grouped into consecutive runs (low, high), highest run first.
        public static IEnumerable<(int, int)> RunsDown(IEnumerable<int> xs)
        {
            var l = xs.Distinct().OrderByDescending(x => x).ToList();
            for (int i = 0; i < l.Count;)
            {
                int hi = l[i], lo = hi;
                while (++i < l.Count && l[i] == lo - 1) lo--;
                yield return (lo, hi);
            }
        }
    }
}
