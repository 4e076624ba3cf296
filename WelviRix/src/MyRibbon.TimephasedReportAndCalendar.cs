/*
 * Loads a user-chosen time-phased workbook into the running Excel instance and keeps a calendar
 * list in user settings as a Base64 string. SaveCalendar writes that string, and LoadCalendar
 * reads it back and normalizes each entry. The two Is* helpers test whether a value's string form
 * parses as a date or a number.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace WelviRix
{
    public partial class MyRibbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// If the dialog is cancelled, FileName is empty, so the result holds null workbook and
        /// sheet with TPReportOpened false; callers should check that flag first.
        /// </summary>
        public TPData CobraTimephasedReport()
        {
            bool blnReportOpened = false;
            Excel.Workbook xlBaselineWb = null;
            Excel.Workbooks xlWorkBooks = null;
            Excel.Worksheet xlTimephasedSheet = null;
            OpenFileDialog fileDialog = new OpenFileDialog() { Title = "Select a Cobra Time-phased report.", Filter = "Excel Files|*.xls;*.xlsx;*.xlsm" };

            fileDialog.ShowDialog();

            string filename = fileDialog.FileName;
            if (filename != null && filename != "")
            {
                xlWorkBooks = xlApp.Workbooks;
                xlBaselineWb = xlWorkBooks.Open(fileDialog.FileName,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing);
                blnReportOpened = true;
                // Worksheets on the application means the active workbook's sheets, so this takes
                // sheet 1 of whichever workbook is active after the open.
                xlTimephasedSheet = xlApp.Worksheets[1];
            }

            // Only the Workbooks collection is released here; the returned workbook and sheet stay
            // live for the caller to use and release.
            if(xlWorkBooks != null) Marshal.FinalReleaseComObject(xlWorkBooks);

            return new TPData() { xlTPWb = xlBaselineWb, xlTPSheet = xlTimephasedSheet, TPReportOpened = blnReportOpened };
        }

        private void SaveCalendar(List<calendar> calendar)
        {
            
            using (MemoryStream stream = new MemoryStream())
            {BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, calendar);
                // Rewinds after serializing so the read below copies the whole stream rather than
                // nothing.
                stream.Position = 0;
                byte[] buffer = new byte[(int)stream.Length];
                stream.Read(buffer, 0, buffer.Length);
            // Stored under calendarinfo, the same setting LoadCalendar decodes.
            WelviRix.Properties.Settings.Default.calendarinfo = Convert.ToBase64String(buffer);
            WelviRix.Properties.Settings.Default.Save();}
        }

        public static List<calendar> LoadCalendar()
        {
            
            try
            {
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(WelviRix.Properties.Settings.Default.calendarinfo));
                using (stream)
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    List<calendar> calList = ((List<calendar>)formatter.Deserialize(stream)).ToList();
                    // Walks backward so RemoveAt does not shift entries not yet visited.
                    for (int i = calList.Count-1; i >= 0; i--)
                    {
                        DateTime dt;
                        if (DateTime.TryParse(Convert.ToString(calList[i].CalendarDate), out dt))
                        {
                            dt = (DateTime)calList[i].CalendarDate;
                            // Every kept date is moved to the last second of its day, so 08:30
                            // becomes 23:59:59 on the same date.
                            calList[i].CalendarDate = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
                            double hr;
                            // Hours that are missing, unparseable or exactly "0" become 1.
                            if (!double.TryParse(Convert.ToString(calList[i].CalendarDateHours), out hr) || Convert.ToString(calList[i].CalendarDateHours) == "0")
                            {
                                calList[i].CalendarDateHours = 1;
                            }
                        }
                        else
                        {
                            // Entries whose date does not parse are dropped rather than failing
                            // the load.
                            calList.RemoveAt(i);
                        }

                    }
                    
                    return calList;
                }
            }
            catch
            {
                // Any failure, such as bad Base64 or a deserialized object of another type, lands
                // here, so callers must handle a null result.
                MessageBox.Show(new Form { TopMost = true }, "Calendar could not be loaded.  Make sure one exists and it is in the correct format.");
                return null;
            }

            
        }

        public bool IsDateTime(Object PassedValue)
        {
            DateTime dtTemp;
            // Parsing uses the current culture's formats.
            if (DateTime.TryParse(Convert.ToString(PassedValue), out dtTemp))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsDouble(Object PassedValue)
        {
            Double dblTemp;
            if (Double.TryParse(Convert.ToString(PassedValue), out dblTemp))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
