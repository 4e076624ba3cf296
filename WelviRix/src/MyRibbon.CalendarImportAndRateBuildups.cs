/*
 * Imports a calendar from an Excel report and stores rate buildup lists in application settings,
 * and looks up the wrap rate in effect on a date. BtnCalendar opens the chosen workbook in a
 * separate Excel instance, turns each dated row into a calendar entry and passes the list to
 * SaveCalendar. Rate buildup lists are stored as BinaryFormatter bytes encoded as Base64 strings
 * under a named setting. SaveRateBuildups writes them and LoadRateBuildups reads them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Globalization;
using Microsoft.Office.Tools.Ribbon;

namespace WelviRix
{
    public partial class MyRibbon : IRibbonExtensibility
    {
        /// <summary>
        /// For each row whose second column is a date, the third column supplies the hours, and
        /// rows without a date, such as the header, are skipped. A separate Excel instance is
        /// started, and its COM objects are released at the end, including when the dialog is
        /// cancelled.
        /// </summary>
        public void BtnCalendar(IRibbonControl control)
        {
            xlApp = new Excel.Application();

            //Pick report
            var dialog = new OpenFileDialog
            {
                Title = "Select Standard Cobra 5.1+ Export Calendar Report. ColumnA: Calendar Name B: Date C: Hours D: Label.",
                Filter = "Excel Files|*.xls;*.xlsx;*.xlsm"
            };
            dialog.ShowDialog();
            // Cancelling the dialog leaves FileName empty, so only the Excel instance needs
            // releasing.
            if (dialog.FileName != null && dialog.FileName != "")
            {
                Excel.Workbooks workbooks = xlApp.Workbooks;
                Excel.Workbook wb = workbooks.Open(dialog.FileName);
                Excel.Worksheet ws = xlApp.Worksheets[1];


                // For a multi-cell range, Value is a 1-based two-dimensional array, which is why
                // the row loop starts at 1 and the columns are addressed as 2 and 3.
                var values = ws.UsedRange.Cells.Value; //All values from this worksheet
                List<calendar> list = new List<calendar>();
                int successCount = 0;
                try
                {
                    //Iterate over it
                    for (int i = 1; i <= values.GetUpperBound(0); i++) //rowIndex
                    {
                        var date = values[i, 2];
                        if (IsDateTime(date)) //If column 2 is a date (don't want the header row - it's not a date)
                        {
                            var hours = values[i, 3];
                            if (IsDouble(hours))
                            {
                                successCount++;
                                hours = Convert.ToDouble(hours);
                            }
                            else
                            {
                                // Hours that are not a number become 1 and are not counted in
                                // successCount, so they appear as conversions in the final
                                // message.
                                hours = 1;
                            }

                            list.Add(new calendar(date, hours));
                        }
                    }
                    //List has now been imported
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, "Something went wrong. Make sure the calendar is in the correct format!");
                }
                // Runs even after an exception, so the rows read before the failure are still
                // saved.
                SaveCalendar(list);
                //GC required
                GC.Collect();
                GC.WaitForPendingFinalizers();
                wb.Close(false, Type.Missing, Type.Missing);
                xlApp.Quit();
                // Release follows close and quit, working outward from the worksheet to the
                // application.
                Marshal.FinalReleaseComObject(ws);
                Marshal.FinalReleaseComObject(wb);
                Marshal.FinalReleaseComObject(workbooks);
                Marshal.FinalReleaseComObject(xlApp);

                
                int totalCount = list.Count;
                // Each entry either had numeric hours or got 1, so the difference counts the
                // fallbacks; for example, 12 entries with 9 numeric hours report 3 conversions.
                int conversions = totalCount - successCount;
                if (totalCount == 0)
                {
                    MessageBox.Show(new Form { TopMost = true }, "No valid data found. Make sure the calendar is in the correct format!");
                }
                else
                {
                    string conversionNote = "";
                    if (conversions != 0)
                    {
                        conversionNote = conversions + " hours couldn't be converted to a valid number so 1 was used.";
                    }
                    MessageBox.Show(new Form { TopMost = true }, totalCount + " periods imported successfully!\r\n" + conversionNote);
                }
            }
            else
            {
                xlApp.Quit();
                Marshal.FinalReleaseComObject(xlApp);
            }
        }
        private void SaveRateBuildups(List<ratebuildup> ratebuildups, string PropertyName)
        {
            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, ratebuildups);
                // Serialize leaves the stream at its end, so it is rewound before Read copies the
                // whole buffer.
                memoryStream.Position = 0;

                byte[] b = new byte[memoryStream.Length];
                memoryStream.Read(b, 0, b.Length);
                // Settings hold strings, so the bytes are stored as Base64 under the given setting
                // name.
                Properties.Settings.Default[PropertyName] = Convert.ToBase64String(b);
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// The wrap rate in effect for a resource on a date: that of its latest rate buildup dated
        /// on or before the date, or 0 when it has none. Serves the buildups of both add-ins.
        /// </summary>
        public static double WrapRate(IEnumerable<dynamic> Buildups, string Resource, DateTime Date)
        {
            // Accepts a DateTime or anything whose string form parses as a date. Anything else
            // becomes DateTime.MinValue, so an unreadable buildup date sorts earliest and
            // qualifies for every query date.
            Func<object, DateTime> day = o => o is DateTime t ? t : DateTime.TryParse(Convert.ToString(o), out DateTime d) ? d : DateTime.MinValue;
            // Sorting ascending and taking the last gives the latest qualifying buildup; for
            // example, buildups 30 and 5 days before Date yield the one 5 days before, and one a
            // day after Date is excluded. OrderBy is stable, so among equal dates the last in
            // input order wins.
            dynamic wrap = Buildups.Where(b => Convert.ToString((object)b.BuildupName) == Resource && day(b.BuildupDate) <= Date).OrderBy(b => day(b.BuildupDate)).LastOrDefault();
            double rate = 0;
            if (wrap != null)
            {
                // A wrap rate that does not parse leaves rate at 0, because TryParse assigns 0 on
                // failure.
                double.TryParse(Convert.ToString((object)wrap.WrapRate), out rate);
            }
            return rate;
        }

        /// <summary>
        /// Any failure yields null rather than an empty list, so callers must check for null. This
        /// includes a missing or empty setting, or data that does not deserialize to the list type.
        /// </summary>
        public static List<ratebuildup> LoadRateBuildups(string PropertyName)
        {
            try
            {
                using (var memoryStream = new MemoryStream(Convert.FromBase64String(((string)Properties.Settings.Default[PropertyName]))))
                {
                    var binaryFormatter = new BinaryFormatter();
                    //Return only valid ones (ones with a name and a build up)
                    return ((List<ratebuildup>)binaryFormatter.Deserialize(memoryStream)).Where(x => x.BuildupFile != null).Where(x => x.BuildupName != null).ToList();
                }
            }
            catch
            {
                return null;
            }

        }
        /// <summary>
        /// Both buttons share BtnRateBuildups and differ only in the setting name they pass.
        /// </summary>
        public void BtnRateBuildupsPrimary(IRibbonControl control)
        {
            BtnRateBuildups("primaryratebuildups");
        }

        public void BtnRateBuildupsSecondary(IRibbonControl control)
        {
            BtnRateBuildups("secondaryratebuildups");
        }
    }
}
