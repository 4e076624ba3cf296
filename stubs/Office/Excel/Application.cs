// Stand-in for the Excel host: the Application with its workbooks, active objects, windows and
// worksheet functions. Every Application made is listed in Instances until it quits, so a host can
// save what each one still has open.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public static readonly List<Application> Instances = new List<Application>();
        internal Range Clipboard;
        XlCutCopyMode cutCopyMode;

        public Application()
        {
            Workbooks = new Workbooks(this);
            Instances.Add(this);
        }

        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public dynamic ActiveSheet => ActiveWorkbook?.Active;
        public Range ActiveCell => ActiveWorkbook?.Active.Cur;
        public dynamic Selection => ActiveWorkbook?.Active.Sel;
        public Window ActiveWindow => ActiveWorkbook?.Window;
        public Sheets Worksheets => ActiveWorkbook?.Worksheets;
        public WorksheetFunction WorksheetFunction => new WorksheetFunction();
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public bool CellDragAndDrop { get; set; } = true;
        public bool Visible { get; set; }
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;

        // A Copy or Cut puts its range here; setting the mode to 0 empties it, as in Excel.
        public XlCutCopyMode CutCopyMode
        {
            get => Clipboard == null ? 0 : cutCopyMode;
            set { cutCopyMode = value; if (value == 0) Clipboard = null; }
        }

        public Range Union(Range Arg1, Range Arg2)
        {
            if (Arg1.Sheet != Arg2.Sheet) throw new COMException("Union needs ranges on one sheet.");
            return new Range(Arg1.Sheet, Arg1.Boxes.Concat(Arg2.Boxes));
        }

        // Closes every workbook without saving and leaves Instances.
        public void Quit()
        {
            foreach (var w in Workbooks.List.ToList()) w.Drop();
            Instances.Remove(this);
        }
    }

    // The window of one workbook; its panes, splits and scroll position are those of the active sheet.
    public class Window
    {
        readonly Workbook book;
        internal Window(Workbook b) { book = b; }
        Worksheet S => book.Active;

        public bool FreezePanes
        {
            get => S.Frozen;
            set
            {
                if (!value) S.SetSplit(0, 0, false);
                else if (S.SplitRow + S.SplitColumn > 0) S.SetSplit(S.SplitRow, S.SplitColumn, true);
                else S.SetSplit(S.Cur.Row - S.ScrollRow, S.Cur.Column - S.ScrollColumn, true);
            }
        }

        public bool Split
        {
            get => S.SplitRow + S.SplitColumn > 0;
            set => S.SetSplit(value ? S.Cur.Row - S.ScrollRow : 0, value ? S.Cur.Column - S.ScrollColumn : 0, false);
        }

        // Split positions in points: the rows (or columns) that fit above (or left of) them go to the first pane.
        public double SplitVertical { set => S.SetSplit(S.Fit(true, value), S.SplitColumn, false); }
        public double SplitHorizontal { set => S.SetSplit(S.SplitRow, S.Fit(false, value), false); }
        public int ScrollRow { get => S.ScrollRow; set => S.ScrollRow = value; }
        public int ScrollColumn { get => S.ScrollColumn; set => S.ScrollColumn = value; }
        public Panes Panes => new Panes(S);
    }

    public class Panes
    {
        readonly Worksheet sheet;
        internal Panes(Worksheet s) { sheet = s; }
        public int Count => (sheet.SplitRow > 0 ? 2 : 1) * (sheet.SplitColumn > 0 ? 2 : 1);
        public Pane this[int Index] => sheet.PaneList[Index - 1];
    }

    public class Pane
    {
        readonly Worksheet sheet;
        internal Pane(Worksheet s) { sheet = s; }
        public int ScrollRow { get; set; } = 1;
        public int ScrollColumn { get; set; } = 1;

        // The active pane's scroll position becomes the window's.
        public void Activate()
        {
            sheet.ScrollRow = ScrollRow;
            sheet.ScrollColumn = ScrollColumn;
        }
    }

    public class WorksheetFunction
    {
        // Adds the numbers (and dates) in the ranges and the plain numbers given; text and blanks count as nothing.
        public double Sum(params object[] Args) => Args.Sum(a => a is Range r
            ? r.Boxes.Sum(b => r.Sheet.X.Range(b.R1, b.C1, b.R2, b.C2).CellsUsed().Select(Xl.Val).Where(v => v.IsUnifiedNumber).Sum(v => v.GetUnifiedNumber()))
            : Xl.Given(a) ? System.Convert.ToDouble(a) : 0);
    }
}
