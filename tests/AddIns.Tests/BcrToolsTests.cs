/*
 * Tests the BCR tools that WelviRix adds to a Changes sheet built from a small Cobra CAP export.
 * The constructor writes that export with a separate Excel instance, saves it and quits. It then
 * starts the add-in on the file and loads it, so every test starts on a fresh Changes sheet. Each
 * test selects rows or cells, clicks ribbon controls through Click (which answers every dialog),
 * and reads cells back through Cells and Names. Rows 3 to 6 are the detail rows, and column AY
 * onward holds the January to March periods.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeHost;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // The BCR tools on a workbook loaded from a Cobra CAP export (status date Feb 28; periods Jan,
    // Feb, Mar in AY:BA): Design (ENG, MAT) in rows 3-4, Build (ENG) row 5, Test (QA) row 6.
    public class BcrToolsTests : AddInTest
    {
        Host host;
        Excel.Worksheet ch;

        /// <summary>
        /// Each test gets its own folder, export and host, so one test's edits never reach another.
        /// </summary>
        public BcrToolsTests()
        {
            string dir = Paths.NewFolder();
            DateTime jan = new DateTime(2026, 1, 31), feb = new DateTime(2026, 2, 28), mar = new DateTime(2026, 3, 31);
            // Builds one export row from the work package, description, resource, date and value.
            // MAT is typed Cost and every other resource Work, and all rows share the 50%
            // complete, the start and finish dates and the Feb status date.
            Func<string, string, string, DateTime, double, object[]> row = (wp, name, res, d, v) =>
                new object[] { "CA-1", wp, "B", name, res, res == "MAT" ? "Cost" : "Work", d, v, "50%", new DateTime(2026, 1, 5), new DateTime(2026, 3, 20), feb };
            object[][] rows = { new object[] { "CA1", "Work Package", "EVT", "Desc", "Resource", "Resource Type", "Date", "Value", "% Complete", "Start", "Finish", "Status Date" },
                row("WP-100", "Design", "ENG", jan, 10), row("WP-100", "Design", "ENG", feb, 20), row("WP-100", "Design", "ENG", mar, 30),
                row("WP-100", "Design", "MAT", feb, 500), row("WP-200", "Build", "ENG", mar, 40), row("WP-300", "Test", "QA", jan, 5), row("WP-300", "Test", "QA", mar, 15) };
            Excel.Application app = new Excel.Application();
            Excel.Worksheet ws = app.Workbooks.Add().Worksheets[1];
            object[,] cells = new object[rows.Length, 12];
            // Copies the jagged rows into a 2D array so the whole block is written with a single
            // Range assignment.
            for (int r = 0; r < rows.Length; r++) for (int c = 0; c < 12; c++) cells[r, c] = rows[r][c];
            ws.Range["A1:L" + rows.Length].Value = cells;
            string cap = Path.Combine(dir, "cap.xlsx");
            ws.Application.ActiveWorkbook.SaveAs(cap);
            app.Quit();
            // Starts the host on the saved file and loads it, so ch is the sheet that the load
            // leaves active.
            host = Host.Start("WelviRix", cap);
            Click("BtnLoadCobraCAP");
            ch = host.Excel.ActiveSheet;
        }

        // Clicks a control, answering each message with Yes or OK and an input box with the text given.
        void Click(string id, string input = null)
        {
            // The handler gets each dialog's form and text. A form with no text box skips the text
            // step, and Yes is pressed when present, otherwise OK.
            Dialogs.Answer(() => host.Click(id), (f, t) =>
            {
                TextBox box = Dialogs.All(f).OfType<TextBox>().FirstOrDefault();
                if (box != null) box.Text = input;
                // Button captions are compared with the ampersand removed, so an accelerator such
                // as "&Yes" still counts as Yes.
                Dialogs.Press(f, Dialogs.All(f).Any(b => b is Button && b.Text.Replace("&", "") == "Yes") ? "Yes" : "OK");
            });
        }

        /// <summary>
        /// Flattens a range's 2D value array in row-major order, so "AY5:BA5" yields the three
        /// periods left to right.
        /// </summary>
        object[] Cells(string address) => ((object[,])ch.Range[address].Value).Cast<object>().ToArray();
        /// <summary>
        /// Joins the description (column E) and the resource (column AQ) of rows 3 to 6 into a
        /// string such as "Design/ENG" to show the row order.
        /// </summary>
        string Names() => string.Join(",", Enumerable.Range(3, 4).Select(r => ch.Cells[r, 5].Value + "/" + ch.Cells[r, 43].Value));

        [Fact]
        public void FlagAndUnflagMarkTheSelectedRows()
        {
            host.Select(new[] { 3, 5 });
            Click("BtnFlag");
            // Only the selected rows 3 and 5 get "Import" in column A. Unflagging row 5 then
            // leaves row 3 marked.
            Assert.Equal(new object[] { "Import", null, "Import", null }, Cells("A3:A6"));
            host.Select(new[] { 5 });
            Click("BtnUnflag");
            Assert.Equal(new object[] { "Import", null, null, null }, Cells("A3:A6"));
        }

        [Fact]
        public void DeleteZeroesOrReversesThePeriods()
        {
            host.Select(new[] { 5 });
            Click("BtnDeleteZero");
            Assert.Equal("Delete", ch.Cells[5, 1].Value);
            // Row 5 (Build ENG, only Mar 40) keeps its period shape with the value zeroed: null,
            // null, 0.
            Assert.Equal(new object[] { null, null, 0.0 }, Cells("AY5:BA5"));
            // S = S reverses the actuals up to the status date in the period after it; S = P only the 50% left.
            host.Select(new[] { 6 });
            Click("BtnDeleteSS");
            // Row 6 (Test QA) has Jan 5 and Mar 15. The 5 booked through the Feb status date
            // stays, and Mar becomes -5.
            Assert.Equal(new object[] { 5.0, null, -5.0 }, Cells("AY6:BA6"));
            host.Select(new[] { 3 });
            Click("BtnDeleteSP");
            // Row 3 has 10, 20 and 30. The 10 + 20 = 30 up to the status date stays, and Mar
            // becomes -15, half of that 30.
            Assert.Equal(new object[] { 10.0, 20.0, -15.0 }, Cells("AY3:BA3"));
            // An "Add" row cannot be replanned, so it keeps its values.
            Click("BtnAdd");
            ch.Range["AY5:BA5"].Value = new object[] { 7.0, 8.0, 9.0 };
            host.Select(new[] { 5 });
            Click("BtnDeleteZero");
            Assert.Equal(new object[] { 7.0, 8.0, 9.0 }, Cells("AY5:BA5"));
        }

        [Fact]
        public void AddInsertsMarkedRowsAndRestorePutsTheCopyBack()
        {
            host.Select(new[] { 3 });
            Click("BtnAdd");
            // The copy is inserted below the whole Design task (rows 3-4), so it takes row 5 and
            // pushes Build to row 6.
            Assert.Equal("=\"Add\"", ch.Cells[5, 1].Formula);
            Assert.Equal("Build", ch.Cells[6, 5].Value);
            // The Add row's column AW is a formula over its own AY:BA periods rather than a loaded
            // value.
            Assert.StartsWith("=IF(SUMPRODUCT((AY5:BA5", ch.Cells[5, 49].Formula);
            // AN1 rises by one for each added row: 7 with the four loaded detail rows, 8 after one
            // Add.
            Assert.Equal(8.0, ch.Cells[1, 40].Value);
            ch.Cells[3, 51].Value = 99;
            ch.Cells[4, 52].Value = 77;
            // Selects the edited row 3 together with the Add row 5, so one restore puts back row
            // 3's value and removes the Add row.
            ch.Range["3:3,5:5"].Select();
            Click("BtnRestore");
            Assert.Equal(10.0, ch.Cells[3, 51].Value);
            Assert.Equal("Build", ch.Cells[5, 5].Value);
            // With the Add row gone, Build returns to row 5 and AN1 drops back to 7.
            Assert.Equal(7.0, ch.Cells[1, 40].Value);
            ch.Range["AZ4"].Select();
            Click("BtnRestoreCells");
            // Restoring only cell AZ4 brings back MAT's Feb 500 over the 77 written earlier.
            Assert.Equal(500.0, ch.Cells[4, 52].Value);
        }

        [Fact]
        public void MoveMovesTheWholeTask()
        {
            host.Select(new[] { 3 });
            Dialogs.Seen.Clear();
            Click("BtnMoveUp");
            // Row 3 is the first detail row, so moving it up only raises this message.
            Assert.Equal(new[] { "Cannot move before Header Rows" }, Dialogs.Seen);
            ch.Range["3:4"].Select();
            // Rows 3:4 are the whole Design task, and both rows move below Build.
            Click("BtnMoveDown");
            Assert.Equal("Build/ENG,Design/ENG,Design/MAT,Test/QA", Names());
            host.Select(new[] { 6 });
            // Row 6 (Test) moves above the two-row Design task as a unit.
            Click("BtnMoveUp");
            Assert.Equal("Build/ENG,Test/QA,Design/ENG,Design/MAT", Names());
            host.Select(new[] { 3 });
            // Build in row 3 is asked to go to row 5, which lies inside the Design task. It lands
            // after the whole task in row 6, and the selection follows it.
            Click("BtnMove", "5");
            Assert.Equal("Test/QA,Design/ENG,Design/MAT,Build/ENG", Names());
            Assert.Equal("$6:$6", ((Excel.Range)host.Excel.Selection).Address);
        }

        [Fact]
        public void HideFilterSortAndScroll()
        {
            Click("BtnHide");
            Assert.True(ch.Range["H1:AP1"].EntireColumn.Hidden);
            Click("BtnUnhide");
            Assert.False(ch.Range["H1:AP1"].EntireColumn.Hidden);
            Click("BtnFilterToggle");
            // After the first toggle the control reports pressed. The second toggle turns
            // AutoFilter off.
            Assert.True(host.Pressed(host.Control("BtnFilterToggle")));
            Click("BtnFilterToggle");
            Assert.False(ch.AutoFilterMode);
            ch.Range["E4"].Select();
            // Sets Build's Mar value in BA5 to 0 before sorting, to check that the change survives
            // the sort.
            ch.Cells[5, 53].Value = 0;
            // With E4 active the rows sort by description, descending: Test, Design, Design,
            // Build.
            Click("BtnSortD");
            Assert.Equal("Test/QA,Design/ENG,Design/MAT,Build/ENG", Names());
            // Copy keeps its own values, so the change against it stays.
            Assert.Equal(-40.0, ch.Cells[11, 53].Value);
            Assert.Null(((Excel.Worksheet)host.Excel.ActiveWorkbook.Sheets["Copy"]).Cells[3, 54].Value);
            host.Select(new[] { 5 });
            Click("BtnScrollToResource");
            // The lower-right of the four panes scrolls to row 5, and the active cell moves to
            // column AZ, the Feb period of the status date.
            Assert.Equal(5, host.Excel.ActiveWindow.Panes[4].ScrollRow);
            Assert.Equal(52, host.Excel.ActiveCell.Column);
            Click("BtnRemoveSplit");
            Assert.False(host.Excel.ActiveWindow.Split);
        }

        [Fact]
        public void TotalsSetTheUnits()
        {
            Excel.Worksheet copy = host.Excel.ActiveWorkbook.Worksheets["Copy"];
            // Hides the last period column before the unit buttons run, to check that they leave
            // it hidden.
            ch.Range["BA1"].EntireColumn.Hidden = true;
            // Each unit button writes its unit name to AM1 on both the Changes and the Copy
            // sheets.
            foreach (var (id, unit) in new[] { ("BtnHours", "HOURS"), ("BtnFTE", "HEADS"), ("BtnCurrency", "CURRENCY") })
            {
                Click(id);
                Assert.Equal(unit, ch.Cells[1, 39].Value);
                Assert.Equal(unit, copy.Cells[1, 39].Value);
            }
            // The last used column stays hidden.
            Assert.True(ch.Range["BA1"].EntireColumn.Hidden);
        }

        [Fact]
        public void NewMakesAValuesOnlyWorkbookOfTheSelectedRows()
        {
            Excel.Workbook bcr = host.Excel.ActiveWorkbook;
            // Selects rows 4 (Design MAT) and 6 (Test QA), so only those two rows are copied.
            host.Select(new[] { 4, 6 });
            Click("BtnNew");
            Excel.Workbook wb = host.Excel.ActiveWorkbook;
            Assert.NotSame(bcr, wb);
            Excel.Worksheet c = wb.Worksheets["Changes"];
            // The new workbook holds only the two selected rows, in rows 3 and 4 of its own
            // Changes sheet.
            Assert.Equal("Copy", c.Cells[1, 1].Value);
            Assert.Equal("Design/MAT,Test/QA", c.Cells[3, 5].Value + "/" + c.Cells[3, 43].Value + "," + c.Cells[4, 5].Value + "/" + c.Cells[4, 43].Value);
            // AR4's "=AR3" in the source becomes the plain value 0.5, which shows that formulas
            // are not carried.
            Assert.Equal("0.5", c.Cells[3, 44].Formula);
            Assert.Equal("SoltaBex", c.Cells[5, 1].Value);
            // Row 5 is the total row, and BA5 is Test's Mar 15 alone because MAT has no Mar value.
            Assert.Equal(15.0, c.Cells[5, 53].Value);
            // The source workbook keeps its own rows unchanged.
            Assert.Equal("Design", bcr.Worksheets["Changes"].Cells[3, 5].Value);
        }

        [Fact]
        public void FindJumpsToTheWorkPackage()
        {
            Excel.Workbook wb = host.Excel.ActiveWorkbook;
            foreach (string name in new[] { "EV", "TP" })
            {
                // Each pass adds a sheet named EV or TP with WP-200 in B4, then returns to Changes
                // and selects row 5, the Build row for WP-200.
                Excel.Worksheet s = wb.Worksheets.Add(After: wb.Worksheets[wb.Worksheets.Count]);
                s.Name = name;
                s.Cells[4, 2].Value = "WP-200";
                ch.Activate();
                host.Select(new[] { 5 });
                Click(name == "EV" ? "BtnFindEV" : "BtnFindTP");
                Assert.Same(s, host.Excel.ActiveSheet);
                // The search lands on the matching sheet and selects the row whose column B holds
                // the work package.
                Assert.Equal("$4:$4", ((Excel.Range)host.Excel.Selection).Address);
            }
            Dialogs.Seen.Clear();
            // This workbook has no report for BtnFindTasks to search, so only its message is
            // checked.
            Click("BtnFindTasks");
            Assert.Contains(Dialogs.Seen, t => t.Contains("'VELLENO' report or the search failed"));
        }

        [Fact]
        public void ToolsOffTheChangesSheetSaySo()
        {
            host.Excel.ActiveWorkbook.Worksheets["Copy"].Activate();
            Dialogs.Seen.Clear();
            Click("BtnFlag");
            Click("BtnHours");
            // Both a row tool and a unit tool refuse to act from the Copy sheet, each with the
            // same message.
            Assert.Equal(2, Dialogs.Seen.Count(t => t == "You are not in the Changes sheet"));
        }
    }
}
