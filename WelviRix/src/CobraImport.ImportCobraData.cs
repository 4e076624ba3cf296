using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    partial class CobraImport
    {
        /// <summary>
        /// Builds the change-request workbook from the Cobra CAP export on the active sheet. Row 1
        /// holds the headers, as in the other Cobra exports; each row is one resource of a work
        /// package in one period: "CA1", "CA2", "CA3", "Work Package", "EVT", "Desc", "Resource",
        /// "Resource Type", "Date" (the period end) and "Value", and optionally "MS_NO", "MS
        /// Weight", "% Complete", "Baseline Start", "Baseline Finish", "Actual Start", "Actual
        /// Finish", "Start", "Finish", "ID (Resource File Link)", "UID", "Status Date" and "Code 1" to "Code 20". The periods
        /// and available hours come from the saved calendar when there is one, and the rates from
        /// the primary and secondary rate buildups. The EV and TP sheets and lists may be null.
        /// </summary>
        public void ImportCobraData(bool ActiveCF, Excel.Workbook xlEVWb, Excel.Worksheet xlEVSheet, Excel.Worksheet xlTPSheet, List<MyRibbon.EarnedValue> CAPList, List<MyRibbon.EarnedValue> WPList)
        {
            Excel.Worksheet cap = App.ActiveSheet;
            object[,] values = cap?.UsedRange.Value as object[,];
            Dictionary<string, int> col = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int c = 1; values != null && c <= values.GetUpperBound(1); c++)
            {
                string name = Convert.ToString(values[1, c]).Trim();
                if (name != "" && !col.ContainsKey(name))
                {
                    col[name] = c;
                }
            }
            if (new[] { "Work Package", "Resource", "Date", "Value" }.Any(h => !col.ContainsKey(h)))
            {
                MessageBox.Show(new Form { TopMost = true }, "Open the Cobra CAP export first. Row 1 must hold the headers Work Package, Resource, Date and Value.");
                return;
            }
            Progress.ChangeStep("Reading Cobra CAP Data");
            Func<int, string, object> at = (r, h) => col.ContainsKey(h) ? values[r, col[h]] : null;
            List<TCAPPivot> pivots = new List<TCAPPivot>();
            DateTime statusDate = DateTime.Today;
            for (int r = 2; r <= values.GetUpperBound(0); r++)
            {
                if (!IsDateTime(at(r, "Date")) || Convert.ToString(at(r, "Resource")) == "")
                {
                    continue;
                }
                if (IsDateTime(at(r, "Status Date")))
                {
                    statusDate = Convert.ToDateTime(at(r, "Status Date"));
                }
                // The link ID is CA1-CA2-CA3-WP, as the Cobra files write it; a UID tells tasks of one work package apart.
                string code = at(r, "CA1") + "-" + at(r, "CA2") + "-" + at(r, "CA3") + "-" + at(r, "Work Package");
                string task = code + "|" + at(r, "UID");
                TCAPPivot p = new TCAPPivot
                {
                    GroupField = at(r, "Work Package"), ID = at(r, "ID (Resource File Link)") ?? code, tUID = at(r, "UID") ?? at(r, "Work Package"), tGUID = task,
                    Resource = Convert.ToString(at(r, "Resource")), ResourceType = at(r, "Resource Type"), tName = at(r, "Desc"),
                    Usage = IsDouble(at(r, "Value")) ? Convert.ToDouble(at(r, "Value")) : 0, AcctME = Convert.ToDateTime(at(r, "Date")),
                    ProjectStart = at(r, "Start"), ProjectFinish = at(r, "Finish"),
                    tCobra1 = at(r, "CA1"), tCobra2 = at(r, "CA2"), tCobra3 = at(r, "CA3"), tCobra4 = at(r, "Work Package"), tCobra5 = at(r, "EVT"),
                    tCobra6 = at(r, "MS_NO"), tCobra7 = at(r, "MS Weight"), tCobra8 = at(r, "% Complete"), tCobra9 = at(r, "Baseline Start"),
                    tCobra10 = at(r, "Baseline Finish"), tCobra11 = at(r, "Actual Start"), tCobra12 = at(r, "Actual Finish"), tCobra13 = at(r, "Start"),
                    tCobra14 = at(r, "Finish"), tCobra15 = at(r, "Desc")
                };
                p.RecordID = task + p.Resource;
                for (int f = 1; f <= 20; f++)
                {
                    typeof(TCAPPivot).GetField("tPF" + f).SetValue(p, at(r, "Code " + f));
                }
                pivots.Add(p);
            }

            // The saved calendar gives the period ends and available hours over the span of the
            // data; without one, the periods are the export's dates with 8 hours a weekday.
            List<DateTime> ends = pivots.Select(p => p.AcctME.Date).Distinct().OrderBy(d => d).ToList();
            List<double> hours = new List<double>();
            List<calendar> cal = WelviRix.Properties.Settings.Default.calendarinfo == "" ? null : MyRibbon.LoadCalendar();
            if (cal != null && ends.Count > 0 && cal.Any(c => ((DateTime)c.CalendarDate).Date >= ends.Last()))
            {
                var periods = cal.OrderBy(c => (DateTime)c.CalendarDate).SkipWhile(c => ((DateTime)c.CalendarDate).Date < ends.First()).ToList();
                periods = periods.Take(periods.FindIndex(c => ((DateTime)c.CalendarDate).Date >= ends.Last()) + 1).ToList();
                ends = periods.Select(c => ((DateTime)c.CalendarDate).Date).ToList();
                hours = periods.Select(c => (double)Convert.ToDouble(c.CalendarDateHours)).ToList();
            }
            else
            {
                for (int k = 0; k < ends.Count; k++)
                {
                    DateTime from = k == 0 ? ends[0].AddMonths(-1) : ends[k - 1];
                    hours.Add(8 * Enumerable.Range(1, (ends[k] - from).Days).Count(d => from.AddDays(d).DayOfWeek != DayOfWeek.Saturday && from.AddDays(d).DayOfWeek != DayOfWeek.Sunday));
                }
            }
            object[,] pe = new object[1, ends.Count];
            double[,] ah = new double[1, ends.Count];
            for (int k = 0; k < ends.Count; k++)
            {
                pe[0, k] = ends[k];
                ah[0, k] = hours[k];
            }
            CAPData data = new CAPData(pivots, ah, pe, statusDate);

            Progress.ChangeStep("Creating Change Request Workbook");
            BCRWorkbook.Write(App, data.CAPPivotList, data.PeriodEndArray, data.AvailableHours, data.StatusDate, ActiveCF, MyRibbon.LoadRateBuildups("primaryratebuildups"), MyRibbon.LoadRateBuildups("secondaryratebuildups"),
                xlEVSheet, xlTPSheet, CAPList, WPList);
        }
    }
}
