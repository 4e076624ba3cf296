/*
 * Supplies the ribbon's custom UI XML from an embedded resource, keeps the ribbon handle Excel
 * passes back, and imports a rate buildup worksheet into saved settings. The import starts a
 * separate Excel instance and lets the user pick a workbook. It reads the first 24 columns of the
 * first worksheet's used rows in two bulk reads and stores the row-1 headers as one comma-joined
 * setting. Rows whose third column parses as a date go to SaveRateBuildups under the caller's
 * property name. The separate instance is quit and released whether the import succeeds, throws,
 * or is cancelled.
 */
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
            // The resource name is matched case-insensitively, and null is returned when no
            // embedded resource has this name.
            return GetResourceText("WelviRix.MyRibbon.xml");
        }

        //This function is called when Excel loads the XML menu file    
        public void Ribbon_Load(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            // Keeps the handle Excel supplies once the custom UI loads; both fields refer to the
            // same object.
            ribbon = ribbonUI;
            RibbonInterface = ribbon;
        }

        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();

            // A linear scan over every manifest resource name, where the first case-insensitive
            // match is read in full as text.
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
            // The dialog's result is not checked; a cancelled dialog leaves FileName empty, which
            // sends control to the else branch that shuts Excel down.
            ratesFDlg.ShowDialog();
            if (ratesFDlg.FileName != null && ratesFDlg.FileName != "")
            {
                Workbooks xlWorkBooks = xlApp.Workbooks;
                try
                {
                    Workbook xlSelectWB = xlWorkBooks.Open(ratesFDlg.FileName);

                    // The new instance has just this one workbook open, so the first worksheet
                    // here belongs to the selected file.
                    Worksheet ws = xlApp.Worksheets[1];
                    Range cells = ws.Cells;
                    // The row count comes from the used range, but the reads below always start at
                    // A1, so row 1 (the headers) is also row 1 of rateValues.
                    int rowCount = ws.UsedRange.Rows.Count;
                    int columnCount = 24;
                    object[,] headerValues = new object[1, columnCount];
                    // Both arrays are replaced by the Value reads below, which return 1-based
                    // object arrays, so every index in this method starts at 1.
                    object[,] rateValues = new object[rowCount, columnCount];
                    Range headerRange = ws.Range[ws.Cells[1, 1], ws.Cells[1, columnCount]];
                    Range rateRange = ws.Range[ws.Cells[1, 1], ws.Cells[rowCount, columnCount]];
                    headerValues = headerRange.Cells.Value;
                    rateValues = rateRange.Cells.Value;
                    List<ratebuildup> rateBuildups = new List<ratebuildup>();
                    // Setting Properties ratebuildup headers
                    string rbHeadersOut = "";
                    // Blank or missing header cells become "RB" plus the column number. For
                    // example, headers only in A and B give "A,B,RB3,...,RB24", always with 24
                    // entries.
                    for (int rbcol = 1; rbcol <= columnCount; rbcol++)
                    {
                        if (rbcol == 1)
                        {
                            string rbVals = Convert.ToString(headerValues[1, rbcol]);
                            if (rbVals == "")
                            {
                                rbVals = "RB" + rbcol;
                            }
                            rbHeadersOut = rbVals;
                        }
                        else
                        {
                            string rbVals = Convert.ToString(headerValues[1, rbcol]);
                            if (rbVals == "")
                            {
                                rbVals = "RB" + rbcol;
                            }
                            rbHeadersOut = rbHeadersOut + "," + rbVals;
                        }
                    }
                    // Overwrites any previously saved header list with the one from this file.
                    Properties.Settings.Default.ratebuildupHeader = rbHeadersOut;
                    Properties.Settings.Default.Save();
                    for (int row = 1; row <= rowCount; row++)
                    {
                        DateTime temp;
                        // Only rows whose third column parses as a date are kept, so the header
                        // row and blank rows are normally skipped.
                        if (DateTime.TryParse(Convert.ToString(rateValues[row, 3]), out temp))
                        {
                            // Passes the 24 raw cell values in column order, unconverted.
                            rateBuildups.Add(new ratebuildup(rateValues[row, 1], rateValues[row, 2], rateValues[row, 3], rateValues[row, 4], rateValues[row, 5], rateValues[row, 6], rateValues[row, 7], rateValues[row, 8], rateValues[row, 9], rateValues[row, 10], rateValues[row, 11], rateValues[row, 12], rateValues[row, 13]
                                , rateValues[row, 14], rateValues[row, 15], rateValues[row, 16], rateValues[row, 17], rateValues[row, 18], rateValues[row, 19], rateValues[row, 20], rateValues[row, 21], rateValues[row, 22], rateValues[row, 23], rateValues[row, 24]));
                        }
                    }
                    SaveRateBuildups(rateBuildups, PropertyName);

                    // Forces collection of intermediate COM wrappers created by the Range, Rows
                    // and Cells accesses before the explicit releases below.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    //close and release
                    xlSelectWB.Close(0);

                    xlApp.Quit();
                    // Releases run roughly in reverse order of acquisition, ending with the
                    // application object.
                    Marshal.FinalReleaseComObject(cells);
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
                    // Rethrowing keeps the original exception and skips the success message.
                    throw;
                }
                // The hidden top-most owner form keeps the message box from opening behind the
                // Excel window.
                Form topMost = new Form() { TopMost = true };
                MessageBox.Show(topMost, "Rates Buildup imported successfully!");
            }
            else
            {
                // Even after a cancelled selection, the Excel instance created at the start is
                // shut down and released.
                xlApp.Quit();
                Marshal.FinalReleaseComObject(xlApp);
            }
        }
        //------------------------------------------------
        // Rates Import 
        //------------------------------------------------
    }
}
