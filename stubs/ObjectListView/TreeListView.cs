// Stand-in for the ObjectListView library: an ObjectListView whose rows are a tree of model
// objects. Children of an expanded row follow it, indented; "[+]"/"[-]" marks a row that can
// expand. Clicking the mark, or Right/Left on a selected row, expands or collapses it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// Rebuilds the whole list on each expand or collapse, flattening the tree through Rows and
    /// Branch from the set of expanded models. A model counts as expandable only when both getters
    /// are set and the expand getter says so. Expansion state is kept even after the roots are
    /// replaced.
    /// </summary>
    public class TreeListView : ObjectListView
    {
        public delegate bool CanExpandGetterDelegate(object model);

        public delegate IEnumerable ChildrenGetterDelegate(object model);

        private readonly HashSet<object> expanded = new HashSet<object>();

        public TreeListView()
        {
            TreeModel = new Tree(this);
        }

        public CanExpandGetterDelegate CanExpandGetter { get; set; }

        public ChildrenGetterDelegate ChildrenGetter { get; set; }

        public Tree TreeModel { get; }

        public IEnumerable Roots
        {
            get { return Objects; }
            set { SetObjects(value); }
        }

        public bool CanExpand(object model)
        {
            return CanExpandGetter != null && ChildrenGetter != null && CanExpandGetter(model);
        }

        public void Expand(object model)
        {
            if (CanExpand(model) && expanded.Add(model))
            {
                BuildList();
            }
        }

        public void Collapse(object model)
        {
            if (expanded.Remove(model))
            {
                BuildList();
            }
        }

        public void ExpandAll()
        {
            foreach (object root in Objects)
            {
                ExpandBranch(root);
            }
            BuildList();
        }

        public void CollapseAll()
        {
            expanded.Clear();
            BuildList();
        }

        private void ExpandBranch(object model)
        {
            if (CanExpand(model))
            {
                expanded.Add(model);
                foreach (object child in ChildrenGetter(model) ?? new object[0])
                {
                    ExpandBranch(child);
                }
            }
        }

        protected override IEnumerable<(object Model, string Prefix)> Rows()
        {
            return Objects.Cast<object>().SelectMany(root => Branch(root, 0));
        }

        private IEnumerable<(object Model, string Prefix)> Branch(object model, int level)
        {
            bool canExpand = CanExpand(model);
            bool isExpanded = canExpand && expanded.Contains(model);
            yield return (model, new string(' ', level * 4) + (canExpand ? (isExpanded ? "[-] " : "[+] ") : "    "));
            if (isExpanded)
            {
                foreach (object child in ChildrenGetter(model) ?? new object[0])
                {
                    foreach ((object Model, string Prefix) row in Branch(child, level + 1))
                    {
                        yield return row;
                    }
                }
            }
        }

        private void Toggle(object model, bool expand)
        {
            if (expand)
            {
                Expand(model);
            }
            else
            {
                Collapse(model);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            int mark = item == null ? -1 : item.Text.IndexOf(']');
            if (mark < 0 || e.Button != MouseButtons.Left || !CanExpand(item.Tag))
            {
                return;
            }
            // Only a click up to the end of the mark, inside the first cell's text, toggles.
            int markEnd = item.GetBounds(ItemBoundsPortion.Label).Left + TextRenderer.MeasureText(item.Text.Substring(0, mark + 1), Font).Width;
            if (e.X <= markEnd && e.X < Columns[0].Width)
            {
                Toggle(item.Tag, !expanded.Contains(item.Tag));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (SelectedObject != null && (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left))
            {
                Toggle(SelectedObject, e.KeyCode == Keys.Right);
                e.Handled = true;
            }
        }

        // The tree's own view of the list: its roots and how children are found.
        public class Tree
        {
            private readonly TreeListView view;

            public Tree(TreeListView view)
            {
                this.view = view;
            }

            /// <summary>
            /// Only the children getter and the roots are exposed through this model.
            /// </summary>
            public ChildrenGetterDelegate ChildrenGetter => view.ChildrenGetter;

            public IEnumerable RootObjects => view.Roots;
        }
    }
}
