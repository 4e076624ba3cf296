/*
 * Collects export rows from one or more workbooks and writes them, with optional This-versus-Last
 * change reports, into new workbooks in a separate Excel instance. MultipleCobraExports chooses
 * the workbooks and sheets to read: the active workbook, a second chosen file, or every visible
 * .xlsx file in one or two folders. It activates each workbook in turn and calls
 * CreateCobraExport, appending the four lists returned into accumulators shared across the whole
 * run. CreateCobraExport reads a sheet in one block and splits each row's nonzero period values
 * into priced resource lines. It also groups the rows into activities and tasks through Activity,
 * with ToDate and ToNumber turning cell values into dates and numbers. Rows read for the
 * comparison side carry the tag "Last" and all others "This", and the report sheets outer-join the
 * two tags.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
namespace WelviRix
{
    partial class CobraImport
    {
        /// <summary>
        /// A FileToRun equal to "ThisFile" reads the active workbook; any other value asks for a
        /// folder. Comparison adds Last-tagged rows and the change sheets. In single-file mode
        /// DiffFile takes Last from another chosen file; in folder mode DiffDirectory takes it from
        /// a second folder. Otherwise Last comes from the same workbook's "Copy" sheet.
        /// CompareString matters only for the second folder. A return before the output step
        /// discards everything gathered so far. Nothing is saved to disk; the new Excel instance is
        /// just shown.
        /// </summary>
        public void MultipleCobraExports(string FileToRun, bool Comparison = false, bool DiffDirectory = false, bool DiffFile = false, string CompareString = "Changes") {
            // Accumulators filled by every CreateCobraExport call in this run, with This and Last
            // rows mixed together; the ThisOrLast tag on each item is the only thing that tells
            // them apart later.
            List<ActivityItems> ActivityItemsList = new List<ActivityItems>();
            List<CobraItems> CobraItemsList = new List<CobraItems>();
            List<CobraItems> NotExportedRAItemsList = new List<CobraItems>();
            // Tasks grouped by CobraID plus UID; read only by the comparison step, and never
            // enough on their own to trigger output.
            List<ActivityItems> TaskFilList = new List<ActivityItems>();
			
			if (FileToRun == "ThisFile")
			{
				// The active workbook's main sheet is read with the primary rate set and tagged
				// This. A null return adds nothing, but the comparison below still runs.
				ActivityAndResource ActivityReturn = CreateCobraExport("Changes","Primary",false);
				if (ActivityReturn != null)
				{
					ActivityItemsList.AddRange(ActivityReturn.ActivityFile);
					CobraItemsList.AddRange(ActivityReturn.ResourceFile);
					NotExportedRAItemsList.AddRange(ActivityReturn.NotExported);
					TaskFilList.AddRange(ActivityReturn.TaskFile);
				}
				// With DiffFile, the Last side comes from a file the user picks. Without it, Last
				// comes from the "Copy" sheet of the same workbook, read with the secondary rates.
				if (Comparison == true) {
					if (DiffFile == true) {
						OpenFileDialog file = new OpenFileDialog();
                        file.Title = "Select a file to compare the active workbook to";
                        file.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";
                        // A cancelled dialog leaves FileName empty, which skips the comparison;
                        // the This rows are still written.
                        file.ShowDialog();
                        if (file.FileName != null && file.FileName != "") {
                            Excel.Workbook Diff;
                            try {
                                // Opened read-only and then activated, because CreateCobraExport
                                // works on the active workbook rather than on a workbook passed to
                                // it.
                                Diff = App.Workbooks.Open(file.FileName, ReadOnly: true, IgnoreReadOnlyRecommended: true);
                                Diff.Activate();
                                try {
                                    // Activating "Changes" doubles as a check that the sheet
                                    // exists. A missing sheet throws, and the catch below reports
                                    // it and returns, dropping the This rows already gathered.
                                    Diff.Sheets["Changes"].Activate();
                                    string cap = "Use 'Changes' Sheet or 'Copy' Sheet of Selected File?";
                                    string msgDiffFile = "Would you like to compare to the 'Changes' Sheet of the file you selected?\r\n\r\nSelect Yes and the Changes Sheet will be used for comparison.\r\n\r\nSelect No and the Copy Sheet will be used for comparison.\r\n";
                                    // Yes reads the chosen file's main sheet with the primary
                                    // rates; No reads its "Copy" sheet with the secondary rates.
                                    // Both are tagged Last because the third argument is true.
                                    if (MessageBox.Show(new Form { TopMost = true }, msgDiffFile,
                                    cap, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                                        ActivityReturn = CreateCobraExport("Changes", "Primary", true);
                                    }
                                    else {
                                        ActivityReturn = CreateCobraExport("Copy", "Secondary", true);
                                    }
                                    if (ActivityReturn != null) {
                                        ActivityItemsList.AddRange(ActivityReturn.ActivityFile);
                                        CobraItemsList.AddRange(ActivityReturn.ResourceFile);
                                        NotExportedRAItemsList.AddRange(ActivityReturn.NotExported);
                                        TaskFilList.AddRange(ActivityReturn.TaskFile);
                                    }
                                    // Closed without saving and its COM reference released, so the
                                    // read-only copy does not stay open in the user's Excel.
                                    Diff.Close(false);
                                    Marshal.FinalReleaseComObject(Diff);
                                }
                                catch {
                                    MessageBox.Show(new Form { TopMost = true }, "Could not Find the correct sheet or there was another problem with "+file.FileName+".\r\n\r\nTry running the Export from this file alone to find out the issue.");
                                    return;
                                }
                            }
                            catch {
                                // Reached when Open itself fails; the run ends here without
                                // writing anything.
                                MessageBox.Show(new Form { TopMost = true }, "Could not open "+file.FileName+". Check to see if you already have the file open or another file open with the same name.");
                                return;
                            }
                        }
                    }
					else
					{
                        // Same workbook, its "Copy" sheet, secondary rates, tagged Last.
                        ActivityReturn = CreateCobraExport("Copy", "Secondary", true);
                        if (ActivityReturn != null) {
                            ActivityItemsList.AddRange(ActivityReturn.ActivityFile);
                            CobraItemsList.AddRange(ActivityReturn.ResourceFile);
                            NotExportedRAItemsList.AddRange(ActivityReturn.NotExported);
                            TaskFilList.AddRange(ActivityReturn.TaskFile);
                        }
                    }
                }
			}
			else {
                FolderBrowserDialog folderExportFolder = new FolderBrowserDialog();
                // Only the dialog caption depends on these flags here; & on two bools gives the
                // same result as &&.
                if (Comparison == true & DiffDirectory == true) {
                    folderExportFolder.Description = "Select the location of the 'This' workbooks";
                }
                else {
                    folderExportFolder.Description = "Select the location the of the .xlsx files";
                }
                DialogResult result1 = folderExportFolder.ShowDialog();
                if (result1 == DialogResult.OK) {
                    DirectoryInfo rootDirectory = new DirectoryInfo(folderExportFolder.SelectedPath);
                    // Takes only files directly in the chosen folder that are not hidden and whose
                    // extension is exactly ".xlsx". The string comparison is ordinal and
                    // case-sensitive, so ".xlsm", ".xls" and ".XLSX" files are left out.
                    List<string> xlsx = rootDirectory
                                    .GetFiles()
                                    .Where(f => !f.Attributes.HasFlag(FileAttributes.Hidden) && f.Extension == ".xlsx")
                                    .Select(x => x.FullName)
                                    .ToList();
                    // An empty folder ends the run here, before screen updating is touched, so
                    // nothing needs restoring.
                    if (xlsx.Count == 0) {
                        MessageBox.Show(new Form { TopMost = true }, "No Files Found");
                        return;
                    }
                    else {
                        // The count is shown so a large folder can be declined before anything is
                        // opened; answering No ends the run.
                        string cap = "Number of .xlsx file found Warning";
                        string msg = xlsx.Count + " workbooks found. Do you want to continue?";
                        if (MessageBox.Show(new Form { TopMost = true }, msg,
                        cap, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                            return;
                        }
                    }
                    // Screen updating stays off while workbooks are opened and activated one after
                    // another. It is set back to true at the end of this folder branch and before
                    // each return inside it.
                    App.ScreenUpdating = false;
                    // One-based counter for the progress text and fraction: file 1 of 3 gives
                    // Math.Round(1 / 3.0, 2) = 0.33.
                    int i = 0;
                    foreach (var fi in xlsx) {
                        i++;
                        Excel.Workbook wb;
                        try {
                            wb = App.Workbooks.Open(Filename: fi, ReadOnly: true, IgnoreReadOnlyRecommended: true);
                            // Progress, the percentage and the cancel check run only when
                            // UpdateElapsedTime returns true, so a Cancel click is noticed only on
                            // those iterations.
                            if (Progress.UpdateElapsedTime(UpdateInterval)) {
                                double percent = Math.Round((Double)i / xlsx.Count, 2);
                                // User has clicked the Cancel button, get out of this code.
                                if (Progress.cancel) {
                                    // Cancelling closes the progress form and the workbook just
                                    // opened, turns screen updating back on and returns. Rows from
                                    // earlier files are discarded because the output step is never
                                    // reached.
                                    Progress.ProgressForm.Close();
                                    Progress.ProgressForm.Dispose();
                                    try {
                                        wb.Close(false);
                                        Marshal.FinalReleaseComObject(wb);
                                    }
                                    catch { }
                                    App.ScreenUpdating = true;
                                    return;
                                }
                                Progress.UpdateProgress(percent, "Exporting Main Files", "Exporting File " + i + " of " + xlsx.Count);
                                // DoEvents lets the progress form repaint and handle its Cancel
                                // button while this loop holds the UI thread.
                                System.Windows.Forms.Application.DoEvents();
                            }
                            // CreateCobraExport reads whichever workbook is active, so this file
                            // is activated first. Activating "Changes" next throws when that sheet
                            // is missing, and the inner catch reports it.
                            wb.Activate();
                            try {
                                wb.Sheets["Changes"].Activate();
                                ActivityAndResource ActivityReturn = CreateCobraExport("Changes","Primary",false);
                                if (ActivityReturn != null)
                                {
                                    ActivityItemsList.AddRange(ActivityReturn.ActivityFile);
                                    CobraItemsList.AddRange(ActivityReturn.ResourceFile);
                                    NotExportedRAItemsList.AddRange(ActivityReturn.NotExported);
                                    TaskFilList.AddRange(ActivityReturn.TaskFile);
                                }
                                // Without DiffDirectory, the Last rows come from each workbook's
                                // own "Copy" sheet. With it, they come from the second folder
                                // below, so each file here gives This rows only.
                                if (Comparison == true && DiffDirectory == false) {
                                    ActivityReturn = CreateCobraExport("Copy", "Secondary", true);
                                    if (ActivityReturn != null) {
                                        ActivityItemsList.AddRange(ActivityReturn.ActivityFile);
                                        CobraItemsList.AddRange(ActivityReturn.ResourceFile);
                                        NotExportedRAItemsList.AddRange(ActivityReturn.NotExported);
                                        TaskFilList.AddRange(ActivityReturn.TaskFile);
                                    }
                                }
                                // Closed unsaved and released before the next file is opened.
                                wb.Close(false);
                                Marshal.FinalReleaseComObject(wb);
                            }
                            catch {
                                MessageBox.Show(new Form { TopMost = true }, "Could not Find Changes Sheet or there was another problem with "+fi+".\r\n\r\nTry running the Export from this file alone to find out the issue.");
                            }
                        }
                        catch {
                            MessageBox.Show(new Form { TopMost = true }, "Could not open "+fi+". Check to see if you already have the file open or another file open with the same name.");
                        }
                        
                    }
                    // Depends on DiffDirectory alone. When Comparison is false, these Last rows
                    // still go into the Resource, Not Exported and Activity sheets, but no change
                    // sheets are built.
                    if (DiffDirectory == true) {
                        FolderBrowserDialog folderExportFolder2 = new FolderBrowserDialog();
                        folderExportFolder2.Description = "Select the location of the 'Last' workbooks";
                        DialogResult result2 = folderExportFolder2.ShowDialog();
                        // Cancelling the second folder dialog keeps the This rows and goes
                        // straight to the output step.
                        if (result2 == DialogResult.OK) {
                            DirectoryInfo rootDirectory2 = new DirectoryInfo(folderExportFolder2.SelectedPath);
                            List<string> xlsx2 = rootDirectory2
                                .GetFiles()
                                .Where(f => !f.Attributes.HasFlag(FileAttributes.Hidden) && f.Extension == ".xlsx")
                                .Select(x => x.FullName)
                                .ToList();
                            // Unlike the first folder, an empty or declined second folder ends the
                            // whole run and discards the This rows gathered above; screen updating
                            // is turned back on first.
                            if (xlsx2.Count == 0) {
                                // Nothing to do, so report and get out of here.
                                MessageBox.Show(new Form { TopMost = true }, "No Comparison Files Found");
                                App.ScreenUpdating = true;
                                return;
                            }
                            else {
                                string cap = "Number of .xlsx file found for Last position Warning";
                                string msg = xlsx2.Count + " workbooks found. Do you want to continue?";
                                if (MessageBox.Show(new Form { TopMost = true }, msg,
                                cap, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                                    App.ScreenUpdating = true;
                                    return;
                                }
                            }
                            // The counter restarts so the progress reads "1 of N" again for the
                            // second folder.
                            i = 0;
                            foreach (var fi in xlsx2) {
                                i++;
                                Excel.Workbook wb;
                                try {
                                    wb = App.Workbooks.Open(Filename: fi, ReadOnly: true, IgnoreReadOnlyRecommended: true);
                                    if (Progress.UpdateElapsedTime(UpdateInterval)) {
                                        double percent = Math.Round((Double)i / xlsx2.Count, 2);
                                        // User has clicked the Cancel button, get out of this code.
                                        if (Progress.cancel) {
                                            Progress.ProgressForm.Close();
                                            Progress.ProgressForm.Dispose();
                                            try {
                                                wb.Close(false);
                                                Marshal.FinalReleaseComObject(wb);
                                            }
                                            catch { }
                                            App.ScreenUpdating = true;
                                            return;
                                        }
                                        Progress.UpdateProgress(percent, "Exporting Comparison Files", "Exporting File " + i + " of " + xlsx2.Count);
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                    wb.Activate();
                                    try {
                                        // The existence check always targets "Changes", even when
                                        // CompareString selects the "Copy" sheet below. Every file
                                        // in this loop is tagged Last whichever sheet is read.
                                        wb.Sheets["Changes"].Activate();
                                        ActivityAndResource ActivityReturn = null;
                                        // CompareString picks the sheet mode for the second
                                        // folder. Only the exact value "Copy" reads it as
                                        // "Secondary". Any other value, including the default
                                        // "Changes", uses "Primary"; both are the "Last" side.
                                        if (CompareString == "Copy")
                                        {
                                            ActivityReturn = CreateCobraExport("Copy", "Secondary", true);
                                        }
                                        else
                                        {
                                            ActivityReturn = CreateCobraExport("Changes", "Primary", true);
                                        }
                                        if (ActivityReturn != null) {
                                            ActivityItemsList.AddRange(ActivityReturn.ActivityFile);
                                            CobraItemsList.AddRange(ActivityReturn.ResourceFile);
                                            NotExportedRAItemsList.AddRange(ActivityReturn.NotExported);
                                            TaskFilList.AddRange(ActivityReturn.TaskFile);
                                        }
                                        // Closed unsaved and released, as in the first loop.
                                        wb.Close(false);
                                        Marshal.FinalReleaseComObject(wb);
                                    }
                                    catch {
                                        MessageBox.Show(new Form { TopMost = true }, "Could not Find Changes Sheet or there was another problem with "+fi+".\r\n\r\nTry running the Export from this file alone to find out the issue.");
                                    }
                                }
                                catch {
                                    MessageBox.Show(new Form { TopMost = true }, "Could not open "+fi+". Check to see if you already have it open.");
                                }
                                
                            }
                        }
                    }
                    // Screen updating comes back on after both loops, including the path where the
                    // second folder dialog was cancelled.
                    App.ScreenUpdating = true;
                }
            }
            // Output is built only when at least one resource line, not-exported line or activity
            // was gathered. TaskFilList alone is not enough, and a run that found nothing ends
            // without a message.
            if (CobraItemsList.Count > 0 || NotExportedRAItemsList.Count > 0 || ActivityItemsList.Count > 0) {  
                // A separate, initially hidden Excel instance receives the output, so the new
                // workbooks live apart from the session that was read. The instance is stored in
                // the xlApp field and shown at the end.
                xlApp = new Microsoft.Office.Interop.Excel.Application();
                Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
                Microsoft.Office.Interop.Excel.Workbook workbook = null;
                // First output workbook: one sheet of exported resource lines and one of
                // not-exported lines, created when either list has rows.
                if (CobraItemsList.Count > 0 || NotExportedRAItemsList.Count > 0) {
                    workbook = workbooks.Add(System.Reflection.Missing.Value);
                    // Each line becomes one row. Ten columns are allocated, but only indexes 0 to
                    // 4 are filled, plus 5 and 6 (Cost and the This/Last tag) in a comparison; the
                    // rest write blank cells. Dates go in as MM/dd/yyyy text.
                    object[,] cairesources = new object[CobraItemsList.Count, 10];
                    for (int i = 0; i < CobraItemsList.Count; i++) {
                        cairesources[i, 0] = CobraItemsList[i].CobraID;
                        cairesources[i, 1] = CobraItemsList[i].Resource;
                        cairesources[i, 2] = CobraItemsList[i].Value;
                        cairesources[i, 3] = CobraItemsList[i].StartDate.ToString("MM/dd/yyyy");
                        cairesources[i, 4] = CobraItemsList[i].EndDate.ToString("MM/dd/yyyy");
                        if (Comparison == true) {
                            cairesources[i, 5] = CobraItemsList[i].Cost;
                            cairesources[i, 6] = CobraItemsList[i].ThisOrLast;
                        }
                    }
                    // Add with no position inserts the sheet before the active sheet and activates
                    // it. Columns 1 and 2 (CobraID and Resource) are set to text before writing,
                    // so Excel keeps the values as given instead of converting them.
                    Excel.Worksheet CobraResource = workbook.Worksheets.Add();
                    CobraResource.Name = "Resource"; 
                    CobraResource.Columns[1].NumberFormat = "@";
                    CobraResource.Columns[2].NumberFormat = "@";
                    // Guarded because with no rows GetUpperBound(0) is -1 and the target range
                    // would end at row 0. Writing the whole array in one Range assignment avoids a
                    // COM call per cell.
                    if (CobraItemsList.Count > 0) {
                        CobraResource.Range[CobraResource.Cells[1, 1], CobraResource.Cells[cairesources.GetUpperBound(0) + 1, cairesources.GetUpperBound(1) + 1]] = cairesources;
                    }
                    // Same layout plus the reason text at index 5. That pushes Cost and the tag to
                    // indexes 6 and 7, one column to the right of where they sit on the Resource
                    // sheet.
                    object[,] castagresources = new object[NotExportedRAItemsList.Count, 10];
                    for (int i = 0; i < NotExportedRAItemsList.Count; i++) {
                        castagresources[i, 0] = NotExportedRAItemsList[i].CobraID;
                        castagresources[i, 1] = NotExportedRAItemsList[i].Resource;
                        castagresources[i, 2] = NotExportedRAItemsList[i].Value;
                        castagresources[i, 3] = NotExportedRAItemsList[i].StartDate.ToString("MM/dd/yyyy");
                        castagresources[i, 4] = NotExportedRAItemsList[i].EndDate.ToString("MM/dd/yyyy");
                        castagresources[i, 5] = NotExportedRAItemsList[i].Message;
                        if (Comparison == true) {
                            castagresources[i, 6] = NotExportedRAItemsList[i].Cost;
                            castagresources[i, 7] = NotExportedRAItemsList[i].ThisOrLast;
                        }
                    }
                    // Add(Before: missing, After: CobraResource) places this sheet directly after
                    // Resource. Only column 1 is text-formatted here.
                    Excel.Worksheet CobraResourceTag = workbook.Worksheets.Add(Type.Missing, CobraResource);
                    CobraResourceTag.Name = "Not Exported";
                    CobraResourceTag.Columns[1].NumberFormat = "@";
                    if (NotExportedRAItemsList.Count > 0) {
                        CobraResourceTag.Range[CobraResourceTag.Cells[1, 1], CobraResourceTag.Cells[castagresources.GetUpperBound(0) + 1, castagresources.GetUpperBound(1) + 1]] = castagresources;
                    }
                }
                // Second output workbook. From here on, workbook points to it, so every comparison
                // sheet below lands here. When there are no activities, those sheets land in the
                // resource workbook instead.
                if (ActivityItemsList.Count > 0) {
                    workbook = workbooks.Add(Type.Missing);
                    // One row per activity, grouped by CobraID plus MS_NO in CreateCobraExport.
                    // Indexes 0 to 44 are filled, matching the 45 names in headerRow below, and
                    // must stay in the same order as those names.
                    object[,] arrActivity = new object[ActivityItemsList.Count, 50];
                    for (int i = 0; i < ActivityItemsList.Count; i++) {
                        arrActivity[i, 0] = ActivityItemsList[i].CA1;
                        arrActivity[i, 1] = ActivityItemsList[i].CA2;
                        arrActivity[i, 2] = ActivityItemsList[i].CA3;
                        arrActivity[i, 3] = ActivityItemsList[i].WP;
                        arrActivity[i, 4] = ActivityItemsList[i].MEVT;
                        arrActivity[i, 5] = ActivityItemsList[i].MS_NO;
                        arrActivity[i, 6] = ActivityItemsList[i].Desc;
                        arrActivity[i, 7] = ActivityItemsList[i].MSName;
                        arrActivity[i, 8] = ActivityItemsList[i].MSWeight;
                        arrActivity[i, 9] = ActivityItemsList[i].MinTSD.ToString("MM/dd/yyyy");
                        arrActivity[i, 10] = ActivityItemsList[i].MaxTFD.ToString("MM/dd/yyyy");
                        arrActivity[i, 11] = ActivityItemsList[i].PC;
                        arrActivity[i, 12] = ActivityItemsList[i].CobraID;
                        arrActivity[i, 13] = ActivityItemsList[i].MSID;
                        arrActivity[i, 14] = ActivityItemsList[i].BLS;
                        arrActivity[i, 15] = ActivityItemsList[i].BLF;
                        arrActivity[i, 16] = ActivityItemsList[i].AS;
                        arrActivity[i, 17] = ActivityItemsList[i].AF;
                        arrActivity[i, 18] = ActivityItemsList[i].S;
                        arrActivity[i, 19] = ActivityItemsList[i].F;
                        arrActivity[i, 20] = ActivityItemsList[i].CAP1;
                        arrActivity[i, 21] = ActivityItemsList[i].CAP2;
                        arrActivity[i, 22] = ActivityItemsList[i].CAP3;
                        arrActivity[i, 23] = ActivityItemsList[i].CAP4;
                        arrActivity[i, 24] = ActivityItemsList[i].CAP5;
                        arrActivity[i, 25] = ActivityItemsList[i].CAP6;
                        arrActivity[i, 26] = ActivityItemsList[i].CAP7;
                        arrActivity[i, 27] = ActivityItemsList[i].CAP8;
                        arrActivity[i, 28] = ActivityItemsList[i].CAP9;
                        arrActivity[i, 29] = ActivityItemsList[i].CAP10;
                        arrActivity[i, 30] = ActivityItemsList[i].CAP11;
                        arrActivity[i, 31] = ActivityItemsList[i].CAP12;
                        arrActivity[i, 32] = ActivityItemsList[i].CAP13;
                        arrActivity[i, 33] = ActivityItemsList[i].CAP14;
                        arrActivity[i, 34] = ActivityItemsList[i].CAP15;
                        arrActivity[i, 35] = ActivityItemsList[i].CAP16;
                        arrActivity[i, 36] = ActivityItemsList[i].CAP17;
                        arrActivity[i, 37] = ActivityItemsList[i].CAP18;
                        arrActivity[i, 38] = ActivityItemsList[i].CAP19;
                        arrActivity[i, 39] = ActivityItemsList[i].CAP20;
                        arrActivity[i, 40] = ActivityItemsList[i].RType;
                        arrActivity[i, 41] = ActivityItemsList[i].ThisOrLast;
                        arrActivity[i, 42] = ActivityItemsList[i].SumValue;
                        arrActivity[i, 43] = ActivityItemsList[i].SumCost;
                        arrActivity[i, 44] = ActivityItemsList[i].SumEV;
                    }
                    
                    Excel.Worksheet activitySheet = workbook.Worksheets.Add();
                    activitySheet.Name = "Activity";
					
					// Columns 1 to 4 and 13 receive array indexes 0 to 3 and 12 (CobraID). They
					// are text-formatted before the write so those values stay text.
					List<int> textColumns = new List<int>();
                    textColumns.Add(1);
                    textColumns.Add(2);
                    textColumns.Add(3);
                    textColumns.Add(4);
                    textColumns.Add(13);
					
					foreach (var tc in textColumns)
					{
						activitySheet.Columns[tc].NumberFormat = "@";
					}

					
					if (ActivityItemsList.Count > 0) {
                        activitySheet.Range[activitySheet.Cells[1, 1], activitySheet.Cells[arrActivity.GetUpperBound(0) + 1, arrActivity.GetUpperBound(1) + 1]] = arrActivity;

                    }
                    
                    // Header names are positional: entry k labels array index k, so adding or
                    // moving a field means changing both lists together.
                    string[] headerRow = { "CA1", "CA2", "CA3", "Work Package",  "EVT", "MS_NO", "Desc", "MS Description", "MS Weight", "Exported Start", "Exported Finish",
                        "% Complete","ID (Resource File Link)","Defined MS ID", "Baseline Start", 
                        "Baseline Finish", "Actual Start", "Actual Finish", "Start", "Finish", "Code 1",
                        "Code 2", "Code 3", "Code 4", "Code 5", "Code 6", "Code 7", "Code 8", "Code 9", "Code 10",
                        "Code 11", "Code 12", "Code 13", "Code 14", "Code 15", "Code 16", "Code 17", "Code 18", "Code 19", "Code 20",
                        "Resource Type", "ThisOrLast", "Sum Of Usage", "Sum of Cost", "Sum of EV"};
                    // Range assignment needs a two-dimensional array, so the header list is copied
                    // into a single-row one.
                    string[,] headerArray = new string[1, headerRow.Length];
                    for (int i = 0; i <= headerRow.GetUpperBound(0); i++){
                        headerArray[0, i] = headerRow[i];
                    }
                    Excel.Worksheet ws = activitySheet;
                    // The data was written starting at row 1, so inserting a row above it pushes
                    // everything down one row and makes room for the header.
                    ws.Rows[1].Insert();
                    int intCols = headerArray.GetUpperBound(1) + 1;
                    ws.Range[ws.Cells[1, 1], ws.Cells[1, intCols]] = headerArray;
                    // AutoFit runs last so the column widths account for both the header and the
                    // data.
                    ws.Columns.AutoFit();  
                }
                // The change reports compare rows tagged This with rows tagged Last. The three
                // report sheets are added even when they end up empty.
                if (Comparison == true) {
                    // Tasks are split by tag; CreateCobraExport sets no tag value other than
                    // "This" or "Last".
                    List<ActivityItems> TaskFileThisList = TaskFilList.Where(x => x.ThisOrLast == "This").ToList();
                    List<ActivityItems> TaskFileLastList = TaskFilList.Where(x => x.ThisOrLast == "Last").ToList();

                    // Left outer join of This tasks to Last tasks on the CobraID+UID key. A This
                    // task with no Last match gets MinValue and MaxValue as its Last dates, so the
                    // date filter below sees a change. A key that appears more than once on a side
                    // produces every pairing.
                    var joinedTaskFileCIDPlusUID = TaskFileThisList.GroupJoin(TaskFileLastList, This => This.CobraIDPlusUID, Last => Last.CobraIDPlusUID,
                        (This, tl) => new {This = This, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, Last) => new {a.This , Last, ThisMinDate = a.This.MinTSD, LastMinDate = (Last != null) ? Last.MinTSD : DateTime.MinValue,
                        ThisMaxDate = a.This.MaxTFD, LastMaxDate = (Last != null) ? Last.MaxTFD : DateTime.MaxValue}).ToList();
                    // Mirror join from Last to This: it finds Last tasks with no This match, which
                    // become deletions, and produces the matched pairs a second time.
                    var joinedTaskFileCIDPlusUIDOpp = TaskFileLastList.GroupJoin(TaskFileThisList, Last => Last.CobraIDPlusUID, This => This.CobraIDPlusUID,
                        (Last, tl) => new {Last = Last, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, This) => new { This, a.Last, ThisMinDate = (This != null) ? This.MinTSD : DateTime.MinValue, LastMinDate = a.Last.MinTSD,
                        ThisMaxDate = (This != null) ? This.MaxTFD : DateTime.MaxValue, LastMaxDate = a.Last.MaxTFD }).ToList();
                    // Both joins build the same anonymous type, so Union can merge them; a matched
                    // pair holds the same two objects in both lists and is kept once. Only pairs
                    // whose start or finish differ survive, so a task whose sums changed but whose
                    // dates did not is absent from this sheet.
                    var joinedTaskFile = joinedTaskFileCIDPlusUID.Union(joinedTaskFileCIDPlusUIDOpp).Where(x => x.LastMinDate != x.ThisMinDate || x.LastMaxDate != x.ThisMaxDate).ToList();

                    Excel.Worksheet EditedTaskDates = workbook.Worksheets.Add();
                    EditedTaskDates.Name = "Task Date Changes";
                    // With no date changes, the sheet stays empty, without even a header row.
                    if (joinedTaskFile.Count > 0) {
                        object[,] arrChange = new object[joinedTaskFile.Count, 50];
                        for (int i = 0; i < joinedTaskFile.Count; i++) {
                            // The change type follows which side exists: This only is Add, both is
                            // Edit, Last only is Delete. This values go to odd indexes 9 to 17 and
                            // Last values to even indexes 10 to 18, pairing each This column with
                            // its Last column. Descriptive fields come from This when present,
                            // otherwise from Last.
                            if (joinedTaskFile[i].This != null) {
                                if (joinedTaskFile[i].Last == null) {
                                    arrChange[i, 0] = "Add";
                                }
                                else {
                                    arrChange[i, 0] = "Edit";
                                    arrChange[i, 10] = joinedTaskFile[i].Last.MinTSD.ToString("MM/dd/yyyy");
                                    arrChange[i, 12] = joinedTaskFile[i].Last.MaxTFD.ToString("MM/dd/yyyy");
                                    arrChange[i, 14] = joinedTaskFile[i].Last.SumValue;
                                    arrChange[i, 16] = joinedTaskFile[i].Last.SumCost;
                                    arrChange[i, 18] = joinedTaskFile[i].Last.SumEV;
                                }
                                arrChange[i, 1] = joinedTaskFile[i].This.CA1;
                                arrChange[i, 2] = joinedTaskFile[i].This.CA2;
                                arrChange[i, 3] = joinedTaskFile[i].This.CA3;
                                arrChange[i, 4] = joinedTaskFile[i].This.WP;
                                arrChange[i, 5] = joinedTaskFile[i].This.MS_NO;
                                arrChange[i, 6] = joinedTaskFile[i].This.Desc;
                                arrChange[i, 7] = joinedTaskFile[i].This.MSName;
                                arrChange[i, 8] = joinedTaskFile[i].This.MSWeight;
                                arrChange[i, 9] = joinedTaskFile[i].This.MinTSD.ToString("MM/dd/yyyy");
                                arrChange[i, 11] = joinedTaskFile[i].This.MaxTFD.ToString("MM/dd/yyyy");
                                arrChange[i, 13] = joinedTaskFile[i].This.SumValue;
                                arrChange[i, 15] = joinedTaskFile[i].This.SumCost;
                                arrChange[i, 17] = joinedTaskFile[i].This.SumEV;
                                arrChange[i, 19] = joinedTaskFile[i].This.UID;
                            }
                            else {
                                arrChange[i, 0] = "Delete";
                                arrChange[i, 1] = joinedTaskFile[i].Last.CA1;
                                arrChange[i, 2] = joinedTaskFile[i].Last.CA2;
                                arrChange[i, 3] = joinedTaskFile[i].Last.CA3;
                                arrChange[i, 4] = joinedTaskFile[i].Last.WP;
                                arrChange[i, 5] = joinedTaskFile[i].Last.MS_NO;
                                arrChange[i, 6] = joinedTaskFile[i].Last.Desc;
                                arrChange[i, 7] = joinedTaskFile[i].Last.MSName;
                                arrChange[i, 8] = joinedTaskFile[i].Last.MSWeight;
                                arrChange[i, 10] = joinedTaskFile[i].Last.MinTSD.ToString("MM/dd/yyyy");
                                arrChange[i, 12] = joinedTaskFile[i].Last.MaxTFD.ToString("MM/dd/yyyy");
                                arrChange[i, 14] = joinedTaskFile[i].Last.SumValue;
                                arrChange[i, 16] = joinedTaskFile[i].Last.SumCost;
                                arrChange[i, 18] = joinedTaskFile[i].Last.SumEV;
                                arrChange[i, 19] = joinedTaskFile[i].Last.UID;
                            }
                        }
						// Columns 2 to 5, which hold indexes 1 to 4, are text-formatted before the
						// write.
						List<int> changeColumns = new List<int>();
                        changeColumns.Add(2);
                        changeColumns.Add(3);
                        changeColumns.Add(4);
                        changeColumns.Add(5);
						foreach (var cc in changeColumns)
						{
							EditedTaskDates.Columns[cc].NumberFormat = "@";
						}
                        if (joinedTaskFile.Count > 0) {
                            EditedTaskDates.Range[EditedTaskDates.Cells[1, 1], EditedTaskDates.Cells[arrChange.GetUpperBound(0)+1, arrChange.GetUpperBound(1)+1]] = arrChange;
                        }

                        // Twenty headers for indexes 0 to 19; the remaining allocated columns stay
                        // blank.
                        string[] headerRow = { "Change Type", "CA1","CA2","CA3","Work Package", "MS_NO", "Desc","MS Description","MS Weight", "Exported Start This",
                            "Exported Start Last", "Exported Finish This", "Exported Finish Last", "Sum Usage This", "Sum Usage Last", "Sum Cost This", "Sum Cost Last",
                            "Sum of EV This", "Sum of EV Last", "UID"};
                        string[,] headerArray = new string[1, headerRow.Length];
                        for (int i = 0; i <= headerRow.GetUpperBound(0); i++){
                            headerArray[0, i] = headerRow[i];
                        }
                        Excel.Worksheet ws = EditedTaskDates;
                        ws.Rows[1].Insert();
                        int intCols = headerArray.GetUpperBound(1) + 1;
                        ws.Range[ws.Cells[1, 1], ws.Cells[1, intCols]] = headerArray;
                        ws.Columns.AutoFit();
                        
                    }

                    // Activities are split by tag, then by whether MS_NO is empty. MS_NO comes
                    // from Convert.ToString, which gives "" rather than null for a blank cell, so
                    // each activity lands in exactly one of the two lists.
                    List<ActivityItems> ActivityThisList = ActivityItemsList.Where(x => x.ThisOrLast == "This").ToList();
                    List<ActivityItems> TaskThisMStasks = ActivityThisList.Where(x => x.MS_NO == "").ToList();
                    List<ActivityItems> TaskThisNONMStasks = ActivityThisList.Where(x => x.MS_NO != "").ToList();
                    List<ActivityItems> ActivityLastList = ActivityItemsList.Where(x => x.ThisOrLast == "Last").ToList();
                    List<ActivityItems> TaskLastMStasks = ActivityLastList.Where(x => x.MS_NO == "").ToList();
                    List<ActivityItems> TaskLastNONMStasks = ActivityLastList.Where(x => x.MS_NO != "").ToList();

                    // Activities that have an MS_NO are matched on MS_NO alone, so equal MS_NO
                    // values under different IDs also pair up.
                    var joinedTaskMSNOThenWPE = TaskThisNONMStasks.GroupJoin(TaskLastNONMStasks, This => This.MS_NO, Last => Last.MS_NO,
                        (This, tl) => new {This = This, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, Last) => new {a.This , Last, ThisMinDate = a.This.MinTSD, LastMinDate = (Last != null) ? Last.MinTSD : DateTime.MinValue,
                        ThisMaxDate = a.This.MaxTFD, LastMaxDate = (Last != null) ? Last.MaxTFD : DateTime.MaxValue}).ToList();
                    var joinedTaskMSNOThenWPO = TaskLastNONMStasks.GroupJoin(TaskThisNONMStasks, Last => Last.MS_NO, This => This.MS_NO,
                        (Last, tl) => new {Last = Last, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, This) => new { This, a.Last, ThisMinDate = (This != null) ? This.MinTSD : DateTime.MinValue, LastMinDate = a.Last.MinTSD,
                        ThisMaxDate = (This != null) ? This.MaxTFD : DateTime.MaxValue, LastMaxDate = a.Last.MaxTFD }).ToList();
                    // Activities with an empty MS_NO are matched on CobraID instead.
                    var joinedMSNOThenWPE2 = TaskThisMStasks.GroupJoin(TaskLastMStasks, This => This.CobraID, Last => Last.CobraID,
                        (This, tl) => new {This = This, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, Last) => new {a.This , Last, ThisMinDate = a.This.MinTSD, LastMinDate = (Last != null) ? Last.MinTSD : DateTime.MinValue,
                        ThisMaxDate = a.This.MaxTFD, LastMaxDate = (Last != null) ? Last.MaxTFD : DateTime.MaxValue}).ToList();
                    var joinedMSNOThenWPO2 = TaskLastMStasks.GroupJoin(TaskThisMStasks, Last => Last.CobraID, This => This.CobraID,
                        (Last, tl) => new {Last = Last, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, This) => new { This, a.Last, ThisMinDate = (This != null) ? This.MinTSD : DateTime.MinValue, LastMinDate = a.Last.MinTSD,
                        ThisMaxDate = (This != null) ? This.MaxTFD : DateTime.MaxValue, LastMaxDate = a.Last.MaxTFD }).ToList();
                    // Each group is unioned and date-filtered on its own, then the two are
                    // concatenated. The groups cannot overlap, since one has an empty MS_NO and
                    // the other does not.
                    var joinedTaskMSNOThenWP = joinedTaskMSNOThenWPE.Union(joinedTaskMSNOThenWPO).Where(x => x.LastMinDate != x.ThisMinDate || x.LastMaxDate != x.ThisMaxDate).Concat(
                        joinedMSNOThenWPE2.Union(joinedMSNOThenWPO2).Where(x => x.LastMinDate != x.ThisMinDate || x.LastMaxDate != x.ThisMaxDate).ToList()).ToList();
                    Excel.Worksheet EditedMSDates = workbook.Worksheets.Add();
                    EditedMSDates.Name = "MS and WP Date Changes";
                    if (joinedTaskMSNOThenWP.Count > 0) {
                        // Same change-type rules and This/Last column pairing as the task sheet,
                        // but with no EV or UID columns: indexes 0 to 16 fill the 17 headers.
                        object[,] arrChangeMS = new object[joinedTaskMSNOThenWP.Count, 50];
                        for (int i = 0; i < joinedTaskMSNOThenWP.Count; i++) {
                            if (joinedTaskMSNOThenWP[i].This != null) {
                                if (joinedTaskMSNOThenWP[i].Last == null) {
                                    arrChangeMS[i, 0] = "Add";
                                }
                                else {
                                    arrChangeMS[i, 0] = "Edit";
                                    arrChangeMS[i, 10] = joinedTaskMSNOThenWP[i].Last.MinTSD.ToString("MM/dd/yyyy");
                                    arrChangeMS[i, 12] = joinedTaskMSNOThenWP[i].Last.MaxTFD.ToString("MM/dd/yyyy");
                                    arrChangeMS[i, 14] = joinedTaskMSNOThenWP[i].Last.SumValue;
                                    arrChangeMS[i, 16] = joinedTaskMSNOThenWP[i].Last.SumCost;
                                }
                                arrChangeMS[i, 1] = joinedTaskMSNOThenWP[i].This.CA1;
                                arrChangeMS[i, 2] = joinedTaskMSNOThenWP[i].This.CA2;
                                arrChangeMS[i, 3] = joinedTaskMSNOThenWP[i].This.CA3;
                                arrChangeMS[i, 4] = joinedTaskMSNOThenWP[i].This.WP;
                                arrChangeMS[i, 5] = joinedTaskMSNOThenWP[i].This.MS_NO;
                                arrChangeMS[i, 6] = joinedTaskMSNOThenWP[i].This.Desc;
                                arrChangeMS[i, 7] = joinedTaskMSNOThenWP[i].This.MSName;
                                arrChangeMS[i, 8] = joinedTaskMSNOThenWP[i].This.MSWeight;
                                arrChangeMS[i, 9] = joinedTaskMSNOThenWP[i].This.MinTSD.ToString("MM/dd/yyyy");
                                arrChangeMS[i, 11] = joinedTaskMSNOThenWP[i].This.MaxTFD.ToString("MM/dd/yyyy");
                                arrChangeMS[i, 13] = joinedTaskMSNOThenWP[i].This.SumValue;
                                arrChangeMS[i, 15] = joinedTaskMSNOThenWP[i].This.SumCost;
                            }
                            else {
                                arrChangeMS[i, 0] = "Delete";
                                arrChangeMS[i, 1] = joinedTaskMSNOThenWP[i].Last.CA1;
                                arrChangeMS[i, 2] = joinedTaskMSNOThenWP[i].Last.CA2;
                                arrChangeMS[i, 3] = joinedTaskMSNOThenWP[i].Last.CA3;
                                arrChangeMS[i, 4] = joinedTaskMSNOThenWP[i].Last.WP;
                                arrChangeMS[i, 5] = joinedTaskMSNOThenWP[i].Last.MS_NO;
                                arrChangeMS[i, 6] = joinedTaskMSNOThenWP[i].Last.Desc;
                                arrChangeMS[i, 7] = joinedTaskMSNOThenWP[i].Last.MSName;
                                arrChangeMS[i, 8] = joinedTaskMSNOThenWP[i].Last.MSWeight;
                                arrChangeMS[i, 10] = joinedTaskMSNOThenWP[i].Last.MinTSD.ToString("MM/dd/yyyy");
                                arrChangeMS[i, 12] = joinedTaskMSNOThenWP[i].Last.MaxTFD.ToString("MM/dd/yyyy");
                                arrChangeMS[i, 14] = joinedTaskMSNOThenWP[i].Last.SumValue;
                                arrChangeMS[i, 16] = joinedTaskMSNOThenWP[i].Last.SumCost;
                            }
                        }
						List<int> changeColumns = new List<int>();
                        changeColumns.Add(2);
                        changeColumns.Add(3);
                        changeColumns.Add(4);
                        changeColumns.Add(5);
						foreach (var cc in changeColumns)
						{
							EditedMSDates.Columns[cc].NumberFormat = "@";
						}
                        if (joinedTaskMSNOThenWP.Count > 0) {
                            EditedMSDates.Range[EditedMSDates.Cells[1, 1], EditedMSDates.Cells[arrChangeMS.GetUpperBound(0)+1, arrChangeMS.GetUpperBound(1)+1]] = arrChangeMS;
                        }
                        string[] headerRow = { "Change Type", "CA1","CA2","CA3", "Work Package", "MS_NO", "Desc", "MS Description", "MS Weight", "Exported Start This",
                            "Exported Start Last", "Exported Finish This", "Exported Finish Last", "Sum Usage This", "Sum Usage Last", "Sum Cost This", "Sum Cost Last"};
                        string[,] headerArray = new string[1, headerRow.Length];
                        for (int i = 0; i <= headerRow.GetUpperBound(0); i++){
                            headerArray[0, i] = headerRow[i];
                        }
                        Excel.Worksheet ws = EditedMSDates;
                        ws.Rows[1].Insert();
                        int intCols = headerArray.GetUpperBound(1) + 1;
                        ws.Range[ws.Cells[1, 1], ws.Cells[1, intCols]] = headerArray;
                        ws.Columns.AutoFit();
                    }
                    // The cost comparison covers only activities with an empty MS_NO, matched on
                    // CobraID; a missing side counts as a cost of 0.00.
                    var joinedCostByTaskCIDthenWPT = TaskThisMStasks.GroupJoin(TaskLastMStasks, This => This.CobraID, Last => Last.CobraID,
                        (This, tl) => new {This = This, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, Last) =>  
                        new {a.This , Last, ThisSC = a.This.SumCost, LastSC = (Last != null) ? Last.SumCost : 0.00}).ToList();
                    var joinedCostByTaskCIDthenWPO = TaskLastMStasks.GroupJoin(TaskThisMStasks, Last => Last.CobraID, This => This.CobraID,
                        (Last, tl) => new {Last = Last, tl }).SelectMany(a => a.tl.DefaultIfEmpty(), (a, This) => 
                        new { This, a.Last, ThisSC = (This != null) ? This.SumCost : 0.00, LastSC = a.Last.SumCost}).ToList();
                    // Pairs are kept when the sums differ exactly. Example: This at 1200.5 with no
                    // Last gives LastSC 0 and an Add row. A new activity whose SumCost is 0
                    // compares equal to the missing side's 0.00 and is left out.
                    var joinedCostByTaskCIDthenWP = joinedCostByTaskCIDthenWPT.Union(joinedCostByTaskCIDthenWPO).Where(x => x.LastSC != x.ThisSC).ToList();
                    Excel.Worksheet CostChanges = workbook.Worksheets.Add();
                    CostChanges.Name = "Cost Changes by WP";
                    // Rows reuse the column layout of the milestone sheet, carrying the exported
                    // start and finish alongside the sums.
                    if (joinedCostByTaskCIDthenWP.Count > 0) {
                        object[,] arrChangeSumCost = new object[joinedCostByTaskCIDthenWP.Count, 50];
                        for (int i = 0; i < joinedCostByTaskCIDthenWP.Count; i++) {
                            if (joinedCostByTaskCIDthenWP[i].This != null) {
                                if (joinedCostByTaskCIDthenWP[i].Last == null) {
                                    arrChangeSumCost[i, 0] = "Add";
                                }
                                else {
                                    arrChangeSumCost[i, 0] = "Edit";
                                    arrChangeSumCost[i, 10] = joinedCostByTaskCIDthenWP[i].Last.MinTSD.ToString("MM/dd/yyyy");
                                    arrChangeSumCost[i, 12] = joinedCostByTaskCIDthenWP[i].Last.MaxTFD.ToString("MM/dd/yyyy");
                                    arrChangeSumCost[i, 14] = joinedCostByTaskCIDthenWP[i].Last.SumValue;
                                    arrChangeSumCost[i, 16] = joinedCostByTaskCIDthenWP[i].Last.SumCost;
                                }
                                arrChangeSumCost[i, 1] = joinedCostByTaskCIDthenWP[i].This.CA1;
                                arrChangeSumCost[i, 2] = joinedCostByTaskCIDthenWP[i].This.CA2;
                                arrChangeSumCost[i, 3] = joinedCostByTaskCIDthenWP[i].This.CA3;
                                arrChangeSumCost[i, 4] = joinedCostByTaskCIDthenWP[i].This.WP;
                                arrChangeSumCost[i, 5] = joinedCostByTaskCIDthenWP[i].This.MS_NO;
                                arrChangeSumCost[i, 6] = joinedCostByTaskCIDthenWP[i].This.Desc;
                                arrChangeSumCost[i, 7] = joinedCostByTaskCIDthenWP[i].This.MSName;
                                arrChangeSumCost[i, 8] = joinedCostByTaskCIDthenWP[i].This.MSWeight;
                                arrChangeSumCost[i, 9] = joinedCostByTaskCIDthenWP[i].This.MinTSD.ToString("MM/dd/yyyy");
                                arrChangeSumCost[i, 11] = joinedCostByTaskCIDthenWP[i].This.MaxTFD.ToString("MM/dd/yyyy");
                                arrChangeSumCost[i, 13] = joinedCostByTaskCIDthenWP[i].This.SumValue;
                                arrChangeSumCost[i, 15] = joinedCostByTaskCIDthenWP[i].This.SumCost;
                            }
                            else {
                                arrChangeSumCost[i, 0] = "Delete";
                                arrChangeSumCost[i, 1] = joinedCostByTaskCIDthenWP[i].Last.CA1;
                                arrChangeSumCost[i, 2] = joinedCostByTaskCIDthenWP[i].Last.CA2;
                                arrChangeSumCost[i, 3] = joinedCostByTaskCIDthenWP[i].Last.CA3;
                                arrChangeSumCost[i, 4] = joinedCostByTaskCIDthenWP[i].Last.WP;
                                arrChangeSumCost[i, 5] = joinedCostByTaskCIDthenWP[i].Last.MS_NO;
                                arrChangeSumCost[i, 6] = joinedCostByTaskCIDthenWP[i].Last.Desc;
                                arrChangeSumCost[i, 7] = joinedCostByTaskCIDthenWP[i].Last.MSName;
                                arrChangeSumCost[i, 8] = joinedCostByTaskCIDthenWP[i].Last.MSWeight;
                                arrChangeSumCost[i, 10] = joinedCostByTaskCIDthenWP[i].Last.MinTSD.ToString("MM/dd/yyyy");
                                arrChangeSumCost[i, 12] = joinedCostByTaskCIDthenWP[i].Last.MaxTFD.ToString("MM/dd/yyyy");
                                arrChangeSumCost[i, 14] = joinedCostByTaskCIDthenWP[i].Last.SumValue;
                                arrChangeSumCost[i, 16] = joinedCostByTaskCIDthenWP[i].Last.SumCost;
                            }
                        }
						List<int> changeColumns = new List<int>();
                        changeColumns.Add(2);
                        changeColumns.Add(3);
                        changeColumns.Add(4);
                        changeColumns.Add(5);
						foreach (var cc in changeColumns)
						{
							CostChanges.Columns[cc].NumberFormat = "@";
						}
                        if (joinedCostByTaskCIDthenWP.Count > 0) {
                            CostChanges.Range[CostChanges.Cells[1, 1], CostChanges.Cells[arrChangeSumCost.GetUpperBound(0)+1, arrChangeSumCost.GetUpperBound(1)+1]] = arrChangeSumCost;
                        }
                        string[] headerRow = { "Change Type", "CA1","CA2","CA3", "Work Package", "MS_NO", "Desc", "MS Description", "MS Weight", "Exported Start This",
                            "Exported Start Last", "Exported Finish This", "Exported Finish Last", "Sum Usage This", "Sum Usage Last", "Sum Cost This", "Sum Cost Last"};
                        string[,] headerArray = new string[1, headerRow.Length];
                        for (int i = 0; i <= headerRow.GetUpperBound(0); i++){
                            headerArray[0, i] = headerRow[i];
                        }
                        Excel.Worksheet ws = CostChanges;
                        ws.Rows[1].Insert();
                        int intCols = headerArray.GetUpperBound(1) + 1;
                        ws.Range[ws.Cells[1, 1], ws.Cells[1, intCols]] = headerArray;
                        ws.Columns.AutoFit();
                    }
                    // Backup sheet listing every exported resource line of both tags in full. If
                    // only not-exported lines exist, the array has no rows, the write is skipped
                    // and the sheet holds just the header.
                    if (CobraItemsList.Count > 0 || NotExportedRAItemsList.Count > 0) {
                        // Indexes 0 to 49 are filled, matching the 50 header names, with the
                        // This/Last tag last at index 49.
                        object[,] allCobraExports = new object[CobraItemsList.Count, 60];
                        for (int i = 0; i < CobraItemsList.Count; i++) {
                            allCobraExports[i, 0] = CobraItemsList[i].CA1;
                            allCobraExports[i, 1] = CobraItemsList[i].CA2;
                            allCobraExports[i, 2] = CobraItemsList[i].CA3;
                            allCobraExports[i, 3] = CobraItemsList[i].WP;
                            allCobraExports[i, 4] = CobraItemsList[i].EVT;
                            allCobraExports[i, 5] = CobraItemsList[i].MS_NO;
                            allCobraExports[i, 6] = CobraItemsList[i].Desc;
                            allCobraExports[i, 7] = CobraItemsList[i].MSName;
                            allCobraExports[i, 8] = CobraItemsList[i].MSWeight;
                            allCobraExports[i, 9] = CobraItemsList[i].StartDate.ToString("MM/dd/yyyy");
                            allCobraExports[i, 10] = CobraItemsList[i].EndDate.ToString("MM/dd/yyyy");
                            allCobraExports[i, 11] = CobraItemsList[i].PC;
                            allCobraExports[i, 12] = CobraItemsList[i].CobraID;
                            allCobraExports[i, 13] = CobraItemsList[i].MSID;
                            allCobraExports[i, 14] = CobraItemsList[i].BLS;
                            allCobraExports[i, 15] = CobraItemsList[i].BLF;
                            allCobraExports[i, 16] = CobraItemsList[i].AS;
                            allCobraExports[i, 17] = CobraItemsList[i].AF;
                            allCobraExports[i, 18] = CobraItemsList[i].S;
                            allCobraExports[i, 19] = CobraItemsList[i].F;
                            allCobraExports[i, 20] = CobraItemsList[i].CAP1;
                            allCobraExports[i, 21] = CobraItemsList[i].CAP2;
                            allCobraExports[i, 22] = CobraItemsList[i].CAP3;
                            allCobraExports[i, 23] = CobraItemsList[i].CAP4;
                            allCobraExports[i, 24] = CobraItemsList[i].CAP5;
                            allCobraExports[i, 25] = CobraItemsList[i].CAP6;
                            allCobraExports[i, 26] = CobraItemsList[i].CAP7;
                            allCobraExports[i, 27] = CobraItemsList[i].CAP8;
                            allCobraExports[i, 28] = CobraItemsList[i].CAP9;
                            allCobraExports[i, 29] = CobraItemsList[i].CAP10;
                            allCobraExports[i, 30] = CobraItemsList[i].CAP11;
                            allCobraExports[i, 31] = CobraItemsList[i].CAP12;
                            allCobraExports[i, 32] = CobraItemsList[i].CAP13;
                            allCobraExports[i, 33] = CobraItemsList[i].CAP14;
                            allCobraExports[i, 34] = CobraItemsList[i].CAP15;
                            allCobraExports[i, 35] = CobraItemsList[i].CAP16;
                            allCobraExports[i, 36] = CobraItemsList[i].CAP17;
                            allCobraExports[i, 37] = CobraItemsList[i].CAP18;
                            allCobraExports[i, 38] = CobraItemsList[i].CAP19;
                            allCobraExports[i, 39] = CobraItemsList[i].CAP20;
                            allCobraExports[i, 40] = CobraItemsList[i].RType;
                            allCobraExports[i, 41] = CobraItemsList[i].Cost;
                            allCobraExports[i, 42] = CobraItemsList[i].Rate;
                            allCobraExports[i, 43] = CobraItemsList[i].Hours;
                            allCobraExports[i, 44] = CobraItemsList[i].Value;
                            allCobraExports[i, 45] = CobraItemsList[i].AHours;
                            allCobraExports[i, 46] = CobraItemsList[i].Heads;
                            allCobraExports[i, 47] = CobraItemsList[i].EarnedValue;
                            allCobraExports[i, 48] = CobraItemsList[i].UID;
                            allCobraExports[i, 49] = CobraItemsList[i].ThisOrLast;
                        }
                        // Like every Add without a position, this sheet goes before the active
                        // sheet, so the report sheets read in reverse order of creation.
                        Excel.Worksheet allExports = workbook.Worksheets.Add();
                        allExports.Name = "Backup Data This vs Last";
                        List<int> textColumns = new List<int>();
                        textColumns.Add(1);
                        textColumns.Add(2);
                        textColumns.Add(3);
                        textColumns.Add(4);
                        textColumns.Add(13);
                        foreach (var tc in textColumns) {
                            allExports.Columns[tc].NumberFormat = "@";
                        }
                        if (CobraItemsList.Count > 0) {
                            allExports.Range[allExports.Cells[1, 1], allExports.Cells[allCobraExports.GetUpperBound(0) + 1, allCobraExports.GetUpperBound(1) + 1]] = allCobraExports;
                        }
                        string[] headerRow = { "CA1","CA2","CA3", "Work Package", "EVT", "MS_NO", "Desc", "MS Description", "MS Weight", "Exported Start", "Exported Finish",
                            "% Complete","ID (Resource File Link)","Defined MS ID", "Baseline Start",
                            "Baseline Finish", "Actual Start", "Actual Finish", "Start", "Finish", "Code 1",
                            "Code 2", "Code 3", "Code 4", "Code 5", "Code 6", "Code 7", "Code 8", "Code 9", "Code 10",
                            "Code 11", "Code 12", "Code 13", "Code 14", "Code 15", "Code 16", "Code 17", "Code 18", "Code 19", "Code 20",
                            "Resource Type", "Cost", "Rate", "Work Usage (Hours)", "Usage", "Available Hours", "FTE", "Earned Value","UID","ThisOrLast"};
                        string[,] headerArray = new string[1, headerRow.Length];
                        for (int i = 0; i <= headerRow.GetUpperBound(0); i++){
                            headerArray[0, i] = headerRow[i];
                        }
                        Excel.Worksheet ws = allExports;
                        ws.Rows[1].Insert();
                        int intCols = headerArray.GetUpperBound(1) + 1;
                        ws.Range[ws.Cells[1, 1], ws.Cells[1, intCols]] = headerArray;
                        ws.Columns.AutoFit();
                    }
                }
                // Nothing is saved; showing the instance hands the unsaved workbooks to the user.
                // The COM references held here are then released.
                xlApp.Visible = true;
                Marshal.FinalReleaseComObject(workbooks);
                Marshal.FinalReleaseComObject(workbook);
                Marshal.FinalReleaseComObject(xlApp);
            }
		}

        /// <summary>
        /// Reads the detail rows of one sheet ("Changes" or "Copy") of the active BCR workbook: one
        /// resource line per row and period with a value, and the rows grouped into activities (by
        /// ID and MS_NO) and tasks (by ID and UID). RateSet ("Primary" or "Secondary") picks the
        /// rates sheet that lists the resources Cobra knows and the stored rate buildups whose wrap
        /// rate prices the hours; the stored calendar gives a period's available hours, else row 2
        /// does. Last tags the rows "Last" instead of "This". Fields without a fixed column are
        /// found by their header in row 2. Null when BCRSettings finds no BCR workbook (it says why).
        /// </summary>
        public ActivityAndResource CreateCobraExport(string SheetName, string RateSet, bool Last)
        {
            // BCRSettings(false, false) supplies the sheets, row count and column numbers used
            // below; StopProcessing makes the method return before anything is read.
            CommonFunctions.BCRSettings bcr = new CommonFunctions.BCRSettings(false, false);
            if (bcr.StopProcessing)
            {
                return null;
            }
            // Any SheetName other than "Copy" reads the main sheet, and any RateSet other than
            // "Secondary" uses the primary rates sheet.
            Excel.Worksheet sheet = SheetName == "Copy" ? bcr.BCRCopySheet : bcr.BCRSheet;
            Excel.Worksheet ratesSheet = RateSet == "Secondary" ? bcr.BCRSecondaryRatesSheet : bcr.BCRPrimaryRatesSheet;
            // One Range read brings the whole block into memory. A multi-cell Value is a one-based
            // object[,], so data[r, c] matches sheet row r and column c. Row 1 of the spread
            // columns holds period end dates; row 2 holds the headers and the fallback hours.
            object[,] data = sheet.Range[sheet.Cells[1, 1], sheet.Cells[bcr.RowCount, bcr.ResourceSpreadFinishColumn]].Value;
            HashSet<string> resources = new HashSet<string>();
            // Resource names come from column 1 of the rates sheet, rows 2 to
            // UsedRange.Rows.Count, one COM call per cell. Matching against them later is exact
            // and case-sensitive.
            for (int i = 2; i <= ratesSheet.UsedRange.Rows.Count; i++)
            {
                resources.Add(Convert.ToString(ratesSheet.Cells[i, 1].Value));
            }
            Dictionary<string, int> header = new Dictionary<string, int>();
            // Scanning from the right and overwriting means that when a header text repeats, the
            // leftmost column wins: "Start" in columns 5 and 9 maps to 5. Headers to the right of
            // CalculatedDateFinishColumnNumber cannot be found.
            for (int c = bcr.CalculatedDateFinishColumnNumber; c >= 1; c--)
            {
                header[Convert.ToString(data[2, c])] = c;
            }
            // Buildups are looked up under the lower-cased rate set plus "ratebuildups", for
            // example "primaryratebuildups". Nothing stored under that key gives an empty list.
            List<ratebuildup> buildups = MyRibbon.LoadRateBuildups(RateSet.ToLower() + "ratebuildups") ?? new List<ratebuildup>();
            // LoadCalendar complains when there is none, so it is asked only once one was imported.
            List<calendar> periods = Properties.Settings.Default.calendarinfo == "" ? null : MyRibbon.LoadCalendar();
            // ActivityFile and TaskFile are filled after the row loop, from tasks.
            ActivityAndResource result = new ActivityAndResource { ResourceFile = new List<CobraItems>(), NotExported = new List<CobraItems>() };
            List<CobraItems> tasks = new List<CobraItems>();
            // Each detail row is read as one task plus zero or more resource lines, one for each
            // spread column holding a nonzero value.
            for (int r = bcr.StartDetailRow; r <= bcr.RowCount; r++)
            {
                // These lambdas capture r, which all iterations share, so they must run inside the
                // current iteration, as they do here. A header missing from row 2 makes field
                // return null, and text then returns "".
                Func<string, object> field = name => header.ContainsKey(name) ? data[r, header[name]] : null;
                Func<string, string> text = name => Convert.ToString(field(name));
                // line() builds a fresh item from the current row on each call. Every resource
                // line is therefore its own object, and the task's running sums stay separate from
                // the lines.
                Func<CobraItems> line = () =>
                {
                    CobraItems item = new CobraItems
                    {
                        CA1 = text("CA1"), CA2 = text("CA2"), CA3 = text("CA3"), WP = text("Work Package"), MS_NO = text("MS_NO"),
                        MSName = text("MS Description"), MSWeight = text("MS Weight"), CobraID = text("ID (Resource File Link)"), MSID = text("Defined MS ID"),
                        BLS = field("Baseline Start"), BLF = field("Baseline Finish"), AS = field("Actual Start"), AF = field("Actual Finish"),
                        Desc = data[r, bcr.TaskNameColumnNum], EVT = data[r, bcr.EVTColumnNum], UID = Convert.ToString(data[r, bcr.UIDColumnNumber]),
                        RType = data[r, bcr.UsageTypeColumnNum], Resource = Convert.ToString(data[r, bcr.ResourceNameColumnNumber]),
                        PC = data[r, bcr.PercentCompleteColumn], S = data[r, bcr.TaskStartColumn], F = data[r, bcr.TaskFinishColumn],
                        TaskStartDate = ToDate(data[r, bcr.TaskStartColumn]), TaskFinishDate = ToDate(data[r, bcr.TaskFinishColumn]),
                        MultiUse = data[r, bcr.MultiuseColumnNumber], UsageColumn = data[r, bcr.UsageColumnNum], ThisOrLast = Last ? "Last" : "This"
                    };
                    // Activity key: CobraID followed by MS_NO, so "A10" and "3" give "A103".
                    item.CobraIDwMS = item.CobraID + item.MS_NO;
                    // CAP1 to CAP20 are set by reflection from the headers "Code 1" to "Code 20".
                    // This needs public instance fields with exactly those names, since GetField
                    // returns null for anything else and the SetValue call then throws.
                    for (int k = 1; k <= 20; k++)
                    {
                        typeof(CobraItems).GetField("CAP" + k).SetValue(item, field("Code " + k));
                    }
                    return item;
                };
                CobraItems task = line();
                // A row with no UID, no resource and no description counts as blank and produces
                // nothing.
                if (task.UID == "" && task.Resource == "" && Convert.ToString(task.Desc) == "")
                {
                    continue;
                }
                // The reason a row's lines are not exported: a missing ID is reported before an
                // unknown resource, and null means the lines are exported.
                string message = task.CobraID == "" ? "No ID (Resource File Link)" : !resources.Contains(task.Resource) ? "Resource '" + task.Resource + "' is not on " + ratesSheet.Name : null;
                // MinValue lets the first period start at the task's start; each later period
                // starts the day after the previous period's end.
                DateTime periodStart = DateTime.MinValue;
                for (int c = bcr.ResourceSpreadStartColumn; c <= bcr.ResourceSpreadFinishColumn; c++)
                {
                    // Row 1 of a spread column holds the end date of its period; a cell that is
                    // not a date gives MinValue.
                    DateTime periodEnd = ToDate(data[1, c]);
                    double value = ToNumber(data[r, c]);
                    // Zero, blank or non-numeric cells make no line, but the period start still
                    // advances below.
                    if (value != 0)
                    {
                        // The line runs over the part of the period that the task covers.
                        CobraItems item = line();
                        item.Value = value;
                        // Example: for a period running from day 1 to day 7, a task running from
                        // day 4 to day 20 gives a line from day 4 to day 7. A task ending on day 5
                        // would end the line there. An unreadable task finish keeps the period
                        // end.
                        item.EndDate = task.TaskFinishDate != DateTime.MinValue && task.TaskFinishDate < periodEnd ? task.TaskFinishDate : periodEnd;
                        item.StartDate = task.TaskStartDate > periodStart ? task.TaskStartDate : periodStart;
                        // When there is no start (the first period with no task start), or the
                        // task starts after this period, the line collapses to its end date.
                        if (item.StartDate == DateTime.MinValue || item.StartDate > item.EndDate)
                        {
                            item.StartDate = item.EndDate;
                        }
                        // The wrap rate in effect is the resource's latest buildup dated on or before the line's end.
                        item.Rate = MyRibbon.WrapRate(buildups, item.Resource, item.EndDate);
                        // A "Cost" row holds currency; any other row holds hours.
                        bool currency = Convert.ToString(item.RType) == "Cost";
                        // Example at rate 50: a "Cost" row of 1000 gives 20 hours and a cost of
                        // 1000, and an hours row of 20 gives a cost of 1000. A zero rate gives 0
                        // hours instead of dividing by zero.
                        item.Hours = currency ? (item.Rate != 0 ? value / item.Rate : 0) : value;
                        item.Cost = currency ? value : value * item.Rate;
                        // The imported calendar entry whose date, with the time ignored, equals
                        // the period end supplies the available hours. Without a calendar or a
                        // matching entry, row 2 of the same column supplies them.
                        calendar period = periods?.FirstOrDefault(p => ToDate((object)p.CalendarDate).Date == periodEnd.Date);
                        item.AHours = period != null ? ToNumber((object)period.CalendarDateHours) : ToNumber(data[2, c]);
                        // Example: 320 hours against 160 available hours gives 2; zero available
                        // hours gives 0.
                        item.Heads = item.AHours != 0 ? item.Hours / item.AHours : 0;
                        // The cell read into PC is used as a plain multiplier: a cost of 1000 with
                        // 0.25 in that cell gives 250.
                        item.EarnedValue = item.Cost * ToNumber(item.PC);
                        // Lines with a message go only to NotExported and add nothing to the
                        // task's sums, so activity and task totals count exported lines only.
                        if (message != null)
                        {
                            item.Message = message;
                            result.NotExported.Add(item);
                        }
                        else
                        {
                            result.ResourceFile.Add(item);
                            task.Value += item.Value;
                            task.Cost += item.Cost;
                            task.EarnedValue += item.EarnedValue;
                        }
                    }
                    // The next period starts the day after this one ends, whether or not this
                    // column had a value.
                    periodStart = periodEnd.AddDays(1);
                }
                // Rows without an ID still yield lines, all of them not exported, but are left out
                // of the activities and tasks.
                if (task.CobraID != "")
                {
                    tasks.Add(task);
                }
            }
            // Activities group tasks by CobraID plus MS_NO, and tasks group them by CobraID plus
            // UID. GroupBy keeps first-appearance order, and no group is empty.
            result.ActivityFile = tasks.GroupBy(x => x.CobraIDwMS).Select(g => Activity(g.ToList())).ToList();
            result.TaskFile = tasks.GroupBy(x => x.CobraID + x.UID).Select(g => Activity(g.ToList())).ToList();
            // ProtectSheet is called on both the main sheet and the copy sheet, whichever one was
            // read.
            bcr.ProtectSheet(bcr.BCRSheet, true);
            bcr.ProtectSheet(bcr.BCRCopySheet, true);
            return result;
        }

        // One activity (or task) from its rows: the first row's fields, the EVTs found, the task
        // date range and the sums.
        private static ActivityItems Activity(List<CobraItems> g)
        {
            // The first row supplies every descriptive field, so when rows of one group disagree
            // on those fields, only the first row's values are kept.
            CobraItems f = g[0];
            // MEVT joins the distinct EVT texts in first-appearance order, so "A", "B", "A" give
            // "A,B". MinTSD and MaxTFD span all rows; a row with an unreadable start pulls MinTSD
            // down to MinValue. The sums add up the per-task totals of exported lines.
            ActivityItems a = new ActivityItems
            {
                CobraID = f.CobraID, CA1 = f.CA1, CA2 = f.CA2, CA3 = f.CA3, WP = f.WP, MS_NO = f.MS_NO, MSID = f.MSID, MSName = f.MSName,
                MSWeight = f.MSWeight, Desc = Convert.ToString(f.Desc), CobraIDwMS = f.CobraIDwMS, UID = f.UID, CobraIDPlusUID = f.CobraID + f.UID,
                MEVT = string.Join(",", g.Select(x => Convert.ToString(x.EVT)).Distinct()), MinTSD = g.Min(x => x.TaskStartDate), MaxTFD = g.Max(x => x.TaskFinishDate),
                BLS = f.BLS, BLF = f.BLF, AS = f.AS, AF = f.AF, S = f.S, F = f.F, RType = f.RType, PC = f.PC, MultiUse = f.MultiUse, UsageColumn = f.UsageColumn,
                SumValue = g.Sum(x => x.Value), SumCost = g.Sum(x => x.Cost), SumEV = g.Sum(x => x.EarnedValue), ThisOrLast = f.ThisOrLast
            };
            // CAP fields are copied by name, so both types need matching public fields CAP1 to
            // CAP20.
            for (int k = 1; k <= 20; k++)
            {
                typeof(ActivityItems).GetField("CAP" + k).SetValue(a, typeof(CobraItems).GetField("CAP" + k).GetValue(f));
            }
            return a;
        }

        // A cell's date or number, also when held as text; anything else gives MinValue or 0.
        private static DateTime ToDate(object o)
        {
            DateTime d;
            // A DateTime is returned as is. Anything else is parsed from its text with the current
            // culture, so a plain number gives MinValue unless its text reads as a date.
            return o is DateTime t ? t : DateTime.TryParse(Convert.ToString(o), out d) ? d : DateTime.MinValue;
        }

        /// <summary>
        /// Parses the value's text with the current culture; null, empty text and anything that is
        /// not a number give 0, which the callers treat as no value.
        /// </summary>
        private static double ToNumber(object o)
        {
            double n;
            return double.TryParse(Convert.ToString(o), out n) ? n : 0;
        }
    }
}
