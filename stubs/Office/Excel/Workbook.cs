// Stand-in for the Excel host: workbooks and their sheet collections. Each Workbook holds a
// ClosedXML XLWorkbook; Open loads a file and Save/SaveAs write one.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ClosedXML.Excel;
using IOPath = System.IO.Path;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks : IEnumerable
    {
        readonly Application app;
        internal readonly List<Workbook> List = new List<Workbook>();
        int made;
        internal Workbooks(Application a) { app = a; }

        public int Count => List.Count;
        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();

        /// <summary>
        /// Template is ignored: the new workbook is always blank with one sheet named Sheet1,
        /// whereas Excel builds it from the given template file.
        /// </summary>
        public Workbook Add(object Template = null)
        {
            var x = new XLWorkbook();
            x.AddWorksheet("Sheet1");
            return Put(new Workbook(app, x, "Book" + ++made, null));
        }

        // Opening a file that is already open activates that workbook, as Excel does.
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null,
            object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            // Only Filename is used; ReadOnly, Password and the other options Excel honours are
            // ignored here.
            string path = IOPath.GetFullPath(Filename);
            var open = List.FirstOrDefault(w => w.FullName == path);
            if (open != null) { open.Activate(); return open; }
            return Put(new Workbook(app, new XLWorkbook(path), IOPath.GetFileName(path), path));
        }

        Workbook Put(Workbook w)
        {
            List.Add(w);
            w.Activate();
            return w;
        }
    }

    public class Workbook
    {
        internal readonly Application App;
        internal readonly XLWorkbook XL;
        internal Worksheet Active;
        internal int SheetsMade;
        readonly Dictionary<IXLWorksheet, Worksheet> wrappers = new Dictionary<IXLWorksheet, Worksheet>();

        internal Workbook(Application app, XLWorkbook x, string name, string path)
        {
            App = app;
            XL = x;
            Name = name;
            FullName = path ?? name;
            Window = new Window(this);
            Worksheets = new Sheets(this);
            Active = Wrap(x.Worksheets.FirstOrDefault(w => w.TabActive) ?? x.Worksheet(1));
            SheetsMade = x.Worksheets.Count;
        }

        public event WorkbookEvents_BeforeCloseEventHandler BeforeClose;
        public event WorkbookEvents_BeforeSaveEventHandler BeforeSave;
        public event WorkbookEvents_AfterSaveEventHandler AfterSave;
        public event WorkbookEvents_SheetActivateEventHandler SheetActivate;
        public event WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public Application Application => App;
        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;
        public dynamic ActiveSheet => Active;
        internal Window Window { get; }

        public void Activate() => App.ActiveWorkbook = this;

        // A workbook never saved goes to its name in the current folder.
        public void Save() => Write(IOPath.IsPathRooted(FullName) ? FullName : IOPath.GetFullPath(Name + ".xlsx"));
        public void SaveAs(object Filename) => Write(IOPath.GetFullPath(Filename.ToString()));

        void Write(string path)
        {
            bool cancel = false;
            if (App.EnableEvents) BeforeSave?.Invoke(false, ref cancel);
            if (cancel) return;
            XL.SaveAs(path);
            FullName = path;
            Name = IOPath.GetFileName(path);
            if (App.EnableEvents) AfterSave?.Invoke(true);
        }

        /// <summary>
        /// Nothing here ever asks the user; Excel shows a prompt when SaveChanges is omitted and
        /// the workbook has unsaved changes.
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            bool cancel = false;
            if (App.EnableEvents) BeforeClose?.Invoke(ref cancel);
            if (cancel) return;
            if (Xl.True(SaveChanges))
            {
                if (Filename is string f) SaveAs(f); else Save();
            }
            Drop();
        }

        internal void Drop()
        {
            App.Workbooks.List.Remove(this);
            if (App.ActiveWorkbook == this) App.ActiveWorkbook = App.Workbooks.List.LastOrDefault();
            XL.Dispose();
        }

        internal Worksheet Wrap(IXLWorksheet x)
        {
            if (!wrappers.TryGetValue(x, out var w)) wrappers[x] = w = new Worksheet(this, x);
            return w;
        }

        // Makes ws the active sheet (and this the active workbook), raising SheetDeactivate and SheetActivate.
        internal void SetActive(Worksheet ws)
        {
            Activate();
            if (Active == ws) return;
            var old = Active;
            Active = ws;
            if (!App.EnableEvents) return;
            SheetDeactivate?.Invoke(old);
            SheetActivate?.Invoke(ws);
        }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook book;
        internal Sheets(Workbook b) { book = b; }
        List<Worksheet> All => book.XL.Worksheets.OrderBy(w => w.Position).Select(book.Wrap).ToList();

        public int Count => book.XL.Worksheets.Count;
        public Sheets Item => this;
        [IndexerName("_Default")]
        public dynamic this[object Index] => get_Item(Index);
        public IEnumerator GetEnumerator() => All.GetEnumerator();

        // By 1-based position or by name; a missing sheet raises the error Excel raises.
        public dynamic get_Item(object Index)
        {
            var all = All;
            var w = Index is string s ? all.FirstOrDefault(x => string.Equals(x.Name, s, System.StringComparison.OrdinalIgnoreCase))
                : System.Convert.ToInt32(Index) is int i && i >= 1 && i <= all.Count ? all[i - 1] : null;
            return w ?? throw new COMException("Invalid index.", unchecked((int)0x8002000B));
        }

        // The new sheet goes before Before, after After, or before the active sheet, and becomes active.
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Count and Type are ignored, so exactly one worksheet is added, where Excel adds
            // Count sheets of the given type.
            int pos = Before is Worksheet b ? b.X.Position : After is Worksheet a ? a.X.Position + 1 : book.Active.X.Position;
            string name;
            do name = "Sheet" + ++book.SheetsMade; while (book.XL.Worksheets.Contains(name));
            var ws = book.Wrap(book.XL.Worksheets.Add(name, pos));
            ws.Activate();
            return ws;
        }
    }
}
