using System;
using System.Windows.Forms;

namespace WelviRix
{
    /// <summary>
    /// The Edit Row Wizard's "View More Data" window: every column of the queued row, each value
    /// beside its header. RowData and HeaderData are the 1-based [1, column] arrays that the pane
    /// read from the row and from the header row.
    /// </summary>
    public class EditMore : Form
    {
        public int RowNumber;
        public object RowData;
        public object HeaderData;
        private readonly ListView LvData = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };

        public EditMore()
        {
            Width = 420;
            Height = 520;
            StartPosition = FormStartPosition.CenterScreen;
            LvData.Columns.Add("Column", 180);
            LvData.Columns.Add("Value", 200);
            Controls.Add(LvData);
            Load += EditMore_Load;
        }

        private void EditMore_Load(object sender, EventArgs e)
        {
            Text = "Row " + RowNumber + " - More Data";
            object[,] row = RowData as object[,];
            object[,] header = HeaderData as object[,];
            if (row == null)
            {
                return;
            }
            for (int col = row.GetLowerBound(1); col <= row.GetUpperBound(1); col++)
            {
                // A column without a header is named by its number.
                string name = header != null && col <= header.GetUpperBound(1) ? Convert.ToString(header[header.GetLowerBound(0), col]) : "";
                LvData.Items.Add(new ListViewItem(new[] { name == "" ? "Column " + col : name, Convert.ToString(row[row.GetLowerBound(0), col]) }));
            }
        }
    }
}
