/*
 * Exercises an Excel add-in's Cobra export, compare, rate and calendar buttons against workbooks
 * that ClosedXML builds on disk. Bcr writes a workbook whose Changes and Copy sheets differ only
 * in task 1's finish and March hours, so every compare reports that one task. Xlsx writes plain
 * single-sheet inputs such as rate and calendar files. Click presses a ribbon button, feeds its
 * dialogs from a queue and logs every dialog text in seen. Sheet, Cell, Rows and Find then read
 * the report sheets the add-in leaves open in Excel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using OfficeHost;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Settings = WelviRix.Properties.Settings;

namespace AddIns.Tests
{
    // Cobra export and compare, the rate file, rate buildups and the calendar of the Excel add-in.
    public class CobraTests : AddInTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and an
        /// empty seen list.
        /// </summary>
        readonly string dir = Paths.NewFolder();
        /// <summary>
        /// Holds the text of every dialog Click answered, in order; tests check it for particular
        /// messages or for silence.
        /// </summary>
        readonly List<string> seen = new List<string>();

        public CobraTests()
        {
            // The add-in keeps these settings between runs. Clearing them before every test keeps
            // imports from earlier tests out and lets the cancel test prove that nothing was
            // stored.
            Settings.Default.primaryratebuildups = "";
            Settings.Default.secondaryratebuildups = "";
            Settings.Default.calendarinfo = "";
        }

        // A BCR workbook: detail rows 3-5 (row 6 holds the end marker), periods in columns 51-53. The
        // Changes sheet has task 1 finishing on March 20 with 20 hours in March; "Copy" holds lastFinish
        // and lastMarch instead.
        string Bcr(string name, int finishDay = 20, double march = 20, int lastFinish = 31, double lastMarch = 40)
        {
            // name may hold a subfolder, as in "this/a.xlsx", which is created under dir first.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, Path.GetDirectoryName(name))).FullName, Path.GetFileName(name));
            using (XLWorkbook wb = new XLWorkbook())
            {
                foreach (string sheet in new[] { "Changes", "Copy" })
                {
                    bool copy = sheet == "Copy";
                    // Row 1 carries the header cells read from column 39 on and the period end
                    // dates in columns 51-53. Row 2 holds the column labels, with 160, 160 and 176
                    // under the periods.
                    Row(wb.AddWorksheet(sheet), 1, 39, "HOURS", 6, null, null, null, null, null, null, new DateTime(2026, 2, 28));
                    Row(wb.Worksheet(sheet), 1, 51, new DateTime(2026, 1, 31), new DateTime(2026, 2, 28), new DateTime(2026, 3, 31));
                    Row(wb.Worksheet(sheet), 2, 2, "UID", "CA1", "Work Package", "Desc", "MS_NO", "EVT", "ID (Resource File Link)");
                    Row(wb.Worksheet(sheet), 2, 39, "Usage Type", null, null, null, "Resource", "% Complete", "Start", "Finish");
                    Row(wb.Worksheet(sheet), 2, 51, 160, 160, 176);
                    // Task 1 spreads 40, 80 and 20 hours from January to March in Changes, 140 in
                    // all. Copy swaps in lastFinish and lastMarch, which by default are March 31
                    // and 40 hours, 160 in all.
                    Task(wb.Worksheet(sheet), 3, 1, "WP01", "", "WP01-A", "ENG", 0.5, 5, 3, copy ? lastFinish : finishDay, 40, 80, copy ? lastMarch : march);
                    // Task 2's resource is on neither rate sheet, so the export lists it as not
                    // exported.
                    Task(wb.Worksheet(sheet), 4, 2, "WP01", "", "WP01-B", "Unknown", 0, 2, 2, 27, 0, 10, 0);
                    // Task 3 is milestone M1, with hours only in March.
                    Task(wb.Worksheet(sheet), 5, 3, "WP02", "M1", "WP02", "ENG", 0, 2, 3, 31, 0, 0, 8);
                    wb.Worksheet(sheet).Cell(6, 1).Value = "SoltaBex";
                }
                foreach (string rates in new[] { "Resources at Primary Rates", "Resources at Secondary Rates" })
                {
                    // Both rate sheets list ENG alone.
                    wb.AddWorksheet(rates).Cell(1, 1).Value = "Resource";
                    wb.Worksheet(rates).Cell(2, 1).Value = "ENG";
                }
                wb.SaveAs(path);
            }
            return path;
        }

        static void Task(IXLWorksheet ws, int row, int uid, string wp, string ms, string id, string resource, double pc, int startDay, int finishMonth, int finishDay, params object[] spread)
        {
            Row(ws, row, 2, uid, "CA01", wp, "Task " + uid, ms, "C", id);
            Row(ws, row, 39, "Work", null, null, null, resource, pc, new DateTime(2026, 1, startDay), new DateTime(2026, finishMonth, finishDay));
            Row(ws, row, 51, spread);
        }

        /// <summary>
        /// Writes the values across consecutive cells of one row from the given 1-based column,
        /// with null entries filling the columns that are skipped.
        /// </summary>
        static void Row(IXLWorksheet ws, int row, int column, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                ws.Cell(row, column + i).Value = XLCellValue.FromObject(values[i]);
            }
        }

        /// <summary>
        /// Writes each array as one row of Sheet1 starting at A1, then returns the path so it can
        /// be passed to a dialog.
        /// </summary>
        static string Xlsx(string path, params object[][] rows)
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.AddWorksheet("Sheet1");
                for (int r = 0; r < rows.Length; r++)
                {
                    Row(ws, r + 1, 1, rows[r]);
                }
                wb.SaveAs(path);
            }
            return path;
        }

        // Clicks a button and answers its dialogs in turn (a path for a file or folder dialog, null to
        // cancel it, else the button to press); anything further gets OK.
        void Click(Host host, string id, params string[] answers)
        {
            // Answers are used in dialog order, and once the queue is empty every further dialog
            // gets OK.
            Queue<string> queue = new Queue<string>(answers);
            Dialogs.Answer(() => host.Click(id), (form, text) =>
            {
                seen.Add(text);
                string answer = queue.Count > 0 ? queue.Dequeue() : "OK";
                // DialogForm is the file or folder dialog, answered with a path or cancelled by
                // null; any other form gets its button pressed by caption.
                if (form.GetType().Name == "DialogForm")
                {
                    Dialogs.Choose(form, answer);
                }
                else
                {
                    Dialogs.Press(form, answer);
                }
            });
        }

        // The latest report sheet of that name in any stand-in Excel.
        static Excel.Worksheet Sheet(string name)
        {
            // Searches the newest instance first and, within each instance, the newest workbook
            // first, so a report left by an earlier click with the same sheet name is passed over.
            // AsEnumerable makes Reverse the LINQ one, which returns a new sequence, rather than
            // List.Reverse, which works in place and returns nothing. First throws when no sheet
            // has the name.
            return Excel.Application.Instances.ToList().AsEnumerable().Reverse().SelectMany(a => a.Workbooks.Cast<Excel.Workbook>().Reverse())
                .SelectMany(w => w.Worksheets.Cast<Excel.Worksheet>()).First(s => s.Name == name);
        }

        static object Cell(Excel.Worksheet ws, int row, int column)
        {
            return ((Excel.Range)ws.Cells[row, column]).Value;
        }

        static int Rows(Excel.Worksheet ws)
        {
            // Counts the rows of the used range; Find assumes that range starts at row 1.
            return ws.UsedRange.Rows.Count;
        }

        // The row of a report sheet whose column holds the value.
        static int Find(Excel.Worksheet ws, int column, object value)
        {
            // Returns the first matching row and throws when none matches.
            return Enumerable.Range(1, Rows(ws)).First(r => Equals(Cell(ws, r, column), value));
        }

        [Fact]
        public void ExportListsTheActivitiesAndResourcesOfTheWorkbook()
        {
            Host host = Host.Start("WelviRix", Bcr("a.xlsx"));
            // A clean export shows no dialog at all.
            Click(host, "BtnCobraExport");
            Assert.Empty(seen);
            Excel.Worksheet resource = Sheet("Resource");
            // The Resource sheet has no header, and its first data row is row 1.
            Assert.Equal(4, Rows(resource));
            // Task 1's January row holds its 40 hours, its Jan 5 start and a finish clipped to the
            // Jan 31 period end. Its March row, row 3, ends on the task's own finish of March 20.
            Assert.Equal(new object[] { "WP01-A", "ENG", 40.0, new DateTime(2026, 1, 5), new DateTime(2026, 1, 31) }, Enumerable.Range(1, 5).Select(c => Cell(resource, 1, c)));
            Assert.Equal(new DateTime(2026, 3, 20), Cell(resource, 3, 5));
            Excel.Worksheet notExported = Sheet("Not Exported");
            // WP01-B's Unknown resource is not on the rate sheets, so its 10 hours are reported
            // with a note naming the primary rates sheet.
            Assert.Equal(new object[] { "WP01-B", "Unknown", 10.0 }, Enumerable.Range(1, 3).Select(c => Cell(notExported, 1, c)));
            Assert.Contains("Resources at Primary Rates", (string)Cell(notExported, 1, 6));
            Excel.Worksheet activity = Sheet("Activity");
            Assert.Equal(4, Rows(activity));
            // Column 43 of the WP01-A activity holds its total hours, 40 + 80 + 20 = 140.
            Assert.Equal(140.0, Cell(activity, Find(activity, 13, "WP01-A"), 43));
            Assert.Equal("M1", Cell(activity, Find(activity, 13, "WP02"), 6));
        }

        [Fact]
        public void RateFileBuildupsAndCalendarPriceTheComparison()
        {
            // Sets up ENG's rate calculation: direct labor at rate set LABOR, fringe as a
            // percentage at FR, and a total built from the DL and FRINGE fields.
            string calc = Xlsx(Path.Combine(dir, "calc.xlsx"),
                new object[] { "Resource File", "Resource", "Description", "Field Name", "Result", "Line", "Units", "Rate Set", "Currency", "Result Code",
                    "Source 1", "Source 2", "Source 3", "Source 4", "Source 5", "Source 6", "Source 7", "Source 8", "Source 9", "Source 10" },
                new object[] { "RF", "ENG", "Direct", "DL", null, 1, "Hours", "LABOR", "$" },
                new object[] { "RF", "ENG", "Fringe", "FRINGE", null, 2, "%", "FR", "%" },
                new object[] { "RF", "ENG", "Total", "TOTAL", null, 3, "$", "TOT", "T$", null, "DL", "FRINGE" });
            DateTime jan = new DateTime(2026, 1, 1);
            // Rates start in January 2026: LABOR 100, FR 0.2 and TOT 1.
            string rates = Xlsx(Path.Combine(dir, "rates.xlsx"), new object[] { "Rate File", "Rate Set", "Description", "Date", "Value" },
                new object[] { "Plant", "LABOR", "Labor", jan, 100 }, new object[] { "Plant", "FR", "Fringe", jan, 0.2 }, new object[] { "Plant", "TOT", "Total", jan, 1 });
            Host host = Host.Start("WelviRix", Bcr("a.xlsx"));
            Click(host, "BtnRates", calc, rates);
            Excel.Worksheet wrap = Sheet("VELLENO Rates");
            Assert.Equal(new object[] { "Rate File", "Rate Name", "Date", "Wrap Rate", "TOTAL" }, Enumerable.Range(1, 5).Select(c => Cell(wrap, 1, c)));
            // The wrap rate is 120, which is 100 plus 20% of 100, and the TOTAL column shows its
            // sources as 100+0.2.
            Assert.Equal(new object[] { "Plant", "ENG", jan, 120.0, "100+0.2" }, Enumerable.Range(1, 5).Select(c => Cell(wrap, 2, c)));
            string buildups = Path.Combine(dir, "buildups.xlsx");
            // The report saved to disk becomes the buildup file that both import buttons read.
            wrap.Application.ActiveWorkbook.SaveAs(buildups);

            Click(host, "BtnRateBuildupsP", buildups);
            Click(host, "BtnRateBuildupsS", buildups);
            Click(host, "BtnCalendar", Xlsx(Path.Combine(dir, "calendar.xlsx"), new object[] { "Calendar", "Date", "Hours", "Label" },
                new object[] { "STD", new DateTime(2026, 1, 31), 100 }, new object[] { "STD", new DateTime(2026, 2, 28), 100 }, new object[] { "STD", new DateTime(2026, 3, 31), "x" }));
            // Distinct is needed because the primary and secondary imports show the same message.
            // The calendar's third hours cell, "x", is not a number, so 1 is used for it.
            Assert.Equal(new[] { "Rates Buildup imported successfully!", "3 periods imported successfully!\r\n1 hours couldn't be converted to a valid number so 1 was used." },
                seen.Where(t => t.Contains("success")).Distinct());
            // The secondary buildups were stored in settings and load back with the same wrap
            // rate.
            Assert.Equal(120.0, (double)WelviRix.MyRibbon.LoadRateBuildups("secondaryratebuildups").Single().WrapRate);

            seen.Clear();
            Click(host, "BtnCompareCopy");
            Assert.Empty(seen);
            Excel.Worksheet backup = Sheet("Backup Data This vs Last");
            // The first This row is task 1's January line. Its cost 4800 = 40 hours × rate 120,
            // and its FTE 0.4 = 40 hours / the calendar's 100 available hours.
            int jan31 = Find(backup, 50, "This");
            // Rate, cost, hours, usage, available hours (from the calendar) and FTE of the first line.
            Assert.Equal(new object[] { 4800.0, 120.0, 40.0, 40.0, 100.0, 0.4, 2400.0 }, Enumerable.Range(42, 7).Select(c => Cell(backup, jan31, c)));
            Excel.Worksheet changes = Sheet("Task Date Changes");
            // A header and one row remain, as only task 1 differs between Changes and Copy.
            Assert.Equal(2, Rows(changes));
            // This finishes March 20 and Last March 31; the costs are 140 h × 120 = 16800 and 160
            // h × 120 = 19200.
            Assert.Equal(new object[] { "Edit", new DateTime(2026, 3, 20), new DateTime(2026, 3, 31), 16800.0, 19200.0, 1.0 },
                new[] { 1, 12, 13, 16, 17, 20 }.Select(c => Cell(changes, 2, c)));
            Assert.Equal("Edit", Cell(Sheet("Cost Changes by WP"), 2, 1));
        }

        [Fact]
        public void RateFileWithMoreThanFifteenFieldsKeepsTheCodeColumns()
        {
            object[] head = new object[] { "Resource File", "Resource", "Description", "Field Name", "Result", "Line", "Units", "Rate Set", "Currency", "Result Code" }
                .Concat(Enumerable.Range(1, 10).Select(k => "Source " + k)).ToArray();
            // Defines twenty-one fields, F1 to F21, each priced by its own rate set Sk at value k.
            object[][] calc = new[] { head }.Concat(Enumerable.Range(1, 21).Select(k => new object[] { "RF", "ENG", null, "F" + k, null, k, "$", "S" + k, "T$" })).ToArray();
            object[][] rates = new[] { new object[] { "Rate File", "Rate Set", "Description", "Date", "Value" } }
                .Concat(Enumerable.Range(1, 21).Select(k => new object[] { "Plant", "S" + k, null, new DateTime(2026, 1, 1), k })).ToArray();
            // No workbook is opened, since the rate button needs only its two files.
            Host host = Host.Start("WelviRix", null);
            Click(host, "BtnRates", Xlsx(Path.Combine(dir, "calc.xlsx"), calc), Xlsx(Path.Combine(dir, "rates.xlsx"), rates));
            Excel.Worksheet wrap = Sheet("VELLENO Rates");
            // Fields past the fifteenth have no column; the Code columns stay blank.
            Assert.Equal(new object[] { "F15", "Code 1" }, new[] { 19, 20 }.Select(c => Cell(wrap, 1, c)));
            // F15's cell holds 15, the value of rate set S15, and nothing is written under Code 1.
            Assert.Equal(new object[] { 15.0, null }, new[] { 19, 20 }.Select(c => Cell(wrap, 2, c)));
        }

        [Fact]
        public void LoadCobraCapQuitsTheExcelItStarts()
        {
            Host host = Host.Start("WelviRix", Xlsx(Path.Combine(dir, "cap.xlsx"), new object[] { "Work Package", "Resource", "Date", "Value" },
                new object[] { "WP1", "ENG", new DateTime(2026, 1, 31), 10 }));
            // The count before the click must match the count after it, so any Excel the button
            // starts must be quit.
            int excels = Excel.Application.Instances.Count;
            Click(host, "BtnLoadCobraCAP");
            Assert.Equal(excels, Excel.Application.Instances.Count);
        }

        [Fact]
        public void CompareButtonsCompareTheFilesAndFoldersTheyAskFor()
        {
            Host host = Host.Start("WelviRix", Bcr("a.xlsx"));
            // b.xlsx's Changes sheet finishes task 1 on March 31 with 40 March hours, so it
            // differs from a.xlsx in task 1 only; Yes answers the follow-up question.
            Click(host, "BtnCompareFiles", Bcr("b.xlsx", 31, 40), "Yes");
            Excel.Worksheet changes = Sheet("Task Date Changes");
            Assert.Equal(new object[] { "Edit", new DateTime(2026, 3, 20), new DateTime(2026, 3, 31) }, new[] { 1, 12, 13 }.Select(c => Cell(changes, 2, c)));

            Bcr("this/a.xlsx");
            // In the last folder, Changes finishes task 1 on March 31 and Copy finishes it on
            // March 25.
            Bcr("last/a.xlsx", 31, 40, 25);
            host = Host.Start("WelviRix", null);
            seen.Clear();
            // Each folder dialog is followed by a Yes to continue with the workbooks found.
            Click(host, "BtnCompareMainMultipleDifferent", Path.Combine(dir, "this"), "Yes", Path.Combine(dir, "last"), "Yes");
            Assert.Equal(new[] { "Browse For Folder", "1 workbooks found. Do you want to continue?" }, seen.Distinct());
            changes = Sheet("Task Date Changes");
            Assert.Equal(2, Rows(changes));
            // The Last finish is March 31, with 140 hours on This against 160 on Last.
            Assert.Equal(new object[] { "Edit", new DateTime(2026, 3, 31), 140.0, 160.0 }, new[] { 1, 13, 14, 15 }.Select(c => Cell(changes, 2, c)));

            // The Copy sheets of the 'Last' workbooks, where task 1 finishes on March 25.
            Click(host, "BtnCompareCopyMultipleDifferent", Path.Combine(dir, "this"), "Yes", Path.Combine(dir, "last"), "Yes");
            Assert.Equal(new DateTime(2026, 3, 25), Cell(Sheet("Task Date Changes"), 2, 13));

            // One folder: each workbook's Changes sheet against its own Copy sheet.
            Click(host, "BtnCompareCopyMultiple", Path.Combine(dir, "last"), "Yes");
            Assert.Equal(new object[] { new DateTime(2026, 3, 31), new DateTime(2026, 3, 25) }, new[] { 12, 13 }.Select(c => Cell(Sheet("Task Date Changes"), 2, c)));
            // The Resource sheet has eight rows here, against the four that exporting the 'this'
            // folder gives below.
            Assert.Equal(8, Rows(Sheet("Resource")));
            Click(host, "BtnCobraExportMultiple", Path.Combine(dir, "this"), "Yes");
            Assert.Equal(4, Rows(Sheet("Resource")));

            // Declining the 'Last' folder after a 'This' workbook without a Changes sheet, or cancelling
            // an export, gives back screen updating; the cancelled export closes the workbook it read.
            Xlsx(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "plain")).FullName, "p.xlsx"), new object[] { "x" });
            // plain/p.xlsx has no Changes sheet, so an extra message takes the OK before the
            // 'last' folder is chosen and then declined with No.
            Click(host, "BtnCompareMainMultipleDifferent", Path.Combine(dir, "plain"), "Yes", "OK", Path.Combine(dir, "last"), "No");
            Assert.True(host.Excel.ScreenUpdating);
            int books = host.Excel.Workbooks.Count;
            // The dialogs are answered by hand so that Progress.cancel can be set from inside the
            // handler.
            Dialogs.Answer(() => host.Click("BtnCobraExportMultiple"), (f, t) =>
            {
                if (f.GetType().Name == "DialogForm")
                {
                    Dialogs.Choose(f, Path.Combine(dir, "this"));
                    return;
                }
                // The progress form's Cancel, clicked before the first workbook is read.
                WelviRix.Progress.cancel = true;
                System.Threading.Thread.Sleep(1100);
                Dialogs.Press(f, "Yes");
            });
            Assert.True(host.Excel.ScreenUpdating);
            Assert.Equal(books, host.Excel.Workbooks.Count);
        }

        [Fact]
        public void CancelledDialogsEndTheRunQuietly()
        {
            Host host = Host.Start("WelviRix", Bcr("a.xlsx"));
            // A null answer cancels the file or folder dialog.
            Click(host, "BtnCobraExportMultiple", (string)null);
            Click(host, "BtnCalendar", (string)null);
            Click(host, "BtnRateBuildupsP", (string)null);
            int excels = Excel.Application.Instances.Count;
            // Both answers cancel, and the unchanged Excel count shows that no instance is left
            // running.
            Click(host, "BtnRates", null, null);
            Assert.Equal(excels, Excel.Application.Instances.Count);
            // Five dialogs appear across the four clicks, none of them a count, success or error
            // message.
            Assert.Equal(5, seen.Count);
            Assert.DoesNotContain(seen, t => t.Contains("found") || t.Contains("success") || t.Contains("wrong"));
            // The constructor emptied both settings, so an empty concatenation shows that neither
            // the calendar nor the buildups were stored.
            Assert.Equal("", Settings.Default.calendarinfo + Settings.Default.primaryratebuildups);
            // Without a file to compare to, only the active workbook's rows are reported.
            Click(host, "BtnCompareFiles", (string)null);
            // Column 42 of Activity marks each row's side: the header, then This for all three
            // tasks.
            Assert.Equal(new object[] { "ThisOrLast", "This", "This", "This" }, Enumerable.Range(1, 4).Select(r => Cell(Sheet("Activity"), r, 42)));
        }

        [Fact]
        public void ExportOutsideTheChangesSheetSaysSo()
        {
            Host host = Host.Start("WelviRix", Bcr("a.xlsx"));
            ((Excel.Worksheet)host.Excel.ActiveWorkbook.Sheets["Copy"]).Activate();
            // With Copy active, the export refuses and shows a single message.
            Click(host, "BtnCobraExport");
            Assert.Equal(new[] { "You are not in the Changes sheet" }, seen);
        }
    }
}
