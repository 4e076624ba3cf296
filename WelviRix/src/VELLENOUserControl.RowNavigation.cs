/*
 * Button handlers that activate a cell on BCRSheet in another row but the same column, then call
 * UpdateTaskPane.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        private void BtnNext_Click(object sender, EventArgs e)
        {
            BCRSheet.Cells[NextRow, App.ActiveCell.Column].Activate();
            // Refreshing after activation lets the pane read the newly active cell.
            UpdateTaskPane();
        }

        private void BtnPrevious_Click(object sender, EventArgs e)
        {
            BCRSheet.Cells[PreviousRow, App.ActiveCell.Column].Activate();
            UpdateTaskPane();
        }

        private void BtnChooseRow_Click(object sender, EventArgs e)
        {
            // Keeps the current row, so only the pane refreshes.
            BCRSheet.Cells[App.ActiveCell.Row, App.ActiveCell.Column].Activate();
            UpdateTaskPane();
        }
    }
}
