using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using MyWorkbook = Microsoft.Office.Tools.Excel.Workbook;
using MyWorksheet = Microsoft.Office.Tools.Excel.Worksheet;
using Microsoft.Office.Tools;

namespace WelviRix
{
    public partial class MyRibbon : IRibbonExtensibility
    {
        public static string ThisVersion = "1.0.9.0011";
        //read the XML menu file
        public string GetCustomUI(string ribbonID)
        {
            // The name has to match the embedded resource, ignoring case.
            return GetResourceText("WelviRix.MyRibbon.xml");
        }

        //This function is called when Excel loads the XML menu file    
        public void Ribbon_Load(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            // Keeps the ribbon reference so that it can be used after loading.
            ribbon = ribbonUI;
            RibbonInterface = ribbon;
        }

        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();

            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            // Returned when no embedded resource has the requested name.
            return null;
        }

        public class EVData
        {
            public bool EVReportOpened;
            public List<EarnedValue> WPList;
            public List<EarnedValue> CAList;
            public Worksheet xlEVSheet;
            public Workbook xlEVWb;
        }

        public class TPData
        {
            public bool TPReportOpened;
            public Worksheet xlTPSheet;
            public Workbook xlTPWb;
        }

        public class EarnedValue
        {
            public Object CAWP;
            public int row;
            public double CPI;
            public double TCPI;
            public double Delta;
        }

        //------------------------------------------------
        // Rates Import 
        // START CODE EXTRACTION
        //------------------------------------------------

        public void BtnRateBuildups(string PropertyName)
        {
            // Create xlApp for Excel Object availability
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            // Select file to open
            var ratesFDlg =
                new OpenFileDialog
                {
                    Title = "Select Rate File. Create Rate File from Cobra Data will create one. Row 1 Headers required.",
                    Filter = "Excel Files|*.xls;*.xlsx;*.xlsm"
                };
            // An empty FileName means the user picked no file.
            ratesFDlg.ShowDialog();
            if (ratesFDlg.FileName != null && ratesFDlg.FileName != "")
            {
                Workbooks xlWorkBooks = xlApp.Workbooks;
                try
                {
                    Workbook xlSelectWB = xlWorkBooks.Open(ratesFDlg.FileName);

                    // This is the first sheet of the workbook just opened, because the new Excel
                    // instance holds no other workbook.
                    Worksheet ws = xlApp.Worksheets[1];
                    Range ratebfsh = ws.Cells;
                    int Prows = ws.UsedRange.Rows.Count;
                    // The fixed width of 24 columns matches the 24 values passed to ratebuildup, so
                    // later columns are ignored.
                    int Pcols = 24;
                    object[,] RbHArray = new object[1, Pcols];
                    object[,] ratehArray = new object[Prows, Pcols];
                    Range rbfRange = ws.Range[ws.Cells[1, 1], ws.Cells[1, Pcols]];
                    Range ratebfRange = ws.Range[ws.Cells[1, 1], ws.Cells[Prows, Pcols]];
                    RbHArray = rbfRange.Cells.Value;
                    // Range.Value returns a 1-based two-dimensional array, so the loops below index
                    // from 1.
                    ratehArray = ratebfRange.Cells.Value;
                    List<ratebuildup> rateDetailsListt = new List<ratebuildup>();
                    // Setting Properties ratebuildup headers
                    string rbHeadersOut = "";
                    // Builds a comma-joined header list with one entry per column, and a blank header
                    // becomes "RB" plus its column, e.g. an empty column 3 gives "RB3".
                    for (int rbcol = 1; rbcol <= Pcols; rbcol++)
                    {
                        if (rbcol == 1)
                        {
                            string rbVals = Convert.ToString(RbHArray[1, rbcol]);
                            if (rbVals == "")
                            {
                                rbVals = "RB" + rbcol;
                            }
                            rbHeadersOut = rbVals;
                        }
                        else
                        {
                            string rbVals = Convert.ToString(RbHArray[1, rbcol]);
                            if (rbVals == "")
                            {
                                rbVals = "RB" + rbcol;
                            }
                            rbHeadersOut = rbHeadersOut + "," + rbVals;
                        }
                    }
                    Properties.Settings.Default.ratebuildupHeader = rbHeadersOut;
                    Properties.Settings.Default.Save();
                    // Only rows whose column 3 parses as a date are kept, which also drops the header
                    // row.
                    for (int rprow = 1; rprow <= Prows; rprow++)
                    {
                        DateTime temp;
                        if (DateTime.TryParse(Convert.ToString(ratehArray[rprow, 3]), out temp))
                        {
                            rateDetailsListt.Add(new ratebuildup(ratehArray[rprow, 1], ratehArray[rprow, 2], ratehArray[rprow, 3], ratehArray[rprow, 4], ratehArray[rprow, 5], ratehArray[rprow, 6], ratehArray[rprow, 7], ratehArray[rprow, 8], ratehArray[rprow, 9], ratehArray[rprow, 10], ratehArray[rprow, 11], ratehArray[rprow, 12], ratehArray[rprow, 13]
                                , ratehArray[rprow, 14], ratehArray[rprow, 15], ratehArray[rprow, 16], ratehArray[rprow, 17], ratehArray[rprow, 18], ratehArray[rprow, 19], ratehArray[rprow, 20], ratehArray[rprow, 21], ratehArray[rprow, 22], ratehArray[rprow, 23], ratehArray[rprow, 24]));
                        }
                    }
                    SaveRateBuildups(rateDetailsListt, PropertyName);

                    // Forcing a collection finalizes the wrappers for intermediate COM objects, such
                    // as the ranges and UsedRange, so that the separate Excel instance can exit after
                    // Quit.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    //close and release
                    xlSelectWB.Close(0);

                    xlApp.Quit();
                    Marshal.FinalReleaseComObject(ratebfsh);
                    Marshal.FinalReleaseComObject(ws);
                    Marshal.FinalReleaseComObject(xlSelectWB);
                    Marshal.FinalReleaseComObject(xlWorkBooks);
                    Marshal.FinalReleaseComObject(xlApp);
                }
                catch
                {
                    // A failed open, read or save still quits the separate Excel instance.
                    xlApp.Quit();
                    Marshal.FinalReleaseComObject(xlApp);
                    throw;
                }
                // An owner form marked TopMost keeps the message above Excel.
                Form topMost = new Form() { TopMost = true };
                MessageBox.Show(topMost, "Rates Buildup imported successfully!");
            }
            else
            {
                // The dialog was cancelled, but the Excel instance created at the start still has
                // to be quit and released.
                xlApp.Quit();
                Marshal.FinalReleaseComObject(xlApp);
            }
        }
        //------------------------------------------------
        // Rates Import 
        // END CODE EXTRACTION
        //------------------------------------------------
    }
}
