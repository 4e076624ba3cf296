using System;
using System.Collections.Generic;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Tools.Ribbon;
using Office = Microsoft.Office.Core;
using Microsoft.VisualBasic.FileIO;

namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// Builds one row per task of the current project for the given export step. The result is
        /// a deferred query, so each enumeration by the caller reads every task through interop
        /// again. If the query fails here, an empty sequence is returned.
        /// </summary>
        internal static IEnumerable<dynamic> MSProjectDataSetXML(string step)
        {
            Stopwatch stpwtch2 = new Stopwatch();
            stpwtch2.Start();
            int taskcount = 0;
            IEnumerable<dynamic> queryIncludedRows = Enumerable.Empty<dynamic>();

            try
            {
                // Blank lines in a project's task list come back as null entries, so the null
                // check keeps them out of the rows.
                var query = from t in Current.CurrentProject.Tasks.OfType<Microsoft.Office.Interop.MSProject.Task>()
                            where t != null
                            orderby t.ID ascending
                            select new { step = Progress.ChangeLINQMessage(step), t.ID, t.UniqueID, t.Name, t.Start, t.Finish, t.ActualFinish, t.BaselineStart, t.BaselineFinish, t.PercentComplete, t.PhysicalPercentComplete, t.ResourceNames, t.Summary, t.Guid,
                                CostPerformanceIndex = TrueOrFalse(MSDefinition(), Convert.ToString(t.GetField(Common.GetConstantByName("EVA_SF_5"))), MSLogic(), MSIncludeBlanks()),
                                CostVariance = Convert.ToString(t.GetField(Common.GetConstantByName(PF1))),
                                CPICalc = Convert.ToString(t.GetField(Common.GetConstantByName(PF2))),
                                CPITotalCalcString = Convert.ToString(t.GetField(Common.GetConstantByName(PF3))),
                                ControlAccountType = Convert.ToString(t.GetField(Common.GetConstantByName(PF4))),
                                CumulativeActualCost = Convert.ToString(t.GetField(Common.GetConstantByName(PF5))),
                                CumulativeBudgetAtCompletionAtRiskAdditive = Convert.ToString(t.GetField(Common.GetConstantByName(PF6))),
                                CumulativeBudgetedCost = Convert.ToString(t.GetField(Common.GetConstantByName(PF7))),
                                CumulativeEarnedValue = Convert.ToString(t.GetField(Common.GetConstantByName(PF8))),
                                CumulativeEstimateToComplete = Convert.ToString(t.GetField(Common.GetConstantByName(PF9))),
                                CumulativeEstimateToCompleteAtRiskAdditive = Convert.ToString(t.GetField(Common.GetConstantByName(PF10))),
                                CumulativeEstimateAtCompletion = Convert.ToString(t.GetField(Common.GetConstantByName(PF11))),
                                CumulativeEstimateAtCompletionAtRiskAdditive = Convert.ToString(t.GetField(Common.GetConstantByName(PF12))),
                                EstimateToComplete = Convert.ToString(t.GetField(Common.GetConstantByName(PF13))),
                                EstimateAtCompletion = Convert.ToString(t.GetField(Common.GetConstantByName(PF14))),
                                EstimateToCompleteAtRiskAdditive = Convert.ToString(t.GetField(Common.GetConstantByName(PF15))),
                                EstimateAtCompletionAtRiskAdditive = Convert.ToString(t.GetField(Common.GetConstantByName(PF16))),
                                ScheduleVarianceAsYears = Convert.ToString(t.GetField(Common.GetConstantByName(PF17))),
                                ScheduleVarianceAsCost = Convert.ToString(t.GetField(Common.GetConstantByName(PF18))),
                                ScheduleWork = Convert.ToString(t.GetField(Common.GetConstantByName(PF19))),
                                ScheduleVarianceAsCost2 = Convert.ToString(t.GetField(Common.GetConstantByName(PF20))),
                                ScheduleVarianceAsCalculated = Convert.ToString(t.GetField(Common.GetConstantByName(PF21A))) + "-" + (DoNotExportCA2 ? "" : (Convert.ToString(t.GetField(Common.GetConstantByName(PF21B))) + "-")) + (DoNotExportCA3 ? "" : (Convert.ToString(t.GetField(Common.GetConstantByName(PF21C))) + "-")) + Convert.ToString(t.GetField(Common.GetConstantByName(PF21D))),
                                SchedulePerformanceIndex = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra1))),
                                SPICalc = DoNotExportCA2 ? "" : Convert.ToString(t.GetField(Common.GetConstantByName(Cobra2))),
                                SPITotalCalcString = DoNotExportCA3 ? "" : Convert.ToString(t.GetField(Common.GetConstantByName(Cobra3))),
                                ScheduleVariance = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra4))),
                                RiskAdditiveSelection = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra5))),
                                Cobra6 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra6))),
                                Cobra7 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra7))),
                                Cobra8 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra8))),
                                Cobra9 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra9))),
                                Cobra10 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra10))),
                                Cobra11 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra11))),
                                Cobra12 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra12))),
                                Cobra13 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra13))),
                                Cobra14 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra14))),
                                Cobra15 = Convert.ToString(t.GetField(Common.GetConstantByName(Cobra15)))
                            };

                // This is the same deferred query, not a copy. Exceptions raised when the caller
                // enumerates it occur outside this try block.
                queryIncludedRows = from q in query
                                    select q;

                // Count() runs the whole query once, including every GetField call.
                taskcount = queryIncludedRows.Count();

                var queryProjectSummaryTaskStartDate = from q in query
                                                       where q.ID == 0
                                                       select q.Start;

                var queryProjectSummaryTaskFinishDate = from q in query
                                                        where q.ID == 0
                                                        select q.Finish;

                // First() throws when no row has ID 0. The empty catch then swallows that, and
                // queryIncludedRows stays assigned because it was set before this point. Each of
                // the two lookups runs the full query again.
                DateTime ProjectSummaryStart = Convert.ToDateTime(queryProjectSummaryTaskStartDate.First());

                DateTime ProjectSummaryFinish = Convert.ToDateTime(queryProjectSummaryTaskFinishDate.First());
            }
            catch
            {
            }
            stpwtch2.Stop();
            // Elapsed.Seconds is only the seconds component: 75 s shows as 15. The TotalSeconds
            // message below shows 75.
            Progress.ShowMessage(Convert.ToString(stpwtch2.Elapsed.Seconds));
            stpwtch2.Stop();
            Progress.ShowMessage(Convert.ToString(stpwtch2.Elapsed.TotalSeconds));

            return queryIncludedRows;
        }
    }
}
