/*
 * Builds a Cobra rate worksheet in Excel by joining two exports the user picks: a resource
 * calculation export and a rate file export. CreateRateFile opens each workbook in a single Excel
 * instance held in the class field xlApp. For each workbook it checks the column count and one
 * header cell, copies the used range into RateCalculations or Rates objects, and closes it. For
 * each resource and each effective date, it walks the calculation lines in Line order and finds
 * the latest rate in effect. It compounds values of earlier lines into a wrap rate and a
 * "+"-joined buildup string, then writes one row per resource and date into a new, visible
 * workbook under a header row.
 */
namespace WelviRix
{
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Forms;

    internal partial class CobraImport
    {   
        /// <summary>
        /// Runs on the calling UI thread from start to finish. Picking no file in a dialog leaves
        /// that list empty, and an empty list makes the method skip the join and simply quit Excel.
        /// </summary>
        public void CreateRateFile()
        {      
            // The same Excel instance opens both input workbooks and holds the output workbook. It
            // is kept in the field xlApp, which the cleanup code in every branch below quits or
            // releases.
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbooks xlWorkBooks = xlApp.Workbooks;            

            Microsoft.Office.Interop.Excel.Workbook xlTempWorkbook;
            Microsoft.Office.Interop.Excel.Workbook xlWorkBook;
            // Passed to Workbooks.Add near the end to ask for a default new workbook.
            object misValue = System.Reflection.Missing.Value;

            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Title = "Select a Cobra Resource Calculation Export. Row 1 headers required.";
            openFileDialog1.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

            Progress.ChangeMessage("Choose a Rate Calculation File", "Choose a Rate Calculation File");
            openFileDialog1.ShowDialog();

            List<RateCalculations> calculationRows = new List<RateCalculations>();

            // The ShowDialog result is not checked. An empty FileName is what marks a cancelled
            // dialog here.
            if(openFileDialog1.FileName != null && openFileDialog1.FileName != "")
            {
                Progress.ChangeMessage("Opening Rate Calculation File", "Opening Rate Calculation File");
                xlTempWorkbook = xlWorkBooks.Open(openFileDialog1.FileName);
                // Worksheets[1] is the first sheet of the workbook just opened. UsedRange covers
                // only the populated block, so its column count matches the export's width.
                Microsoft.Office.Interop.Excel.Range range = xlApp.Worksheets[1].UsedRange;

                // The row loop below reads columns 1 to 20 without checking the width, so narrower
                // sheets are turned away here. Excel is closed and released before returning.
                if (range.Columns.Count < 20)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Calculation File must have at least 20 Columns.\r\n\r\nThe standard Export Calculations report from Cobra 5.1+ is recommended");
                    xlTempWorkbook.Close();
                    xlApp.Quit();
                    Marshal.FinalReleaseComObject(xlTempWorkbook);
                    Marshal.FinalReleaseComObject(xlWorkBooks);
                    Marshal.FinalReleaseComObject(xlApp);
                    return;
                }

                // Cell (1,6) is the header of the sixth column. A mismatch only warns the user:
                // Yes continues with the same positional column mapping, and No shuts Excel down.
                if (range.Cells[1, 6].Value != "Line")
                {
                    string Message;
                    string Caption;
                   
                    Message = "Line should be the name of the sixth column. Could happen if no headers were exported.\r\n\r\nThe standard Export Rates report from Cobra 5.1+ is recommended\r\n\r\nWould you like to Continue?";
                    Caption = "Wrong Rate File Warning";
                    int result;

                    result = (int)MessageBox.Show(new Form { TopMost = true }, Message, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == (int)DialogResult.No)
                    {
                        xlTempWorkbook.Close();
                        xlApp.Quit();
                        Marshal.FinalReleaseComObject(xlTempWorkbook);
                        Marshal.FinalReleaseComObject(xlWorkBooks);
                        Marshal.FinalReleaseComObject(xlApp);
                        return;
                    }
                }

                // Value of a multi-cell range is a 1-based two-dimensional object array, so the
                // loop runs from row 1 to GetUpperBound(0). The workbook can be closed first
                // because the data has already been copied out. The header row is copied as well.
                // Rows whose ResourceFile is "Resource File" are dropped later, when the resource
                // list is built.
                var values = range.Value;
                xlTempWorkbook.Close();
                for (int row = 1; row <= values.GetUpperBound(0); ++row)
                {
                    // Each field is taken by position, columns 1 to 20, with no conversion.
                    RateCalculations r = new RateCalculations();
                    r.ResourceFile = values[row, 1];
                    r.Resource = values[row, 2];
                    r.Description = values[row, 3];
                    r.FieldName = values[row, 4];
                    r.Result = values[row, 5];
                    r.Line = values[row, 6];
                    r.Units = values[row, 7];
                    r.RateSet = values[row, 8];
                    r.Currency = values[row, 9];
                    r.ResultCode = values[row, 10];
                    r.Source1 = values[row, 11];
                    r.Source2 = values[row, 12];
                    r.Source3 = values[row, 13];
                    r.Source4 = values[row, 14];
                    r.Source5 = values[row, 15];
                    r.Source6 = values[row, 16];
                    r.Source7 = values[row, 17];
                    r.Source8 = values[row, 18];
                    r.Source9 = values[row, 19];
                    r.Source10 = values[row, 20];
                    calculationRows.Add(r);
                }
            }
  
            // This second dialog opens even when the first was cancelled. In that case
            // calculationRows is empty and the join below is skipped.
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Title = "Select a Cobra Rate File Export. Row 1 headers required.";
            openFileDialog1.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

            Progress.ChangeMessage("Choose a Rate File", "Choose a Rate File");
            openFileDialog1.ShowDialog();

            List<Rates> rateRows = new List<Rates>();
            if(openFileDialog1.FileName != null && openFileDialog1.FileName != "")
            {
                xlTempWorkbook = xlWorkBooks.Open(openFileDialog1.FileName);
                Microsoft.Office.Interop.Excel.Range range = xlApp.Worksheets[1].UsedRange;

                // Only columns 1 to 5 are read from this file, so five is the minimum width.
                if (range.Columns.Count < 5)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Rate File must have at least 5 Columns.\r\n\r\nThe standard Export Rates report from Cobra 5.1+ is recommended");
                    xlTempWorkbook.Close();
                    xlApp.Quit();
                    Marshal.FinalReleaseComObject(xlTempWorkbook);
                    Marshal.FinalReleaseComObject(xlWorkBooks);
                    Marshal.FinalReleaseComObject(xlApp);
                    return;
                }

                // Checks that the fourth column's header is "Date". As with the first file,
                // answering Yes continues with the same column layout.
                if (range.Cells[1, 4].Value != "Date")
                {
                    string Message;
                    string Caption;
                    
                    Message = "Date should be the name of the fourth column.\r\n\r\nThe standard Export Rates report from Cobra 5.1+ is recommended\r\n\r\nWould you like to Continue?";
                    Caption = "Wrong Calculation File Warning";
                    int result;

                    result = (int)MessageBox.Show(new Form { TopMost = true }, Message, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == (int)DialogResult.No)
                    {
                        xlTempWorkbook.Close();
                        xlApp.Quit();
                        Marshal.FinalReleaseComObject(xlTempWorkbook);
                        Marshal.FinalReleaseComObject(xlWorkBooks);
                        Marshal.FinalReleaseComObject(xlApp);
                        return;
                    }
                }

                // Copied the same way as the calculation file, header row included.
                var values = range.Value;
                xlTempWorkbook.Close();
                for (int row = 1; row <= values.GetUpperBound(0); ++row)
                {
                    Rates rr = new Rates();
                    // The first three columns are converted to strings, so the RateSet join below
                    // compares text. Date and Value keep the types Excel returned, and the date
                    // comparisons and multiplications below use them as they are.
                    rr.RateFile = Convert.ToString(values[row, 1]);
                    rr.RateSet = Convert.ToString(values[row, 2]);
                    rr.RateDescription = Convert.ToString(values[row, 3]);
                    rr.Date = values[row, 4];
                    rr.Value = values[row, 5];
                    rateRows.Add(rr);
                }
            }

            // Only the join and the output are inside this try. Errors while reading the two files
            // are not caught here.
            try
            {
                List<VELLENORates> rateRecords = new List<VELLENORates>();
                string rateFile = "";
                
                //Join Records
                if (rateRows.Count > 0 && calculationRows.Count > 0)
                {
                    // Takes the last of the distinct RateFile values, in order of first
                    // appearance. For example, values P, Q, P give P, Q, so every output row gets
                    // Q.
                    rateFile = Convert.ToString(rateRows.Select(s => s.RateFile).Distinct().ToList()[rateRows.Select(s => s.RateFile).Distinct().ToList().Count - 1]);

                    // Among rows whose Currency starts with "T", takes the first FieldName listed
                    // for each resource. These names lead the buildup columns of the output, ahead
                    // of any other field names.
                    List<dynamic> ratesets = calculationRows.Where(r => Convert.ToString(r.Currency).StartsWith("T")).GroupBy(r => r.Resource).Select(g => g.Select(x => x.FieldName).FirstOrDefault()).Distinct().ToList();
                    // Leaves out header rows by their ResourceFile text. Each remaining distinct
                    // Resource is processed once.
                    List<dynamic> resources = calculationRows.Where(w => w.ResourceFile != "Resource File").Select(x => x.Resource).Distinct().ToList();
                    int counter = 1;
                    int totalresources = resources.Count;

                    foreach (var resource in resources)
                    {
                        // Progress and the cancel flag are checked only when
                        // UpdateElapsedTime(UpdateInterval) returns true, not on every resource.
                        if (Progress.UpdateElapsedTime(UpdateInterval))
                        {
                            // Fraction of resources reached, rounded to two places. For example,
                            // counter 1 of 3 gives 0.33.
                            double progress = System.Math.Round((double)counter / (double)totalresources, 2);
                            // Cancelling closes the progress form, quits and releases Excel, and
                            // returns before any workbook is built.
                            if (Progress.cancel)
                            {
                                Progress.ProgressForm.Close();
                                Progress.ProgressForm.Dispose();
                                try
                                {
                                    xlApp.Quit();
                                    Marshal.FinalReleaseComObject(xlWorkBooks);
                                    Marshal.FinalReleaseComObject(xlApp);
                                }
                                catch { }
                                return;
                            }
                            Progress.UpdateProgress(progress, "Creating Resource Records", "Creating record " + counter + " of " + totalresources + ".  " + resource);
                            // Lets pending window messages, such as those for the progress form,
                            // be handled while this loop holds the thread.
                            System.Windows.Forms.Application.DoEvents();
                        }
                        // Incremented on every resource, whether or not the progress display was
                        // updated.
                        counter++;

                        // Rows with ResultCode "F" are left out. Line order matters because a
                        // row's sources can only draw on values of rows already added to buildup
                        // for the same date.
                        List<RateCalculations> rates = calculationRows.Where(x => x.Resource == resource && x.ResultCode != "F").OrderBy(o => o.Line).ToList();
                        
                        // Groups the resource's rows by RateSet and joins each group key to every
                        // rate row with the same RateSet. The result is every dated value of every
                        // rate set this resource uses.
                        var resultsDatesValues = rates.GroupBy(c => c.RateSet).Join(rateRows,
                                                                grp => grp.FirstOrDefault<RateCalculations>().RateSet,
                                                                rt => rt.RateSet,
                                                                (grp, rt) => new { rt.RateSet, rt.Date, rt.Value }).ToList();

                        // Each distinct date among those values becomes one output date for this
                        // resource. Dates are sorted by their date part.
                        foreach (var resourcedate in resultsDatesValues.Select(x => x.Date).OrderBy(o => o.Date).Distinct().ToList())
                        {
                            // buildup maps each FieldName processed so far to its own value for
                            // this date. wrapRate accumulates across the "T" rows of the same
                            // date.
                            Dictionary<string, double> buildup = new Dictionary<string, double>();
                            double wrapRate = 0;
                            foreach (var rate in rates)
                            {
                                // Picks the latest value of this row's rate set dated on or before
                                // the current date. For rates at D1 < D2, any date from D1 up to,
                                // but not including, D2 gets D1's value.
                                var match = resultsDatesValues.Where(x => (x.RateSet == rate.RateSet)).OrderByDescending(x => x.Date).FirstOrDefault(x => x.Date <= resourcedate);
                                // A row that has a rate set but no rate in effect yet ends this
                                // date's loop. Later lines then get no record for this date.
                                if (match == null && rate.RateSet != null && rate.RateSet.Trim() != "")
                                {
                                    break;
                                }
                                string[] source = new string[10] { rate.Source1,
                                                                    rate.Source2,
                                                                    rate.Source3,
                                                                    rate.Source4,
                                                                    rate.Source5,
                                                                    rate.Source6,
                                                                    rate.Source7,
                                                                    rate.Source8,
                                                                    rate.Source9,
                                                                    rate.Source10};
                                string buildupStr = "";
                                // total starts at 1, so a row with no usable sources multiplies
                                // its own rate by 1.
                                double total = 1;
                                double wrapBuildup = 0;
                                for (int i = 0; i < 10; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(source[i]))
                                    {
                                        // A source name that no earlier row has added to buildup
                                        // is ignored. It affects neither total nor the string.
                                        if (buildup.ContainsKey(source[i]))
                                        {
                                            // The first source sets total to its value, and each
                                            // later one multiplies total by (1 + value). For
                                            // example, values 0.2 then 0.1 give 0.2, then 0.2 +
                                            // 0.02 = 0.22.
                                            if (i == 0) { total = total * buildup[source[i]]; }
                                            else { total = total + (total * buildup[source[i]]); }
                                            if (buildupStr == "")
                                            {
                                                buildupStr = Convert.ToString(buildup[source[i]]);
                                            }
                                            else
                                            {
                                                buildupStr = buildupStr + "+" + buildup[source[i]];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The first blank source ends the source list. If all ten
                                        // sources are filled, wrapRate is left unchanged for this
                                        // row.
                                        if (Convert.ToString(rate.Currency).StartsWith("T") == true)
                                        {

                                            // For a "T" row with a rate in effect, adds total
                                            // times that rate. For example, 0.22 × 0.05 adds
                                            // 0.011. A "T" row with a blank rate set has no match
                                            // and sets wrapRate back to 1.
                                            if (match != null)
                                            {
                                                wrapRate += total * match.Value;
                                                break;
                                            }
                                            else
                                            {
                                                wrapRate = 1;
                                                break;
                                            }
                                            
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                                // A blank rate set counts as 1. Otherwise match is non-null at
                                // this point, because a missing rate already broke out of the loop
                                // above.
                                if(rate.RateSet == null || rate.RateSet.Trim() == "")
                                {
                                    wrapBuildup = 1;
                                }
                                else
                                {
                                    wrapBuildup = match.Value;
                                }
                                if (buildupStr == "")
                                {
                                    buildupStr = Convert.ToString(wrapBuildup);
                                }
                                else
                                {
                                    buildupStr = buildupStr + "+" + wrapBuildup;
                                }
                                
                                // Add throws if the same FieldName comes up twice for one resource
                                // and date. That exception ends in the catch at the bottom.
                                buildup.Add(Convert.ToString(rate.FieldName), wrapBuildup);
                                // Only "T" rows produce output records. Other rows only feed
                                // values into buildup for later lines.
                                if (Convert.ToString(rate.Currency).StartsWith("T") == true)
                                {
                                    VELLENORates rateRecord = new VELLENORates();
                                    rateRecord.Resource = rate.Resource;
                                    rateRecord.FieldName = rate.FieldName;
                                    rateRecord.Date = resourcedate;
                                    rateRecord.Value = wrapBuildup;
                                    // Trims the string in a fixed order, each check applied once.
                                    // "1+0.05" loses its leading "1+" and becomes "0.05", and
                                    // "0.2+1" loses its trailing "+1" and becomes "0.2". A
                                    // trailing "+0", or a lone "0", clears the string entirely.
                                    if (buildupStr.Length >= 2 && buildupStr.Substring(0, 2) == "1+")
                                    {
                                        buildupStr = buildupStr.Substring(2);
                                    }
                                    if (buildupStr.Length >= 2 && buildupStr.Substring(0, 2) == "0+")
                                    {
                                        buildupStr = buildupStr.Substring(2);
                                    }
                                    if (buildupStr.Length >= 2 && buildupStr.Substring(buildupStr.Length - 2) == "+0")
                                    {
                                        buildupStr = "";
                                    }
                                    if (buildupStr.Length >= 2 && buildupStr.Substring(buildupStr.Length - 2) == "+1")
                                    {
                                        buildupStr = buildupStr.Substring(0, buildupStr.Length - 2);
                                    }
                                    if (buildupStr == "0")
                                    {
                                        buildupStr = "";
                                    }
                                    rateRecord.BuildupString = buildupStr;
                                    rateRecord.Line = rate.Line;
                                    // This is the running sum for the date so far, not just this
                                    // row's share.
                                    rateRecord.WrapRate = wrapRate;
                                    rateRecords.Add(rateRecord);
                                }
                            }
                        }
                    }

                    Progress.ChangeMessage("Creating Excel Workbook", "Creating Excel Workbook");
                    
                    // Each resource and date pair becomes one output row. Its records are the "T"
                    // lines in the order they were added.
                    var Final = rateRecords.GroupBy(r => new { r.Resource, r.Date })
                                        .Select(g => new { g.Key.Resource, g.Key.Date, Data = g.ToList() })
                                        .ToList();

                    int count = Final.Count();
                    // Field names of all records, in order of first appearance. They are added
                    // after the rate set names in BuildupFields, skipping names already present.
                    List<dynamic> AllBuildupFields = rateRecords.Select(x => x.FieldName).Distinct().ToList();
                    List<string> BuildupFields = new List<string>();

                    foreach (var j in ratesets)
                    {
                        BuildupFields.Add(j);
                    }

                    foreach (var k in AllBuildupFields)
                    {
                        if (!BuildupFields.Contains(k))
                        {
                            BuildupFields.Add(k);
                        }
                    }
                    


                    //Pad out to 15 Buildups Columns
                    if(BuildupFields.Count < 15)
                    {
                        // Pads with empty names so indexes 0 to 14 exist for the header array.
                        // When there are more than 15 names, only the first 15 get a column.
                        for (int i = BuildupFields.Count + 1; i <= 15; i++)
                        {
                            BuildupFields.Add("");
                        }
                    }
                    
                    
                    
                    // Four fixed columns, 15 buildup columns and five Code columns, 24 in all. The
                    // results array never fills the Code columns.
                    string[] headers = new string[24] { "Rate File", "Rate Name", "Date", "Wrap Rate", BuildupFields[0], BuildupFields[1], BuildupFields[2]
                                                           , BuildupFields[3], BuildupFields[4], BuildupFields[5], BuildupFields[6], BuildupFields[7]
                                                           , BuildupFields[8], BuildupFields[9], BuildupFields[10], BuildupFields[11], BuildupFields[12]
                                                           , BuildupFields[13], BuildupFields[14], "Code 1", "Code 2", "Code 3", "Code 4", "Code 5"};
                    int headerCount = headers.Length;
                    

                    // One row per resource and date group, and one column per header.
                    object[,] results = new object[count, headers.Length];
                    int rowIndex = 0;
                    int fixedColumnCount = 4;

                    foreach(var x in Final)
                    {
                        // Every record of a group writes to the same row, because rowIndex only
                        // advances per group. Columns 0 to 3 therefore end up with the group's
                        // last record, the last "T" line in Line order, whose WrapRate holds the
                        // full sum for that date.
                        foreach(var y in x.Data)
                        {
                            results[rowIndex, 0] = rateFile;
                            results[rowIndex, 1] = y.Resource;
                            results[rowIndex, 2] = y.Date;
                            results[rowIndex, 3] = y.WrapRate;
                            for (int i = 0; i < 15; i++)
                            {
                                // A field's buildup string goes into the column whose header
                                // matches its field name. Only the first 15 names have a
                                // column; the Code columns follow them.
                                if ((BuildupFields[i] == y.FieldName))
                                {
                                    // For example, a field at BuildupFields index 2 lands in array
                                    // column 6, the seventh column on the sheet.
                                    int col = i + fixedColumnCount;
                                    results[rowIndex, col] = y.BuildupString;
                                    break;
                                }
                            }
                        }
                        rowIndex++;
                    }

                    //Workbook
                    xlWorkBooks = xlApp.Workbooks;
                    // The output goes into a new workbook of the same Excel instance that read the
                    // inputs.
                    xlWorkBook = xlWorkBooks.Add(misValue);
                    Microsoft.Office.Interop.Excel.Worksheet xlWorkSheet;

                    xlWorkSheet = xlWorkBook.Worksheets.Add();
                    xlWorkSheet.Name = "VELLENO Rates";
                    // Column 2 holds the resource names and is set to text, so names that look
                    // like numbers keep their exact form.
                    xlWorkSheet.Columns[2].NumberFormat = "@";

                    //Load Data
                    int lastRow = results.GetUpperBound(0) + 1;
                    // Converts 0-based array bounds to 1-based cell counts. For example, 10 groups
                    // give lastRow 10 and lastCol 24.
                    int lastCol = results.GetUpperBound(1) + 1;        

                    // Assigning the two-dimensional array to the range writes all the data in one
                    // COM call, starting at row 1.
                    xlWorkSheet.Range[xlWorkSheet.Cells[1, 1], xlWorkSheet.Cells[lastRow, lastCol]] = results;

                    // Inserting a row at the top shifts the data down one row, which frees row 1
                    // for the header written next.
                    xlWorkSheet.Rows[1].Insert();
                    string[,] header = new string[1, headerCount];
                    for (int i = 0; i <= headers.GetUpperBound(0); i++)
                    {
                        header[0, i] = Convert.ToString(headers[i]);
                    }
                    xlWorkSheet.Range[xlWorkSheet.Cells[1, 1], xlWorkSheet.Cells[1, headerCount]] = header;

                    xlWorkSheet.Columns.AutoFit();
                    // Excel is made visible and is not quit, so the user is left with the finished
                    // workbook open.
                    xlApp.Visible = true;
                    
                    
                    // Only the .NET references are released here. The visible Excel instance stays
                    // open for the user.
                    Marshal.FinalReleaseComObject(xlWorkSheet);
                    Marshal.FinalReleaseComObject(xlWorkBook);
                    Marshal.FinalReleaseComObject(xlWorkBooks);
                    Marshal.FinalReleaseComObject(xlApp);
                }
                else
                {
                    // A cancelled dialog leaves nothing to join, so Excel is quit as well.
                    xlApp.Quit();
                    Marshal.FinalReleaseComObject(xlWorkBooks);
                    Marshal.FinalReleaseComObject(xlApp);
                }
            }
            catch
            {
                // Any failure in the join or the output ends with this message. Excel is quit and
                // released without showing a workbook.
                MessageBox.Show(new Form { TopMost = true }, "Something went wrong. Make sure the Calculation and Rate File are standard exports from Cobra 5.1+. If correct, please contact the administator/support.");

                // Quit runs before the release calls, so no hidden Excel process is left behind
                // after the message.
                xlApp.Quit();
                Marshal.FinalReleaseComObject(xlWorkBooks);
                Marshal.FinalReleaseComObject(xlApp);
            }      
        }
    }
}
