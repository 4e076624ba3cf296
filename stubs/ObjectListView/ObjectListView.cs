// Stand-in for the ObjectListView library: a WinForms ListView that shows a list of model
// objects, one row per object and one cell per OLVColumn (the column's aspect of the object).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// Copies the model objects and rebuilds every ListView item on each set or refresh, keeping
    /// the selected model selected. It keeps the editing, tool-tip, header and hot-tracking
    /// settings but never acts on them, unlike the library. A right click selects the row and shows
    /// any menu the handler supplies.
    /// </summary>
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum CellEditActivateMode { None, SingleClick, DoubleClick, F2Only, SingleClickAlways }

        private ArrayList objects = new ArrayList();

        public static EditorRegistry EditorRegistry { get; } = new EditorRegistry();

        /// <summary>
        /// The stub never raises these editing and tool-tip events, so their handlers never run;
        /// the library raises them as cells are edited or hovered.
        /// </summary>
        public event CellEditEventHandler CellEditStarting;

        public event CellEditEventHandler CellEditFinishing;

        public event EventHandler<ToolTipShowingEventArgs> CellToolTipShowing;

        public event EventHandler<CellRightClickEventArgs> CellRightClick;

        // Every column, shown or not; the shown ones are also in Columns.
        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();

        public CellEditActivateMode CellEditActivation { get; set; }

        public bool CellEditUseWholeCell { get; set; }

        public bool HeaderWordWrap { get; set; }

        public HeaderFormatStyle HeaderFormatStyle { get; set; }

        public bool UseHotControls { get; set; }

        public bool UseHotItem { get; set; }

        public bool UseAlternatingBackColors { get; set; }

        public Color AlternateRowBackColor { get; set; }

        // Rows are always real ListView items here, so the flag is only kept.
        public new bool VirtualMode { get; set; }

        public Size SmallImageSize => SmallImageList != null ? SmallImageList.ImageSize : new Size(16, 16);

        public IEnumerable Objects
        {
            get { return objects; }
            set { SetObjects(value); }
        }

        public object SelectedObject
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0].Tag : null; }
            set
            {
                foreach (ListViewItem item in Items)
                {
                    item.Selected = value != null && item.Tag == value;
                }
            }
        }

        public virtual void SetObjects(IEnumerable collection)
        {
            objects = collection == null ? new ArrayList() : new ArrayList(collection.Cast<object>().ToList());
            BuildList();
        }

        /// <summary>
        /// The models passed in are ignored: every row is rebuilt from the stored list, whereas the
        /// library refreshes only the given objects.
        /// </summary>
        public void RefreshObjects(IList modelObjects)
        {
            BuildList();
        }

        // The rows to show, in order, each with the text put before its first cell.
        protected virtual IEnumerable<(object Model, string Prefix)> Rows()
        {
            return objects.Cast<object>().Select(model => (model, ""));
        }

        protected void BuildList()
        {
            object selected = SelectedObject;
            BeginUpdate();
            Items.Clear();
            foreach ((object model, string prefix) in Rows())
            {
                ListViewItem item = new ListViewItem { Tag = model };
                foreach (ColumnHeader header in Columns)
                {
                    OLVColumn column = header as OLVColumn;
                    string text = column == null ? "" : column.GetStringValue(model);
                    if (header.Index > 0)
                    {
                        item.SubItems.Add(text);
                        continue;
                    }
                    item.Text = prefix + text;
                    object image = column?.ImageGetter?.Invoke(model);
                    if (image is string key)
                    {
                        item.ImageKey = key;
                    }
                    else if (image is int index)
                    {
                        item.ImageIndex = index;
                    }
                }
                if (UseAlternatingBackColors && Items.Count % 2 == 1 && !AlternateRowBackColor.IsEmpty)
                {
                    item.BackColor = AlternateRowBackColor;
                }
                Items.Add(item);
            }
            SelectedObject = selected;
            EndUpdate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ListViewItem item = e.Button == MouseButtons.Right ? GetItemAt(e.X, e.Y) : null;
            if (item == null)
            {
                return;
            }
            SelectedObject = item.Tag;
            CellRightClickEventArgs args = new CellRightClickEventArgs();
            CellRightClick?.Invoke(this, args);
            if (args.MenuStrip != null && args.MenuStrip != ContextMenuStrip)
            {
                args.MenuStrip.Show(this, e.Location);
            }
        }

        /// <summary>
        /// Both initialisation calls do nothing here.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
