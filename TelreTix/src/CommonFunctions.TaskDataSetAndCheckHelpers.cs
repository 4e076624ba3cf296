using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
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
        internal IEnumerable<dynamic> MSProjectDataSetXML(string step)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            int taskcount = 0;
            IEnumerable<dynamic> queryIncludedRows = Enumerable.Empty<dynamic>();

            try
            {
                // Blank lines in a project's task list come back as null entries, so the null
                // check keeps them out of the rows.
                var query = from t in App.ActiveProject.Tasks.OfType<Microsoft.Office.Interop.MSProject.Task>()
                            where t != null
                            orderby t.ID ascending
                            select new { step = Progress.ChangeLINQMessage(step), t.ID, t.UniqueID, t.Name, t.Start, t.Finish, t.ActualFinish, t.BaselineStart, t.BaselineFinish, t.PercentComplete, t.PhysicalPercentComplete, t.ResourceNames, t.Summary, t.Guid,
                                CostPerformanceIndex = TrueOrFalse(MSDefinition(), Convert.ToString(t.GetField(EVASF5)), MSLogic(), MSIncludeBlanks()),
                                CostVariance = Convert.ToString(t.GetField(PF1)),
                                CPICalc = Convert.ToString(t.GetField(PF2)),
                                CPITotalCalcString = Convert.ToString(t.GetField(PF3)),
                                ControlAccountType = Convert.ToString(t.GetField(PF4)),
                                CumulativeActualCost = Convert.ToString(t.GetField(PF5)),
                                CumulativeBudgetAtCompletionAtRiskAdditive = Convert.ToString(t.GetField(PF6)),
                                CumulativeBudgetedCost = Convert.ToString(t.GetField(PF7)),
                                CumulativeEarnedValue = Convert.ToString(t.GetField(PF8)),
                                CumulativeEstimateToComplete = Convert.ToString(t.GetField(PF9)),
                                CumulativeEstimateToCompleteAtRiskAdditive = Convert.ToString(t.GetField(PF10)),
                                CumulativeEstimateAtCompletion = Convert.ToString(t.GetField(PF11)),
                                CumulativeEstimateAtCompletionAtRiskAdditive = Convert.ToString(t.GetField(PF12)),
                                EstimateToComplete = Convert.ToString(t.GetField(PF13)),
                                EstimateAtCompletion = Convert.ToString(t.GetField(PF14)),
                                EstimateToCompleteAtRiskAdditive = Convert.ToString(t.GetField(PF15)),
                                EstimateAtCompletionAtRiskAdditive = Convert.ToString(t.GetField(PF16)),
                                ScheduleVarianceAsYears = Convert.ToString(t.GetField(PF17)),
                                ScheduleVarianceAsCost = Convert.ToString(t.GetField(PF18)),
                                ScheduleWork = Convert.ToString(t.GetField(PF19)),
                                ScheduleVarianceAsCost2 = Convert.ToString(t.GetField(PF20)),
                                ScheduleVarianceAsCalculated = Convert.ToString(t.GetField(PF21A)) + "-" + (DoNotExportCA2 ? "" : (Convert.ToString(t.GetField(PF21B)) + "-")) + (DoNotExportCA3 ? "" : (Convert.ToString(t.GetField(PF21C)) + "-")) + Convert.ToString(t.GetField(PF21D)),
                                SchedulePerformanceIndex = Convert.ToString(t.GetField(Cobra1)),
                                SPICalc = DoNotExportCA2 ? "" : Convert.ToString(t.GetField(Cobra2)),
                                SPITotalCalcString = DoNotExportCA3 ? "" : Convert.ToString(t.GetField(Cobra3)),
                                ScheduleVariance = Convert.ToString(t.GetField(Cobra4)),
                                RiskAdditiveSelection = Convert.ToString(t.GetField(Cobra5)),
                                Cobra6 = Convert.ToString(t.GetField(Cobra6)),
                                Cobra7 = Convert.ToString(t.GetField(Cobra7)),
                                Cobra8 = Convert.ToString(t.GetField(Cobra8)),
                                Cobra9 = Convert.ToString(t.GetField(Cobra9)),
                                Cobra10 = Convert.ToString(t.GetField(Cobra10)),
                                Cobra11 = Convert.ToString(t.GetField(Cobra11)),
                                Cobra12 = Convert.ToString(t.GetField(Cobra12)),
                                Cobra13 = Convert.ToString(t.GetField(Cobra13)),
                                Cobra14 = Convert.ToString(t.GetField(Cobra14)),
                                Cobra15 = Convert.ToString(t.GetField(Cobra15))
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
            stopwatch.Stop();
            // Elapsed.Seconds is only the seconds component: 75 s shows as 15. The TotalSeconds
            // message below shows 75.
            WriteToText(Convert.ToString(stopwatch.Elapsed.Seconds));
            stopwatch.Stop();
            WriteToText(Convert.ToString(stopwatch.Elapsed.TotalSeconds));

            return queryIncludedRows;
        }

        /// <summary>
        /// Set by a run that only wants the table's schema left empty (see DtEVASCommon).
        /// </summary>
        public static bool InternalRun = false;

        /// <summary>
        /// The date progress is measured at; set from the status date when a check run loads.
        /// </summary>
        public static DateTime progressDate = DateTime.Today;

        public const string FINISHED = "FINISHED";
        public const string REMAIN = "REMAIN";
        public const string NOT_STARTED = "NOT_STARTED";
        public const string COMPLETE = "COMPLETE";

        /// <summary>
        /// External (cross-project) tasks take part in the checks only when the setting says so.
        /// </summary>
        public static bool CheckExternalTasks()
        {
            return Properties.Settings.Default.ChBExtTasks;
        }

        /// <summary>
        /// The text of the exclude field that keeps a task out of the checks ("Yes" of a flag), or
        /// null when exclusion is off, which no field text equals.
        /// </summary>
        public static string PFExcludeValue()
        {
            return Properties.Settings.Default.Chb14Exclude ? "Yes" : null;
        }

        /// <summary>
        /// The active project's status date, or today when the project has none ("NA").
        /// </summary>
        public static DateTime StatusDate()
        {
            object statusDate = App.ActiveProject.StatusDate;
            return Convert.ToString(statusDate) == "NA" ? DateTime.Today : Convert.ToDateTime(statusDate);
        }

        /// <summary>
        /// A number read from Project text: "NA", blank or non-numeric text gives 0.
        /// </summary>
        public static double StringNADefaultZeroToDouble(string Value)
        {
            double result;
            return double.TryParse(Value, out result) ? result : 0;
        }

        /// <summary>
        /// A duration in minutes, with "NA" as 0.
        /// </summary>
        public static double IfNA(string Duration)
        {
            return Duration == "NA" ? 0 : StringNADefaultZeroToDouble(Duration);
        }

        /// <summary>
        /// Working minutes (8 hours a day, Monday to Friday) from Start to Finish; 0 when either
        /// is the DateTime.MaxValue stand-in for "NA".
        /// </summary>
        public static double Duration100pct(DateTime Start, DateTime Finish)
        {
            if (Start.Date == DateTime.MaxValue.Date || Finish.Date == DateTime.MaxValue.Date || Finish < Start)
            {
                return 0;
            }
            int days = 0;
            for (DateTime d = Start.Date; d <= Finish.Date; d = d.AddDays(1))
            {
                if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)
                {
                    days++;
                }
            }
            return days * 480;
        }

        /// <summary>
        /// Drops a PF or Cobra column whose values equal an earlier such column's in every row:
        /// two settings that name the same field give the same column twice.
        /// </summary>
        public static DataTable CheckSameColumn(DataTable dt)
        {
            Func<DataColumn, bool> isField = c => (c.ColumnName.StartsWith("PF") || c.ColumnName.StartsWith("Cobra")) && !c.ColumnName.EndsWith(" dt");
            List<DataColumn> fields = dt.Columns.Cast<DataColumn>().Where(isField).ToList();
            for (int i = fields.Count - 1; i > 0 && dt.Rows.Count > 0; i--)
            {
                if (fields.Take(i).Any(e => dt.Rows.Cast<DataRow>().All(r => Equals(r[e], r[fields[i]]))))
                {
                    dt.Columns.Remove(fields[i]);
                }
            }
            return dt;
        }

        /// <summary>
        /// Appends a line to the add-in's log file in the temp folder.
        /// </summary>
        public static void WriteToText(string Text)
        {
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "TelreTix.log"), DateTime.Now.ToString("s") + " " + Text + Environment.NewLine);
        }
    }
}
