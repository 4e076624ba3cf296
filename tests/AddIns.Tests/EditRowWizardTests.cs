/*
 * Drives the Edit Row Wizard pane of the WelviRix add-in against a workbook built by MakeBcr and
 * reads the results back through Excel interop. Open starts the host on that workbook, selects a
 * row, opens the pane and stores both in the host and pane fields, so every other helper needs
 * Open to have run first. Update makes the pane reload the active row, fills its date, amount and
 * curve controls, and writes the row. Cell and Periods then read the Changes sheet. Expected
 * period values follow from the six month ends and the Hours row.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using OfficeHost;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // The Edit Row Wizard task pane (ribbon BtnEAD) on a small BCR workbook: rows 3-6 are tasks,
    // periods are the month ends Jan-Jun 2026 in columns 51-56 (available hours in row 2).
    public class EditRowWizardTests : AddInTest
    {
        /// <summary>
        /// Available hours per period, written to row 2 of columns 51-56 in Jan-Jun order. The
        /// available-hours and FTE assertions are worked from these, for example March 176 and
        /// April 168.
        /// </summary>
        static readonly double[] Hours = { 160, 160, 176, 168, 168, 176 };
        /// <summary>
        /// Set by Open and read by every helper below, so a test must call Open before using them.
        /// </summary>
        Host host;
        /// <summary>
        /// The wizard form, found by its title; Get searches only its controls.
        /// </summary>
        Form pane;

        /// <summary>
        /// Writes a new workbook into a new folder on each call and returns its path, so no two
        /// tests share a file.
        /// </summary>
        internal static string MakeBcr()
        {
            string dir = Paths.NewFolder();
            XLWorkbook wb = new XLWorkbook();
            IXLWorksheet ws = wb.AddWorksheet("Changes");
            ws.Cell(1, 39).Value = "Work";
            ws.Cell(1, 40).Value = 7;
            ws.Cell(1, 47).Value = new DateTime(2026, 1, 15);
            ws.Cell(2, 1).Value = "Edit";
            ws.Cell(2, 5).Value = "Task Name";
            for (int i = 0; i < 6; i++)
            {
                // Day 1 of the next month minus one day gives each month end: i = 0 gives Jan 31,
                // and i = 5 gives Jun 30.
                ws.Cell(1, 51 + i).Value = new DateTime(2026, i + 2, 1).AddDays(-1);
                ws.Cell(2, 51 + i).Value = Hours[i];
            }
            for (int r = 3; r <= 6; r++)
            {
                // Rows 3-6 are named Task A to Task D, so row 4 is Task B, as
                // PaneShowsRowUpdatesAndMoves checks.
                ws.Cell(r, 5).Value = "Task " + (char)('A' + r - 3);
                ws.Cell(r, 7).Value = "A";
                ws.Cell(r, 39).Value = "Work";
                ws.Cell(r, 41).Value = "True";
                ws.Cell(r, 43).Value = "Res1";
                ws.Cell(r, 44).Value = 0;
                ws.Cell(r, 45).Value = new DateTime(2026, 2, 10);
                ws.Cell(r, 46).Value = new DateTime(2026, 3, 20);
                // Usage is 100 times the task's position: row 4 holds 200, which the pane shows in
                // TbUsage, and row 5 holds 300.
                ws.Cell(r, 48).Value = 100 * (r - 2);
                // Each row's usage is split evenly over the February and March periods (columns 52
                // and 53), so row 5 has 150 in each, matching its 300.
                ws.Cell(r, 52).Value = 50 * (r - 2);
                ws.Cell(r, 53).Value = 50 * (r - 2);
            }
            // Row 7 ends the task rows. PaneShowsRowUpdatesAndMoves hides it so that row 6 becomes
            // the last row Next can reach.
            ws.Cell(7, 5).Value = "Total";
            wb.AddWorksheet("Copy");
            // Both rate sheets list the same two resources under a header in column A;
            // StartAfterFinishWritesNothing rewrites the primary one.
            foreach (string name in new[] { "Resources at Primary Rates", "Resources at Secondary Rates" })
            {
                IXLWorksheet rates = wb.AddWorksheet(name);
                rates.Cell(1, 1).Value = "Resource";
                rates.Cell(2, 1).Value = "Res1";
                rates.Cell(3, 1).Value = "Res2";
            }
            string path = Path.Combine(dir, "BCR.xlsx");
            wb.SaveAs(path);
            return path;
        }

        void Open(int row, string bcr = null)
        {
            // Uses the given workbook, or a new one when bcr is null. The ribbon click runs inside
            // Dialogs.Answer so any dialog it raises is answered, and Last takes the most recently
            // opened form with the pane's title.
            host = Host.Start("WelviRix", bcr ?? MakeBcr());
            host.Select(new[] { row });
            Dialogs.Answer(() => host.Click("BtnEAD"));
            pane = Application.OpenForms.Cast<Form>().Last(f => f.Text == "Edit Row Wizard");
        }

        T Get<T>(string name) where T : Control
        {
            // First throws when no control has the name, and the cast throws on a different
            // control type, so a renamed control fails the test here.
            return (T)Dialogs.All(pane).First(c => c.Name == name);
        }

        /// <summary>
        /// Looked up on every use, so it follows whichever workbook is active in the host.
        /// </summary>
        Excel.Worksheet Sheet => host.Excel.ActiveWorkbook.Worksheets["Changes"];

        object Cell(int r, int c) => Sheet.Cells[r, c].Value;

        /// <summary>
        /// Reads a row's six period cells as doubles, turning an empty (null) cell into 0, so the
        /// result always has six entries to compare.
        /// </summary>
        double[] Periods(int row) => Enumerable.Range(51, 6).Select(c => Convert.ToDouble(Cell(row, c) ?? 0d)).ToArray();

        // Queues the active row again, enters the dates, amount and curve, and clicks Update Row.
        void Update(string curve, double amount, DateTime start, DateTime finish)
        {
            // Choosing the row first makes the pane reload the active row, so each call starts
            // from what the sheet holds now.
            Dialogs.Answer(() => Get<Button>("BtnChooseRow").PerformClick());
            Get<DateTimePicker>("DTPStart").Value = start;
            Get<DateTimePicker>("DTPFinish").Value = finish;
            Get<TextBox>("TbUsage").Text = amount.ToString();
            Get<ComboBox>("CbCurve").SelectedItem = curve;
            // The click runs inside Dialogs.Answer so that a dialog it raises, such as the
            // start-after-finish message, is answered instead of blocking the test.
            Dialogs.Answer(() => Get<Button>("BtnUpdateRow").PerformClick());
        }

        [Fact]
        public void PaneShowsRowUpdatesAndMoves()
        {
            // Row 4 is Task B, with usage 200 and a start of Feb 10, as MakeBcr wrote it.
            Open(4);
            Assert.Equal("Task B", Get<TextBox>("TbName").Text);
            Assert.Equal("200", Get<TextBox>("TbUsage").Text);
            Assert.Equal(new DateTime(2026, 2, 10), Get<DateTimePicker>("DTPStart").Value.Date);
            Assert.Equal("Update Row 4", Get<Button>("BtnUpdateRow").Text);
            Assert.True(Get<Button>("BtnPCColor").Enabled);

            // Feb 1 to May 31 covers the four periods Feb-May (columns 52-55). Equally By Period
            // therefore puts 400 / 4 = 100 in each and leaves Jan and Jun at 0.
            DateTime s = new DateTime(2026, 2, 1), f = new DateTime(2026, 5, 31);
            Update("Equally By Period", 400, s, f);
            Assert.Equal(s, Convert.ToDateTime(Cell(4, 45)));
            Assert.Equal(f, Convert.ToDateTime(Cell(4, 46)));
            // A successful update marks the row with Edit in column A.
            Assert.Equal("Edit", Cell(4, 1));
            Assert.Equal(400d, Convert.ToDouble(Cell(4, 48)), 6);
            Assert.Equal(new double[] { 0, 100, 100, 100, 100, 0 }, Periods(4).Select(v => Math.Round(v, 6)));

            Update("Back Load", 400, s, f);
            // Both load curves keep the 400 total within Feb-May: 50 + 50 + 70 + 230 here, and 220
            // + 80 + 50 + 50 for Front Load.
            Assert.Equal(new double[] { 0, 50, 50, 70, 230, 0 }, Periods(4).Select(v => Math.Round(v, 6)));
            Update("Front Load", 400, s, f);
            Assert.Equal(new double[] { 0, 220, 80, 50, 50, 0 }, Periods(4).Select(v => Math.Round(v, 6)));
            // For these curves only the total is checked: whatever the shape, the periods must
            // still sum to 400.
            foreach (string curve in new[] { "Bell", "Camel", "Duck", "Reverse Duck", "Current Profile (Default)" })
            {
                Update(curve, 400, s, f);
                Assert.Equal(400d, Periods(4).Sum(), 6);
            }

            // Available hours: the full periods share in proportion to their hours.
            Update("Available Hours (Recommended)", 400, s, f);
            double[] p = Periods(4);
            Assert.Equal(400d, p.Sum(), 6);
            // April over March must equal 168/176, the ratio of their available hours in Hours.
            Assert.Equal(168d / 176d, p[3] / p[2], 6);
            // FTE: one full-time person gets each full period's available hours.
            Update("Full Time Equivalents", 1, s, f);
            p = Periods(4);
            Assert.Equal(new double[] { 176, 168, 168 }, p.Skip(2).Take(3).Select(v => Math.Round(v, 6)));
            Assert.Equal(p.Sum(), Convert.ToDouble(Cell(4, 48)), 6);

            // A custom curve as the Curves form saves it.
            WelviRix.Properties.Settings settings = WelviRix.Properties.Settings.Default;
            // The shared setting is put back right after the update, before any assertion can
            // fail, so later tests see its old value.
            string saved = settings.CustomCurve1;
            settings.CustomCurve1 = "40, 30, 20, 10";
            Update("Custom 1", 400, s, f);
            settings.CustomCurve1 = saved;
            // The shares 40, 30, 20 and 10 of 400 land on Feb-May as 160, 120, 80 and 40.
            Assert.Equal(new double[] { 0, 160, 120, 80, 40, 0 }, Periods(4).Select(v => Math.Round(v, 6)));

            // With January and February frozen, a profile that already totals the usage is kept.
            Sheet.Cells[7, 2].Value = 1;
            // BA4:BD4 are columns 53-56, March to June. Their 100 + 100 already equals the usage
            // of 200 passed below, so the update keeps this profile.
            Sheet.Range["BA4:BD4"].Value = new object[] { 100, 100, 0, 0 };
            Update("Current Profile (Default)", 200, new DateTime(2026, 3, 1), new DateTime(2026, 4, 30));
            // B7 is cleared before the assertion so that the later steps run without the freeze.
            Sheet.Cells[7, 2].Value = null;
            Assert.Equal(new double[] { 100, 100, 0, 0 }, Periods(4).Skip(2));

            // Next and previous move the pane (and the active cell).
            Dialogs.Answer(() => Get<Button>("BtnNext").PerformClick());
            Assert.Equal("Task C", Get<TextBox>("TbName").Text);
            Assert.Equal(5, host.Excel.ActiveCell.Row);
            // From row 5, the Next button names its target, row 6.
            Assert.Equal("Row 6 >>", Get<Button>("BtnNext").Text);
            Dialogs.Answer(() => Get<Button>("BtnPrevious").PerformClick());
            Dialogs.Answer(() => Get<Button>("BtnPrevious").PerformClick());
            Assert.Equal("Task A", Get<TextBox>("TbName").Text);
            // Row 3 is the first task row, so Previous is disabled there.
            Assert.False(Get<Button>("BtnPrevious").Enabled);

            // With rows 4 and 7 filtered out, row 6 is the last row to step on to.
            Sheet.Range["A4"].EntireRow.Hidden = true;
            Sheet.Range["A7"].EntireRow.Hidden = true;
            // Choosing row 3 again makes the pane see the newly hidden rows. Next then goes from 3
            // to 5, skipping hidden row 4, then to 6, and stops there because row 7 is hidden.
            Dialogs.Answer(() => Get<Button>("BtnChooseRow").PerformClick());
            Dialogs.Answer(() => Get<Button>("BtnNext").PerformClick());
            Dialogs.Answer(() => Get<Button>("BtnNext").PerformClick());
            Assert.Equal(6, host.Excel.ActiveCell.Row);
            Assert.False(Get<Button>("BtnNext").Enabled);
        }

        [Fact]
        public void StartAfterFinishWritesNothing()
        {
            // A single rate, named by a number.
            string bcr = MakeBcr();
            using (XLWorkbook wb = new XLWorkbook(bcr))
            {
                // The resource name is written as a number and the second resource is cleared,
                // leaving one entry, which the combo must list as the text 1234.
                wb.Worksheet("Resources at Primary Rates").Cell(2, 1).Value = 1234;
                wb.Worksheet("Resources at Primary Rates").Cell(3, 1).Clear();
                wb.Save();
            }
            Open(5, bcr);
            Assert.Equal("1234", Get<ComboBox>("CbResources").Items[0]);
            // Only the dialogs seen after this point are searched for the message.
            int seen = Dialogs.Seen.Count;
            // The April 1 start is after the March 1 finish, so nothing is written: row 5 keeps
            // its Feb 10 start, its 300 usage and its 150/150 Feb-Mar split.
            Update("Equally By Period", 999, new DateTime(2026, 4, 1), new DateTime(2026, 3, 1));
            Assert.Contains("Start Date is greater than the Finish Date!", Dialogs.Seen.Skip(seen));
            Assert.Equal(new DateTime(2026, 2, 10), Convert.ToDateTime(Cell(5, 45)));
            Assert.Equal(300d, Convert.ToDouble(Cell(5, 48)));
            Assert.Equal(new double[] { 0, 150, 150, 0, 0, 0 }, Periods(5));
            // Even after the refused update, Excel calculation ends up automatic.
            Assert.Equal(Excel.XlCalculation.xlCalculationAutomatic, host.Excel.Calculation);
        }

        [Fact]
        public void SpreadsSelectedRowsAndShowsMoreData()
        {
            Open(4);
            // The curve is chosen before the spread, and all of rows 3-5 are spread with it.
            Get<ComboBox>("CbCurve").SelectedItem = "Equally By Period";
            // Row 5's start and finish are date text.
            Sheet.Range["AS5:AT5"].NumberFormat = "@";
            // AS and AT are columns 45 and 46, the start and finish. With the text number format,
            // the dates stay strings in the cells.
            Sheet.Range["AS5:AT5"].Value = new[] { "2026-02-10", "2026-03-20" };
            host.Select(new[] { 3, 4, 5 });
            // The second callback presses Yes on every dialog the spread raises.
            Dialogs.Answer(() => Get<Button>("BtnSpread").PerformClick(), (form, text) => Dialogs.Press(form, "Yes"));
            // Each row keeps its usage and dates (Feb 10 - Mar 20): half in Feb, half in Mar.
            Assert.Equal(new double[] { 0, 50, 50, 0, 0, 0 }, Periods(3).Select(v => Math.Round(v, 6)));
            Assert.Equal(new double[] { 0, 150, 150, 0, 0, 0 }, Periods(5).Select(v => Math.Round(v, 6)));
            // Row 4's usage stays 200 after the spread.
            Assert.Equal(200d, Convert.ToDouble(Cell(4, 48)), 6);

            string shown = null;
            // The More Data form is read rather than answered: its title and each list item's
            // first two subitems, joined as name=value, are kept before the form is closed.
            Dialogs.Answer(() => Get<Button>("BtnMoreData").PerformClick(), (form, text) =>
            {
                ListView list = Dialogs.All(form).OfType<ListView>().First();
                shown = form.Text + "|" + string.Join(";", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text));
                form.Close();
            });
            // The title names the active row, 4, and the list pairs Task Name with Task B.
            Assert.StartsWith("Row 4", shown);
            Assert.Contains("Task Name=Task B", shown);

            host.Select(new[] { 5 });
            Dialogs.Answer(() => Get<Button>("BtnChooseRow").PerformClick());
            // Choosing row 5 reads its text finish as the date Mar 20.
            Assert.Equal(new DateTime(2026, 3, 20), Get<DateTimePicker>("DTPFinish").Value.Date);
            Dialogs.Answer(() => Get<Button>("BtnUpdateRow").PerformClick());
            // Updating a row whose dates are text still marks it with Edit.
            Assert.Equal("Edit", Cell(5, 1));
        }
    }
}
