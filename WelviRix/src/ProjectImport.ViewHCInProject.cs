using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    internal partial class ProjectImport
    {
        /// <summary>
        /// Collects the visible UniqueID values from column 36 (AJ) of the active sheet, makes sure
        /// a schedule is open in MS Project, copies the IDs to the clipboard as newline-separated
        /// text, asks the Project add-in to run its "CBFilter" method, and then selects all tasks
        /// and zooms the timescale to them. Every failure along the way shows a message box and
        /// returns early, apart from the final activate and zoom steps.
        /// </summary>
        public void ViewHCInProject()
        {

            Microsoft.Office.Interop.MSProject.Application MSProjectApp = new Microsoft.Office.Interop.MSProject.Application();
            Microsoft.Office.Interop.Excel.Worksheet summarySheet = App.Worksheets[App.Worksheets.Count];//This will get the last sheet rather than the first

            // The IDs are read from the active sheet, while the schedule name comes from the
            // Summary sheet, so the two sheets can differ.
            Worksheet currentSheet = App.ActiveSheet; //This will get the active worksheet.  If currentsheet and summarySheet are not the same then use currentsheet
            string colName = Convert.ToString(currentSheet.Cells[1, 36].Value);
            // Both checks must pass: the last sheet must be named "Summary" and the active sheet's
            // header in row 1, column 36 must read "UniqueID".
            if (summarySheet.Name != "Summary" || colName != "UniqueID")
            {
                MessageBox.Show(new Form { TopMost = true }, "The Summary Sheet is not the last sheet in this workbook or Cell AJ1 is not equal to 'UniqueID'.", "Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;

            }
            string schName = Convert.ToString(summarySheet.Cells[1, 1].Value); //this will get the schedule name from cell A1
            try
            {
                // The indexer throws when no open project has this name; the catch below treats
                // that as "schedule not open".
                var test = MSProjectApp.Projects[schName + ".mpp"];
            }
            catch
            {
                // The user is prompted only when the named schedule is missing and no project is
                // active at all. If another project is active, the code carries on with that one
                // without asking.
                if(MSProjectApp.ActiveProject == null)
                {
                    String resultTitle = "Could not find the Active Project or the project defined in Summary Sheet";
                    String resultText = "Could not find an open version of " + schName + @".mpp.  " +
                        "Would you like to select a file?  Selecting an open file is okay, it will just activate the open version..\r\n\r\n" +
                        "Select Yes to select a Project.\r\n" +
                        "Select No to Cancel.";
                    DialogResult result = MessageBox.Show(new Form { TopMost = true }, resultText, resultTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                        fileDialog.Title = "Select a schedule";
                        fileDialog.Filter = "Project Files|*.mpp";
                        fileDialog.ShowDialog();
                        // A cancelled dialog leaves FileName empty, which ends the method with no
                        // message.
                        if ((fileDialog.FileName != null) && (fileDialog.FileName != ""))
                        {
                            try
                            {
                                
                                MSProjectApp.FileOpenEx(fileDialog.FileName, ReadOnly: false, NoAuto: true, openPool: PjPoolOpen.pjPromptPool, IgnoreReadOnlyRecommended: false);
                                // This lookup confirms that the file is now open under its file
                                // name. If the open failed or the name does not match, the catch
                                // reports "Could not open Project File".
                                var test2 = MSProjectApp.Projects[System.IO.Path.GetFileName(fileDialog.FileName)];
                                
                            }
                            catch
                            {
                                MessageBox.Show(new Form { TopMost = true }, "Could not open Project File");
                                return;
                            }
                            
                        }
                        else
                        {
                            return;
                        }
                        
                    }
                    
                    else if (result == DialogResult.No)
                    {
                        return;
                    }

                    

                }
                
            }
           
            
            
            System.Collections.Generic.List<string> UniqueID = new System.Collections.Generic.List<string>();
            // The end row is the used row count plus 2, so a sheet whose used range has 10 rows is
            // read from row 2 through row 12. A result of 3 or less means the used range has at
            // most one row (the header), so there is no data.
            int maxRow = currentSheet.UsedRange.Rows.Count + 2;
            if (maxRow > 3)
            {
                Microsoft.Office.Interop.Excel.Range excelCol = currentSheet.Range[currentSheet.Cells[2, 36], currentSheet.Cells[maxRow, 36]]; //This just grabs the UniqueID Col and find the visible cells. Hidden rows won't be included.  Right click column 36 to hide/unhide the column
                // SpecialCells returns the visible cells as one or more contiguous areas, and each
                // area is read separately. Hidden or filtered rows split the column into several
                // areas.
                Microsoft.Office.Interop.Excel.Areas visibleAreas = excelCol.SpecialCells(XlCellType.xlCellTypeVisible).Areas; //This finds all the area but should only be one because the column just contains one column
                for (int i = 1; i <= visibleAreas.Count; i++)
                {
                    int areaRowCount = visibleAreas[i].Rows.Count;
                    dynamic ids = visibleAreas[i].Value;
               
                    // A one-cell area returns a single value rather than an array, so it needs its
                    // own branch.
                    if (areaRowCount == 1)
                    {
                        if (Convert.ToString(ids) != "")
                        {
                            UniqueID.Add(Convert.ToString(ids));
                        }
                    }
                    else
                    {
                        // A multi-cell area returns a 1-based two-dimensional array with one
                        // column. For example, rows 2–4 give ids[1,1] through ids[3,1], and
                        // GetUpperBound(0) is 3.
                        for (int k = 1; k <= ids.GetUpperBound(0); k++)
                        {
                            if (Convert.ToString(ids[k, 1]) != "")
                            {
                                UniqueID.Add(Convert.ToString(ids[k, 1]));
                            }

                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(new Form { TopMost = true }, "No Values could be found.  Make sure desired rows are not hidden and that there are values.  " +
                "Sheet should contain a header in Row 1", "Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
                   return;
            }
            // This catches the case where the range had rows but every visible cell was blank.
            if (UniqueID.Count == 0)
            {
                MessageBox.Show(new Form { TopMost = true }, "No Values could be found.  Make sure desired rows are not hidden and that there are values", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var UniqueIDs = UniqueID.Distinct();

            MSProjectApp.Visible = true;
           


            string items = "";
            // Every collected ID is kept in sheet order, each followed by CRLF. For example, IDs 5
            // and 12 produce "5\r\n12\r\n".
            for (int i = 0; i <= UniqueID.Count - 1; i++)
            {
                items = items + UniqueID[i] + "\r\n";
            }

            // The clipboard is filled before the add-in call, so the text is already in place when
            // the add-in's routed method runs.
            System.Windows.Forms.Clipboard.SetText(items);
            Microsoft.Office.Core.COMAddIn comAddIn = null;
            try
            {
                // Two ProgIDs are tried in turn. Only if both lookups throw is the add-in reported
                // as unavailable.
                object progID = "DrateRia.MSProjectAddin";
                try
                {
                    comAddIn = MSProjectApp.COMAddIns.Item(ref progID);
                }
                catch
                {
                    progID = "DrateRiaAddin";
                    try
                    {
                        comAddIn = MSProjectApp.COMAddIns.Item(ref progID);
                    }
                    catch
                    {
                        MessageBox.Show(new Form { TopMost = true }, "Could not connect to the SoltaBex Project Add-in. Make sure it is installed and enabled in MS Project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // If the add-in exposes no automation object, the filter call is skipped silently
                // and the method goes on to activate the window.
                if (comAddIn.Object != null)
                {

                    comAddIn.Object.RouteToMethod("CBFilter");

                }

            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not connect to the SoltaBex Project Add-in. Make sure it is installed and enabled in MS Project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }


            // These steps run after the filter has been requested and only adjust the view, so
            // their errors are ignored. A zoom failure still leaves the window activated and all
            // tasks selected.
            try
            {
                MSProjectApp.WindowActivate(TopPane: true);
                MSProjectApp.SelectAll();
                try
                {
                    MSProjectApp.ZoomTimescale(Selection: true);
                }
                catch
                {

                }
            }
            catch
            {

            }

        }

    }
}
