using System;
using System.Linq;
using System.Windows.Forms;

namespace TelreTix
{
    public partial class EV : Form
    {
        /// <summary>
        /// Calculates and loads a list of <see cref="TaskLevel2"/>. 
        /// </summary>
        public void LoadRptEVProject() 
        {
            // Rows are grouped by task UID and ResourceNamewDesc. Cost figures come from ActualBAC
            // matched on task UID alone, so every group of the same task shares one taskCost list.
            // Hours come only from the group's own Work and Baseline Work rows.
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
                             // Each anonymous result holds the task totals plus a materialised
                             // per-resource list. A resource with no matching Cost rows gets 0 for
                             // BCWP, BCWS and ETC, because Sum over an empty list is 0.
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
                                          group r by new { r.Resource, r.ResourceNamewDesc } into g4
                                          let ResourceName = g4.Key.Resource
                                          let resourceBaselineCost = g.Where(w => w.AssignmentType == "Baseline Cost" && w.Resource == ResourceName).ToList()
                                          let resourceCost = taskCost.Where(w => w.AssignmentType == "Cost" && w.Resource == ResourceName).ToList()
                                          let resourceLOEs = g4.Where(x => x.AssignmentType == "Work")
                                          let resourceBaselineLOEs = g4.Where(x => x.AssignmentType == "Baseline Work").ToList()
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
                                              // Baseline start and finish are the Min and Max over
                                              // the whole group's Baseline Cost rows, so every
                                              // resource in a group shows the same baseline dates.
                                              // Actual start and finish come from that resource's
                                              // own Cost rows.
                                              ResourceName,
                                              ResourceNamewDesc = g4.Key.ResourceNamewDesc,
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
            
            // evPlan is a deferred query, so Any runs the grouping once and the foreach below runs
            // it all again. Materialise it first if PlanBAC or ActualBAC might change between the
            // two passes, or to avoid doing the work twice.
            if (evPlan.Any())
            {
                // Each group becomes one TaskLevel2 with one TaskLevel3 per resource. Every ratio
                // is guarded to return 0 when its divisor is 0, so there is no division-by-zero
                // result. For example, BCWP 250, BCWS 300 and BAC 1000 give SV -50, SPI about 0.83
                // and PerBCWP 25.0.
                foreach (var evit in evPlan)
                {
                    // Only ResourceNamewDesc and the per-resource list are copied onto TaskLevel2.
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

                    // Results are appended to PlanTCAP without clearing it first, so calling this
                    // method again adds duplicate entries.
                    PlanTCAP.Add(taskLevel2);
                }
            }
        }
    }
}
