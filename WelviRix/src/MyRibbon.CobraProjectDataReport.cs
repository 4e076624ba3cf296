/*
 * Lets the user pick an Excel report and opens it in the shared Excel application. It then reads
 * the used range of the active workbook's first worksheet into two earned-value lists, one for
 * control accounts and one for work packages. Scanning starts at row 3 and stops at a footer line.
 * Only rows with a label in column 1 or 2 and a blank column 5 are kept, and columns 18 and 19
 * supply CPI and TCPI. The workbook and sheet stay open and are handed back in EVData, so the
 * caller owns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Excel;
using System.Windows.Forms.DataVisualization.Charting;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using Microsoft.VisualBasic;


namespace WelviRix
{
    public partial class MyRibbon : Office.IRibbonExtensibility
    {

        public EVData CobraProjectDataReport()
        {

            bool reportOpened = false;
            Excel.Workbook xlWbEV = null;
            Excel.Workbooks xlWbsEV = null;
            Excel.Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = new List<EarnedValue>();
            List<EarnedValue> WPList = new List<EarnedValue>();


            OpenFileDialog ofd = new OpenFileDialog()
            {
                Title = "Select a Cobra Project Data report.",
                Filter = "MSExcel Files|*.xls;*.xlsx;*.xlsm"
            };
            // The dialog result is not checked; a cancelled dialog leaves FileName empty, which
            // the next test treats as no selection.
            ofd.ShowDialog();

            var filepath = ofd.FileName;
            if (filepath != null && filepath != "")
            {

                Progress.ChangeStep("Gathering PJ Data");
                xlWbsEV = xlApp.Workbooks;
                xlWbEV = xlWbsEV.Open(ofd.FileName);
                // The flag is set as soon as the workbook opens, so it stays true even if the
                // column check below rejects the sheet.
                reportOpened = true;
                xlEVSheet = (Excel.Worksheet)xlApp.Worksheets.get_Item(1);
                // For a range of several cells, Value is a 1-based two-dimensional array, and its
                // indices count from the used range's top-left cell.
                dynamic reportValues = xlEVSheet.UsedRange.Value;
                if (reportValues != null)
                {
                    int startRow = 3;
                    string footerText = "Currency reported in:";
                    int lastColumn = 19;
                    // CPI and TCPI come from columns 18 and 19, so at least 19 columns are needed.
                    // Otherwise a warning is shown and both lists stay empty.
                    if (reportValues.GetUpperBound(1) >= lastColumn)
                    {
                        for (int j = (startRow); j <= reportValues.GetUpperBound(0); j++)
                        {
                            string cell1 = Convert.ToString(reportValues[j, 1]);
                            string cell2 = Convert.ToString(reportValues[j, 2]);
                            string cell5 = Convert.ToString(reportValues[j, 5]);
                            // Blank cells become null, so the tests below handle empty and missing
                            // cells the same way.
                            if (cell1 == "")
                                cell1 = null;
                            if (cell2 == "")
                                cell2 = null;
                            if (cell5 == "")
                                cell5 = null;
                            // Example: a row with "A" in column 1 and blanks in columns 2 and 5
                            // becomes a control account. A row with any value in column 2 becomes
                            // a work package, whatever column 1 holds.
                            if ((cell1 != null || cell2 != null) && cell5 == null)
                            {
                                // An exception in a row is swallowed and that row is skipped.
                                // Adding to a list is the last step, so a failing row never
                                // appears in either list.
                                try
                                {
                                    // The footer line marks the end of the data, and break leaves
                                    // the row loop entirely.
                                    if (cell1 != null && cell1.Contains(footerText))
                                        break;
                                    bool isWorkPackage = false;
                                    bool isControlAccount = false;
                                    EarnedValue ev = new EarnedValue();
                                    ev.row = j;
                                    if (cell2 == null)
                                    {
                                        isControlAccount = true;
                                        ev.CAWP = Convert.ToString(reportValues[j, 1]);
                                    }
                                    else
                                    {
                                        isWorkPackage = true;
                                        ev.CAWP = Convert.ToString(reportValues[j, 2]);
                                    }
                                    // Non-numeric cells leave the value at 0.0. Example: CPI 1.05
                                    // and TCPI 0.98 give a Delta of 0.07.
                                    double cpi = 0.0;
                                    if (IsDouble(reportValues[j, 18]))
                                    {
                                        cpi = Convert.ToDouble(reportValues[j, 18]);
                                    }
                                    double tcpi = 0.0;
                                    if (IsDouble(reportValues[j, 19]))
                                    {
                                        tcpi = Convert.ToDouble(reportValues[j, 19]);
                                    }
                                    ev.CPI = cpi;
                                    ev.TCPI = tcpi;
                                    ev.Delta = (cpi - tcpi);
                                    if (isWorkPackage)
                                    {
                                        WPList.Add(ev);
                                    }
                                    else if (isControlAccount)
                                    {
                                        CAList.Add(ev);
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
                        // The TopMost owner form keeps the warning above the Excel window.
                        Form topForm = new Form()
                        {
                            TopMost = true
                        };
                        MessageBox.Show(topForm, "Not enough columns in the Project Data Report. Will continue without loading the report.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            if (xlWbsEV != null)
            {
                // Only the Workbooks collection wrapper is released here; the workbook and sheet
                // go to the caller.
                Marshal.FinalReleaseComObject(xlWbsEV);
            }
            return new EVData
            {
                CAList = CAList,
                WPList = WPList,
                EVReportOpened = reportOpened,
                xlEVSheet = xlEVSheet,
                xlEVWb = xlWbEV,
            };
        }
    }
}
