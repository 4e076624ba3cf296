/*
 * Drives the CAP buttons of a project add-in end to end. Project writes a small XML project to a
 * temporary file. Run opens that file in a host, clicks a button, answers every dialog and reads
 * back the CAP sheet of the Excel workbook the button produced. Row and Periods then slice that
 * sheet by its header and key columns, and each test checks the weekly numbers against
 * hand-computed spreads of the project's 80-hour tasks. Run switches the ChbSelectedTasks setting
 * off for the click and restores its prior value, so no test leaks that setting into another.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OfficeHost;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // CAP buttons: time-phased work and cost of tasks and assignments by week (ending Friday) to Excel.
    public class CapTests : AddInTest
    {
        // Design: 80 h over two weeks, complete. Build: 80 h over two weeks against a one-week baseline,
        // 30% done, with a cost resource (Travel, 1000).
        static string Project(string buildWork = "4800")
        {
            // A GUID in the name gives every call its own file, so a test can build two projects,
            // as the compare test does, without one overwriting the other.
            string file = Path.Combine(Path.GetTempPath(), "cap" + Guid.NewGuid().ToString("N") + ".xml");
            // Work values are minutes: 4800 is 80 h and 2400 is 40 h, so Project("2400") halves
            // Build's work to match its one-week baseline. The Travel assignment carries cost but
            // no work.
            File.WriteAllText(file, "<Project Title=\"Cap\" StatusDate=\"2024-01-26T17:00:00\" CurrentView=\"Gantt Chart\">"
                + "<View Name=\"Gantt Chart\" Type=\"Task\" /><View Name=\"Resource Sheet\" Type=\"Resource\" />"
                + "<Resource UniqueID=\"1\" Name=\"Engineer\" Type=\"Work\" /><Resource UniqueID=\"2\" Name=\"Travel\" Type=\"Cost\" />"
                + "<Task UniqueID=\"1\" Name=\"Phase\" OutlineLevel=\"1\" />"
                + "<Task UniqueID=\"2\" Name=\"Design\" OutlineLevel=\"2\" Start=\"2024-01-08T08:00:00\" Finish=\"2024-01-19T17:00:00\" BaselineStart=\"2024-01-08T08:00:00\" BaselineFinish=\"2024-01-19T17:00:00\" PercentComplete=\"100\" Text21=\"CA1\" Text24=\"WP1\">"
                + "<Assignment ResourceUniqueID=\"1\" Work=\"4800\" Cost=\"8000\" BaselineWork=\"4800\" BaselineCost=\"8000\" ActualWork=\"4800\" ActualCost=\"8000\" /></Task>"
                + "<Task UniqueID=\"3\" Name=\"Build\" OutlineLevel=\"2\" Start=\"2024-01-22T08:00:00\" Finish=\"2024-02-02T17:00:00\" BaselineStart=\"2024-01-22T08:00:00\" BaselineFinish=\"2024-01-26T17:00:00\" PercentComplete=\"30\" Text21=\"CA1\" Text24=\"WP2\">"
                + "<Assignment ResourceUniqueID=\"1\" Work=\"" + buildWork + "\" Cost=\"8000\" BaselineWork=\"2400\" BaselineCost=\"6000\" ActualWork=\"1440\" ActualCost=\"2400\" />"
                + "<Assignment ResourceUniqueID=\"2\" Cost=\"1000\" BaselineCost=\"1000\" /></Task></Project>");
            return file;
        }

        // Clicks the button answering Run All Tasks? with the given button (and a file dialog with the file);
        // returns the CAP sheet's cells, or null when no workbook was written.
        static object[,] Run(string id, string answer = "Yes", int[] select = null, string compareTo = null, string view = null, string project = null)
        {
            // The buttons ask for all or selected tasks while ChbSelectedTasks is off.
            Assembly addIn = typeof(TelreTix.ThisAddIn).Assembly;
            // Settings is reached by reflection on the add-in's assembly; Default is static, hence
            // the null target.
            object settings = addIn.GetType("TelreTix.Properties.Settings").GetProperty("Default").GetValue(null);
            PropertyInfo selectedTasks = settings.GetType().GetProperty("ChbSelectedTasks");
            object saved = selectedTasks.GetValue(settings);
            selectedTasks.SetValue(settings, false);
            try
            {
                Host host = Host.Start("TelreTix", project ?? Project());
                // select names task UniqueIDs to pick before the click, which matters when the
                // answer is No and only selected tasks are run.
                if (select != null)
                {
                    host.Select(select);
                }
                if (view != null)
                {
                    host.Project.ViewApply(view);
                }
                // Counting Excel instances before the click is how a run that wrote no workbook is
                // told apart: an unchanged count returns null.
                int before = Excel.Application.Instances.Count;
                Dialogs.Answer(() => host.Click(id), (f, text) =>
                {
                    // The compare dialog gets the other project's path typed into its editable
                    // combo box and is confirmed with Open; every other dialog gets the answer
                    // button.
                    if (text == "Select the project to compare to")
                    {
                        Dialogs.All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = compareTo;
                    }
                    Dialogs.Press(f, text == "Select the project to compare to" ? "Open" : answer);
                });
                if (Excel.Application.Instances.Count == before)
                {
                    return null;
                }
                // The newest instance is taken as the one the button started; UsedRange.Value is a
                // 1-based two-dimensional array whose first row is the header.
                Excel.Application app = Excel.Application.Instances.Last();
                Excel.Worksheet ws = app.ActiveWorkbook.Worksheets["CAP"];
                object[,] cells = ws.UsedRange.Value;
                // Quitting after the read stops instances from piling up and keeps the
                // before/after count meaningful for the next Run.
                app.Quit();
                return cells;
            }
            finally
            {
                    // Runs even when the click or the read throws, so the setting always gets its
                    // saved value back.
                    selectedTasks.SetValue(settings, saved);
            }
        }

        // The period columns (after Total) of the row for that source, task and resource.
        static double[] Row(object[,] a, string source, string task, string resource)
        {
            // Column 1 holds the source, 5 the task and 6 the resource. Single throws when no row
            // or more than one row matches, so a duplicated key fails the test. Empty period cells
            // come back null and count as 0.
            int total = Enumerable.Range(1, a.GetLength(1)).First(c => Equals(a[1, c], "Total"));
            int r = Enumerable.Range(2, a.GetLength(0) - 1).Single(i => Equals(a[i, 1], source) && Equals(a[i, 5], task) && Equals(a[i, 6], resource));
            return Enumerable.Range(total + 1, a.GetLength(1) - total).Select(c => Convert.ToDouble(a[r, c] ?? 0.0)).ToArray();
        }

        /// <summary>
        /// Returns the period end dates from the header cells after Total, in sheet order.
        /// </summary>
        static DateTime[] Periods(object[,] a)
        {
            int total = Enumerable.Range(1, a.GetLength(1)).First(c => Equals(a[1, c], "Total"));
            return Enumerable.Range(total + 1, a.GetLength(1) - total).Select(c => Convert.ToDateTime(a[1, c])).ToArray();
        }

        [Fact]
        public void AssignmentCapSpreadsWorkAndCostByWeek()
        {
            // Design spreads 80 h as 40 per week ending Jan 12 and 19, Build's 80 h lands on Jan
            // 26 and Feb 2, and Travel's 1000 splits 500/500 over those same two weeks. The four
            // rows are the header and these three.
            object[,] a = Run("BtnCobraRF2");
            Assert.Equal(new[] { new DateTime(2024, 1, 12), new DateTime(2024, 1, 19), new DateTime(2024, 1, 26), new DateTime(2024, 2, 2) }, Periods(a));
            Assert.Equal(4, a.GetLength(0));
            Assert.Equal(new[] { 40.0, 40, 0, 0 }, Row(a, "CAP", "Design", "Engineer"));
            Assert.Equal(new[] { 0, 0, 40.0, 40 }, Row(a, "CAP", "Build", "Engineer"));
            Assert.Equal(new[] { 0, 0, 500.0, 500 }, Row(a, "CAP", "Build", "Travel"));
            // Column 2 of the Build/Engineer row joins Text21 and Text24 with three dashes.
            Assert.Equal("CA1---WP2", a[3, 2]);
        }

        [Fact]
        public void TaskCapOnSelectedTaskAddsItsAssignments()
        {
            // Answering No with only Build selected gives a single task row whose resources are
            // joined by a comma. The cost-only Travel adds no hours, so each of the two weeks
            // stays at 40.
            object[,] a = Run("BtnCobraRF1", "No", new[] { 3 });
            Assert.Equal(2, a.GetLength(0));
            Assert.Equal(new[] { 40.0, 40 }, Row(a, "CAP", "Build", "Engineer,Travel"));
        }

        [Fact]
        public void BaselineCostAndCompareBaseline()
        {
            // Baseline cost follows the baseline dates. Design's 8000 over two weeks is 4000 each,
            // and Build's 6000 falls wholly in the week ending Jan 26, so only three periods
            // appear.
            object[,] a = Run("BtnCobraRF3");
            Assert.Equal(new[] { 4000.0, 4000, 0 }, Row(a, "BaselineCost", "Design", "Engineer"));
            Assert.Equal(new[] { 0, 0, 6000.0 }, Row(a, "BaselineCost", "Build", "Engineer"));
            // Cost leaves out the completed Design and sets its baseline beside it.
            a = Run("BtnCobraRF4One");
            Assert.Equal(new[] { 4000.0, 4000 }, Row(a, "Cost", "Build", "Engineer"));
            Assert.Equal(new[] { 6000.0, 0 }, Row(a, "BaselineCost", "Build", "Engineer"));
            // Variance is cost minus baseline per week: 4000 - 6000 = -2000, then 4000 - 0 = 4000.
            Assert.Equal(new[] { -2000.0, 4000 }, Row(a, "Variance", "Build", "Engineer"));
            Assert.DoesNotContain("Design", Enumerable.Range(1, a.GetLength(0)).Select(r => a[r, 5]));
            // Compare Baseline Timephased Selected Tasks: cost of every task against its baseline.
            a = Run("BtnCobraRF6", select: new[] { 2 });
            // Design's cost equals its baseline every week, so its variance is zero.
            Assert.Equal(new[] { 0.0, 0 }, Row(a, "Variance", "Design", "Engineer"));
            Assert.Equal(4, a.GetLength(0));
        }

        [Fact]
        public void OneBoxWritesARowPerPeriod()
        {
            object[,] a = Run("BtnCobraRF2One");
            // Seven rows match the header plus one per nonzero week of the three assignment rows
            // (2 + 2 + 2).
            Assert.Equal(7, a.GetLength(0));
            // Period End is the fourth column from the right.
            Assert.Equal("Period End", a[1, a.GetLength(1) - 4]);
        }

        [Fact]
        public void CompareProjectsReadsTheSecondFile()
        {
            // Build is renamed Make in the second project, whose rows show its own name.
            string other = Project("2400");
            // Replacing the quoted name changes only Build's Name attribute.
            File.WriteAllText(other, File.ReadAllText(other).Replace("\"Build\"", "\"Make\""));
            object[,] a = Run("BtnCAPAssignmentCompareProjects", compareTo: other);
            // Distinct sources come out in first-seen order, and the second is taken as the other
            // project's label, whatever the sheet calls it.
            string[] sources = Enumerable.Range(2, a.GetLength(0) - 1).Select(r => (string)a[r, 1]).Distinct().ToArray();
            Assert.Equal(3, sources.Length);
            Assert.Equal(new[] { 0, 0, 20.0, 20 }, Row(a, sources[1], "Make", "Engineer"));
            // Variance is this project minus the other: 40 - 20 = 20 per week for Build, and 0 for
            // the unchanged Design.
            Assert.Equal(new[] { 0, 0, 20.0, 20 }, Row(a, "Variance", "Build", "Engineer"));
            Assert.Equal(new[] { 0.0, 0, 0, 0 }, Row(a, "Variance", "Design", "Engineer"));
            a = Run("BtnCAPTaskCompareProjects", compareTo: other);
            Assert.Equal(new[] { 0, 0, 20.0, 20 }, Row(a, sources[1], "Make", "Engineer,Travel"));
            Assert.Equal(new[] { 0, 0, 20.0, 20 }, Row(a, "Variance", "Build", "Engineer,Travel"));
            // Compares baseline to baseline against an identical fresh project; the first data
            // row's source label is read from the sheet, and every variance is zero.
            a = Run("BtnCAPAssignmentBToB", compareTo: Project());
            Assert.Equal(new[] { 0, 0, 6000.0 }, Row(a, a[2, 1] as string, "Build", "Engineer"));
            Assert.Equal(new[] { 0.0, 0, 0 }, Row(a, "Variance", "Build", "Engineer"));
        }

        [Fact]
        public void NoTaskSelectedGivesTheMessage()
        {
            // Dialogs.Seen is shared, so it is cleared before the check for the message.
            Dialogs.Seen.Clear();
            // The Resource Sheet view has no task under the cursor, so the button shows its error
            // and writes no workbook, and Run returns null.
            Assert.Null(Run("BtnCobraRF2", "No", view: "Resource Sheet"));
            Assert.Contains("Error, must be on a task", Dialogs.Seen);
        }

        [Fact]
        public void CurveSpreadsByTheTasksCurveField()
        {
            // CAPF19 (Text19) of Build names Back Load (5, 5, 5, 5, 5 | 5, 5, 15, 20, 30): 25% in
            // the first of its two weeks, 75% in the second, where the days give 50% each.
            string file = Project();
            File.WriteAllText(file, File.ReadAllText(file).Replace("Name=\"Build\"", "Name=\"Build\" Text19=\"Back Load\""));
            object settings = typeof(TelreTix.ThisAddIn).Assembly.GetType("TelreTix.Properties.Settings").GetProperty("Default").GetValue(null);
            PropertyInfo curve = settings.GetType().GetProperty("CAPCurve");
            // CAPCurve is a persisted setting, and the finally block turns it back off for the
            // other tests.
            curve.SetValue(settings, true);
            try
            {
                object[,] a = Run("BtnCobraRF2", project: file);
                // Build's 80 h becomes 25% = 20 and 75% = 60, and Travel's 1000 becomes 250 and
                // 750. Design has no curve field and keeps an even 40/40.
                Assert.Equal(new[] { 0, 0, 20.0, 60 }, Row(a, "CAP", "Build", "Engineer"));
                Assert.Equal(new[] { 0, 0, 250.0, 750 }, Row(a, "CAP", "Build", "Travel"));
                Assert.Equal(new[] { 40.0, 40, 0, 0 }, Row(a, "CAP", "Design", "Engineer"));
            }
            finally
            {
                curve.SetValue(settings, false);
            }
        }
    }
}
