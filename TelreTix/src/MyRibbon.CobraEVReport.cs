/*
 * Lets the user pick a Cobra earned value workbook, opens it in Excel and reads the first
 * worksheet reached through xlApp, from row 3 down to the first row whose column 1 reads "PMB".
 * Each non-empty row becomes an EarnedValue holding its column 1 label, the CPI from column 15,
 * the TCPI from column 17 and their difference. Rows are sorted into control account or work
 * package lists by the label's length or leading spaces. The lists, the workbook, the sheet and an
 * opened flag are returned together in an EVData, and the workbook stays open for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TelreTix
{
    public partial class MyRibbon
    {
        public EVData CobraEVReport()
        {
            //Initialize variables and objects
            bool EVReportOpened = false;
            Excel.Workbook xlEVWb = null;
            Excel.Workbooks xlWbs = null;
            Excel.Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = new List<EarnedValue>();
            List<EarnedValue> WPList = new List<EarnedValue>();

            //Create a new OpenFileDialog
            OpenFileDialog EVFileOpen = new OpenFileDialog();
            EVFileOpen.Title = "Select a Cobra Earned Value report.";
            EVFileOpen.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";
            EVFileOpen.ShowDialog();

            // A cancelled dialog leaves FileName empty, so nothing is opened and empty lists are
            // returned with EVReportOpened false.
            if (EVFileOpen.FileName != null && EVFileOpen.FileName != "")
            {
                //Call the "ChangeStep" function to update the progress bar
                Progress.ChangeStep("Gathering EV Data");

                xlWbs = xlApp.Workbooks;
                xlEVWb = xlWbs.Open(EVFileOpen.FileName);
                EVReportOpened = true;

                //Read the first worksheet of the report
                xlEVSheet = xlApp.Worksheets[1];
                // The used range value is read once into a 1-based two-dimensional array, and its
                // indexes count from the used range's top-left cell.
                dynamic sheetData = xlEVSheet.UsedRange.Value;

                //Run the loop through the used rows until the PMB row is reached
                if(sheetData != null)
                {
                    // Reading starts at row 3, so rows 1 and 2 are skipped.
                    int EVRow = 3;
                    string pmbLabel = "PMB";
                    while (EVRow <= sheetData.GetUpperBound(0))
                    {
                        dynamic EVType = sheetData[EVRow, 1];
                        // Only an exact "PMB" label stops the loop, and no rows below it are read.
                        if (Convert.ToString(EVType) == pmbLabel)
                        {
                            break;
                        }

                        if (EVType != null)
                        {
                            // Any exception while building a row is swallowed, so that row is
                            // dropped and scanning continues.
                            try
                            {
                                string EVLevel = Convert.ToString(EVType);
                                bool WPSeg = false;
                                bool CASeg = false;
                                // Short labels are classified by length alone: "12" (length 2) is
                                // a control account and "1.2" (length 3) is a work package.
                                if (EVLevel.Length <= 4)
                                {
                                    if (EVLevel.Length <= 2)
                                    {
                                        CASeg = true;
                                    }
                                    else
                                    {
                                        WPSeg = true;
                                    }
                                }

                                EarnedValue EVSeg = new EarnedValue { row = EVRow };
                                EVSeg.CAWP = sheetData[EVRow, 1];

                                //CPI
                                double CPI = 0;
                                if (IsDouble(sheetData[EVRow, 15]))
                                {
                                    CPI = Convert.ToDouble(sheetData[EVRow, 15]);
                                }

                                //TCPI
                                double TCPI = 0;
                                if (IsDouble(sheetData[EVRow, 17]))
                                {
                                    TCPI = Convert.ToDouble(sheetData[EVRow, 17]);
                                }

                                //Earned Value props.
                                EVSeg.CPI = CPI;
                                EVSeg.TCPI = TCPI;
                                // Cells that are not numeric leave CPI or TCPI at 0; for example,
                                // a CPI of 1.05 and a TCPI of 0.95 give a Delta of 0.10.
                                EVSeg.Delta = CPI - TCPI;

                                //Detect the segment type from the indentation of the row
                                if (!WPSeg && !CASeg && EVLevel.Substring(0, 4) != "    ")
                                {
                                    if (EVLevel.Substring(0, 2) == "  ")
                                        WPSeg = true;
                                    else if (EVLevel.Substring(0, 2) != "  ")
                                        CASeg = true;
                                }

                                //Check if the current row is a WP or CA segment & add it to the respective list
                                if (WPSeg == true)
                                {
                                    WPList.Add(EVSeg);
                                }
                                else if (CASeg == true)
                                {
                                    CAList.Add(EVSeg);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // The row advances even for empty cells, so blank rows are simply skipped.
                        EVRow++;
                    }
                }
            }
            // Only the Workbooks collection is released here, because the workbook and sheet are
            // handed back for the caller to use.
            if (xlWbs != null)
                Marshal.FinalReleaseComObject(xlWbs);

            return new EVData { CAList = CAList, WPList = WPList, EVReportOpened = EVReportOpened, xlEVSheet = xlEVSheet, xlEVWb = xlEVWb };
        }
    }
}
