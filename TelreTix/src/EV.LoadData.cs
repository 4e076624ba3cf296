/*
 * Builds an earned-value report for the active Microsoft Project plan and shows it as a
 * three-level tree: total, task, resource. LoadEVData reads the chosen task branch and, through
 * AddRows, turns each task or assignment into typed rows: baseline and work rows go into PlanBAC,
 * cost rows into ActualBAC. Worked supplies the share of the baseline that should be done by the
 * status date. LoadRptEVProject then groups those rows by task and resource into PlanTCAP, and
 * Parent sums them upward into tree rows. The three lists are shared form state, so they must be
 * cleared and filled before LoadRptEVProject runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MSP = Microsoft.Office.Interop.MSProject;

namespace TelreTix
{
    public partial class EV : Form
    {
        /// <summary>
        /// Calculates and loads a list of <see cref="TaskLevel2"/>. 
        /// </summary>
        public void LoadRptEVProject() 
        {
            // Each group is one task, because ResourceNamewDesc begins with the task's UID. Cost
            // figures live in a separate list, so each task's Cost rows are fetched from ActualBAC
            // by UID alone. Baseline and work figures come from the group itself, matched by
            // AssignmentType.
            var evPlan = from c in PlanBAC
                         group c by new { c.tUID, c.ResourceNamewDesc } into g
                         let UID = g.Key.tUID
                         let taskBaselineCost = g.Where(x => x.AssignmentType == "Baseline Cost").ToList()
                         let taskCost = ActualBAC.Where(w => w.AssignmentType == "Cost" && w.tUID == UID).ToList()
                         let taskLoEs = g.Where(x => x.AssignmentType == "Work")
                         let taskBaselineLoEs = g.Where(x => x.AssignmentType == "Baseline Work").ToList()
                         let taskBCWP = taskCost.Sum(x => x.resourceBCWP)
                         let taskBCWS = taskCost.Sum(x => x.resourceBCWS)
                         let taskBAC = taskBaselineCost.Sum(x => x.resourceBAC)
                         let taskBACHours = taskBaselineLoEs.Sum(x => x.resourceBACHours)
                         let taskBCWPHours = taskLoEs.Sum(x => x.resourceBCWPHours)
                         let taskBCWSHours = taskLoEs.Sum(x => x.resourceBCWSHours)
                         let taskETCHours = taskLoEs.Sum(x => x.resourceETCHours)
                         let taskETC = taskCost.Sum(x => x.resourceETC)
                         select new
                         {
                             // The resources subquery groups the task's rows by resource name. Two
                             // assignments with the same ResourceName on one task therefore merge
                             // into one row, and their figures are summed.
                             ResourceNamewDesc = g.Key.ResourceNamewDesc,
                             UID,
                             taskBAC,
                             taskBCWP,
                             taskBCWS,
                             taskBACHours,
                             taskBCWPHours,
                             taskBCWSHours,
                             taskETC,
                             taskETCHours,
                             resources = (from r in g
                                          group r by new { r.Resource, r.ResourceNamewDesc } into resourceGroup
                                          let ResourceName = resourceGroup.Key.Resource
                                          let resourceBaselineCost = g.Where(w => w.AssignmentType == "Baseline Cost" && w.Resource == ResourceName).ToList()
                                          let resourceCost = taskCost.Where(w => w.AssignmentType == "Cost" && w.Resource == ResourceName).ToList()
                                          let resourceLOEs = resourceGroup.Where(x => x.AssignmentType == "Work")
                                          let resourceBaselineLOEs = resourceGroup.Where(x => x.AssignmentType == "Baseline Work").ToList()
                                          let resourceBCWP = resourceCost.Sum(x => x.resourceBCWP)
                                          let resourceBCWS = resourceCost.Sum(x => x.resourceBCWS)
                                          let resourceBAC = resourceBaselineCost.Sum(x => x.resourceBAC)
                                          let resourceBACHours = resourceBaselineLOEs.Sum(x => x.resourceBACHours)
                                          let resourceBCWPHours = resourceLOEs.Sum(x => x.resourceBCWPHours)
                                          let resourceBCWSHours = resourceLOEs.Sum(x => x.resourceBCWSHours)
                                          let resourceETCHours = resourceLOEs.Sum(x => x.resourceETCHours)
                                          let resourceETC = resourceCost.Sum(x => x.resourceETC)
                                          select new
                                          {
                                              // Baseline dates are the task-wide minimum and
                                              // maximum, while forecast dates come from this
                                              // resource's Cost rows. AddRows always writes a Cost
                                              // row alongside the plan rows, so Min and Max have
                                              // input here. Every ratio returns 0 when its divisor
                                              // is zero. Example: BCWP 500 and BAC 1000 give
                                              // resourcePerBCWP 50.
                                              ResourceName,
                                              ResourceNamewDesc = resourceGroup.Key.ResourceNamewDesc,
                                              ProjectBaselineStart = taskBaselineCost.Min(x => x.ProjectBaselineStart),
                                              ProjectBaselineFinish = taskBaselineCost.Max(x => x.ProjectBaselineFinish),
                                              ProjectStart = resourceCost.Min(x => x.ProjectStart),
                                              ProjectFinish = resourceCost.Max(x => x.ProjectFinish),
                                              resourceBAC,
                                              resourceBCWP,
                                              resourceBCWS,
                                              resourceSV = resourceBCWP - resourceBCWS,
                                              resourceSPI = resourceBCWS == 0 ? 0 : resourceBCWP / resourceBCWS,
                                              resourceBACHours,
                                              resourceBCWPHours,
                                              resourceBCWSHours,
                                              resourceSVHours = resourceBCWPHours - resourceBCWSHours,
                                              resourceSPIHours = resourceBCWSHours == 0 ? 0 : resourceBCWPHours / resourceBCWSHours,
                                              resourcePerBCWP = resourceBAC == 0 ? 0 : Math.Round(resourceBCWP / resourceBAC * 100.0, 2),
                                              resourceETC,
                                              resourceETCHours,
                                              resourceVAC = resourceBAC - resourceBCWS,
                                              resourceHourVAC = resourceBACHours - resourceBCWSHours,
                                              resourceTCPI = resourceETC - (resourceBAC - resourceBCWS),
                                              resourceTCPIHours = resourceETCHours - (resourceBACHours - resourceBCWSHours),
                                              resourceVAAC = resourceBAC - resourceBCWP,
                                              resourceVAACHours = resourceBACHours - resourceBCWPHours,
                                              resourceCPI = resourceETC == 0 ? 0 : (resourceBAC - resourceBCWP) / resourceETC,
                                              resourceCPIHours = resourceETCHours == 0 ? 0 : (resourceBACHours - resourceBCWPHours) / resourceETCHours
                                          }).ToList()
                         };
            
            // The query is deferred, so Any runs it once and the foreach runs it again. When
            // PlanBAC is empty, nothing is added.
            if (evPlan.Any())
            {
                // Each task group becomes one TaskLevel2, carrying only its description and its
                // resource rows.
                foreach (var evit in evPlan)
                {
                    // The resource figures are copied field by field from the anonymous rows into
                    // TaskLevel3 objects.
                    TaskLevel2 taskLevel2 = new TaskLevel2
                    {
                        ResourceNamewDesc = evit.ResourceNamewDesc,
                        taskLevel3 = evit.resources.Select(l3 => new TaskLevel3
                        {
                            Resource = l3.ResourceName,
                            ProjectBaselineStart = l3.ProjectBaselineStart,
                            ProjectBaselineFinish = l3.ProjectBaselineFinish,
                            ProjectStart = l3.ProjectStart,
                            ProjectFinish = l3.ProjectFinish,
                            resourceBAC = l3.resourceBAC,
                            resourceBCWP = l3.resourceBCWP,
                            resourceBCWS = l3.resourceBCWS,
                            resourceSV = l3.resourceSV,
                            resourceSPI = l3.resourceSPI,
                            resourceBACHours = l3.resourceBACHours,
                            resourceBCWPHours = l3.resourceBCWPHours,
                            resourceBCWSHours = l3.resourceBCWSHours,
                            resourceSVHours = l3.resourceSVHours,
                            resourceSPIHours = l3.resourceSPIHours,
                            resourcePerBCWP = l3.resourcePerBCWP,
                            resourceETC = l3.resourceETC,
                            resourceETCHours = l3.resourceETCHours,
                            resourceVAC = l3.resourceVAC,
                            resourceHourVAC = l3.resourceHourVAC,
                            resourceTCPI = l3.resourceTCPI,
                            resourceTCPIHours = l3.resourceTCPIHours,
                            resourceVAAC = l3.resourceVAAC,
                            resourceVAACHours = l3.resourceVAACHours,
                            resourceCPI = l3.resourceCPI,
                            resourceCPIHours = l3.resourceCPIHours
                        }).ToList()
                    };

                    // Rows are appended, not replaced. Running this twice without clearing
                    // PlanTCAP lists every task twice, which is why LoadEVData clears it first.
                    PlanTCAP.Add(taskLevel2);
                }
            }
        }

        /// <summary>
        /// Holds the "Baseline Cost", "Baseline Work" and "Work" rows written by AddRows. It is the
        /// source that LoadRptEVProject groups.
        /// </summary>
        public List<TaskLevel3> PlanBAC = new List<TaskLevel3>();
        /// <summary>
        /// Holds the "Cost" rows (BCWP, BCWS and ETC in money), which are looked up by task UID and
        /// resource name.
        /// </summary>
        public List<TaskLevel3> ActualBAC = new List<TaskLevel3>();
        /// <summary>
        /// The report's output: one TaskLevel2 per task, each with its resource rows.
        /// </summary>
        public List<TaskLevel2> PlanTCAP = new List<TaskLevel2>();

        /// <summary>
        /// Fills PlanBAC and ActualBAC from the tasks of the active task's branch (the task and
        /// those outlined under it, summaries left out), runs LoadRptEVProject and shows its levels
        /// under one "Total" row: task, then resource. BCWS is the baseline spread evenly over the
        /// baseline's working days (Mon-Fri) up to the status date; BCWP is the baseline times %
        /// Complete; ETC is what remains of the cost and work.
        /// </summary>
        public void LoadEVData()
        {
            // All figures come from whichever project is active in the application when this runs.
            MSP.Project pj = App.ActiveProject;
            // If the project's status date is not a DateTime, the current time stands in, so BCWS
            // is measured up to now.
            StatusDate = pj.StatusDate is DateTime sd ? sd : DateTime.Now;
            List<MSP.Task> all = pj.Tasks.Cast<MSP.Task>().Where(t => t != null).ToList();
            // FindIndex returns -1 when the active task is not in the list. Math.Max turns that
            // into 0, so the branch then starts at the first task.
            int first = ActiveTask == null ? 0 : Math.Max(0, all.FindIndex(t => t.UniqueID == ActiveTask.UniqueID));
            int level = ActiveTask == null ? 0 : all[first].OutlineLevel;
            // TakeWhile keeps the starting task (i == 0) and the following tasks outlined deeper
            // than it, stopping at the first task at the same or a higher level. With no active
            // task, every task is taken.
            List<MSP.Task> branch = all.Skip(first).TakeWhile((t, i) => ActiveTask == null || i == 0 || t.OutlineLevel > level).ToList();
            // All three lists are emptied, so each call rebuilds the report from scratch.
            PlanBAC.Clear();
            ActualBAC.Clear();
            PlanTCAP.Clear();
            // Summary tasks are skipped; their values roll up from their subtasks, which are read
            // directly.
            foreach (MSP.Task t in branch.Where(t => !(bool)t.Summary))
            {
                string uid = Convert.ToString(t.UniqueID);
                string desc = uid + " - " + t.Name;
                double pc = Convert.ToDouble(t.PercentComplete) / 100.0;
                // Missing dates fall back in a chain: start falls back to DateTime.MinValue,
                // finish to start, and baseline dates to the scheduled ones. A task without a
                // baseline therefore measures its share over its current schedule.
                DateTime start = t.Start is DateTime s ? s : DateTime.MinValue;
                DateTime finish = t.Finish is DateTime f ? f : start;
                DateTime bls = t.BaselineStart is DateTime b1 ? b1 : start;
                DateTime blf = t.BaselineFinish is DateTime b2 ? b2 : finish;
                // One share per task, used for every resource on it.
                double share = Worked(bls, blf, StatusDate);
                List<MSP.Assignment> assignments = t.Assignments.Cast<MSP.Assignment>().ToList();
                // A task without assignments is its own single row, with no resource name.
                if (assignments.Count == 0)
                {
                    // A task without assignments takes its cost and work from the task itself,
                    // under an empty resource name.
                    AddRows(uid, desc, "", t.BaselineCost, t.BaselineWork, t.Cost, t.Work, t.ActualCost, t.ActualWork, pc, share, bls, blf, start, finish);
                }
                foreach (MSP.Assignment a in assignments)
                {
                    // Otherwise each assignment adds its own four rows, all sharing the task's %
                    // Complete and share.
                    AddRows(uid, desc, a.ResourceName, a.BaselineCost, a.BaselineWork, a.Cost, a.Work, a.ActualCost, a.ActualWork, pc, share, bls, blf, start, finish);
                }
            }
            // PlanBAC and ActualBAC must be filled before this call, since the grouping reads only
            // those lists.
            LoadRptEVProject();

            List<EVTreeRow> taskRows = new List<EVTreeRow>();
            foreach (TaskLevel2 l2 in PlanTCAP)
            {
                // Resource rows are built at level 3 from each TaskLevel3, with the earned
                // percentage passed as text.
                List<EVTreeRow> resources = l2.taskLevel3.Select(l3 => new EVTreeRow(l3.Resource, l2.ResourceNamewDesc, l3.ProjectBaselineStart, l3.ProjectBaselineFinish, "", Convert.ToString(l3.resourcePerBCWP),
                    l3.resourceBAC, l3.resourceBCWP, l3.resourceBCWS, l3.resourceSV, l3.resourceSPI, l3.resourceBACHours, l3.resourceBCWPHours, l3.resourceBCWSHours, l3.resourceSVHours, l3.resourceSPIHours,
                    l3.resourceETC, l3.resourceETCHours, l3.resourceVAC, l3.resourceHourVAC, l3.resourceTCPI, l3.resourceTCPIHours, l3.ProjectStart, l3.ProjectFinish,
                    l3.resourceVAAC, l3.resourceVAACHours, l3.resourceCPI, l3.resourceCPIHours, 3)).ToList();
                // A task row sums its resource rows. Its description is the comma-joined Level
                // values of those rows.
                taskRows.Add(Parent(l2.ResourceNamewDesc, string.Join(", ", resources.Select(r => r.Level)), 2, resources));
            }
            // One "Total" root, labelled with the project name, sums all the task rows.
            TreeRoots = new List<EVTreeRow> { Parent("Total", pj.Name, 1, taskRows) };
            // Assigning Roots hands the new tree to the list view for display.
            treeListView1.Roots = TreeRoots;
        }

        // One task and resource: its baseline and cost rows in PlanBAC and ActualBAC (work in minutes).
        private void AddRows(string uid, string desc, string resource, double bac, double baselineWork, double cost, double work, double actualCost, double actualWork,
            double pc, double share, DateTime bls, DateTime blf, DateTime start, DateTime finish)
        {
            // Builds a row already stamped with the task, resource and dates, so the four rows
            // below differ only in type and figures.
            Func<string, TaskLevel3> row = type => new TaskLevel3 { tUID = uid, ResourceNamewDesc = desc, Resource = resource, AssignmentType = type,
                ProjectBaselineStart = bls, ProjectBaselineFinish = blf, ProjectStart = start, ProjectFinish = finish };
            TaskLevel3 r = row("Baseline Cost");
            r.resourceBAC = bac;
            PlanBAC.Add(r);
            r = row("Baseline Work");
            // Project reports work in minutes, so dividing by 60 gives hours. Example: 2400
            // minutes is 40 hours.
            r.resourceBACHours = baselineWork / 60;
            PlanBAC.Add(r);
            r = row("Work");
            // With 40 baseline hours, 50% complete and a share of 0.6, BCWPHours is 20 and
            // BCWSHours is 24.
            r.resourceBCWPHours = baselineWork / 60 * pc;
            r.resourceBCWSHours = baselineWork / 60 * share;
            // Remaining work is total work minus actual work, in hours.
            r.resourceETCHours = (work - actualWork) / 60;
            PlanBAC.Add(r);
            // Only the Cost row goes to ActualBAC; the other three go to PlanBAC.
            r = row("Cost");
            r.resourceBCWP = bac * pc;
            r.resourceBCWS = bac * share;
            // ETC is the cost still to be spent: total cost minus actual cost.
            r.resourceETC = cost - actualCost;
            ActualBAC.Add(r);
        }

        // The share of the baseline's working days (Mon-Fri) that fall on or before the status date.
        private static double Worked(DateTime start, DateTime finish, DateTime status)
        {
            // Counts the Monday-to-Friday dates from a to b inclusive, comparing dates only.
            // Math.Max makes the count 0 when b falls before a.
            Func<DateTime, DateTime, int> days = (a, b) => Enumerable.Range(0, Math.Max(0, (b.Date - a.Date).Days + 1))
                .Count(i => a.AddDays(i).DayOfWeek != DayOfWeek.Saturday && a.AddDays(i).DayOfWeek != DayOfWeek.Sunday);
            int total = days(start, finish);
            if (total == 0)
            {
                // A baseline with no weekdays (weekend-only, or finish before start) counts as
                // all-or-nothing: 1 once the status date reaches the finish, otherwise 0.
                return status >= finish ? 1 : 0;
            }
            // The status date is capped at the finish, so the share never exceeds 1. A status
            // before the start counts no days and gives 0. Example: a Monday-to-Friday baseline
            // with a Wednesday status date gives 3/5 = 0.6.
            return days(start, status < finish ? status : finish) / (double)total;
        }

        // A parent row: the sums of its children, with SV, SPI, % and TCPI worked out from the sums.
        private static EVTreeRow Parent(string level, string desc, int levelNum, List<EVTreeRow> children)
        {
            // Helper that sums one column over the children; it gives 0 when there are no
            // children.
            Func<Func<EVTreeRow, double>, double> sum = f => children.Sum(f);
            double bac = sum(c => c.BAC), bcwp = sum(c => c.BCWP), bcws = sum(c => c.BCWS), etc = sum(c => c.ETC), bcwr = sum(c => c.BCWR);
            double bacH = sum(c => c.BACHours), bcwpH = sum(c => c.BCWPHours), bcwsH = sum(c => c.BCWSHours), etcH = sum(c => c.ETCHours), bcwrH = sum(c => c.BCWRHours);
            // The ratios are recomputed from the summed BCWP, BCWS and BAC rather than summed from
            // the children. Dates take the earliest start and latest finish. DefaultIfEmpty makes
            // an empty child list yield DateTime.MinValue instead of throwing.
            EVTreeRow m = new EVTreeRow(level, desc, children.Select(c => c.BaselineStartDate).DefaultIfEmpty().Min(), children.Select(c => c.BaselineFinishDate).DefaultIfEmpty().Max(), "",
                Convert.ToString(bac == 0 ? 0 : Math.Round(bcwp / bac * 100.0, 2)), bac, bcwp, bcws, bcwp - bcws, bcws == 0 ? 0 : bcwp / bcws,
                bacH, bcwpH, bcwsH, bcwpH - bcwsH, bcwsH == 0 ? 0 : bcwpH / bcwsH, etc, etcH, sum(c => c.FutureBudget), sum(c => c.FutureBudgetHours), sum(c => c.Change), sum(c => c.ChangeHours),
                children.Select(c => c.ForecastStartDate).DefaultIfEmpty().Min(), children.Select(c => c.ForecastFinishDate).DefaultIfEmpty().Max(),
                bcwr, bcwrH, etc == 0 ? 0 : bcwr / etc, etcH == 0 ? 0 : bcwrH / etcH, levelNum);
            // Children are attached after construction so the tree view can expand this row into
            // them.
            m.Children = children;
            return m;
        }
    }
}
