using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;

namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// One task (task CAP) or assignment (assignment CAP) of one side of a run, with its
        /// time-phased usage and cost by day.
        /// </summary>
        private class CAPSource
        {
            public string Side;
            public string ID;
            public string DataType;
            public string Resource;
            public string RGuid;
            public string RType;
            public dynamic Task;
            public Assignment Assignment;
            public Dictionary<DateTime, double[]> Days = new Dictionary<DateTime, double[]>();
        }

        /// <summary>
        /// Task CAP: one row per task, the time-phased values of its assignments added up. The
        /// arguments are those of RunAssignmentCAP without the three unused flags.
        /// </summary>
        public CAPData RunACAP(List<Task> Tasks, string DataType, string CompareType, bool Export, bool ReturnData, bool CompareProjects, bool OneBox)
        {
            return RunCAP(Tasks, DataType, CompareType, Export, ReturnData, CompareProjects, OneBox, false);
        }

        /// <summary>
        /// Assignment CAP: one row per assignment with its time-phased values by accounting period
        /// (CAPTimeInterval, CAPDOW, the period cushions). DataType "" takes work hours for work
        /// resources and cost for the others, "Cost" the cost of tasks not yet complete, "CostAll"
        /// the cost of every task, "BaselineCost" the baseline cost, and "Same" is "" on both sides
        /// of a compare. A CompareType adds rows of that type for the same tasks, or with
        /// CompareProjects for the tasks of a second project file the user picks, with a variance
        /// row per record. Export writes the workbook; ReturnData returns the pivot data (null when
        /// nothing was found). No caller sets the three flags before OneBox and they are not read.
        /// OneBox writes one row per record and period; with "Cost" and no CompareType (the
        /// "Assignment CAP Compare Baseline" button) it adds the baseline cost rows instead.
        /// </summary>
        public CAPData RunAssignmentCAP(List<Task> Tasks, string DataType, string CompareType, bool Export, bool ReturnData, bool CompareProjects, bool Unused1, bool Unused2, bool Unused3, bool OneBox)
        {
            return RunCAP(Tasks, DataType, CompareType, Export, ReturnData, CompareProjects, OneBox, true);
        }

        private CAPData RunCAP(List<Task> Tasks, string DataType, string CompareType, bool Export, bool ReturnData, bool CompareProjects, bool OneBox, bool ByAssignment)
        {
            if (DataType == "Cost" && CompareType == "" && OneBox)
            {
                CompareType = "BaselineCost";
                OneBox = false;
            }
            // "Cost" leaves completed tasks out of both sides.
            Tasks = DataType == "Cost" ? Tasks.Where(t => t == null || Convert.ToDouble(t.PercentComplete) < 100).ToList() : Tasks;
            DataType = DataType == "Same" ? "" : DataType;
            CompareType = CompareType == "Same" ? DataType : CompareType;
            PjField[] fields;
            try
            {
                fields = Enumerable.Range(1, 20).Select(f => "CAPF" + f).Concat(Enumerable.Range(1, 15).Select(f => "Cobra" + f))
                    .Select(s => App.FieldNameToFieldConstant(RP((string)Properties.Settings.Default[s]), TaskFieldType)).ToArray();
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "A CAP or Cobra field in Application Settings is not a Project field.  Check the CAP and Cobra tabs and re-run.");
                return null;
            }
            // With CAPCurve the task's CAPF19 field names the curve, by the names the Edit Row
            // Wizard gives them, that spreads each record's totals over its periods.
            if (CurveData && !CurveSetup())
            {
                return null;
            }
            var curves = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase) { { "Back Load", BackLoad }, { "Front Load", FrontLoad }, { "Bell", Bell }, { "Camel", Camel },
                { "Duck", Duck }, { "Reverse Duck", ReverseDuck }, { "Custom 1", Custom1 }, { "Custom 2", Custom2 }, { "Custom 3", Custom3 }, { "Custom 4", Custom4 }, { "Custom 5", Custom5 },
                { "Custom 6", Custom6 }, { "Custom 7", Custom7 }, { "Custom 8", Custom8 }, { "Custom 9", Custom9 }, { "Custom 10", Custom10 } };
            Progress.ChangeStep("Gathering Time-phased Data");
            Project project = App.ActiveProject;
            string side1 = CompareProjects ? project.Name : (DataType == "" ? "CAP" : DataType);
            string side2 = CompareType == "" ? null : CompareType;
            List<CAPSource> sources = CAPSources(Tasks, DataType, side1, fields, ByAssignment);
            if (CompareProjects)
            {
                OpenFileDialog open = new OpenFileDialog { Title = "Select the project to compare to", Filter = "Project Files|*.mpp;*.xml|All Files|*.*" };
                if (open.ShowDialog() != DialogResult.OK || open.FileName == "")
                {
                    return null;
                }
                try
                {
                    App.FileOpenEx(open.FileName, true);
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, "Could not open " + open.FileName);
                    return null;
                }
                Project other = App.ActiveProject;
                side2 = other.Name == project.Name ? other.Name + " (2)" : other.Name;
                sources.AddRange(CAPSources(other.Tasks.Cast<Task>().ToList(), CompareType, side2, fields, ByAssignment));
                if (other != project)
                {
                    App.FileCloseEx(PjSaveType.pjDoNotSave);
                    project.Activate();
                }
            }
            else if (side2 != null)
            {
                sources.AddRange(CAPSources(Tasks, CompareType, side2, fields, ByAssignment));
            }

            List<DateTime> days = sources.SelectMany(s => s.Days.Keys).ToList();
            if (days.Count == 0)
            {
                if (Export)
                {
                    MessageBox.Show(new Form { TopMost = true }, "No time-phased values were found for the tasks chosen.");
                }
                return null;
            }
            CAPPeriods(days.Min().AddDays(-Convert.ToInt32(Properties.Settings.Default.CbFirstPeriodCushion)), days.Max().AddDays(Convert.ToInt32(Properties.Settings.Default.CbLastPeriodCushion)));

            // Each source gives one pivot record per period in which it has a usage or a cost.
            var pivots = new List<KeyValuePair<string, TCAPPivot>>();
            foreach (CAPSource s in sources)
            {
                double total = s.Days.Values.Sum(v => v[0]);
                // A curve takes the usage and cost totals over the periods from the record's first
                // to its last day, one value per period; a blank or unknown name keeps the days.
                string curve = CurveData ? Convert.ToString((object)s.Task.PF19).Trim() : "";
                double[] percents;
                if (curves.TryGetValue(curve, out percents) && s.Days.Count > 0)
                {
                    DateTime first = s.Days.Keys.Min(), last = s.Days.Keys.Max();
                    List<int> span = Enumerable.Range(0, PeriodEndList.Count).Where(i => PeriodEndList[i] >= first && PeriodStartList[i] <= last).ToList();
                    List<double> usage = WelviRix.Curves.Spread(percents, span.Count, total), cost = WelviRix.Curves.Spread(percents, span.Count, s.Days.Values.Sum(v => v[1]));
                    s.Days = Enumerable.Range(0, span.Count).ToDictionary(k => PeriodStartList[span[k]], k => new[] { usage[k], cost[k] });
                }
                for (int i = 0; i < PeriodEndList.Count; i++)
                {
                    var inPeriod = s.Days.Where(d => d.Key >= PeriodStartList[i] && d.Key <= PeriodEndList[i]).Select(d => d.Value).ToList();
                    if (inPeriod.Any(v => v[0] != 0 || v[1] != 0))
                    {
                        pivots.Add(new KeyValuePair<string, TCAPPivot>(s.Side, AppendInfo(s.ID, s.RGuid, s.Resource, i, inPeriod.Sum(v => v[0]), AvailableHours[0, i], s.Task,
                            inPeriod.Sum(v => v[1]), s.RType, s.DataType, curve, "", ByAssignment ? "Assignment Level" : "Task Level", s.Assignment, total)));
                    }
                }
            }
            TotalCAPPivotList = pivots.Where(p => p.Key == side1).Select(p => p.Value).ToList();
            dynamic statusDate = project.StatusDate;
            CAPData data = new CAPData(TotalCAPPivotList, AvailableHours, PeriodEndArray, IsDateTime(statusDate) ? Convert.ToDateTime(statusDate) : DateTime.Today);
            if (Export)
            {
                WriteCAP(pivots, side1, side2, OneBox);
            }
            return ReturnData ? data : null;
        }

        /// <summary>
        /// Reads the tasks' time-phased values of one data type, by day: work in minutes is divided
        /// by CbDivideBy (60 gives hours). Blank rows, external tasks and, unless ChbSumTasksCAP is
        /// set, summary tasks are left out.
        /// </summary>
        private List<CAPSource> CAPSources(List<Task> Tasks, string DataType, string Side, PjField[] Fields, bool ByAssignment)
        {
            var list = new List<CAPSource>();
            double divideBy = Convert.ToDouble(Properties.Settings.Default.CbDivideBy);
            bool baseline = DataType == "BaselineCost";
            // With ChbRateBuildup the work of work resources is costed at the wrap rates of the rate
            // buildups (Primary or Secondary) chosen for the baseline or for the forecast.
            List<ratebuildup> buildups = Properties.Settings.Default.ChbRateBuildup ? MyRibbon.LoadRateBuildups((baseline ? Properties.Settings.Default.CbRateBBaseline : Properties.Settings.Default.CbRateBForecast).ToLower() + "ratebuildups") : null;
            foreach (Task t in Tasks)
            {
                if (t == null || (t.Summary && !Properties.Settings.Default.ChbSumTasksCAP) || t.ExternalTask)
                {
                    continue;
                }
                dynamic from = baseline ? t.BaselineStart : t.Start, to = baseline ? t.BaselineFinish : t.Finish;
                if (!IsDateTime(from) || !IsDateTime(to))
                {
                    continue;
                }
                dynamic task = CAPTask(t, Fields);
                CAPSource source = null;
                foreach (Assignment a in t.Assignments)
                {
                    // "" takes work hours: an assignment's own for a work resource, at task level those of
                    // every assignment (none for cost resources).
                    bool hours = DataType == "" && (!ByAssignment || a.ResourceType == PjResourceTypes.pjResourceTypeWork);
                    if (source == null || ByAssignment)
                    {
                        source = new CAPSource { Side = Side, DataType = DataType, Task = task, ID = task.CAID, RType = hours ? "Work" : "Cost" };
                        source.Resource = ByAssignment ? a.ResourceName : t.ResourceNames;
                        source.RGuid = ByAssignment ? Convert.ToString(a.ResourceUniqueID) : "";
                        source.Assignment = ByAssignment ? a : null;
                        list.Add(source);
                    }
                    PjAssignmentTimescaledData cost = baseline ? PjAssignmentTimescaledData.pjAssignmentTimescaledBaselineCost : PjAssignmentTimescaledData.pjAssignmentTimescaledCost;
                    TimeScaleValues usage = a.TimeScaleData(from, to, hours ? PjAssignmentTimescaledData.pjAssignmentTimescaledWork : cost, PjTimescaleUnit.pjTimescaleDays, 1);
                    bool wrap = buildups != null && a.ResourceType == PjResourceTypes.pjResourceTypeWork;
                    TimeScaleValues costs = a.TimeScaleData(from, to, wrap ? (baseline ? PjAssignmentTimescaledData.pjAssignmentTimescaledBaselineWork : PjAssignmentTimescaledData.pjAssignmentTimescaledWork) : cost, PjTimescaleUnit.pjTimescaleDays, 1);
                    var c = costs.Cast<TimeScaleValue>().ToList();
                    int k = 0;
                    foreach (TimeScaleValue v in usage)
                    {
                        double u = IsDouble(v.Value) ? Convert.ToDouble(v.Value) / (hours ? divideBy : 1) : 0;
                        double m = IsDouble(c[k].Value) ? Convert.ToDouble(c[k].Value) * (wrap ? WelviRix.MyRibbon.WrapRate(buildups, a.ResourceName, c[k].StartDate) / divideBy : 1) : 0;
                        u = wrap && !hours ? m : u;
                        k++;
                        if (u == 0 && m == 0)
                        {
                            continue;
                        }
                        double[] day;
                        if (!source.Days.TryGetValue(v.StartDate.Date, out day))
                        {
                            source.Days[v.StartDate.Date] = day = new double[2];
                        }
                        day[0] += u;
                        day[1] += m;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The task as AppendInfo reads it: its own properties, PF1-PF20 (CAPF1-20) and
        /// Cobra1-15 by their field names in settings, and CAID, the control account and work
        /// package ID as the Cobra files write it.
        /// </summary>
        private dynamic CAPTask(Task t, PjField[] Fields)
        {
            IDictionary<string, object> x = new ExpandoObject();
            x["ID"] = t.ID;
            x["UniqueID"] = t.UniqueID;
            x["Guid"] = t.Guid;
            x["Name"] = t.Name;
            x["Milestone"] = t.Milestone;
            x["Start"] = t.Start;
            x["Finish"] = t.Finish;
            x["BaselineStart"] = t.BaselineStart;
            x["BaselineFinish"] = t.BaselineFinish;
            for (int f = 0; f < Fields.Length; f++)
            {
                x[f < 20 ? "PF" + (f + 1) : "Cobra" + (f - 19)] = t.GetField(Fields[f]);
            }
            // AppendInfo converts PF17 and PF18 to dates for the "" data type; other text becomes null.
            x["PF17"] = IsDateTime(x["PF17"]) ? x["PF17"] : null;
            x["PF18"] = IsDateTime(x["PF18"]) ? x["PF18"] : null;
            x["CAID"] = x["Cobra1"] + "-" + (DoNotExportCA2 ? "" : x["Cobra2"] + "-") + (DoNotExportCA3 ? "" : x["Cobra3"] + "-") + x["Cobra4"];
            return x;
        }

        /// <summary>
        /// Fills PeriodStartList and PeriodEndList from the first to the last date: days, weeks
        /// ending on CAPDOW or calendar months (CAPTimeInterval), then PeriodEndArray and
        /// AvailableHours (8 hours a working day, Monday to Friday) as one row per period.
        /// </summary>
        private void CAPPeriods(DateTime first, DateTime last)
        {
            string interval = Properties.Settings.Default.CAPTimeInterval;
            DayOfWeek dow = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), Properties.Settings.Default.CAPDOW);
            PeriodStartList.Clear();
            PeriodEndList.Clear();
            DateTime start = interval == "Monthly" ? new DateTime(first.Year, first.Month, 1) : first;
            DateTime end = interval == "Monthly" ? start.AddMonths(1).AddDays(-1) : interval == "Daily" ? first : first.AddDays(((int)dow - (int)first.DayOfWeek + 7) % 7);
            start = interval == "Weekly" ? end.AddDays(-6) : start;
            while (start <= last)
            {
                PeriodStartList.Add(start);
                PeriodEndList.Add(end);
                start = end.AddDays(1);
                end = interval == "Monthly" ? start.AddMonths(1).AddDays(-1) : interval == "Daily" ? start : end.AddDays(7);
            }
            PeriodEndArray = new object[1, PeriodEndList.Count];
            AvailableHours = new double[1, PeriodEndList.Count];
            for (int i = 0; i < PeriodEndList.Count; i++)
            {
                PeriodEndArray[0, i] = PeriodEndList[i];
                int days = (PeriodEndList[i] - PeriodStartList[i]).Days + 1;
                AvailableHours[0, i] = 8 * Enumerable.Range(0, days).Count(d => PeriodStartList[i].AddDays(d).DayOfWeek != DayOfWeek.Saturday && PeriodStartList[i].AddDays(d).DayOfWeek != DayOfWeek.Sunday);
            }
        }

        /// <summary>
        /// Writes the pivot records to a new workbook left open in Excel: one row per record
        /// (RecordID) and side with a column per period and a total, and a variance row (first
        /// side less second) for every record of a compare; with OneBox one row per record and
        /// period instead.
        /// </summary>
        private void WriteCAP(List<KeyValuePair<string, TCAPPivot>> Pivots, string Side1, string Side2, bool OneBox)
        {
            Progress.ChangeStep("Writing CAP to Excel");
            List<string> head = new List<string> { "Source", "ID", "Task ID", "Unique ID", "Task Name", "Resource", "Resource Type" };
            head.AddRange(Enumerable.Range(1, 20).Select(f => RP((string)Properties.Settings.Default["CAPF" + f])));
            List<object[]> rows = new List<object[]>();
            Func<string, TCAPPivot, object[]> describe = (side, p) => new object[] { side, p.ID, p.tID, p.tUID, p.tName, p.Resource, p.ResourceType,
                p.tPF1, p.tPF2, p.tPF3, p.tPF4, p.tPF5, p.tPF6, p.tPF7, p.tPF8, p.tPF9, p.tPF10, p.tPF11, p.tPF12, p.tPF13, p.tPF14, p.tPF15, p.tPF16, p.tPF17, p.tPF18, p.tPF19, p.tPF20 };
            if (OneBox)
            {
                head.AddRange(new[] { "Period Start", "Period End", "Usage", "Cost", "Heads", "Available Hours" });
                rows.AddRange(Pivots.Select(p => describe(p.Key, p.Value).Concat(new object[] { p.Value.AcctMB, p.Value.AcctME, p.Value.Usage, p.Value.Cost, p.Value.Heads, p.Value.AvailableHours }).ToArray()));
            }
            else
            {
                head.Add("Total");
                foreach (var record in Pivots.GroupBy(p => p.Value.RecordID))
                {
                    List<string> sides = Side2 == null ? new List<string> { Side1 } : new List<string> { Side1, Side2, "Variance" };
                    List<double[]> values = new List<double[]>();
                    foreach (string side in sides)
                    {
                        double[] v = new double[PeriodEndList.Count];
                        if (side == "Variance")
                        {
                            v = v.Select((x, i) => values[0][i] - values[1][i]).ToArray();
                        }
                        foreach (var p in record.Where(p => p.Key == side))
                        {
                            v[PeriodEndList.IndexOf(p.Value.AcctME)] += p.Value.Usage;
                        }
                        values.Add(v);
                        rows.Add(describe(side, record.FirstOrDefault(p => p.Key == side).Value ?? record.First().Value).Concat(new object[] { v.Sum() }).Concat(v.Cast<object>()).ToArray());
                    }
                }
            }
            object[,] output = new object[rows.Count + 1, head.Count + (OneBox ? 0 : PeriodEndList.Count)];
            for (int c = 0; c < output.GetLength(1); c++)
            {
                output[0, c] = c < head.Count ? head[c] : (object)PeriodEndList[c - head.Count];
            }
            for (int r = 0; r < rows.Count; r++)
            {
                for (int c = 0; c < rows[r].Length; c++)
                {
                    output[r + 1, c] = rows[r][c];
                }
            }
            Excel.Application capApp = new Excel.Application();
            Excel.Workbook wb = capApp.Workbooks.Add();
            Excel.Worksheet ws = wb.Worksheets[1];
            ws.Name = "CAP";
            ws.Range[ws.Cells[1, 1], ws.Cells[output.GetLength(0), output.GetLength(1)]].Value = output;
            // The period dates: the header cells after Total, or the two period columns of OneBox.
            int first = OneBox ? head.IndexOf("Period Start") + 1 : head.Count + 1;
            Excel.Range dates = OneBox ? ws.Range[ws.Cells[2, first], ws.Cells[output.GetLength(0), first + 1]] : ws.Range[ws.Cells[1, first], ws.Cells[1, output.GetLength(1)]];
            dates.NumberFormat = "m/d/yyyy";
            capApp.Visible = true;
        }
    }
}
