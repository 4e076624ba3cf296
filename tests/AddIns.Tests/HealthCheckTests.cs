/*
 * Builds a small MS Project XML file with one fault per task, runs a TelreTix check button on it,
 * and reads the Summary sheet of the workbook the check opens in a new Excel instance. The outer
 * Run resets every TelreTix setting to its default, applies what the test asks for, runs the check
 * and restores the old values. The inner Run starts the host, clicks the button and collects the
 * Summary rows from row 14 down. Each test compares counts and unique-ID lists per check name,
 * with and without the critical path variant.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using OfficeHost;
using TelreTix.Properties;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;


namespace AddIns.Tests
{
    public class HealthCheckTests : AddInTest
    {
        // Status date 2024-03-01. One fault per task: 1 no predecessor, 2 lead, 3 lag, 4 SS link,
        // 5 hard constraint, 6 high float, 7 negative float, 8 long duration, 9 actual start after
        // the status date, 10 no resource (and no successor), 11 late baseline finish; 12 is done.
        static string Project()
        {
            // Each entry is: unique ID|name|start|finish|duration|percent complete|baseline
            // start|baseline finish|total slack|extra task attributes|predecessors. Predecessors
            // are written as uniqueID:type:lag and joined by commas.
            string[] tasks =
            {
                "1|Kickoff|2024-02-26|2024-03-08|4800|40|2024-02-26|2024-03-08|0|ActualStart=\"2024-02-26T08:00:00\"|",
                "2|Design|2024-03-07|2024-03-20|4800|0|2024-03-07|2024-03-20|0|Text4=\"WP\" Text24=\"WP-A\"|1:FS:-480",
                "3|Build|2024-03-25|2024-04-05|4800|0|2024-03-25|2024-04-05|0|Text4=\"WP\" Text24=\"WP-A\"|2:FS:960",
                "4|Test|2024-03-25|2024-04-05|4800|0|2024-03-25|2024-04-05|4800||3:SS:0",
                "5|Approve|2024-04-08|2024-04-12|2400|0|2024-04-08|2024-04-12|0|ConstraintType=\"2\"|4:FS:0",
                "6|Paint|2024-04-15|2024-04-19|2400|0|2024-04-15|2024-04-19|30000||5:FS:0",
                "7|Install|2024-04-22|2024-04-26|2400|0|2024-04-22|2024-04-26|-960||6:FS:0",
                "8|Commission|2024-04-29|2024-07-05|24000|0|2024-04-29|2024-07-05|0||7:FS:0",
                "9|Survey|2024-03-05|2024-03-08|1920|20|2024-03-05|2024-03-08|960|ActualStart=\"2024-03-05T08:00:00\"|1:FS:0",
                "10|Handover|2024-07-08|2024-07-12|2400|0|2024-07-08|2024-07-12|0|Text5=\"MS\"|8:FS:0,9:FS:0,11:FS:0",
                "11|Permit|2024-02-12|2024-03-08|9600|60|2024-02-12|2024-02-20|960|ActualStart=\"2024-02-12T08:00:00\" Text4=\"WP\" Text24=\"WP-B\"|12:FS:0",
                "12|Mobilize|2024-02-01|2024-02-09|3360|100|2024-02-01|2024-02-09|0|ActualStart=\"2024-02-01T08:00:00\" ActualFinish=\"2024-02-09T17:00:00\"|"
            };
            // The title Faults becomes A1 of the Summary sheet, which Run asserts.
            var xml = new List<string> { "<Project Title=\"Faults\" StatusDate=\"2024-03-01T17:00:00\" CurrentView=\"Gantt Chart\" CurrentTable=\"Entry\">",
                "<View Name=\"Gantt Chart\" Type=\"Task\" /><Table Name=\"Entry\" Fields=\"ID,Name\" /><Resource UniqueID=\"1\" Name=\"Crew\" Type=\"Work\" />" };
            foreach (string t in tasks)
            {
                string[] f = t.Split('|');
                // Start and baseline start get 08:00, and finish and baseline finish get 17:00.
                // The duration is reused as baseline duration and baseline work.
                xml.Add($"<Task UniqueID=\"{f[0]}\" Name=\"{f[1]}\" OutlineLevel=\"1\" Start=\"{f[2]}T08:00:00\" Finish=\"{f[3]}T17:00:00\" Duration=\"{f[4]}\" PercentComplete=\"{f[5]}\" "
                    + $"BaselineStart=\"{f[6]}T08:00:00\" BaselineFinish=\"{f[7]}T17:00:00\" BaselineDuration=\"{f[4]}\" BaselineWork=\"{f[4]}\" BaselineCost=\"1000\" TotalSlack=\"{f[8]}\" {f[9]}>");
                // RemoveEmptyEntries turns an empty predecessor field into no links, as for tasks
                // 1 and 12.
                foreach (string link in f[10].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] l = link.Split(':');
                    xml.Add($"<Predecessor UniqueID=\"{l[0]}\" Type=\"{l[1]}\" Lag=\"{l[2]}\" />");
                }
                // Task 10 is the only task without an assignment.
                xml.Add(f[0] == "10" ? "</Task>" : "<Assignment ResourceUniqueID=\"1\" Units=\"1\" /></Task>");
            }
            xml.Add("</Project>");
            string dir = Paths.NewFolder();
            string file = Path.Combine(dir, "Faults.xml");
            File.WriteAllLines(file, xml);
            return file;
        }

        // Runs a check button on all tasks and returns the Summary rows: check -> (count, unique IDs).
        // Settings are shared by all runs (and saved by others): this one starts from the defaults,
        // with what the test sets, and puts the old values back afterwards.
        static Dictionary<string, string[]> Run(string button, out Excel.Workbook book, Action<Settings> set = null)
        {
            // Every setting is recorded by name before anything is changed.
            var old = Settings.Default.Properties.Cast<SettingsProperty>().ToDictionary(p => p.Name, p => Settings.Default[p.Name]);
            try
            {
                foreach (SettingsProperty p in Settings.Default.Properties)
                {
                    // DefaultValue is converted to the property's type before it is assigned.
                    Settings.Default[p.Name] = Convert.ChangeType(p.DefaultValue, p.PropertyType);
                }
                set?.Invoke(Settings.Default);
                // The finally block restores the values even when the run fails; they are put back
                // in memory only, not saved.
                return Run(button, out book);
            }
            finally
            {
                foreach (var o in old)
                {
                    Settings.Default[o.Key] = o.Value;
                }
            }
        }

        static Dictionary<string, string[]> Run(string button, out Excel.Workbook book)
        {
            Host host = Host.Start("TelreTix", Project());
            // Task row 1 is selected before the click.
            host.Select(new[] { 1 });
            // Counting instances shows that the check opened a new Excel; the failure message
            // lists every dialog seen.
            int before = Excel.Application.Instances.Count;
            Dialogs.Answer(() => host.Click(button), (f, t) => Dialogs.Press(f, "Yes"));
            Assert.True(Excel.Application.Instances.Count > before, string.Join("; ", Dialogs.Seen));
            book = Excel.Application.Instances.Last().ActiveWorkbook;
            // The Summary sheet must be the last sheet and name the project in A1.
            Excel.Worksheet summary = book.Worksheets[book.Worksheets.Count];
            Assert.Equal("Summary", summary.Name);
            Assert.Equal("Faults", Cell(summary, 1, 1));
            var rows = new Dictionary<string, string[]>();
            // From row 14 down, each check name in column A maps to its count (column B) and
            // unique IDs (column G); the first blank name ends the loop.
            for (int r = 14; Cell(summary, r, 1) != ""; r++)
            {
                rows[Cell(summary, r, 1)] = new[] { Cell(summary, r, 2), Cell(summary, r, 7) };
            }
            return rows;
        }

        static string Cell(Excel.Worksheet ws, int row, int column)
        {
            // Convert.ToString gives an empty string for an empty cell, and that is what ends
            // Run's row loop.
            return Convert.ToString((object)ws.Cells[row, column].Value);
        }

        [Fact]
        public void HealthCheckCountsEachFaultAndListsItsTasks()
        {
            Excel.Workbook book;
            // A null set keeps every setting at its default.
            Dictionary<string, string[]> rows = Run("HCImagewCP", out book, null);
            string[][] expected =
            {
                new[] { "1 Logic", "2", "1,10" }, new[] { "2 Leads", "1", "2" }, new[] { "3 Lags", "1", "3" },
                new[] { "4 Relationship Types", "1", "4" }, new[] { "5 Hard Constraints", "1", "5" }, new[] { "6 High Float", "1", "6" },
                new[] { "7 Negative Float", "1", "7" }, new[] { "8 High Duration", "1", "8" }, new[] { "9 Invalid Dates", "1", "9" },
                new[] { "10 Resources", "1", "10" }, new[] { "11 Missed Tasks", "1", "11" }, new[] { "12 Critical Path Test", "7", "1,2,3,5,7,8,10" },
                new[] { "14 BEI", "0.5", "" }
            };
            foreach (string[] e in expected)
            {
                // Each listed row's count and IDs must match exactly; rows not listed are not
                // checked.
                Assert.Equal(new[] { e[1], e[2] }, rows[e[0]]);
            }
            // A check sheet lists its tasks' unique IDs under "UniqueID" in AJ, as "View HC in Project" reads them.
            Excel.Worksheet logic = book.Worksheets["1 Logic"];
            Assert.Equal("UniqueID", Cell(logic, 1, 36));
            // The IDs are sorted before comparing, so their order on the sheet does not matter.
            Assert.Equal(new[] { "1", "10" }, new[] { Cell(logic, 2, 36), Cell(logic, 3, 36) }.OrderBy(x => x));
        }

        [Fact]
        public void HealthCheckWithoutCriticalPathSkipsThatTest()
        {
            Excel.Workbook book;
            Dictionary<string, string[]> rows = Run("HCImage", out book, null);
            // Without the critical path variant, its row is absent and 13 rows remain.
            Assert.False(rows.ContainsKey("12 Critical Path Test"));
            Assert.Equal(new[] { "2", "1,10" }, rows["1 Logic"]);
            Assert.Equal(13, rows.Count);
        }

        [Fact]
        public void EvasFlagsTheTasksThatBreakTheDefinitions()
        {
            Excel.Workbook book;
            Action<Settings> definitions = s =>
            {
                s.CbDiscrete = "2[OR]3[OR]4[OR]11";
                s.CbENE1 = "Equals[OR]Equals (For 2+ Equal conditions)";
                s.CbPP = "9";
                s.EVASF4 = "Text4 ()";
                s.CbWP = "WP";
                s.EVASF5 = "Text5 ()";
                s.CbMS = "MS";
                // A blank text field as the Cobra13 date is no date, not a failed task table.
                s.Cobra13 = "Text13 ()";
            };
            // The same definitions are also run without the critical path below, where row 5 must
            // be missing.
            Dictionary<string, string[]> rows = Run("EVASImagewCP", out book, definitions);
            Assert.Equal(new[] { "3", "2,3,11" }, rows["1 WP Without EVT"]);
            Assert.Equal(new[] { "0", "" }, rows["2 Discrete And LOE"]);
            Assert.Equal(new[] { "6", "1,5,6,7,8,12" }, rows["3 Unclassified Tasks"]);
            Assert.Equal(new[] { "1", "9" }, rows["4 PP With Progress"]);
            Assert.Equal(new[] { "1", "11" }, rows["6 WP Past Baseline Finish"]);
            Assert.True(rows.ContainsKey("5 LOE On Critical Path"));
            Assert.False(Run("EVASImage", out book, definitions).ContainsKey("5 LOE On Critical Path"));
        }
    }
}
