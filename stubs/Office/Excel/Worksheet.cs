// Stand-in for the Excel host: a worksheet over a ClosedXML IXLWorksheet, with its selection,
// window state (scroll, splits, frozen panes), protection, outline and hyperlinks.
using System;
using System.Linq;
using ClosedXML.Excel;
using E = ClosedXML.Excel.XLSheetProtectionElements;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal readonly Workbook Book;
        internal readonly IXLWorksheet X;
        internal Range Sel, Cur;
        internal int ScrollRow = 1, ScrollColumn = 1, SplitRow, SplitColumn;
        internal bool Frozen;
        internal readonly Pane[] PaneList;

        internal Worksheet(Workbook b, IXLWorksheet x)
        {
            Book = b;
            X = x;
            Sel = Cur = new Range(this, new Box(1, 1, 1, 1));
            PaneList = new[] { new Pane(this), new Pane(this), new Pane(this), new Pane(this) };
            SplitRow = x.SheetView.SplitRow;
            SplitColumn = x.SheetView.SplitColumn;
            Frozen = SplitRow + SplitColumn > 0;
        }

        public event DocEvents_SelectionChangeEventHandler SelectionChange;
        public event DocEvents_ChangeEventHandler Change;

        public string Name { get => X.Name; set => X.Name = value; }
        public Application Application => Book.App;
        public Range Cells => new Range(this, Box.All);
        public Range Rows => new Range(this, Box.All, 1);
        public Range Columns => new Range(this, Box.All, 2);
        public RangeIndexer Range => new RangeIndexer(Get);
        public Outline Outline => new Outline(this);
        public Hyperlinks Hyperlinks => new Hyperlinks(this);

        // The block from the first to the last cell holding a value or formula (A1 on an empty sheet).
        public Range UsedRange => new Range(this, X.RangeUsed() is IXLRange u ? Box.Of(u.RangeAddress) : new Box(1, 1, 1, 1));

        public bool AutoFilterMode
        {
            get => X.AutoFilter.IsEnabled;
            set { if (!value) X.AutoFilter.IsEnabled = false; }
        }

        public void Activate() => Book.SetActive(this);

        // Copies the sheet before or after a sheet of any open workbook, or into a new workbook.
        public void Copy(object Before = null, object After = null)
        {
            var at = Before as Worksheet ?? After as Worksheet;
            var book = at?.Book ?? Book.App.Workbooks.Add();
            string name = Name;
            for (int i = 2; book.XL.Worksheets.Contains(name); i++) name = $"{Name} ({i})";
            var x = X.CopyTo(book.XL, name);
            if (at != null) x.Position = at.X.Position + (Before is Worksheet ? 0 : 1);
            else book.XL.Worksheet(1).Delete();
            book.Wrap(x).Activate();
        }

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null, object AllowFormattingRows = null,
            object AllowInsertingColumns = null, object AllowInsertingRows = null, object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null,
            object AllowDeletingRows = null, object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            object[] asked = { AllowFormattingCells, AllowFormattingColumns, AllowFormattingRows, AllowInsertingColumns, AllowInsertingRows,
                AllowInsertingHyperlinks, AllowDeletingColumns, AllowDeletingRows, AllowSorting, AllowFiltering, AllowUsingPivotTables };
            E[] parts = { E.FormatCells, E.FormatColumns, E.FormatRows, E.InsertColumns, E.InsertRows, E.InsertHyperlinks,
                E.DeleteColumns, E.DeleteRows, E.Sort, E.AutoFilter, E.PivotTables };
            var allowed = E.SelectEverything;
            for (int i = 0; i < parts.Length; i++) if (Xl.True(asked[i])) allowed |= parts[i];
            if (X.IsProtected) X.Unprotect();
            (Password is string p ? X.Protect(p) : X.Protect()).AllowElement(allowed);
        }

        public void Unprotect(object Password = null)
        {
            if (!X.IsProtected) return;
            if (Password is string p) X.Unprotect(p); else X.Unprotect();
        }

        // Worksheet.Range[Cell1, Cell2]: an address (with commas for several areas) or a Range, and
        // optionally the opposite corner; the result spans both.
        Range Get(object c1, object c2)
        {
            var a = c1 is Range r ? r.Boxes : ((string)c1).Split(',').Select(Box.Parse).ToList();
            if (!Xl.Given(c2)) return new Range(this, a);
            var b = c2 is Range q ? q.Boxes[0] : Box.Parse((string)c2);
            return new Range(this, new Box(Math.Min(a[0].R1, b.R1), Math.Min(a[0].C1, b.C1), Math.Max(a[0].R2, b.R2), Math.Max(a[0].C2, b.C2)));
        }

        // Selects sel on this sheet (activating it); the active cell goes to its top-left cell.
        internal void Choose(Range sel)
        {
            Activate();
            Sel = sel;
            Cur = new Range(this, new Box(sel.Row, sel.Column, sel.Row, sel.Column));
            if (Book.App.EnableEvents) SelectionChange?.Invoke(sel);
        }

        internal void Changed(Range r)
        {
            if (Book.App.EnableEvents) Change?.Invoke(r);
        }

        // Sets the split (rows above, columns left of it); frozen panes are also stored in the file.
        internal void SetSplit(int rows, int cols, bool frozen)
        {
            SplitRow = Math.Max(rows, 0);
            SplitColumn = Math.Max(cols, 0);
            Frozen = frozen && SplitRow + SplitColumn > 0;
            X.SheetView.SplitRow = Frozen ? SplitRow : 0;
            X.SheetView.SplitColumn = Frozen ? SplitColumn : 0;
        }

        internal double RowPoints(int r) => X.Row(r).IsHidden ? 0 : X.Row(r).Height;
        internal double ColumnPoints(int c) => X.Column(c).IsHidden ? 0 : (X.Column(c).Width * 7 + 5) * 0.75;

        // How many rows (or columns) from the scroll position fit in the given points.
        internal int Fit(bool rows, double points)
        {
            int n = 0;
            for (double sum = 0; n < 10000; n++)
            {
                sum += rows ? RowPoints(ScrollRow + n) : ColumnPoints(ScrollColumn + n);
                if (sum > points + 0.5) break;
            }
            return n;
        }
    }

    public class Outline
    {
        readonly Worksheet sheet;
        internal Outline(Worksheet s) { sheet = s; }

        // Shows outline levels 1..RowLevels: rows grouped deeper than that are hidden, the rest shown.
        public void ShowLevels(object RowLevels = null, object ColumnLevels = null)
        {
            if (Xl.Given(RowLevels))
                foreach (var r in sheet.X.Rows().ToList())
                    if (r.OutlineLevel >= Convert.ToInt32(RowLevels)) r.Hide(); else r.Unhide();
            if (Xl.Given(ColumnLevels))
                foreach (var c in sheet.X.Columns().ToList())
                    if (c.OutlineLevel >= Convert.ToInt32(ColumnLevels)) c.Hide(); else c.Unhide();
        }
    }

    public class Hyperlinks
    {
        readonly Worksheet sheet;
        internal Hyperlinks(Worksheet s) { sheet = s; }

        // An empty Address makes a link to SubAddress inside the workbook.
        public void Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            var r = (Range)Anchor;
            var cell = sheet.X.Cell(r.Row, r.Column);
            cell.SetHyperlink(new XLHyperlink(string.IsNullOrEmpty(Address) ? SubAddress.ToString() : Address));
            if (TextToDisplay is string t) cell.Value = t;
        }
    }
}
