/*
 * Gives the EV tree a right-click menu that expands or collapses a node and its subtree, and
 * exports the whole tree to a new Excel worksheet. The export walks the tree model from its roots,
 * depth first, into EVList, so each parent comes before its descendants. It copies each row into a
 * 29-column array, writes that array to the sheet in one range assignment, then inserts a header
 * row above it. A progress form is refreshed at intervals during the copy, and cancelling it
 * closes the hidden Excel instance before returning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrightIdeasSoftware;

using System.Windows.Threading;


namespace TelreTix
{
    public partial class EV : Form
    {

        private void treeListView1_CellRightClick(object sender, CellRightClickEventArgs e)                          // allow for right click
        {
            // Handing the strip to the event args makes the list view show contextMenuStrip1 at
            // the clicked cell.
            e.MenuStrip = contextMenuStrip1;
        }

        void expandAllChildrenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            object clickedItem = treeListView1.SelectedObject;
            if (clickedItem != null)
            {
                // A row whose Level is "Total" expands the entire tree; any other expandable row
                // expands only its own subtree.
                switch (((EVTreeRow)clickedItem).Level)
                {
                    case "Total":
                        treeListView1.ExpandAll();
                        break;
                    default:
                        if (treeListView1.CanExpand(clickedItem))
                        {
                            ExpandAllChildren(clickedItem, true);
                        }
                        break;
                }
            }
            // Redraws from the roots so the changed expansion state is shown.
            treeListView1.RefreshObjects(TreeRoots);
        }

        public void ExpandAllChildren(object lvl, bool all)
        {
            // The node is expanded before its children are visited; with all false only this node
            // opens, and its children keep their current state.
            treeListView1.Expand(lvl);
            // ChildrenGetter asks the model directly, so children are found even when the node was
            // collapsed.
            System.Collections.IEnumerable lvls = this.treeListView1.TreeModel.ChildrenGetter(lvl);
            if (lvls != null)
            {
                foreach (Object lvl1 in lvls)
                {
                    if ((treeListView1.CanExpand(lvl1)) && (all))
                        ExpandAllChildren(lvl1, all);
                }
            }
        }
        void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            object clickedItem = treeListView1.SelectedObject;
            if (clickedItem != null)
            {
                // Unlike expanding, "Total" gets no special case here; only the selected node's
                // own subtree collapses.
                if (treeListView1.CanExpand(clickedItem))
                {
                    CollapseAllChildren(clickedItem, true);
                }
            }
            treeListView1.RefreshObjects(TreeRoots);
        }

        public void CollapseAllChildren(object lvl, bool all)
        {
            // Collapsing each expandable descendant as well means that reopening this node later
            // shows its children closed.
            treeListView1.Collapse(lvl);

            System.Collections.IEnumerable lvls = this.treeListView1.TreeModel.ChildrenGetter(lvl);
            if (lvls != null)
            {
                foreach (Object lvl1 in lvls)
                {
                    if ((treeListView1.CanExpand(lvl1)) && (all))
                        CollapseAllChildren(lvl1, all);
                }
            }
        }

        /// <summary>
        /// Appends each child of r, then recurses into it, giving pre-order: for A with children B
        /// and C, where B has child D, the list ends A, B, D, C.
        /// </summary>
        public void EVRecursive(Object r, bool all)
        {
            System.Collections.IEnumerable lvls = this.treeListView1.TreeModel.ChildrenGetter(r);
            if (lvls != null)
            {
                foreach (Object lvl1 in lvls)
                {
                    EVTreeRow lvl = (EVTreeRow)lvl1;
                    EVList.Add(lvl);
                    EVRecursive(lvl1, all);
                }
            }
        }

        public void ExportEV()
        {
            Progress EVExporting = new Progress("Exporting EV Data");                   // instantiate new progress form
            Progress.ProgressForm.Show();

            // Rebuilt on every export so rows from an earlier export are not carried over.
            EVList = new List<EVTreeRow>();

            foreach (Object r in this.treeListView1.TreeModel.RootObjects)
            {
                EVTreeRow lvl = (EVTreeRow)r;
                EVList.Add(lvl);
                EVRecursive(r, false);
            }

            int numrows = EVList.Count;
            if ((EVList != null) & (numrows > 0))
            {
                // Excel starts hidden and is made visible only once the sheet is filled.
                xlApp = new Microsoft.Office.Interop.Excel.Application();
                Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
                Microsoft.Office.Interop.Excel.Workbook workbook= workbooks.Add();
                

                // One row per tree row and 29 columns, matching the 29 header names below.
                object[,] data = new object[numrows, 29];
                for (int i = 0; i < numrows; i++)
                {
                    // Throttles screen updates; DoEvents lets the progress form handle a cancel
                    // click during the loop.
                    if (Progress.UpdateElapsedTime(UpdateInterval))                     // only update the progress form if its been more than UpdateInterval seconds
                    {
                        Progress.UpdateProgress(Math.Round((i + 1) / (double)numrows, 2), "Exporting record", (i + 1) + " of " + numrows);            // update progress bar and message along with counter message
                        System.Windows.Forms.Application.DoEvents();                                                 // only update the progress dialog box every UpdateInterval seconds
                        if (Progress.cancel)
                        {
                            // The hidden Excel started above is closed and released before leaving.
                            workbook.Close(0);
                            xlApp.Quit();
                            Marshal.FinalReleaseComObject(workbook);
                            Marshal.FinalReleaseComObject(workbooks);
                            Marshal.FinalReleaseComObject(xlApp);
                            Progress.ProgressForm.Close();
                            Progress.ProgressForm.Dispose();
                            return;
                        }
                    }

                    // For example, LevelNum 3 gives (3 - 1) * 2 = 4 spaces, and LevelNum 1 gives
                    // none.
                    int indentnum = (EVList[i].LevelNum - 1) * 2;                   // indent by two spaces per level
                    string label = EVList[i].Level;
                    string indent = new string(' ', indentnum);
                    // The leading apostrophe makes Excel keep the cell as literal text, so the
                    // indent spaces are shown and not trimmed or parsed.
                    label = "'" + indent + label;

                    data[i, 0] = label;
                    data[i, 1] = EVList[i].LevelNum;
                    data[i, 2] = EVList[i].Desc;
                    data[i, 3] = EVList[i].EVT;
                    data[i, 4] = EVList[i].PC;
                    data[i, 5] = EVList[i].BAC;
                    data[i, 6] = EVList[i].BCWP;
                    data[i, 7] = EVList[i].BCWS;
                    data[i, 8] = EVList[i].SV;
                    data[i, 9] = EVList[i].SPI;
                    data[i, 10] = EVList[i].BACHours;
                    data[i, 11] = EVList[i].BCWPHours;
                    data[i, 12] = EVList[i].BCWSHours;
                    data[i, 13] = EVList[i].SVHours;
                    data[i, 14] = EVList[i].SPIHours;

                    data[i, 15] = EVList[i].ETC;
                    data[i, 16] = EVList[i].FutureBudget;
                    data[i, 17] = EVList[i].FutureBudgetHours;
                    data[i, 18] = EVList[i].Change;
                    data[i, 19] = EVList[i].ChangeHours;

                    data[i, 20] = EVList[i].BaselineStartDate;
                    data[i, 21] = EVList[i].BaselineFinishDate;
                    data[i, 22] = EVList[i].ForecastStartDate;
                    data[i, 23] = EVList[i].ForecastFinishDate;
                    data[i, 24] = EVList[i].BCWR;
                    data[i, 25] = EVList[i].BCWRHours;
                    data[i, 26] = EVList[i].TCPI;
                    data[i, 27] = EVList[i].TCPIHours;
                    // The last column repeats the label without indent or apostrophe, so rows can
                    // be filtered by name.
                    data[i, 28] = EVList[i].Level;
                }
                
                Microsoft.Office.Interop.Excel.Worksheet workSheet =workbook.Worksheets.Add();
                workSheet.Name = "EV";

                // Cells are 1-based while the array is 0-based, so each upper bound + 1 gives the
                // last row and column, for example numrows rows by 29 columns.
                workSheet.Range[workSheet.Cells[1, 1], workSheet.Cells[data.GetUpperBound(0) + 1, data.GetUpperBound(1) + 1]] = data;

                // headers columns names
                string[] headers = new string[29] { "Breakdown", "LevelNum", "Description", "EVT", "Percent Complete", "BAC", "BCWP", "BCWS", "SV", "SPI",
                "BAC Hours", "BCWP Hours", "BCWS Hours", "SV Hours", "SPI Hours",
                "ETC", "Remaining Budget", "Remaining Budget Hours", "Baseline Change", "Baseline Change Hours",
                "Baseline Start", "Baseline Finish", "Forecast Start", "Forecast Finish",
                "BCWR", "BCWRHours", "TCPI", "TCPI Hours" ,"Level Name with No Spaces"};
                // Copied into a one-row 2D array because assigning a range takes a rectangular
                // array.
                string[,] Colheaders = new string[1, headers.Length];
                for (int z = 0; z <= headers.GetUpperBound(0); z++)
                {
                    Colheaders[0, z] = headers[z];
                }

                // Inserting a row at the top shifts the data down by one so the headers can occupy
                // row 1.
                workSheet.Rows[1].Insert();
                int ColNum = Colheaders.GetUpperBound(1) + 1;
                workSheet.Range[workSheet.Cells[1, 1], workSheet.Cells[1, ColNum]] = Colheaders;

                // Column widths are fitted after headers and data are both present.
                workSheet.Columns.AutoFit();

                // The workbook is left open for the user; the references released next do not
                // close Excel.
                xlApp.Visible = true;

                Marshal.FinalReleaseComObject(workSheet);
                Marshal.FinalReleaseComObject(workbook);
                Marshal.FinalReleaseComObject(workbooks);
                Marshal.FinalReleaseComObject(xlApp);
                // A TopMost owner keeps the message box above the Excel window that just appeared.
                Form frm = new Form { TopMost = true };                                                          // put on top
                MessageBox.Show(frm, "Export Complete. MS Excel file created.");
            }
            else
            {
                Form frm = new Form { TopMost = true };                                                          // put on top
                MessageBox.Show(frm, "No EV data found to export.");
            }

            // Runs after both the success and the empty case; the cancel path has already
            // returned.
            Progress.UpdateProgress(1, "Process Complete", "Process Complete");
            EVExporting.Close();
            EVExporting.Dispose();

        }

        private void exportDataToExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu entry for the export; all work happens in ExportEV.
            ExportEV();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only when called from Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
