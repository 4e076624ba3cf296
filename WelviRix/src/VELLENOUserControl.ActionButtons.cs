/*
 * Handles the buttons and check box on this task pane control. Most handlers create a
 * CommonFunctions helper, run one of its BCR restore, delete or add routines on the sheet, and
 * then call UpdateTaskPane so the pane shows the result. The spread handler asks for confirmation,
 * reads the current selection through BCRSettings, and passes each row's resource usage to
 * CurveData. It then protects both the BCR sheet and its copy sheet. The fields MoveToNext,
 * UsageWarningDisplayed and CurveIssue hold state shared with the rest of the partial class.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        private void BtnCurves_Click(object sender, EventArgs e)
        {
            Curves curves = new Curves();
            curves.ShowDialog();
        }

        private void BtnRestoreRow_Click(object sender, EventArgs e)
        {
            CommonFunctions functions = new CommonFunctions();
            functions.BCRRestore();
            UpdateTaskPane();
        }

        private void BtnRestoreCell_Click(object sender, EventArgs e)
        {
            CommonFunctions functions = new CommonFunctions();
            functions.BCRRestoreCells();
            UpdateTaskPane();
        }

        private void BtnSequalP_Click(object sender, EventArgs e)
        {
            CommonFunctions functions = new CommonFunctions();
            // The three delete buttons differ only in the mode string passed to BCRDelete.
            functions.BCRDelete("SequalsP");
            UpdateTaskPane();
        }

        private void BtnNetZero_Click(object sender, EventArgs e)
        {
            CommonFunctions functions = new CommonFunctions();
            functions.BCRDelete("SequalsS");
            UpdateTaskPane();
        }

        private void BtnZero_Click(object sender, EventArgs e)
        {
            CommonFunctions functions = new CommonFunctions();
            functions.BCRDelete("SZero");
            UpdateTaskPane();
        }

        private void ChbMoveNext_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps MoveToNext equal to the check box state on every change.
            if (ChbMoveNext.Checked)
            {
                MoveToNext = true;
            }
            else
            {
                MoveToNext = false;
            }
        }

        private void BtnMoreData_Click(object sender, EventArgs e)
        {

            // The dialog gets the working row number along with the current row data and the
            // header data, so it can match values to headers.
            EditMore fmEditMore = new EditMore();
            fmEditMore.RowNumber = WorkingRow;
            fmEditMore.RowData = CurrentRowData;
            fmEditMore.HeaderData = HeaderRowData;

            fmEditMore.ShowDialog();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            CommonFunctions functions = new CommonFunctions();

            // The Copy Above check box state decides whether BCRAdd copies from the row above.
            functions.BCRAdd(ChbCopyAbove.Checked);
            UpdateTaskPane();
        }

        /// <summary>
        /// This routine applies the selected curve and re-spreads the data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSpread_Click(object sender, EventArgs e)
        {
            /// Set to false again if user decides to abort the operation.
            UsageWarningDisplayed = false;

            if (MessageBox.Show(new Form { TopMost = true }, "All Active Rows will be respread using " + (string)CbCurve.SelectedValue + ".\r\n\r\nAre you sure you want to continue?\r\n", "Confirm Spread", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // CurveIssue is cleared before the loop, so a problem from an earlier spread does not
            // block this one.
            this.CurveIssue = false;
            CommonFunctions.BCRSettings settings = new CommonFunctions.BCRSettings(true, false);

            // If building the settings flags StopProcessing, the handler returns before any row is
            // changed and the sheets are not protected again.
            if (settings.StopProcessing)
            {
                return;
            }

            // Areas is one-based, so a selection made of several separate blocks is processed
            // block by block.
            for (int area = 1; area <= settings.CurrentRange.Areas.Count; area++)
            {
                int firstRow = settings.CurrentRange.Areas[area].Row;
                int RowsCount = settings.CurrentRange.Areas[area].Rows.Count;
                dynamic RUData = settings.CurrentRange.Areas[area].Value2;

                // The Value2 array is one-based, so row r sits at sheet row firstRow + r - 1. For
                // example, an area starting at row 10 gives r = 3 at row 12.
                for (int r = 1; r <= RUData.GetUpperBound(0); r++)
                {
                    // Once CurveIssue is true, the loops keep running but no further rows are
                    // spread.
                    if (!CurveIssue)
                    {
                        double parsedUsage;
                        string RUTest = Convert.ToString(RUData[r, ResourceUsageColumnNum]);

                        // Rows whose usage cell is empty or not a number are skipped.
                        if (double.TryParse(RUTest, out parsedUsage))
                        {
                            CurveData(Convert.ToDouble(RUTest), RowsCount, firstRow + r - 1);
                        }
                    }

                    // in case we jump out of the loop, it won't display this warning otherwise
                    UsageWarningDisplayed = true;
                }
            }

            // Both sheets are protected again after the loop, even when spreading stopped early
            // because of CurveIssue.
            settings.ProtectSheet(settings.BCRSheet, true);
            settings.ProtectSheet(settings.BCRCopySheet, true);
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer components only on an explicit dispose, then lets the base
            // control release its handle.
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
