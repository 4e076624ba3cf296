/*
 * Starts the WelviRix or TelreTix add-in in a host and clicks its ribbon controls. The tests check
 * Excel application state, saved settings and dialog texts, and for the health check, the tasks
 * and fields of an MS Project plan. Book builds the xlsx files the WelviRix tests open, and
 * HealthCheck lays out a check workbook through it. Click collects the text of every dialog a
 * control raises while answering each one. The TelreTix host is created once, on first use, and
 * shared by the tests in this class.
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
using MSProject = Microsoft.Office.Interop.MSProject;

namespace AddIns.Tests
{
    // Excel events, settings, About, help links (WelviRix), About, scratch pad and links (TelreTix),
    // and the link from a health check workbook to MS Project.
    public class ExcelLinkTests : AddInTest
    {
        // TelreTix's ThisAddIn can start only once in a process (Globals.ThisAddIn is write-once), as in MS Project.
        static readonly Lazy<Host> TelreTixHost = new Lazy<Host>(() => Host.Start("TelreTix", Path.Combine(Paths.Root, "stubs/data/sample.xml")));

        // A workbook with the named sheets (the first one active), filled by fill.
        static string Book(string dir, string name, Action<XLWorkbook> fill, params string[] sheets)
        {
            // fill runs after every sheet is added, so it can reach the sheets by name or
            // position. The using block disposes the workbook once it is saved.
            string path = Path.Combine(dir, name + ".xlsx");
            using (XLWorkbook x = new XLWorkbook())
            {
                foreach (string s in sheets)
                {
                    x.AddWorksheet(s);
                }
                fill(x);
                x.SaveAs(path);
            }
            return path;
        }

        // Clicks a control and answers each dialog with OK (or Close); returns the dialogs' texts.
        static List<string> Click(Host host, string id, Action<Form> answer = null)
        {
            // Dialog texts are kept in the order the dialogs appeared.
            List<string> seen = new List<string>();
            Dialogs.Answer(() => host.Click(id), (f, text) =>
            {
                List<string> labels = Dialogs.All(f).OfType<Label>().Select(l => l.Text).ToList();
                // Each entry is the text Dialogs passes, followed by the dialog's label texts
                // joined with |, so callers can match either part.
                seen.Add(labels.Count == 0 ? text : text + "|" + string.Join("|", labels));
                // answer runs before the button press, so it can change controls that the OK then
                // applies.
                answer?.Invoke(f);
                // Close is pressed when the dialog has such a button, otherwise OK.
                Dialogs.Press(f, Dialogs.All(f).OfType<Button>().Any(b => b.Text == "Close") ? "Close" : "OK");
            });
            return seen;
        }

        [Fact]
        public void EnableEventsGuardsTheChangesSheetAndSaves()
        {
            string dir = Paths.NewFolder();
            // The workbook has the sheets Data, Changes and Copy, with Data active when the host
            // starts.
            Host host = Host.Start("WelviRix", Book(dir, "BCR", x => { }, "Data", "Changes", "Copy"));
            Excel.Application app = host.Excel;
            Excel.Workbook wb = app.ActiveWorkbook;
            Excel.Worksheet data = wb.Sheets["Data"];
            // A second click attaches nothing more.
            host.Click("BtnEnableEvents");
            host.Click("BtnEnableEvents");

            ((Excel.Worksheet)wb.Sheets["Changes"]).Activate();
            Assert.False(app.CellDragAndDrop);
            data.Activate();
            Assert.True(app.CellDragAndDrop);

            // A cut is dropped as soon as the selection moves.
            List<string> seen = new List<string>();
            // Each warning dialog is recorded and closed with OK, after which Excel's cut mode
            // must be cleared to 0.
            Dialogs.Answer(() => { data.Range["A2"].Cut(); data.Range["B3"].Select(); }, (f, t) => { seen.Add(t); Dialogs.Press(f, "OK"); });
            Assert.Contains(seen, t => t.StartsWith("Please DO NOT Cut"));
            Assert.Equal(0, (int)app.CutCopyMode);

            // The file is written with Changes at A1; the user is then back on Data B3.
            string during = null;
            // Records the sheet, active cell and scroll row while the save is underway.
            wb.BeforeSave += (bool ui, ref bool cancel) => during = app.ActiveSheet.Name + " " + app.ActiveCell.Address + " " + app.ActiveWindow.ScrollRow;
            wb.SaveAs(Path.Combine(dir, "saved.xlsx"));
            Assert.Equal("Changes $A$1 1", during);
            Assert.Equal("Data $B$3", app.ActiveSheet.Name + " " + app.ActiveCell.Address);
            // Drag and drop and screen updating are both on again after the save.
            Assert.True(app.CellDragAndDrop && app.ScreenUpdating);

            // Both are turned off so that the button's message and its turning them back on can be
            // seen.
            app.CellDragAndDrop = false;
            app.DisplayAlerts = false;
            Assert.Contains("Drag and Drop Enabled", Click(host, "BtnEnableDragAndDrop")[0]);
            Assert.True(app.CellDragAndDrop && app.DisplayAlerts);
        }

        [Fact]
        public void SettingsFormChoosesTheReportsThatLoadCobraCAPAsksFor()
        {
            WelviRix.Properties.Settings settings = WelviRix.Properties.Settings.Default;
            // Both flags are saved for the finally block, then start false so the form's checkbox
            // is the only change.
            bool ev = settings.ChbCobraEV, tp = settings.ChbCobraTP;
            settings.ChbCobraEV = false;
            settings.ChbCobraTP = false;
            try
            {
                Host host = Host.Start("WelviRix", Book(Paths.NewFolder(), "BCR", x => { }, "Changes"));
                // The callback ticks the Project Data box before OK is pressed, which sets
                // ChbCobraEV and leaves ChbCobraTP false.
                Click(host, "BtnAppSettings", f => Dialogs.All(f).OfType<CheckBox>().First(c => c.Text.Contains("Project Data")).Checked = true);
                Assert.True(settings.ChbCobraEV);
                Assert.False(settings.ChbCobraTP);

                // The import now asks for the Project Data report (cancelled here), not the time-phased one.
                List<string> asked = new List<string>();
                // Every dialog the import raises is recorded and then cancelled.
                Dialogs.Answer(() =>
                {
                    try
                    {
                        host.Click("BtnLoadCobraCAP");
                    }
                    catch (Exception)
                    {
                        // Only the report choice is checked here; the import itself has its own tests.
                    }
                }, (f, t) => { asked.Add(t); Dialogs.Press(f, "Cancel"); });
                Assert.Contains("Select a Cobra Project Data report.", asked);
                Assert.DoesNotContain("Select a Cobra Time-phased report.", asked);
            }
            finally
            {
                // The flags are restored even when an assertion fails, and then saved.
                settings.ChbCobraEV = ev;
                settings.ChbCobraTP = tp;
                settings.Save();
            }
        }

        [Fact]
        public void WelviRixAboutAndLinksOffline()
        {
            // Started with no workbook.
            Host host = Host.Start("WelviRix", null);
            // The About dialog's title is followed by its label: the product name, a line break
            // and the ribbon's version.
            Assert.Contains("About WelviRix|WelviRix\r\nVersion " + WelviRix.MyRibbon.ThisVersion, Click(host, "BtnAbout"));
            // With no site reachable, each link button is expected to raise exactly one dialog
            // with its failure text.
            Assert.StartsWith("Could not open site.", Click(host, "WebImage").Single());
            Assert.Contains("support@", Click(host, "BugImage").Single());
            // The update check raises two dialogs in order: no version from the site, then no
            // latest version.
            List<string> update = Click(host, "UAImage");
            Assert.StartsWith("Couldn't determine version from the site", update[0]);
            Assert.StartsWith("Could not detect the latest version.", update[1]);
        }

        [Fact]
        public void TelreTixAboutScratchPadAndLinksOffline()
        {
            // Reuses the one TelreTix host instead of starting another.
            Host host = TelreTixHost.Value;
            Assert.Contains("About TelreTix|TelreTix\r\nVersion " + TelreTix.MyRibbon.ThisVersion, Click(host, "BtnAbout"));
            host.Click("ScratchPad");
            // Single fails if the scratch pad did not open or opened twice.
            Form pad = Application.OpenForms.OfType<TelreTix.Scratch>().Single();
            Assert.Equal("Scratch Pad", pad.Text);
            Assert.True(Dialogs.All(pad).OfType<TextBox>().Single().Multiline);
            pad.Close();
            Assert.StartsWith("Could not open site.", Click(host, "WebImage").Single());
            Assert.Contains("support@", Click(host, "BugImage").Single());
            // Both update-check dialogs must contain the current version.
            Assert.Equal(2, Click(host, "UAImage").Count(t => t.Contains("Current Version: " + TelreTix.MyRibbon.ThisVersion)));
        }

        // A health check sheet (UniqueID in AJ, row 3 hidden) and the Summary sheet naming the project.
        static string HealthCheck(string dir, string project, bool summary)
        {
            // Issues has the headers Text2, Finish and ID in columns P, Q and R, and UniqueID in
            // AJ. Unique IDs 5, 2, 3 and 99 fill rows 2-5, and only row 4 (ID 3) carries values to
            // write back.
            return Book(dir, "HC", x =>
            {
                IXLWorksheet s = x.Worksheet("Issues");
                s.Cell(1, 16).Value = "Text2";
                s.Cell(1, 17).Value = "Finish";
                s.Cell(1, 18).Value = "ID";
                s.Cell(1, 36).Value = "UniqueID";
                s.Cell(2, 36).Value = 5;
                s.Cell(3, 36).Value = 2;
                s.Cell(4, 36).Value = 3;
                s.Cell(4, 16).Value = "WP-999";
                s.Cell(4, 17).Value = new DateTime(2024, 2, 1);
                s.Cell(4, 18).Value = 42;
                s.Cell(5, 36).Value = 99;
                // Hidden row 3 holds unique ID 2, which must not show up in the project.
                s.Row(3).Hide();
                // A1 of the last sheet gets the project name; without Summary, that last sheet is
                // Issues itself.
                x.Worksheet(x.Worksheets.Count).Cell(1, 1).Value = project;
            }, summary ? new[] { "Issues", "Summary" } : new[] { "Issues" });
        }

        [Fact]
        public void HealthCheckOpensFlaggedTasksInProjectAndUpdatesIt()
        {
            string dir = Paths.NewFolder();
            // The sample is copied so that writes to HCPlan.xml leave the shared file untouched.
            string plan = Path.Combine(dir, "HCPlan.xml");
            File.Copy(Path.Combine(Paths.Root, "stubs/data/sample.xml"), plan);
            Host host = Host.Start("WelviRix", HealthCheck(dir, "HCPlan", true));
            MSProject.Application project = new MSProject.Application();
            project.FileOpenEx(plan);
            // As before MS Project loads its add-ins: the Excel add-in's start of MS Project must load them.
            Microsoft.Office.Core.COMAddIns.Register(Host.ProgID, null);

            // Only the visible-row tasks found in the plan, 5 and 3, are shown, numbered 1 and 2
            // in Number1 in sheet order.
            Click(host, "BtnHC");
            MSProject.Project pj = project.ActiveProject;
            Assert.Equal("HCPlan.xml", pj.Name);
            // Null entries (blank rows) and summary tasks are left out.
            List<MSProject.Task> shown = project.VisibleTasks.Cast<MSProject.Task>().Where(t => t != null && !t.Summary).ToList();
            Assert.Equal(new[] { "5:1", "3:2" }, shown.Select(t => t.UniqueID + ":" + t.GetField(MSProject.PjField.pjTaskNumber1)));

            // Text2 and Finish of task 3 change; ID cannot; 99 is not in the project.
            string done = Click(host, "BtnProj").Single();
            Assert.StartsWith("2 values updated in HCPlan.xml.", done);
            Assert.EndsWith("not found in the project: 99", done);
            MSProject.Task t3 = pj.Tasks.Cast<MSProject.Task>().First(t => t != null && t.UniqueID == 3);
            Assert.Equal("WP-999", t3.GetField(MSProject.PjField.pjTaskText2));
            // The Finish date taken from the sheet is set at 23:59:59 that day.
            Assert.Equal(new DateTime(2024, 2, 1, 23, 59, 59), (DateTime)t3.Finish);
        }

        [Fact]
        public void HealthCheckWithoutSummarySheetIsRefused()
        {
            // Both buttons check the sheet order first, so each refuses with the same message.
            Host host = Host.Start("WelviRix", HealthCheck(Paths.NewFolder(), "HCPlan", false));
            Assert.StartsWith("The Summary Sheet is not the last sheet", Click(host, "BtnHC").Single());
            Assert.StartsWith("The Summary Sheet is not the last sheet", Click(host, "BtnProj").Single());
        }
    }
}
