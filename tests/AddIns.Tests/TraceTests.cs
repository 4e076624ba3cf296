/*
 * Runs the TelreTix logic traces, path marking, Milestones export, More Info and QBD steps on
 * small MS Project files built here. Start turns Plan into a project file, and StartFile sets
 * Number1 as the filter field before the host starts. Run clears the filter, selects one task,
 * clicks a trace button and reads back every task whose Number1 holds a nonzero mark. The theory
 * checks each trace against the links in Plan; the facts cover completed tasks, subprojects, the
 * temporary copy, paths, exports and error messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Interop.MSProject;
using OfficeHost;
using TelreTix.Properties;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // Logic traces, paths and the Milestones export (GANTT), and QBD, run from the ribbon.
    public class TraceTests : AddInTest
    {
        // ID:name:total slack (days):predecessors as ID:type:lag (days). A and C drive D, B is
        // behind C by an SS link with 2 days lag and 5 days slack; E feeds F with slack.
        static readonly string[] Plan = { "1:A:0:", "2:B:5:", "3:C:0:1FS0,2SS2", "4:D:0:3FS1", "5:E:5:2FS0", "6:F:0:4FS0,5SS1", "7:G:0:", "8:H:0:6FS0" };

        static Host Start(string dir)
        {
            var root = new XElement("Project", new XAttribute("Title", "Trace"), new XAttribute("CurrentView", "Gantt Chart"),
                new XElement("View", new XAttribute("Name", "Gantt Chart"), new XAttribute("Type", "Task")),
                new XElement("View", new XAttribute("Name", "Resource Sheet"), new XAttribute("Type", "Resource")));
            // Each task starts on day ID at 08:00 and finishes the next day at 17:00. Slack in
            // days is stored as days × 480 minutes, and a task is critical only when its slack is
            // 0.
            foreach (string[] f in Plan.Select(p => p.Split(':')))
            {
                int id = int.Parse(f[0]);
                // Links are read by position. In 2SS2 the first digit is the ID (2), the next two
                // letters are the type (SS) and the rest is lag days, so 2 × 480 = 960 minutes.
                // Empty entries left by Split are dropped.
                root.Add(new XElement("Task", new XAttribute("UniqueID", id), new XAttribute("Guid", Guid.NewGuid()), new XAttribute("Name", f[1]),
                    new XAttribute("OutlineLevel", 1), new XAttribute("Start", new DateTime(2024, 1, id, 8, 0, 0)), new XAttribute("Finish", new DateTime(2024, 1, id + 1, 17, 0, 0)),
                    new XAttribute("TotalSlack", int.Parse(f[2]) * 480), new XAttribute("Critical", f[2] == "0"),
                    f[3].Split(',').Where(l => l != "").Select(l => new XElement("Predecessor", new XAttribute("UniqueID", l.Substring(0, 1)),
                        new XAttribute("Type", l.Substring(1, 2)), new XAttribute("Lag", int.Parse(l.Substring(3)) * 480)))));
            }
            string file = Path.Combine(dir, "trace.xml");
            root.Save(file);
            return StartFile(file);
        }

        static Host StartFile(string file)
        {
            // Number1 is set as the filter field before the host starts, so the traces write and
            // filter their marks there.
            Settings.Default.CBFilterNum = "Number1 ()";
            return Host.Start("TelreTix", file);
        }

        // Tasks (ID) with a value in Number1.
        static Dictionary<int, double> Marks(Project p)
        {
            // Tasks can include null entries for blank rows, hence the null check. A value of 0
            // counts as unmarked, so only marked tasks remain.
            return p.Tasks.Cast<Task>().Where(t => t != null).ToDictionary(t => t.ID, t => double.Parse(t.GetField(PjField.pjTaskNumber1)))
                .Where(kv => kv.Value != 0).ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        static Dictionary<int, double> Run(Host host, string button, int id)
        {
            // ShowAll clears the previous trace's filter so that the task can be selected by ID.
            host.Click("ShowAll");
            host.Select(new[] { id });
            host.Click(button);
            return Marks(host.Project.ActiveProject);
        }

        /// <summary>
        /// Traced on Plan, all predecessors of F (6) are D and E, then C, then A and B; one level
        /// gives only D, E and F; critical ones drop B and E, which have 5 days of slack. From B
        /// (2), all successors are C, E, D, F and H; one level gives C and E; critical ones drop E.
        /// The critical path through D is A, C, D, F, H. G, which has no links, never appears.
        /// </summary>
        [Theory]
        [InlineData("BtnAllPred", 6, "1,2,3,4,5,6")]
        [InlineData("BtnOnePred", 6, "4,5,6")]
        [InlineData("BtnCritPred", 6, "1,3,4,6")]
        [InlineData("BtnAllSucc", 2, "2,3,4,5,6,8")]
        [InlineData("BtnOneSucc", 2, "2,3,5")]
        [InlineData("BtnCritSucc", 2, "2,3,4,6,8")]
        [InlineData("BtnCP", 4, "1,3,4,6,8")]
        public void TracesMarkTheLinkedTasks(string button, int id, string expected)
        {
            Host host = Start(Paths.NewFolder());
            Dictionary<int, double> marks = Run(host, button, id);
            Assert.Equal(expected, string.Join(",", marks.Keys.OrderBy(k => k)));
            // The filter leaves only the marked tasks in the view.
            Assert.Equal(marks.Count, host.Project.VisibleTasks.Count);
        }

        [Fact]
        public void CompletedTasksAreTracedOnlyWithTraceActuals()
        {
            Host host = Start(Paths.NewFolder());
            // Once C is complete, the trace from D stops before it unless CbTraceActuals is set,
            // leaving only D.
            host.Project.ActiveProject.Tasks[3].SetField(PjField.pjTaskPercentComplete, "100");
            Assert.Equal(new[] { 4 }, Run(host, "BtnAllPred", 4).Keys);
            Settings.Default.CbTraceActuals = true;
            try
            {
                // With the flag set, the trace goes through the completed C to A and B.
                Assert.Equal(new[] { 1, 2, 3, 4 }, Run(host, "BtnAllPred", 4).Keys.OrderBy(k => k));
            }
            finally
            {
                // The flag is reset even when the assertion fails, because the settings are
                // shared.
                Settings.Default.CbTraceActuals = false;
            }
        }

        [Fact]
        public void TracesCrossSubprojectsByGuid()
        {
            // S1A in s1 follows B, which lives in s2 and shows in s1 as an external task.
            string dir = Paths.NewFolder();
            // s1 holds B only as an external task with Guid b, and s2 holds the real B with the
            // same Guid and an SS predecessor, S2C. The trace can continue past B only by matching
            // the Guid.
            File.WriteAllText(Path.Combine(dir, "s1.xml"), "<Project><Task UniqueID='1' Guid='a' Name='S1A' OutlineLevel='1'><Predecessor UniqueID='2' Type='FS' Lag='0'/></Task>"
                + "<Task UniqueID='2' Guid='b' Name='B' ExternalTask='true' OutlineLevel='1'/><Task UniqueID='3' Guid='d' Name='S1D' OutlineLevel='1'/></Project>");
            File.WriteAllText(Path.Combine(dir, "s2.xml"), "<Project><Task UniqueID='1' Guid='c' Name='S2C' OutlineLevel='1'/>"
                + "<Task UniqueID='2' Guid='b' Name='B' OutlineLevel='1'><Predecessor UniqueID='1' Type='SS' Lag='480'/></Task></Project>");
            File.WriteAllText(Path.Combine(dir, "m.xml"), "<Project CurrentView='Gantt Chart'><View Name='Gantt Chart' Type='Task'/><Subproject Path='s1.xml'/>"
                + "<Subproject Path='s2.xml'/><Task UniqueID='1' Guid='a' Name='S1A' OutlineLevel='1'/></Project>");
            Host host = StartFile(Path.Combine(dir, "m.xml"));
            host.Select(new[] { 1 });
            host.Click("BtnAllPred");
            Subprojects subs = host.Project.ActiveProject.Subprojects;
            // In s1 only S1A is marked, not the external B; in s2 both B and S2C are.
            Assert.Equal(new[] { 1 }, Marks(subs[1].SourceProject).Keys);
            Assert.Equal(new[] { 1, 2 }, Marks(subs[2].SourceProject).Keys.OrderBy(k => k));

            // Critical Path stops at a subproject that is not loaded and leaves calculation automatic.
            File.WriteAllText(Path.Combine(dir, "m2.xml"), "<Project><Subproject Path='gone.xml'/><Task UniqueID='1' Guid='a' Name='S1A' OutlineLevel='1'/></Project>");
            host = StartFile(Path.Combine(dir, "m2.xml"));
            host.Select(new[] { 1 });
            Dialogs.Answer(() => host.Click("BtnCP"));
            Assert.Equal("All Subprojects must be loaded.", Dialogs.Seen.Last());
            Assert.Equal(PjCalculation.pjAutomatic, host.Project.Calculation);
        }

        [Fact]
        public void NewTraceWorksOnTheTemporaryCopy()
        {
            string dir = Paths.NewFolder();
            // Temp is pointed at the test folder before the host starts.
            Environment.SetEnvironmentVariable("Temp", dir);
            Host host = Start(dir);
            Project original = host.Project.ActiveProject;
            Dictionary<int, double> marks = Run(host, "BtnOnePredNew", 4);
            // The trace switches to a copy named Delete.mpp. There it marks D and its one-level
            // predecessor C, and the original stays unmarked.
            Assert.Equal("Delete.mpp", host.Project.ActiveProject.Name);
            Assert.Equal(new[] { 3, 4 }, marks.Keys.OrderBy(k => k));
            Assert.Empty(Marks(original));
            // The copy on disk already holds a Number1 value of 2.
            Assert.Contains("Number1=\"2\"", File.ReadAllText(host.Project.ActiveProject.FullName));
        }

        [Fact]
        public void QuickPathsAndMilestonesExport()
        {
            Host host = Start(Paths.NewFolder());
            Settings.Default.CbNumPathsToRun = "2";
            Dictionary<int, double> marks = Run(host, "BtnQuickCP", 8);
            // Path 1: H and its zero slack predecessors; path 2: the ones with 5 days slack.
            Assert.Equal(new[] { 1.01, 2.01, 3.01, 4.01, 5.01 }, new[] { 1, 3, 4, 6, 8 }.Select(i => marks[i]));
            Assert.Equal(new[] { 6.02, 7.02 }, new[] { 2, 5 }.Select(i => marks[i]));
            int before = Excel.Application.Instances.Count;
            // Every question gets No. The export opens one new Excel instance, which is the one
            // read below.
            Dialogs.Answer(() => host.Click("BtnMSPro"), (f, text) => Dialogs.Press(f, "No"));
            Excel.Worksheet ws = Excel.Application.Instances.Skip(before).Single().ActiveWorkbook.Worksheets[1];
            Assert.Equal("Path", (string)ws.Cells[1, 2].Value);
            // The seven marked tasks fill rows 2 to 8. Row 7 is B on path 2, and row 8 holds 7 in
            // column 1.
            Assert.Equal("B", (string)ws.Cells[7, 4].Value);
            Assert.Equal(2, Convert.ToInt32(ws.Cells[7, 2].Value));
            Assert.Equal(7, Convert.ToInt32(ws.Cells[8, 1].Value));
            // The Path Viewer shows the seven marked tasks.
            host.Click("BtnVP");
            // dynamic reads AutoScrollMinSize without referencing the viewer's type. DoEvents lets
            // the viewer finish laying out first.
            dynamic viewer = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last(f => f.Text == "Path Viewer");
            System.Windows.Forms.Application.DoEvents();
            // 20 for each of the seven tasks plus 40: 20 × 7 + 40 = 180.
            Assert.Equal(20 * 7 + 40, viewer.AutoScrollMinSize.Height);
            viewer.Close();

            // A summary schedule in Number2: A and B share row 1 at positions 10 and 20; baseline dates.
            Project p = host.Project.ActiveProject;
            // The integer part is the row and the fraction gives the position. So 1.1 gives row 1
            // at 10, 1.2 gives row 1 at 20, and 2 gives row 2 at 0.
            p.Tasks[1].SetField(PjField.pjTaskNumber2, "1.1");
            p.Tasks[2].SetField(PjField.pjTaskNumber2, "1.2");
            p.Tasks[3].SetField(PjField.pjTaskNumber2, "2");
            Settings.Default.BtnMSProSS = "Number2 ()";
            string[] answers = { "Yes", "No" };
            int n = 0;
            // The two questions are answered Yes, then No, in the order they appear; n moves on
            // with each answer.
            Dialogs.Answer(() => host.Click("BtnMSPro"), (f, text) => Dialogs.Press(f, answers[n++]));
            ws = Excel.Application.Instances.Last().ActiveWorkbook.Worksheets[1];
            Assert.Equal("Baseline Start", (string)ws.Cells[1, 6].Value);
            Assert.Equal(new[] { "1 10 A", "1 20 B", "2 0 C" }, new[] { 2, 3, 4 }.Select(r => ws.Cells[r, 1].Value + " " + ws.Cells[r, 2].Value + " " + ws.Cells[r, 4].Value));
        }

        [Fact]
        public void MoreInfoAndNoTaskMessages()
        {
            Host host = Start(Paths.NewFolder());
            host.Select(new[] { 3 });
            // More Info for C lists each predecessor with its link type, its lag (960 minutes
            // shown as +2d) and its total slack.
            Dialogs.Answer(() => host.Click("BtnMoreInfo"));
            Assert.Contains("* 1 A   FS   Total Slack 0d", Dialogs.Seen.Last());
            Assert.Contains("2 B   SS+2d   Total Slack 5d", Dialogs.Seen.Last());
            // On the Resource Sheet no task line is selected, so each button below reports an
            // error instead of running.
            host.Project.ViewApply("Resource Sheet");
            Dialogs.Answer(() => host.Click("BtnAllPred"));
            Assert.StartsWith("Error, Are you on a non summary task line or null task?", Dialogs.Seen.Last());
            foreach (string button in new[] { "BtnQBD", "BtnCP", "BtnEV" })
            {
                Dialogs.Answer(() => host.Click(button));
                Assert.Equal("Error, must be on a task", Dialogs.Seen.Last());
            }
            // Calculation is automatic again after the failed buttons.
            Assert.Equal(PjCalculation.pjAutomatic, host.Project.Calculation);
        }

        // A file dialog gets the path typed in; a message box gets answer.
        static Action<Form, string> Files(string path, string answer)
        {
            return (f, text) =>
            {
                // A file dialog is recognised by an editable combo box together with a Save or
                // Open button. The & is stripped because it marks the button's access key.
                ComboBox name = Dialogs.All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                Button ok = Dialogs.All(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open");
                if (name != null && ok != null)
                {
                    name.Text = path;
                    ok.PerformClick();
                }
                else
                {
                    // Any other form is taken as a message box and gets answer.
                    Dialogs.Press(f, answer);
                }
            };
        }

        [Fact]
        public void QBDStepsDriveTheTaskAndExportImport()
        {
            string dir = Paths.NewFolder();
            Host host = Start(dir);
            Settings.Default.QBDLocation = Path.Combine(dir, "qbd.txt");
            host.Select(new[] { 4 });
            Dialogs.Answer(() => host.Click("BtnQBD"), (f, text) =>
            {
                DataGridView grid = Dialogs.All(f).OfType<DataGridView>().Single();
                grid.Rows.Add("Design", "2024-01-01", "2024-01-05", "2024-01-01", "2024-01-05", "60", "0", true, true, false, "1", "Ann");
                grid.Rows.Add("Build", "2024-01-08", "2024-01-12", "2024-01-08", "", "40", "50", true, false, true, "1", "Bob");
                Dialogs.Press(f, "Save");
            });
            Project p = host.Project.ActiveProject;
            // The two saved steps bring D's physical percent complete to 80%.
            Assert.Equal("80%", p.Tasks[4].GetField(PjField.pjTaskPhysicalPercentComplete));
            // The QBD file holds a header line plus one line per step, three in all.
            Assert.Equal(3, File.ReadAllLines(Settings.Default.QBDLocation).Length);

            string export = Path.Combine(dir, "export.txt");
            Dialogs.Answer(() => host.Click("BtnExportQBD"), Files(export, "OK"));
            // The export copies the QBD file line for line to the chosen path.
            Assert.Equal(File.ReadAllLines(Settings.Default.QBDLocation), File.ReadAllLines(export));

            // Import one step of task 2 and replace only its UID: task 4 keeps its steps.
            File.WriteAllLines(export, new[] { File.ReadAllLines(export)[0], "2\tAll\t2024-01-02\t2024-01-03\t2024-01-02\t2024-01-03\t1\t0\tTrue\tTrue\tFalse\t1\tCy" });
            Dialogs.Answer(() => host.Click("BtnImportQBD"), Files(export, "No"));
            Assert.Equal(new[] { "4", "4", "2" }, File.ReadAllLines(Settings.Default.QBDLocation).Skip(1).Select(l => l.Split('\t')[0]));
            // Task 2's single imported step brings it to 100%.
            Assert.Equal("100%", p.Tasks[2].GetField(PjField.pjTaskPhysicalPercentComplete));

            // Replace All without a backup keeps only the imported steps.
            Dialogs.Answer(() => host.Click("BtnImportQBD"), (f, text) => Files(export, text.StartsWith("This process") ? "No" : "Yes")(f, text));
            Assert.Equal(new[] { "2" }, File.ReadAllLines(Settings.Default.QBDLocation).Skip(1).Select(l => l.Split('\t')[0]));
        }
    }
}
