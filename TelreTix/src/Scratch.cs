using System.Drawing;
using System.Windows.Forms;

namespace TelreTix
{
    /// <summary>
    /// A scratch pad: a resizable window with one text box for notes. It is opened without
    /// blocking, so several can be open beside the project; the text is not kept after closing.
    /// </summary>
    public class Scratch : Form
    {
        public Scratch()
        {
            Text = "Scratch Pad";
            ClientSize = new Size(400, 300);
            Controls.Add(new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, AcceptsTab = true, Dock = DockStyle.Fill });
        }
    }
}
