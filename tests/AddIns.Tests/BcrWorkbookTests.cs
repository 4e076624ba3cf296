/*
 * Tests the BCR workbook from both ends: WelviRix loading a Cobra CAP export with optional Earned
 * Value and time-phased reports, and TelreTix writing the workbook from Project data. Book writes
 * small source workbooks in a separate Excel instance, and EVReport builds a Project Data report
 * on top of it. LoadCobraCAP seeds the WelviRix settings (serialized calendar and rate lists, and
 * the report flags), starts the host and loads the file, using Run to pick files in the report
 * dialogs. The TelreTix side builds internal pivot rows and CAPData by reflection and calls
 * CommonFunctions.BCR directly. Totals are checked as worked numbers from the rates and the
 * calendar hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using OfficeHost;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // The change-request (BCR) workbook: loaded from a Cobra CAP export (WelviRix) and written by
    // the MS Project reports (TelreTix), then worked on by the BCR tools.
    public class BcrWorkbookTests : AddInTest
    {
        static readonly DateTime Jan = new DateTime(2026, 1, 31), Feb = new DateTime(2026, 2, 28), Mar = new DateTime(2026, 3, 31);

        /// <summary>
        /// Pads short rows with nulls to the widest row and writes them from A1 in one assignment.
        /// It saves under dir and quits that Excel instance before returning the path.
        /// </summary>
        static string Book(string dir, string name, params object[][] rows)
        {
            Excel.Application app = new Excel.Application();
            Excel.Workbook wb = app.Workbooks.Add();
            Excel.Worksheet ws = wb.Worksheets[1];
            object[,] cells = new object[rows.Length, rows.Max(r => r.Length)];
            for (int r = 0; r < rows.Length; r++) for (int c = 0; c < rows[r].Length; c++) cells[r, c] = rows[r][c];
            ws.Range[ws.Cells[1, 1], ws.Cells[rows.Length, cells.GetLength(1)]].Value = cells;
            string path = Path.Combine(dir, name);
            wb.SaveAs(path);
            app.Quit();
            return path;
        }

        // A Cobra Project Data report: CA rows (column A), WP rows (column B), CPI and TCPI in R and S.
        static string EVReport(string dir)
        {
            // The report has 19 columns, so index 17 is R (CPI) and index 18 is S (TCPI). Rows go
            // title, header, CA, WP, which puts WP-200 in row 4.
            object[] ca = new object[19], wp = new object[19];
            ca[0] = "CA-1"; ca[17] = 1.0; ca[18] = 1.0;
            wp[1] = "WP-200"; wp[17] = 0.9; wp[18] = 1.1;
            return Book(dir, "ev.xlsx", new object[] { "Project Data" }, new object[] { "CA", "WP" }, ca, wp);
        }

        static void Run(Action click, string ev = null, string tp = null)
        {
            // Dialogs whose text mentions Project Data get the EV path and Time-phased ones the TP
            // path. Every other dialog is answered Yes.
            Dialogs.Answer(click, (f, t) =>
            {
                if (t.Contains("Project Data")) Dialogs.Choose(f, ev);
                else if (t.Contains("Time-phased")) Dialogs.Choose(f, tp);
                else Dialogs.Press(f, "Yes");
            });
        }

        /// <summary>
        /// Serializes a list with BinaryFormatter into Base64, the form in which the calendar and
        /// rate settings are read back.
        /// </summary>
        static string Saved(object list)
        {
            using (MemoryStream m = new MemoryStream())
            {
                new BinaryFormatter().Serialize(m, list);
                return Convert.ToBase64String(m.ToArray());
            }
        }

        // The saved calendar and primary rate buildups are used when given; otherwise none.
        static Host LoadCobraCAP(string dir, bool ev, bool tp, string evPath = null, bool saved = false, string tpPath = null)
        {
            var s = WelviRix.Properties.Settings.Default;
            // The calendar gives 160, 150, 170 and 160 hours for Jan, Feb, Mar and Apr. Without
            // saved lists the settings are set to empty strings.
            s.calendarinfo = !saved ? "" : Saved(new List<WelviRix.calendar> { new WelviRix.calendar(Jan, 160), new WelviRix.calendar(Feb, 150), new WelviRix.calendar(Mar, 170), new WelviRix.calendar(Mar.AddMonths(1), 160) });
            // ENG costs 100 from 2025 and 110 from Mar 2026, and MAT costs 50.
            s.primaryratebuildups = !saved ? "" : Saved(new List<WelviRix.ratebuildup> { Rate("ENG", new DateTime(2025, 1, 1), 100), Rate("ENG", new DateTime(2026, 3, 1), 110), Rate("MAT", new DateTime(2025, 1, 1), 50) });
            s.secondaryratebuildups = "";
            object[] h = { "CA1", "CA2", "CA3", "Work Package", "EVT", "Desc", "Resource", "Resource Type", "Date", "Value", "% Complete", "Start", "Finish", "Status Date" };
            Func<string, string, string, string, DateTime, double, object[]> row = (wp, name, res, type, d, v) =>
                new object[] { "CA-1", null, null, wp, "B", name, res, type, d, v, "50%", new DateTime(2026, 1, 5), new DateTime(2026, 3, 20), Feb };
            string cap = Book(dir, "cap.xlsx", h, row("WP-100", "Design", "ENG", "Work", Jan, 10), row("WP-100", "Design", "ENG", "Work", Feb, 20),
                row("WP-100", "Design", "ENG", "Work", Mar, 30), row("WP-100", "Design", "MAT", "Cost", Feb, 500), row("WP-200", "Build", "ENG", "Work", Mar, 40));
            // The report flags decide whether the load asks for the EV and time-phased reports.
            WelviRix.Properties.Settings.Default.ChbCobraEV = ev;
            WelviRix.Properties.Settings.Default.ChbCobraTP = tp;
            try
            {
                Host host = Host.Start("WelviRix", cap);
                Run(() => host.Click("BtnLoadCobraCAP"), evPath, tpPath);
                return host;
            }
            finally
            {
                // Resetting in finally keeps the flags off for later tests even when starting or
                // loading throws.
                WelviRix.Properties.Settings.Default.ChbCobraEV = false;
                WelviRix.Properties.Settings.Default.ChbCobraTP = false;
            }
        }

        static WelviRix.ratebuildup Rate(string name, DateTime from, double rate)
        {
            // Only the first four of the 24 constructor arguments are set: the kind, the name, the
            // start date and the rate. The rest stay null.
            object[] a = new object[24];
            a[0] = "Rates"; a[1] = name; a[2] = from; a[3] = rate;
            return (WelviRix.ratebuildup)Activator.CreateInstance(typeof(WelviRix.ratebuildup), a);
        }

        static Host StartProject()
        {
            // Opens the sample Project XML from the stub data under Paths.Root.
            return Host.Start("TelreTix", Path.Combine(Paths.Root, "stubs/data/sample.xml"));
        }

        static List<string> Names(Excel.Workbook wb) => wb.Worksheets.Cast<Excel.Worksheet>().Select(s => s.Name).ToList();

        [Fact]
        public void CobraCAPBecomesTheBCRWorkbookWithTheEVReport()
        {
            string dir = Paths.NewFolder();
            // The EV and time-phased reports are picked.
            Host host = LoadCobraCAP(dir, true, true, EVReport(dir), true, Book(dir, "tp.xlsx", new object[] { "WP-200", 40.0 }));
            Excel.Workbook wb = host.Excel.ActiveWorkbook;
            Assert.Equal(new[] { "Changes", "Copy", "Resources at Primary Rates", "Resources at Secondary Rates", "EV", "TP" }, Names(wb));
            Excel.Worksheet ch = wb.Worksheets["Changes"];
            Assert.Equal("Design", ch.Cells[3, 5].Value);
            Assert.Equal("WP-100", ch.Cells[3, 4].Value);
            Assert.Equal("ENG", ch.Cells[3, 43].Value);
            Assert.Equal("MAT", ch.Cells[4, 43].Value);
            Assert.Equal("Build", ch.Cells[5, 5].Value);
            // Design ENG totals 10 + 20 + 30 = 60 in AV.
            Assert.Equal(60.0, ch.Cells[3, 48].Value);
            Assert.Equal(new object[] { 10.0, 20.0, 30.0 }, ((object[,])ch.Range["AY3:BA3"].Value).Cast<object>());
            Assert.Equal(0.5, ch.Cells[3, 44].Value);
            // AW and AX hold the first and last periods that have values, Jan and Mar.
            Assert.Equal(Jan, ch.Cells[3, 49].Value);
            Assert.Equal(Mar, ch.Cells[3, 50].Value);
            Assert.Equal(new DateTime(2026, 1, 5), ch.Cells[4, 45].Value);
            Assert.Equal("=AR3", ch.Cells[4, 44].Formula);
            Assert.Equal(Jan, ch.Cells[1, 51].Value);
            Assert.Equal(160.0, ch.Cells[2, 51].Value);
            // The rate sheet shows ENG's later rate of 110.
            Assert.Equal(110.0, wb.Worksheets["Resources at Primary Rates"].Cells[2, 4].Value);
            Assert.Equal(Feb, ch.Cells[1, 47].Value);
            Assert.Equal(6.0, ch.Cells[1, 40].Value);
            Assert.Equal(1.0, ch.Cells[6, 2].Value);
            Assert.Equal("Grand Total", ch.Cells[6, 43].Value);
            // In the Mar grand total, ENG's 30 + 40 = 70 hours at 110 come to 7700.
            Assert.Equal(7700.0, ch.Cells[6, 53].Value);
            // A Cost row holds currency: MAT's 500 counts as is, and as 500 / 50 hours.
            Assert.Equal(2500.0, ch.Cells[6, 52].Value);
            Assert.Equal(0.0, ch.Cells[9, 53].Value);
            // The CPI below TCPI of WP-200 marks its work package cell.
            Assert.Equal(13421823, (int)ch.Cells[5, 4].Interior.Color);

            host.Select(new[] { 3 });
            host.Click("BtnFlag");
            Assert.Equal("Import", ch.Cells[3, 1].Value);
            host.Click("BtnHours");
            Assert.Equal("HOURS", ch.Cells[1, 39].Value);
            // In hours, Mar is 30 + 40 = 70, and Feb is 20 + 500 / 50 = 30.
            Assert.Equal(70.0, ch.Cells[7, 53].Value);
            Assert.Equal(30.0, ch.Cells[6, 52].Value);
            host.Click("BtnFTE");
            // In heads, Feb is 30 hours / 150 calendar hours = 0.2.
            Assert.Equal(0.2, ch.Cells[6, 52].Value, 9);
            host.Select(new[] { 5 });
            host.Click("BtnFindEV");
            Assert.Equal("EV", ((Excel.Worksheet)host.Excel.ActiveSheet).Name);
            // WP-200 sits in row 4 of the EV report, as EVReport lays it out.
            Assert.Equal(4, host.Excel.ActiveCell.Row);

            // Rows linked to the EV report move and are added; a task moved to the first detail row stays in the totals.
            ch.Activate();
            host.Select(new[] { 5 });
            Run(() => host.Click("BtnMoveUp"));
            Assert.Equal("Build", ch.Cells[3, 5].Value);
            // Build moved to row 3 still counts: Mar heads stay 70 / 170.
            Assert.Equal(70.0 / 170, ch.Cells[6, 53].Value, 9);
            Run(() => host.Click("BtnAdd"));
            Assert.Equal("Design", ch.Cells[5, 5].Value);
            // Restore deletes the selected Add row, and the EV links below it move up with their rows.
            host.Select(new[] { 3, 6 });
            Run(() => host.Click("BtnAdd"));
            host.Select(new[] { 3, 5 });
            Run(() => host.Click("BtnRestore"));
            Assert.Equal("Design", ch.Cells[7, 5].Value);
            string saved = Path.Combine(dir, "saved.xlsx");
            wb.SaveAs(saved);
            // The saved file is reopened with ClosedXML to list which cells of Changes still carry
            // hyperlinks after the moves, adds and restore.
            using (var x = new ClosedXML.Excel.XLWorkbook(saved))
                Assert.Equal("C6 C7 D3", string.Join(" ", x.Worksheet("Changes").Hyperlinks.Select(h => h.Cell.Address.ToString()).OrderBy(a => a)));
        }

        [Fact]
        public void CobraCAPLoadsWithoutReportsAndTheToolsAddAndRestore()
        {
            Host host = LoadCobraCAP(Paths.NewFolder(), false, false);
            Excel.Workbook wb = host.Excel.ActiveWorkbook;
            Assert.Equal(new[] { "Changes", "Copy", "Resources at Primary Rates", "Resources at Secondary Rates" }, Names(wb));
            Excel.Worksheet ch = wb.Worksheets["Changes"];
            // With no saved calendar, Jan gets 176 hours rather than the 160 a saved calendar
            // gives.
            Assert.Equal(176.0, ch.Cells[2, 51].Value);
            host.Select(new[] { 5 });
            Run(() => host.Click("BtnAdd"));
            Assert.Equal("Add", ch.Cells[6, 1].Value);
            Assert.Equal(7.0, ch.Cells[1, 40].Value);
            host.Select(new[] { 6 });
            Run(() => host.Click("BtnRestore"));
            Assert.Equal(6.0, ch.Cells[1, 40].Value);
            // Deleting the Add row brings the total row back to row 6, marked in column A.
            Assert.Equal("SoltaBex", ch.Cells[6, 1].Value);
        }

        [Fact]
        public void CobraImportAsksForTheCAPExport()
        {
            Host host = Host.Start("WelviRix", null);
            Dialogs.Seen.Clear();
            Run(() => host.Click("BtnLoadCobraCAP"));
            Assert.Contains(Dialogs.Seen, t => t.Contains("Open the Cobra CAP export first"));
            // No workbook was open, so the load stops at the message and the count stays at one.
            Assert.Equal(1, host.Excel.Workbooks.Count);
        }

        // TelreTix's CAPData and pivot rows are internal to the add-in, so the test builds them by reflection.
        static object Pivot(Type t, string uid, string name, string wp, string res, DateTime end, double usage)
        {
            // Sets each public field by name on a new pivot row. RecordID joins the task UID and
            // resource, and tPF1 is "x" plus the UID.
            object p = Activator.CreateInstance(t);
            var f = new Dictionary<string, object> { ["tUID"] = uid, ["tID"] = uid, ["tGUID"] = "G" + uid, ["tName"] = name, ["tCobra1"] = "CA-1", ["tCobra4"] = wp,
                ["tCobra8"] = "25%", ["Resource"] = res, ["ResourceType"] = "Work", ["AcctME"] = end, ["Usage"] = usage, ["RecordID"] = uid + res,
                ["ProjectStart"] = new DateTime(2026, 1, 5), ["ProjectFinish"] = new DateTime(2026, 3, 20), ["tPF1"] = "x" + uid };
            foreach (var kv in f) t.GetField(kv.Key).SetValue(p, kv.Value);
            return p;
        }

        static void BCR(object capData, Excel.Worksheet ev, List<TelreTix.MyRibbon.EarnedValue> wps)
        {
            Assembly a = typeof(TelreTix.MyRibbon).Assembly;
            // Constructs a TelreTix.Progress named BCR before invoking CommonFunctions.BCR through
            // reflection on a new instance.
            new TelreTix.Progress("BCR");
            Type cf = a.GetType("TelreTix.CommonFunctions");
            cf.GetMethod("BCR").Invoke(Activator.CreateInstance(cf), new[] { capData, true, ev, null, null, wps });
        }

        [Fact]
        public void ProjectBCRWritesTheWorkbookTheExcelToolsUse()
        {
            string dir = Paths.NewFolder();
            Assembly a = typeof(TelreTix.MyRibbon).Assembly;
            Type pt = a.GetType("TelreTix.CommonFunctions+TCAPPivot");
            IList pivots = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(pt));
            pivots.Add(Pivot(pt, "1", "Plan", "WP-100", "ENG", Jan, 8));
            pivots.Add(Pivot(pt, "1", "Plan", "WP-100", "ENG", Mar, 16));
            pivots.Add(Pivot(pt, "2", "Test", "WP-200", "QA", Feb, 4));
            // CAPData takes the pivots, one row of period hours (168, 160, 176), the matching
            // period ends and the Feb status date.
            object capData = Activator.CreateInstance(a.GetType("TelreTix.CommonFunctions+CAPData"), pivots,
                new double[,] { { 168, 160, 176 } }, new object[,] { { Jan, Feb, Mar } }, Feb);
            Excel.Application reports = new Excel.Application();
            Excel.Worksheet ev = reports.Workbooks.Open(EVReport(dir)).Worksheets[1];
            ev.Name = "EV";
            var wps = new List<TelreTix.MyRibbon.EarnedValue> { new TelreTix.MyRibbon.EarnedValue { CAWP = "WP-200", row = 4, CPI = 0.9, TCPI = 1.1, Delta = -0.2 } };

            BCR(capData, ev, wps);
            // The workbook opens in a new Excel instance, so the last instance's active workbook
            // is the one written.
            Excel.Workbook wb = Excel.Application.Instances.Last().ActiveWorkbook;
            Assert.Contains("EV", Names(wb));
            Excel.Worksheet ch = wb.Worksheets["Changes"];
            Assert.Equal("Plan", ch.Cells[3, 5].Value);
            Assert.Equal("x1", ch.Cells[3, 8].Value);
            // Task 1 has Jan 8 and Mar 16 and nothing in Feb, so its total in AV is 24.
            Assert.Equal(new object[] { 8.0, null, 16.0 }, ((object[,])ch.Range["AY3:BA3"].Value).Cast<object>());
            Assert.Equal(24.0, ch.Cells[3, 48].Value);
            Assert.Equal(160.0, ch.Cells[2, 52].Value);
            Assert.Equal(0.25, ch.Cells[3, 44].Value);
            // Two task rows (3 and 4) put 5 in AN1, one row past the last detail row.
            Assert.Equal(5.0, ch.Cells[1, 40].Value);
            // The EarnedValue entry for WP-200 has CPI below TCPI, so D4 on the Build-like row
            // gets the fill.
            Assert.Equal(13421823, (int)ch.Cells[4, 4].Interior.Color);
            Assert.True(ch.Range["AR3"].FormatConditions.Count > 0);
            string saved = Path.Combine(dir, "bcr.xlsx");
            wb.SaveAs(saved);
            reports.Quit();

            // The written workbook is reopened in WelviRix to check that the Excel tools work on
            // it.
            Host excel = Host.Start("WelviRix", saved);
            excel.Select(new[] { 4 });
            excel.Click("BtnFlag");
            Assert.Equal("Import", ((Excel.Worksheet)excel.Excel.ActiveSheet).Cells[4, 1].Value);

            // Without CAP data there is nothing to write: the report says so.
            Dialogs.Seen.Clear();
            // Called with null CAP data, the report only shows its message.
            Dialogs.Answer(() => BCR(null, null, null));
            Assert.Contains(Dialogs.Seen, t => t.Contains("No task or assignment data"));
        }

        // Each report button gathers the CAP data and writes the workbook; the Project Data report
        // is picked, the time-phased dialog cancelled.
        [Theory]
        [InlineData("BtnEVData")]
        [InlineData("BtnBCR")]
        [InlineData("BtnFCR")]
        [InlineData("BtnCustomFCR")]
        [InlineData("BtnTaskLevelFCR")]
        public void ReportButtonsWriteTheBCRWorkbook(string button)
        {
            string ev = EVReport(Paths.NewFolder());
            Host host = StartProject();
            var s = TelreTix.Properties.Settings.Default;
            s.ChbSelectedTasks = false;
            s.ChbCobraEV = s.ChbCobraTP = true;
            // Counting instances first lets the test find the single new Excel instance that holds
            // an active workbook.
            int before = Excel.Application.Instances.Count;
            try
            {
                Run(() => host.Click(button), ev);
            }
            finally
            {
                // Resetting in finally keeps the flags off for later tests.
                s.ChbCobraEV = s.ChbCobraTP = false;
            }
            Excel.Workbook wb = Excel.Application.Instances.Skip(before).Select(x => x.ActiveWorkbook).Single(w => w != null);
            Assert.Equal(new[] { "Changes", "Copy", "Resources at Primary Rates", "Resources at Secondary Rates", "EV" }, Names(wb));
            Excel.Worksheet ch = wb.Worksheets["Changes"];
            Assert.True(ch.Cells[1, 40].Value > 3.0);
            Assert.NotNull(ch.Cells[3, 43].Value);
            // The task's dates with default settings (not the least date a blank field gives).
            Assert.Equal(new[] { 2024, 2024 }, new[] { 45, 46 }.Select(c => ((DateTime)ch.Cells[3, c].Value).Year));
            // The compare rule always, the status rule only for the forecast reports (the custom ones are asked: Yes).
            Assert.Equal(button == "BtnEVData" || button == "BtnBCR" ? 1 : 2, ch.Range["AT3"].FormatConditions.Count);
        }
    }
}
