using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Forms=System.Windows.Forms;

using Microsoft.Office.Interop.Excel;

///
///  This class contains common functions used by different add ins
///
namespace WelviRix
{
    /// <summary>
    ///*********************************************************************
    /// Common Functions class contains all of the utility type methods used 
    /// through out the VELLENO Excel Addin.
    ///*********************************************************************
    /// </summary>
    partial class CommonFunctions
    {
        /**********************************************************************
        * Sub    : BCRNew
        * Version: 2013.11.8
        * Purpose: This is the main routine called when Build Cost Report (BCR) is selected from 
        *          the Change Impact ribbon.  It copies the BCR sheets into a new workbook, 
        *          removes conditional formatting and filters, converts the detail rows to values,
        *          strips references to the original workbook from the cost report formulas and
        *          deletes the rows that are not part of the selected resource range.  The 
        *          original sheets are protected again when done.
        * History: v2013.11.8 | Initial coding done
        *********************************************************************
        */
        public void BCRNew()
        {
            using (Form owner = new Form() { TopMost = true })
                Forms.MessageBox.Show(owner, "This will show you the cost of a specific group of tasks/resources.\r\n" +
                                                         "\r\n" +
                                                         "A new workbook will be created for informational purposes only. All conditional formatting and task level formulas will be deleted. Sheet will be unlocked so normal filters and hiding will be available through traditional Excel operations.\r\n" +
                                                         "\r\n" +
                                                         "Updates should only be made in the original workbook");

            BCRSettings bCRr = new BCRSettings(true,false);


            // The settings dialog asked for processing to stop, so no workbook is created.
            if (bCRr.StopProcessing)
            {
                return;
            }

            // Take the bracketed name before Workbooks.Add, because the new workbook becomes the
            // active one. Formulas copied across still point back through this "[Name.xlsx]"
            // prefix, and removing it makes them refer to sheets in the new workbook.
            string szDataWorkbook = "[" + App.ActiveWorkbook.Name + "]";


            Workbooks workbooks = App.Workbooks;

            Workbook NewWorkbook = workbooks.Add();

            // Copy the source sheets over to the new Excel file
            bCRr.BCRCopySheet.Copy(Before: NewWorkbook.Worksheets[1]);
            // Copy with Before inserts at index 1, so Worksheets[1] is always the sheet just
            // copied. Copying BCRCopySheet first leaves "Changes" ahead of "Copy".
            Worksheet excelSheetCopy = NewWorkbook.Worksheets[1];

            bCRr.BCRSheet.Copy(Before: NewWorkbook.Worksheets[1]);
            Worksheet excelSheet = NewWorkbook.Worksheets[1];
            excelSheetCopy.Name = "Copy";
            excelSheet.Name = "Changes";
            // The footer's rates are looked up on this sheet.
            bCRr.BCRPrimaryRatesSheet.Copy(After: excelSheetCopy);

            //Delete Conditional Formatting
            excelSheet.Cells.FormatConditions.Delete();
            excelSheetCopy.Cells.FormatConditions.Delete();

            if (excelSheet.AutoFilterMode == true)
            {
                excelSheet.AutoFilterMode = false;
            }


            // Convert the detail rows to values so formulas are not affected just in case
            // the user sorts, filters or hides the rows in the changes sheet.
            Microsoft.Office.Interop.Excel.Range WholeRange = excelSheet.Range[excelSheet.Cells[bCRr.StartDetailRow, 1], excelSheet.Cells[bCRr.RowCount, bCRr.ResourceSpreadFinishColumn]];
            // The copy and paste of values replaces each formula with its current result. After
            // this, sorting, filtering or hiding rows cannot change these figures.
            WholeRange.Copy();
            WholeRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteValues);


            // Work on the build cost report area so it refers to the new workbook
            Microsoft.Office.Interop.Excel.Range WorkRange = excelSheet.Range[excelSheet.Cells[bCRr.RowCount + 1, 1], excelSheet.Cells[bCRr.BCRRange.Rows.Count, bCRr.ResourceSpreadFinishColumn]];
            dynamic formulaValues = bCRr.BCRRange.Formula;
            int firstResourceRow = 1;
           
            int RowEnd = 1;
            // Establish the ending seperator (Assumes last line in Grand Total Line - change if that is not true)
            for (int i = formulaValues.GetUpperBound(0); i >= 1; i--)
            {
                string strCheck = Convert.ToString(formulaValues.GetValue(i, bCRr.ResourceNameColumnNumber));
                if (strCheck == "Change Total")
                {
                    RowEnd = i - 1;
                }

                if (strCheck == "Grand Total")
                {
                    firstResourceRow = i + 1;
                    break;
                }
            }
            Microsoft.Office.Interop.Excel.Range FooterResourceRange = excelSheet.Range[excelSheet.Cells[firstResourceRow, bCRr.ResourceSpreadStartColumn], excelSheet.Cells[RowEnd, bCRr.ResourceSpreadFinishColumn]];
            // Read the whole block's formulas as one 1-based 2D array, so the edits need a single
            // round trip to Excel.
            formulaValues = FooterResourceRange.Formula;

            for (int rr = 1; rr <= formulaValues.GetUpperBound(0); rr++)
            {
                for (int cc = 1; cc <= formulaValues.GetUpperBound(1); cc++)
                {
                    string str = Convert.ToString(formulaValues.GetValue(rr, cc));

                    str = str.Replace(szDataWorkbook, "");
                    formulaValues[rr, cc] = str;
                }
            }

            // Write the edited array back in one assignment.
            FooterResourceRange.Formula = formulaValues;

            // Convert the detail rows of the copy sheet to values as well
            Microsoft.Office.Interop.Excel.Range CopyWorkRange = excelSheetCopy.Range[excelSheetCopy.Cells[bCRr.StartDetailRow, 1], excelSheetCopy.Cells[bCRr.RowCount, bCRr.ResourceSpreadFinishColumn]];
            CopyWorkRange.Copy();
            // The "Copy" sheet gets the same conversion, so both sheets hold static detail values.
            CopyWorkRange.PasteSpecial(Microsoft.Office.Interop.Excel.XlPasteType.xlPasteValues);

            // Determine which rows you uniquely should delete
            List<int> selectedRows = new List<int>();

            // Areas covers a selection made of several separate blocks. Each area adds all of its
            // rows.
            for (int i = 1; i <= bCRr.ResourceRange.Areas.Count; i++)
            {
                int startRow = bCRr.ResourceRange.Areas[i].Row;
                int numRows = bCRr.ResourceRange.Areas[i].Rows.Count;

                for (int j = startRow + numRows - 1; j >= startRow; j--)
                {
                    selectedRows.Add(j);
                }
            }

            // Every detail row outside the selected resource areas is deleted. Except also drops
            // duplicates. For example, StartDetailRow 5, RowCount 10 and a selection of 6 to 7
            // give 5, 8, 9 and 10.
            var detailRows = Enumerable.Range(bCRr.StartDetailRow, bCRr.RowCount - bCRr.StartDetailRow + 1).ToList();
            var rowsToDelete = detailRows.Except(selectedRows).ToList();

            if (rowsToDelete.Count > 0)
            {
                // Seed the union with the first row so App.Union always has a valid range to start
                // from.
                Microsoft.Office.Interop.Excel.Range rangeToDelete = excelSheet.Rows[rowsToDelete[0] + ":" + rowsToDelete[0]];
                Microsoft.Office.Interop.Excel.Range copyRangeToDelete = excelSheetCopy.Rows[rowsToDelete[0] + ":" + rowsToDelete[0]];
                int firstRow = 0;
                int lastRow = 0;

                // Runs of consecutive rows are merged into "first:last" ranges and joined with
                // Union. This keeps the number of ranges in the union small.
                for (int i = 0; i < rowsToDelete.Count; i++)
                {
                    firstRow = rowsToDelete[i];

                    if (i == rowsToDelete.Count - 1)
                    {
                        Microsoft.Office.Interop.Excel.Range row = excelSheet.Rows[firstRow + ":" + firstRow];
                        Microsoft.Office.Interop.Excel.Range copyRow = excelSheetCopy.Rows[firstRow + ":" + firstRow];
                        rangeToDelete = App.Union(rangeToDelete, row);
                        copyRangeToDelete = App.Union(copyRangeToDelete, copyRow);
                    }
                    else
                    {
                        // Step through cells until find the end of the contiguous range
                        while (i < rowsToDelete.Count - 2 && rowsToDelete[i] + 1 == rowsToDelete[i + 1])
                        {
                            i++;
                        }
                        lastRow = rowsToDelete[i];
                        Microsoft.Office.Interop.Excel.Range rows = excelSheet.Rows[firstRow + ":" + lastRow];
                        Microsoft.Office.Interop.Excel.Range copyRows = excelSheetCopy.Rows[firstRow + ":" + lastRow];
                        rangeToDelete = App.Union(rangeToDelete, rows);
                        copyRangeToDelete = App.Union(copyRangeToDelete, copyRows);
                    }

                }

                // Delete everything in one call so that deleting earlier rows does not shift the
                // numbers of later ones. The same rows go from both sheets, which keeps them
                // aligned.
                rangeToDelete.Delete();
                copyRangeToDelete.Delete();
            }

            excelSheet.Cells[1, 1] = "Copy";

            // Release the COM references held here so they do not keep Excel objects alive after
            // the routine ends.
            Marshal.ReleaseComObject(excelSheetCopy);
            Marshal.ReleaseComObject(excelSheet);
            Marshal.ReleaseComObject(NewWorkbook);
            Marshal.ReleaseComObject(workbooks);

            // The sheets in the original workbook are protected again when done. Only the new
            // workbook stays unlocked.
            bCRr.ProtectSheet(bCRr.BCRSheet, true);
            bCRr.ProtectSheet(bCRr.BCRCopySheet, true);
        }
    }
}
