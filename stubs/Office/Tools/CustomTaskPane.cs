// Stand-in for the VSTO host: a custom task pane is a plain WinForms window that holds the
// add-in's user control. Setting Visible shows or hides the window; closing it only hides it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Tools
{
    public class CustomTaskPane : IDisposable
    {
        private readonly Form window;

        internal CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            Title = title;
            window = new Form { Text = title, ShowInTaskbar = false, FormBorderStyle = FormBorderStyle.SizableToolWindow };
            window.ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            window.Controls.Add(control);
            window.FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    window.Hide();
                }
            };
            window.VisibleChanged += (s, e) => VisibleChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler VisibleChanged;

        public UserControl Control { get; }

        public string Title { get; }

        public bool Visible
        {
            get { return window.Visible; }
            set { window.Visible = value; }
        }

        public int Width
        {
            get { return window.Width; }
            set { window.Width = value; }
        }

        public void Dispose()
        {
            window.Dispose();
        }
    }

    // The add-in's list of task panes; Remove and RemoveAt close the pane's window.
    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        public int Count => panes.Count;

        public CustomTaskPane this[int index] => panes[index];

        public CustomTaskPane Add(UserControl control, string title)
        {
            CustomTaskPane pane = new CustomTaskPane(control, title);
            panes.Add(pane);
            return pane;
        }

        // The window argument (the host document window) does not matter to a stand-alone pane.
        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            return Add(control, title);
        }

        public bool Remove(CustomTaskPane customTaskPane)
        {
            customTaskPane.Dispose();
            return panes.Remove(customTaskPane);
        }

        public void RemoveAt(int index)
        {
            Remove(panes[index]);
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => panes.GetEnumerator();
    }
}
