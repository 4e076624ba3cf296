using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Excel;
using DataTable = System.Data.DataTable;

namespace WelviRix
{
    public partial class MyRibbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Lets the user pick a Cobra EV report, reads CPI and TCPI per WBS row up to the PMB line,
        /// and returns them split into cost account and work package lists along with the opened
        /// workbook and sheet.
        /// </summary>
        public EVData CobraEVReport()
        {
            Excel.Workbook xlEVWB = null;         //Excel object for the Project Baseline.
            Excel.Workbooks oExcelWorkbooks = null;     //Excel object for the workbooks.
            Excel.Worksheet xlEVSheet = null;     //Excel object for the COBRA worksheet.

            List<EarnedValue> cList = new List<EarnedValue>();
            List<EarnedValue> wpList = new List<EarnedValue>();

            bool blnEVReportOpened = false;
            OpenFileDialog evFile = new OpenFileDialog();               //Dialog box to open a file for the EV report.
            evFile.Title = "Select a Cobra Earned Value report.";       //Assign the dialog title.
            evFile.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";          //Assign a filter to select Excel files.                        
            evFile.ShowDialog();                                        //Show the dialog box.
            string xlEVReport = evFile.FileName;                        //Get the selection.
            // Cancelling the dialog leaves FileName empty, so nothing is opened and both lists
            // come back empty with EVReportOpened false.
            if (xlEVReport != null && xlEVReport != "")
                //Open the Cobra report.
                //Create report having Level 3 - WP (Level of Effort) and Cost Account (for TCPI calculation)                   
            {
                Progress.ChangeStep("Gathering EV Data");
                oExcelWorkbooks = xlApp.Workbooks;                      //Get a reference to the workbooks.
                xlEVWB = oExcelWorkbooks.Open(evFile.FileName);         //Open the Cobra report.
                blnEVReportOpened = true;
                // Worksheets on the application resolves against the active workbook.
                xlEVSheet = xlApp.Worksheets[1];                        //Specify the worksheet to use in the application.
                dynamic reportValues = xlEVSheet.UsedRange.Value;
                if (reportValues != null)                                       //Assure it contains values.
                {
                    {                        //Create report having Level 3 - WP (Level of Effort) and Cost Account (for TCPI calculation)                   

                        // Rows 1 and 2 are skipped as headers, and r indexes the used-range array.
                        int stRow = 3;                                  //Specify the start row.
                        string stRef = "PMB";                           //Specify the text to look for.
                        // Column 17 (TCPI) is the highest column read, and CPI comes from column
                        // 15.
                        int colCount = 17;                              //Specify the colum that should be counted.
                                                                        //Make sure there are enough columns.
                        if (reportValues.GetUpperBound(1) >= colCount)
                        {

                            //Specify the for loop to look for the WPs.
                            for (int r = stRow; r <= reportValues.GetUpperBound(0); r++)
                            {
                                //Get the value of the key field and look for the phrase.
                                dynamic oVal = reportValues[r, 1];
                                // Reading stops at the first PMB line, so rows after the baseline
                                // summary are never loaded.
                                if (Convert.ToString(oVal) == stRef)
                                {
                                    break;
                                }
                                if (oVal != null)
                                {
                                    // A row that throws while being parsed is skipped, and the
                                    // loop continues.
                                    try
                                    {
                                        string vString = Convert.ToString(oVal);
                                        bool isLev1 = false;
                                        bool isLev2 = false;
                                        // Short keys are classified by length alone: "12" goes to
                                        // the cost account list and "1.2" to the work package
                                        // list.
                                        if (vString.Length <= 4)
                                        {
                                            if (vString.Length <= 2)
                                            {
                                                isLev2 = true;
                                            }
                                            else
                                            {
                                                isLev1 = true;
                                            }
                                        }
                                        EarnedValue ev = new EarnedValue();
                                        // This is the array index, which equals the sheet row only
                                        // when the used range starts in row 1.
                                        ev.row = r;                   //Store full data in this row.
                                        // The raw cell is stored, including the leading spaces
                                        // that carry the level.
                                        ev.CAWP = reportValues[r, 1];      //Store in key column - WBS Reference

                                        double cpi = 0;
                                        if (IsDouble(reportValues[r, 15]))
                                        {
                                            cpi = Convert.ToDouble(reportValues[r, 15]);
                                        }
                                        double tcpi = 0;
                                        if (IsDouble(reportValues[r, 17]))
                                        {
                                            tcpi = Convert.ToDouble(reportValues[r, 17]);
                                        }
                                        ev.CPI = cpi;
                                        ev.TCPI = tcpi;
                                        // Non-numeric cells count as 0, so CPI 0.95 and TCPI 1.10
                                        // give -0.15, and a blank TCPI gives Delta = CPI.
                                        ev.Delta = cpi - tcpi;
                                        // For longer keys, two leading spaces mean a work package
                                        // and none mean a cost account. A key starting with four
                                        // spaces sets neither flag and is dropped.
                                        if (isLev1 == false && vString.Length > 4 && vString.Substring(0, 4) != "    ")
                                        {
                                            if (vString.Substring(0, 2) == "  ")
                                            {
                                                isLev1 = true;
                                            }
                                            else if (vString.Substring(0, 2) != "  ")
                                            {
                                                isLev2 = true;    //Use the 3rd level of the WBS.
                                            }
                                        }

                                        if (isLev1 == true)
                                        {
                                            wpList.Add(ev);
                                        }
                                        else if (isLev2 == true)
                                        {
                                            cList.Add(ev);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }


                            }
                        }
                        else
                        {
                            // A TopMost owner keeps the warning above the Excel window.
                            MessageBox.Show(new Form() { TopMost = true }, "Not enough columns in the EV Report.  Will continue without loading EV Data.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }


                    }
                }
            }

            // Only the Workbooks collection is released here, because the workbook and sheet are
            // handed to the caller.
            if ((oExcelWorkbooks != null))
                Marshal.FinalReleaseComObject(oExcelWorkbooks);

            var returnData = new EVData() { CAList = cList, WPList = wpList, EVReportOpened = blnEVReportOpened, xlEVSheet = xlEVSheet, xlEVWb = xlEVWB };

            return returnData;
        }
    }
}
