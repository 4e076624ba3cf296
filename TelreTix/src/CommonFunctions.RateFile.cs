/*
 * Reads the standard pay rates from cost rate table A of every resource in the active Microsoft
 * Project file, or from each loaded subproject when the project has subprojects, and writes them
 * to a new Excel workbook. CreateRateFile first collects one RateItems row per pay rate in a list.
 * It then copies the rows into a two-dimensional object array so that the "Rates" sheet is filled
 * by one range assignment, after which a header row is inserted above the data.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Interop.Excel;
using System.IO;
using System.Collections.Generic;
using Path = System.IO.Path;
using Microsoft.Office.Core;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms.DataVisualization.Charting;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace TelreTix
{
    partial class CommonFunctions
    {
        public static bool ActivateCobraSheet = false;
        /// <summary>
        /// Converted once when the type is initialized; a setting that is not valid integer text
        /// makes this conversion throw.
        /// </summary>
        public static int UpdateInterval = System.Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);
        public bool DoNotExportCA2 = Properties.Settings.Default.ChbCA2;
        public bool DoNotExportCA3 = Properties.Settings.Default.ChbCA3;
        public bool AskToCalcSubs = true;
        public bool AskShowOptions = true;
        public static bool FieldError = false;
        public PjFieldType ResourceFieldType = PjFieldType.pjResource;
        private List<DateTime> PeriodEndList = new List<DateTime>();
        private List<DateTime> PeriodStartList = new List<DateTime>();
        private List<TCAPPivot> TotalCAPPivotList = new List<TCAPPivot>();
        public char[] NumCharArray = "0123456789.,".ToCharArray();
        public bool CurveData = Properties.Settings.Default.CAPCurve;
        public bool EnableEventsShowWarning = Properties.Settings.Default.ChbEnableEvents;
        
        public void CreateRateFile()
        {
            pj = App.ActiveProject;
            // Selects cost rate table A, the first of Project's lettered cost rate tables, for
            // every resource.
            string payRate = "A";
            List<RateItems> rateList = new List<RateItems>();
            // When subprojects exist, only their resources are read and the master project's own
            // resource list is not used.
            if (pj.Subprojects.Count > 0)
            {
                foreach (Subproject sp in App.ActiveProject.Subprojects)
                {
                    try
                    {
                        foreach (Microsoft.Office.Interop.MSProject.Resource r in sp.SourceProject.Resources.Cast<Microsoft.Office.Interop.MSProject.Resource>().Where(x => x != null))
                        {
                            foreach (PayRate rate in r.CostRateTables[payRate].PayRates)
                            {
                                RateItems item = new RateItems();
                                item.RateFile = sp.SourceProject.Name;
                                item.RateName = r.Name;
                                // The effective date becomes month/day/four-digit-year text, so
                                // the fifth of March gives "03/05/" followed by the year.
                                dynamic date = rate.EffectiveDate.ToString("MM/dd/yyyy");
                                try { date = date.ToString("MM/dd/yyyy"); } catch { }
                                item.Date = date;  
                                dynamic cwr = rate.StandardRate;
                                try
                                {
                                    // Keeps the text before the "/" in the rate.
                                    // When there is no "/", IndexOf gives -1, Substring
                                    // throws, and the catch keeps the whole value. The same
                                    // happens when StandardRate is not a string.
                                    cwr = cwr.Substring(0, cwr.IndexOf("/"));
                                }
                                catch
                                {

                                }
                                // Both rate columns get the same trimmed value, which later lands
                                // under both "Wrap Rate" and "Effective Rate".
                                item.WrapRate = cwr;
                                item.ProjectRate = cwr;
                                   
                                rateList.Add(item);
                            }

                        }
                    }
                    //Catch window reporting that a file is not loaded
                    catch
                    {
                        // This form is never displayed; it only serves as a topmost owner so that
                        // the message box appears in front of other windows.
                        Form owner = new Form { TopMost = true };
                        // The subproject is named by its path, which needs no source project.
                        MessageBox.Show(owner, "All Subprojects must be loaded. Will continue without loading " + sp.Path);
                        // A subproject that throws is skipped and the loop goes on to the next
                        // one. Rows already collected from it and earlier subprojects are still
                        // written.
                        continue;
                    }
                }
            }
            else
            {
                // Blank rows of the resource sheet come back as null resources and are skipped.
                foreach (Microsoft.Office.Interop.MSProject.Resource r in pj.Resources.Cast<Microsoft.Office.Interop.MSProject.Resource>().Where(x => x != null))
                {
                    // Each resource adds one row for every pay rate entry in table A, so a
                    // resource with three rate changes gives three rows.
                    foreach (PayRate rate in r.CostRateTables[payRate].PayRates)
                    {
                        RateItems item = new RateItems();
                        item.RateFile = pj.Name;
                        item.RateName = r.Name;
                        dynamic date = rate.EffectiveDate.ToString("MM/dd/yyyy");
                        try { date = date.ToString("MM/dd/yyyy"); } catch { }
                        item.Date = date;
                        dynamic cwr = rate.StandardRate;
                        try
                        {
                            // As in the subproject loop, a value such as "$50.00/h" becomes
                            // "$50.00", while a value with no "/" stays whole.
                            cwr = cwr.Substring(0, cwr.IndexOf("/"));
                        }
                        catch
                        {

                        }
                        item.WrapRate = cwr;
                        item.ProjectRate = cwr;

                        rateList.Add(item);
                    }

                }


            }
            // When no rates were found, Excel is never started and nothing is shown.
            if (rateList.Count > 0)
            {
                xlApp = new Microsoft.Office.Interop.Excel.Application();
                Microsoft.Office.Interop.Excel.Workbooks wbs = xlApp.Workbooks;
                Microsoft.Office.Interop.Excel.Workbook wb = wbs.Add();
                // Ten columns are allocated, but only the first five are filled; the others stay
                // null and are written as empty cells.
                object[,] output = new object[rateList.Count, 10];

                for (int i = 0; i < rateList.Count; i++)
                {
                    output[i, 0] = rateList[i].RateFile;
                    output[i, 1] = rateList[i].RateName;
                    output[i, 2] = rateList[i].Date;
                    output[i, 3] = rateList[i].WrapRate;
                    output[i, 4] = rateList[i].ProjectRate;
                }

                var dataSheet = (Microsoft.Office.Interop.Excel.Worksheet)wb.Worksheets.Add();

                dataSheet.Name = "Rates";
                ((Microsoft.Office.Interop.Excel.Range)dataSheet.Columns[2, Type.Missing]).NumberFormat = "@";
                // The target range is sized from the array bounds; three rates give A1:J3.
                dataSheet.Range[dataSheet.Cells[1, 1], dataSheet.Cells[output.GetUpperBound(0) + 1, output.GetUpperBound(1) + 1]] = output;
                string[] dataHeaders = { "Rate File", "Rate Name", "Date", "Wrap Rate", "Effective Rate" };
                string[,] dataHeadersIs = new string[1, dataHeaders.Length];
                for (int c = 0; c <= dataHeaders.GetUpperBound(0); c++)
                {
                    dataHeadersIs[0, c] = dataHeaders[c];
                }
                ((Microsoft.Office.Interop.Excel.Range)dataSheet.Rows[1, Type.Missing]).Insert(Type.Missing, Type.Missing);
                // With five headers, colCt is 5, so the header row fills A1:E1.
                int colCt = dataHeadersIs.GetUpperBound(1) + 1;
                dataSheet.Range[dataSheet.Cells[1, 1], dataSheet.Cells[1, colCt]] = dataHeadersIs;
                dataSheet.Columns.AutoFit();
                // Excel is made visible and left running for the user, and the workbook is never
                // saved here.
                xlApp.Visible = true;

                // These calls release the COM references held by this method, starting with the
                // sheet, then the workbook, the collection and the application; the visible Excel
                // instance stays open.
                Marshal.FinalReleaseComObject(dataSheet);
                Marshal.FinalReleaseComObject(wb);
                Marshal.FinalReleaseComObject(wbs);
                Marshal.FinalReleaseComObject(xlApp);
            }

        }
    }
}
