/*
 * Runs the TelreTix Cobra status file, rates export, rate-buildup import and calendar import on a
 * generated project and small workbooks. Project and Workbook write fresh temporary files. Run
 * clicks a ribbon button while answering every dialog it raises, and returns the cells of the
 * named sheet left in a new Excel instance. Column then reads those cells by header. Settings are
 * set before the click because the add-in reads them when the button runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using OfficeHost;
using TelreTix;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // Cobra status file, rates export, rate buildups and the accounting calendar of the MS Project add-in.
    public class StatusFileTests : AddInTest
    {
        // Two work packages under one control account (Text21 CA, Text24 WP, Text25 EVT); the tasks
        // (outline level 2) are the milestones by the EVAS definition the tests set. The resource
        // sheet has a blank row.
        static string Project()
        {
            string file = Path.Combine(Path.GetTempPath(), "sf" + Guid.NewGuid().ToString("N") + ".xml");
            // PercentComplete is uid × 10 and Text26 is M plus uid, so Design, Review and Build
            // are 20 %, 30 % and 40 % and M2 to M4. Each assignment is 2400 minutes, which is 40
            // hours, at a baseline cost of 4000.
            Func<int, string, string, string, string, string> task = (uid, name, wp, start, finish) =>
                "<Task UniqueID=\"" + uid + "\" Name=\"" + name + "\" OutlineLevel=\"2\" Start=\"" + start + "T08:00:00\" Finish=\"" + finish + "T17:00:00\" BaselineStart=\""
                + start + "T08:00:00\" BaselineFinish=\"" + finish + "T17:00:00\" PercentComplete=\"" + uid * 10 + "\" Text21=\"CA1\" Text24=\"" + wp + "\" Text25=\"C\" Text26=\"M" + uid + "\">"
                + "<Assignment ResourceUniqueID=\"1\" Work=\"2400\" Cost=\"4000\" BaselineWork=\"2400\" BaselineCost=\"4000\" /></Task>";
            // Engineer has two rates, 100 from 2024 and 110 from 2025. The empty Resource element
            // is the blank row.
            File.WriteAllText(file, "<Project Title=\"Status\" StatusDate=\"2024-01-26T17:00:00\" CurrentView=\"Gantt Chart\"><View Name=\"Gantt Chart\" Type=\"Task\" />"
                + "<Resource UniqueID=\"1\" Name=\"Engineer\" Type=\"Work\"><Rate Table=\"A\" EffectiveDate=\"2024-01-01T00:00:00\" StandardRate=\"100\" />"
                + "<Rate Table=\"A\" EffectiveDate=\"2025-01-01T00:00:00\" StandardRate=\"110\" /></Resource><Resource />"
                + "<Resource UniqueID=\"2\" Name=\"Welder\" Type=\"Work\"><Rate Table=\"A\" EffectiveDate=\"2024-01-01T00:00:00\" StandardRate=\"80\" /></Resource>"
                + "<Task UniqueID=\"1\" Name=\"Phase\" OutlineLevel=\"1\" Start=\"2024-01-08T08:00:00\" Finish=\"2024-02-02T17:00:00\" Text21=\"CA1\" />"
                + task(2, "Design", "WP1", "2024-01-08", "2024-01-12") + task(3, "Review", "WP1", "2024-01-15", "2024-01-19")
                + task(4, "Build", "WP2", "2024-01-22", "2024-02-02") + "</Project>");
            return file;
        }

        // A workbook of one sheet holding those rows.
        static string Workbook(params object[][] rows)
        {
            // A new random name per call keeps the workbooks of different tests apart.
            string file = Path.Combine(Path.GetTempPath(), "sf" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (XLWorkbook x = new XLWorkbook())
            {
                IXLWorksheet ws = x.AddWorksheet("Sheet1");
                for (int r = 0; r < rows.Length; r++)
                {
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        // Excel rows and columns start at 1, hence the + 1 on both loop indexes.
                        ws.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                    }
                }
                x.SaveAs(file);
            }
            return file;
        }

        // Clicks the button answering Run All Tasks? with Yes, a file dialog with the file and every
        // message with OK; returns the sheet of that name the job left open, or null.
        static object[,] Run(Host host, string id, string sheet = null, string file = null)
        {
            // Counting Excel instances before the click tells afterwards whether the job opened
            // one.
            int before = Excel.Application.Instances.Count;
            Dialogs.Answer(() => host.Click(id), (f, text) =>
            {
                // A caption starting with Select marks a file dialog, which gets file. Would you
                // like questions get Yes and every other message gets OK.
                if (text.StartsWith("Select "))
                {
                    Dialogs.Choose(f, file);
                }
                else
                {
                    Dialogs.Press(f, text.StartsWith("Would you like") ? "Yes" : "OK");
                }
            });
            // If no sheet was asked for, or no new instance appeared, the result is null. A job
            // that only shows a message therefore returns null.
            if (sheet == null || Excel.Application.Instances.Count == before)
            {
                return null;
            }
            Excel.Application app = Excel.Application.Instances.Last();
            Excel.Worksheet ws = app.ActiveWorkbook.Worksheets[sheet];
            // UsedRange.Value of a multi-cell range is a 1-based two-dimensional array with the
            // headers in row 1. Excel is quit once the cells are copied.
            object[,] cells = ws.UsedRange.Value;
            app.Quit();
            return cells;
        }

        static string[] Column(object[,] a, string head)
        {
            // The header's column is found in row 1, and First throws if it is absent. Rows 2 to
            // the last are returned as strings, with blank cells as empty strings.
            int c = Enumerable.Range(1, a.GetLength(1)).First(i => Convert.ToString(a[1, i]) == head);
            return Enumerable.Range(2, a.GetLength(0) - 1).Select(r => Convert.ToString(a[r, c])).ToArray();
        }

        [Fact]
        public void StatusFileListsTheTasksAndGroupedByWorkPackageAlsoTheWorkPackages()
        {
            TelreTix.Properties.Settings.Default.CbMS = "2";
            Host host = Host.Start("TelreTix", Project());
            object[,] a = Run(host, "BtnCobraSF", "Cobra Status File");
            Assert.Equal(new[] { "M2", "M3", "M4" }, Column(a, "MS_NO"));
            Assert.Equal(new[] { "Design", "Review", "Build" }, Column(a, "MS Description"));
            Assert.Equal(new[] { "WP1", "WP1", "WP2" }, Column(a, "Work Package"));
            // Review's baseline start 2024-01-15 and finish 2024-01-19 come through as dates.
            Assert.Equal(new[] { new DateTime(2024, 1, 15), new DateTime(2024, 1, 19) }, new[] { Column(a, "Baseline Start")[1], Column(a, "Finish")[1] }.Select(DateTime.Parse));
            Assert.Equal(new[] { "20%", "30%", "40%" }, Column(a, "EV % Complete"));

            TelreTix.Properties.Settings.Default.ChbStatusFileGBWP = true;
            a = Run(host, "BtnCobraSF", "Cobra Status File");
            // Grouping puts a row for each work package before its tasks, with MS_NO blank: WP1,
            // M2, M3, WP2, M4.
            Assert.Equal(new[] { "", "M2", "M3", "", "M4" }, Column(a, "MS_NO"));
            // The link ID joins the Text21 control account and the Text24 work package with three
            // dashes.
            Assert.Equal(new[] { "CA1---WP1", "", "", "CA1---WP2", "" }, Column(a, "ID (Resource File Link)"));
            Assert.Equal(new[] { "Design", "", "", "Build", "" }, Column(a, "Desc"));
            // The work package runs over its tasks; its other fields come from the first.
            Assert.Equal(new[] { new DateTime(2024, 1, 8), new DateTime(2024, 1, 19) }, new[] { Column(a, "Start")[0], Column(a, "Finish")[0] }.Select(DateTime.Parse));
            // WP1 shows 20 %, which is Design's figure, not a mix of 20 and 30.
            Assert.Equal("20%", Column(a, "EV % Complete")[0]);

            // A blank text field as the finish date is no date.
            TelreTix.Properties.Settings.Default.Cobra14 = "Text14 ()";
            Assert.Equal("NA", Column(Run(host, "BtnCobraSF", "Cobra Status File"), "Finish")[0]);
        }

        [Fact]
        public void StatusFileWithNoDefinitionsFindsNoRecords()
        {
            Host host = Host.Start("TelreTix", Project());
            object[,] a = Run(host, "BtnCobraSF", "Cobra Status File");
            // The job shows only its message and opens no Excel, so Run returns null.
            Assert.Null(a);
            Assert.Contains("No Records Found.  Check your Work Package field in Application Settings - Cobra Tab", Dialogs.Seen);
        }

        [Fact]
        public void RatesWorkbookListsEveryRateOfEachResource()
        {
            Host host = Host.Start("TelreTix", Project());
            object[,] a = Run(host, "BtnExportRates", "Rates");
            // There is one row per rate: Engineer's two and Welder's one. The blank resource row
            // gives none.
            Assert.Equal(new[] { "Engineer", "Engineer", "Welder" }, Column(a, "Rate Name"));
            Assert.Equal(new[] { 2024, 2025, 2024 }, Column(a, "Date").Select(d => DateTime.Parse(d).Year));
            Assert.Equal(new[] { "$100.00", "$110.00", "$80.00" }, Column(a, "Wrap Rate"));

            // A master reads its subprojects: one that cannot be opened is named and skipped.
            string sub = Project(), master = Path.Combine(Path.GetDirectoryName(sub), "m" + Path.GetFileName(sub));
            // The master lists a missing gone.xml before the real subproject, so the job has to
            // warn and carry on.
            File.WriteAllText(master, "<Project Title=\"Master\"><Subproject Path=\"gone.xml\" /><Subproject Path=\"" + Path.GetFileName(sub) + "\" /></Project>");
            a = Run(Host.Start("TelreTix", master), "BtnExportRates", "Rates");
            Assert.Equal(new[] { "Engineer", "Engineer", "Welder" }, Column(a, "Rate Name"));
            // The warning names gone.xml resolved against the master's folder.
            Assert.Contains("All Subprojects must be loaded. Will continue without loading " + Path.Combine(Path.GetDirectoryName(sub), "gone.xml"), Dialogs.Seen);
        }

        [Fact]
        public void RateBuildupsAreReadIntoTheirSettingAndCostTheCap()
        {
            // The header has 24 columns: File, Name, Date, Wrap Rate, then B1 to B20.
            object[] head = new object[] { "File", "Name", "Date", "Wrap Rate" }.Concat(Enumerable.Range(1, 20).Select(i => (object)("B" + i))).ToArray();
            string file = Workbook(head, new object[] { "R", "Engineer", new DateTime(2024, 1, 1), 120.5 }, new object[] { "R", "Welder", "none", 90 },
                new object[] { "R", "Welder", new DateTime(2024, 6, 1), 95 });
            Host host = Host.Start("TelreTix", Project());
            Run(host, "BtnRateBuildupsS", null, file);
            Assert.StartsWith("File,Name,Date,Wrap Rate,B1,", TelreTix.Properties.Settings.Default.ratebuildupHeader);
            // The S button fills secondaryratebuildups and leaves primaryratebuildups empty.
            Assert.Equal("", TelreTix.Properties.Settings.Default.primaryratebuildups);
            var b = MyRibbon.LoadRateBuildups("secondaryratebuildups");
            // Welder's row dated none is not read; the two rows with real dates are.
            Assert.Equal(new[] { "Engineer 120.5", "Welder 95" }, b.Select(x => x.BuildupName + " " + x.WrapRate));
            Assert.Equal(new DateTime(2024, 6, 1), Convert.ToDateTime(b[1].BuildupDate));

            // With ChbRateBuildup the baseline cost CAP costs the work at the chosen buildups' wrap rate.
            TelreTix.Properties.Settings.Default.ChbRateBuildup = true;
            TelreTix.Properties.Settings.Default.CbRateBBaseline = "Secondary";
            object[,] a = Run(host, "BtnCobraRF3", "CAP");
            // Design's 40 hours at Engineer's wrap rate of 120.5 give 4820.
            Assert.Contains("Design 4820", Column(a, "Task Name").Zip(Column(a, "Total"), (n, t) => n + " " + t));

            // A file that is no workbook fails the import, and its hidden Excel has quit.
            int before = Excel.Application.Instances.Count;
            File.WriteAllText(file, "no workbook");
            Assert.ThrowsAny<Exception>(() => Run(host, "BtnRateBuildupsP", null, file));
            // The count is back where it was, so the failed import left no Excel running.
            Assert.Equal(before, Excel.Application.Instances.Count);
        }

        // Opens View Calendar, reads the periods it shows once it has loaded (a message box during its
        // load is answered OK) and closes it.
        static string[] ViewCalendar(Host host)
        {
            string[] shown = null;
            Dialogs.Answer(() => host.Click("BtnViewCalendar"), (f, text) =>
            {
                // Any other form, such as the calendar-not-loaded message, gets OK.
                if (!(f is AcctCalendar))
                {
                    Dialogs.Press(f, "OK");
                    return;
                }
                // A WinForms timer ticks on the UI thread, so the list is read after loading
                // without a cross-thread call. Disposing the timer in its first tick makes it fire
                // only once.
                Timer later = new Timer { Interval = 500 };
                later.Tick += (s, e) =>
                {
                    later.Dispose();
                    shown = Dialogs.All(f).OfType<ListView>().First().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    f.Close();
                };
                later.Start();
            });
            return shown;
        }

        [Fact]
        public void CalendarIsReadAndViewCalendarShowsItsPeriods()
        {
            Host host = Host.Start("TelreTix", Project());
            // Before any calendar is loaded the list is empty and a message says so.
            Assert.Empty(ViewCalendar(host));
            Assert.Contains("Calendar not loaded or no records found.  Please load a calendar in the Resources menu.", Dialogs.Seen);

            // The total row's Date is not a date, so only two periods are imported.
            string file = Workbook(new object[] { "Calendar Name", "Date", "Hours", "Label" }, new object[] { "FY24", new DateTime(2024, 1, 28), 160, "Jan" },
                new object[] { "FY24", new DateTime(2024, 2, 25), 160, "Feb" }, new object[] { "FY24", "total", 320, "" });
            Run(host, "BtnCalendar", null, file);
            Assert.Contains("2 periods imported successfully!", Dialogs.Seen);
            Assert.Equal(new[] { new DateTime(2024, 1, 28), new DateTime(2024, 2, 25) }, ViewCalendar(host).Select(DateTime.Parse));
        }
    }
}
