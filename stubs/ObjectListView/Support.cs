// Stand-in for the ObjectListView library: the event arguments, delegates and helper classes
// that the add-in names.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate Control EditorCreatorDelegate(object model, OLVColumn column, object value);

    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class CellEditEventArgs : EventArgs
    {
    }

    public class ToolTipShowingEventArgs : EventArgs
    {
    }

    // Raised on a right click over a row; a MenuStrip set by the handler is shown there.
    public class CellRightClickEventArgs : EventArgs
    {
        public ContextMenuStrip MenuStrip { get; set; }
    }

    // Editors registered per value type (this stand-in lists values; it does not edit cells).
    public class EditorRegistry
    {
        private readonly Dictionary<Type, EditorCreatorDelegate> creators = new Dictionary<Type, EditorCreatorDelegate>();

        public void Register(Type type, EditorCreatorDelegate creator)
        {
            creators[type] = creator;
        }
    }

    // The header colours and font asked for (kept; the WinForms header keeps its own look).
    public class HeaderFormatStyle
    {
        public Color BackColor { get; private set; }

        public Color ForeColor { get; private set; }

        public Font Font { get; private set; }

        public void SetBackColor(Color color)
        {
            BackColor = color;
        }

        public void SetForeColor(Color color)
        {
            ForeColor = color;
        }

        public void SetFont(Font font)
        {
            Font = font;
        }
    }
}
