/*
 * Lets the user pick a Cobra Project Data report in Excel and collects its earned-value rows into
 * control-account and work-package lists. The chosen workbook is opened in the shared xlApp
 * instance, and its used range is read into a 1-based two-dimensional array in one call. Rows are
 * scanned from row 3 until a currency footer line. Each qualifying row is classified, and its CPI
 * and TCPI are read and differenced. The lists, an opened flag, and the still-open workbook and
 * sheet are returned together in an EVData for the caller to use and close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace TelreTix {
    public partial class MyRibbon : IRibbonExtensibility {
        /// <summary>
        /// Returns empty lists with EVReportOpened false when the dialog is cancelled, and empty
        /// lists with the flag true when the sheet has too few columns.
        /// </summary>
        public EVData CobraProjectDataReport()
        {
            bool EVReportOpened = false;
            Workbook xlEVWb = null;
            Workbooks xlEVBs = null;
            Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = new List<EarnedValue>();
            List<EarnedValue> WPList = new List<EarnedValue>();

            OpenFileDialog openFileDialog1 = new OpenFileDialog()
            {
                Title = "Select a Cobra Project Data report.",
                Filter = "MSExcel Files|*.xls;*.xlsx;*.xlsm"
            };
            openFileDialog1.ShowDialog();
            string fname = openFileDialog1.FileName;
            // A cancelled dialog leaves FileName empty, so nothing is opened and the method falls
            // through to the return.
            if (fname is object & (fname ?? "") != "")
            {
                Progress.ChangeStep("Gathering PJ Data");
                xlEVBs = xlApp.Workbooks;
                // Every optional argument is Type.Missing, so Excel applies its own defaults for
                // read-only mode, format and passwords.
                xlEVWb = xlEVBs.Open(openFileDialog1.FileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                EVReportOpened = true;
                // This is read through the application rather than xlEVWb, so it is the first
                // sheet of whichever workbook is active after the open.
                xlEVSheet = (Worksheet)xlApp.Worksheets[1];
                // A single-cell used range yields a scalar rather than an array, so the bound
                // checks below assume a multi-cell sheet.
                dynamic xlEVRng = xlEVSheet.UsedRange.get_Value(Type.Missing);
                if (xlEVRng != null)
                {
                    int r = 3;
                    int ColumnA = 1;
                    int ColumnB = 2;
                    int ColumnE = 5;
                    int CPIColumnIndex = 18;
                    int TCPIColumnIndex = 19;
                    int MinColumnCount = 19;
                    string CurrencyTypeIndicator = "Currency reported in:";

                    // Requires at least 19 columns because TCPI is read from column 19.
                    if (xlEVRng.GetUpperBound(1) >= MinColumnCount)
                    {
                        for (int row = r; row <= xlEVRng.GetUpperBound(0); row++)
                        {
                            string cellA = Convert.ToString(xlEVRng[row, ColumnA]);
                            string cellB = Convert.ToString(xlEVRng[row, ColumnB]);
                            string cellE = Convert.ToString(xlEVRng[row, ColumnE]);
                            if (cellA == "")
                                cellA = null;
                            if (cellB == "")
                                cellB = null;
                            if (cellE == "")
                                cellE = null;

                            // A row counts only when column A or B has text and column E is blank.
                            if ((cellA != null || cellB != null) && cellE == null)
                            {
                                try
                                {
                                    // The currency footer marks the end of the data, so scanning
                                    // stops there.
                                    if (cellA != null && cellA.Contains(CurrencyTypeIndicator))
                                        break;
                                    bool WorkPackage = false;
                                    bool ControlAccount = false;
                                    var earnedValue = new EarnedValue();
                                    earnedValue.row = row;
                                    // A row with only column A filled is a control account, and a
                                    // row with column B filled is a work package named by B.
                                    if (cellB == null)
                                    {
                                        ControlAccount = true;
                                        earnedValue.CAWP = Convert.ToString(xlEVRng[row, ColumnA]);
                                    }
                                    else
                                    {
                                        WorkPackage = true;
                                        earnedValue.CAWP = Convert.ToString(xlEVRng[row, ColumnB]);
                                    }

                                    double CPI = 0.00d;
                                    // Values that are not numeric leave CPI or TCPI at 0.
                                    if (IsDouble(xlEVRng[row, CPIColumnIndex]))
                                        CPI = Convert.ToDouble(xlEVRng[row, CPIColumnIndex]);
                                    double TCPI = 0.00d;
                                    if (IsDouble(xlEVRng[row, TCPIColumnIndex]))
                                        TCPI = Convert.ToDouble(xlEVRng[row, TCPIColumnIndex]);
                                    earnedValue.CPI = CPI;
                                    earnedValue.TCPI = TCPI;
                                    // For example, CPI 1.05 and TCPI 0.98 give a Delta of 0.07.
                                    earnedValue.Delta = CPI - TCPI;

                                    // The add is the last step, so a row that throws earlier is
                                    // skipped whole by the empty catch.
                                    if (WorkPackage)
                                    {
                                        WPList.Add(earnedValue);
                                    }
                                    else if (ControlAccount)
                                    {
                                        CAList.Add(earnedValue);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(new Form() { TopMost = true }, "Not enough columns in the Project Data Report. Will continue without loading the report.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            // Only the Workbooks collection is released here, because the workbook and sheet are
            // handed back open in the result.
            if (xlEVBs is object)
            {
                Marshal.FinalReleaseComObject(xlEVBs);
            }

            return new EVData()
            {
                CAList = CAList,
                WPList = WPList,
                EVReportOpened = EVReportOpened,
                xlEVSheet = xlEVSheet,
                xlEVWb = xlEVWb
            };
        }
    }
}
