/*
 * Turns MS Project tasks into flat export rows and matches rows by work package. A caller fills a
 * TaskCodes with a task plus its already extracted control account codes, work package and date
 * strings. TaskRowProjection.CreateRow combines that bundle with field ids and export flags read
 * from owner to build one anonymous row. WorkPackageMatch tests rows against one entry of the
 * projection's CombinedList by WorkPackage. Both classes take their inputs only through public
 * fields, so step, owner, CombinedList and i must be set before CreateRow or Matches runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.MSProject;

namespace TelreTix
{
    internal partial class CommonFunctions
    {
        /// <summary>
        /// Fixes one comparison target as an index plus the projection that owns CombinedList. Both
        /// are read on every Matches call, so changing i or outer.CombinedList later changes which
        /// rows match.
        /// </summary>
        private sealed class WorkPackageMatch
        {
            /// <summary>
            /// Position of the reference entry. An index outside CombinedList makes Matches throw
            /// ArgumentOutOfRangeException from the list indexer.
            /// </summary>
            public int i;
            public TaskRowProjection outer;

            /// <summary>
            /// Matches rows on WorkPackage against the entry at index i, so i must be a valid index
            /// into outer.CombinedList.
            /// </summary>
            internal bool Matches(dynamic x)
            {
                // Both sides are dynamic, so == binds at run time. For the string WorkPackage
                // values that CreateRow produces, this is ordinal, case-sensitive string equality,
                // so "WP1" does not match "wp1".
                return x.WorkPackage == outer.CombinedList[i].WorkPackage;
            }
        }

        /// <summary>
        /// Input bundle for CreateRow. The ca and wp strings are placed into the row as given and
        /// joined into FullCode, and the date strings are parsed there.
        /// </summary>
        private sealed class TaskCodes
        {
            /// <summary>
            /// Source of every value not carried as a string below: Summary, ID, UniqueID, Guid,
            /// assignments and all GetField lookups.
            /// </summary>
            public Microsoft.Office.Interop.MSProject.Task t;
            public string ca1;
            public string ca2;
            public string ca3;
            public string wp;
            /// <summary>
            /// Parsed with DateTime.TryParse under the current culture. Null or unparseable text
            /// yields DateTime.MaxValue in the row.
            /// </summary>
            public string actualstart;
            public string actualfinish;
            /// <summary>
            /// Parsed by the same rule as the actual dates.
            /// </summary>
            public string baselinestart;
            public string baselinefinish;
        }

        private sealed class TaskRowProjection
        {
            /// <summary>
            /// Passed to Progress.ChangeLINQMessage once per row to produce that row's Step value.
            /// </summary>
            public string step;
            /// <summary>
            /// Out target for each TryParse. Its value is not read afterwards, because each
            /// accepted date is converted again with Convert.ToDateTime.
            /// </summary>
            public DateTime dttemp;
            /// <summary>
            /// Read by WorkPackageMatch on each call.
            /// </summary>
            public List<dynamic> CombinedList;
            /// <summary>
            /// Supplies the field ids and the DoNotExportCA2/CA3 flags. FullCode example: ca1 "A",
            /// ca2 "B", ca3 "C" and wp "W" give "A-B-C-W". With DoNotExportCA2 true the result is
            /// "A-C-W", because a skipped part drops its trailing hyphen too.
            /// </summary>
            public CommonFunctions owner;

            /// <summary>
            /// Builds one export row per task; Cobra*, PF* and EVASF* name the task fields to read,
            /// taken from owner at call time, so changing those field settings between rows changes
            /// later rows.
            /// </summary>
            internal object CreateRow(TaskCodes a)
            {
                // Any actual, baseline or Cobra13/Cobra14 date string that does not parse becomes
                // DateTime.MaxValue rather than failing, so MaxValue in a row means the date was
                // missing or unparseable.
                return new
                {
                    Step = Progress.ChangeLINQMessage(step),
                    ActualStart = !DateTime.TryParse(a.actualstart, out dttemp) == true ? (DateTime.MaxValue) : (Convert.ToDateTime(a.actualstart)),
                    ActualFinish = !DateTime.TryParse(a.actualfinish, out dttemp) == true ? (DateTime.MaxValue) : (Convert.ToDateTime(a.actualfinish)),
                    Cobra5 = Convert.ToString(a.t.GetField(owner.Cobra5)),
                    Cobra7 = Convert.ToString(a.t.GetField(owner.Cobra7)),
                    Cobra15 = Convert.ToString(a.t.GetField(owner.Cobra15)),
                    Cobra6 = Convert.ToString(a.t.GetField(owner.Cobra6)),
                    CA1 = a.ca1,
                    CA2 = a.ca2,
                    CA3 = a.ca3,
                    WorkPackage = a.wp,
                    Cobra13 = !DateTime.TryParse(a.t.GetField(owner.Cobra13), out dttemp) == true ? (DateTime.MaxValue) : (Convert.ToDateTime(a.t.GetField(owner.Cobra13))),
                    Cobra14 = !DateTime.TryParse(a.t.GetField(owner.Cobra14), out dttemp) == true ? (DateTime.MaxValue) : (Convert.ToDateTime(a.t.GetField(owner.Cobra14))),
                    Cobra8 = Convert.ToString(a.t.GetField(owner.Cobra8)),
                    FullCode = a.ca1 + "-" + (owner.DoNotExportCA2 == true ? "" : a.ca2 + "-") + (owner.DoNotExportCA3 == true ? "" : a.ca3 + "-") + a.wp,
                    Summary = a.t.Summary,
                    BaselineStart = !DateTime.TryParse(a.baselinestart, out dttemp) == true ? (DateTime.MaxValue) : (Convert.ToDateTime(a.baselinestart)),
                    BaselineFinish = !DateTime.TryParse(a.baselinefinish, out dttemp) == true ? (DateTime.MaxValue) : (Convert.ToDateTime(a.baselinefinish)),
                    BaselineCost = Convert.ToString(a.t.GetField(PjField.pjTaskBaselineCost)),
                    ResourceTypes = string.Join(",", a.t.Assignments.Cast<Assignment>().ToList().Select(x => x.ResourceType).ToList()),
                    PF1 = Convert.ToString(a.t.GetField(owner.PF1)),
                    PF2 = Convert.ToString(a.t.GetField(owner.PF2)),
                    PF3 = Convert.ToString(a.t.GetField(owner.PF3)),
                    PF4 = Convert.ToString(a.t.GetField(owner.PF4)),
                    PF5 = Convert.ToString(a.t.GetField(owner.PF5)),
                    PF6 = Convert.ToString(a.t.GetField(owner.PF6)),
                    PF7 = Convert.ToString(a.t.GetField(owner.PF7)),
                    PF8 = Convert.ToString(a.t.GetField(owner.PF8)),
                    PF9 = Convert.ToString(a.t.GetField(owner.PF9)),
                    PF10 = Convert.ToString(a.t.GetField(owner.PF10)),
                    PF11 = Convert.ToString(a.t.GetField(owner.PF11)),
                    PF12 = Convert.ToString(a.t.GetField(owner.PF12)),
                    PF13 = Convert.ToString(a.t.GetField(owner.PF13)),
                    PF14 = Convert.ToString(a.t.GetField(owner.PF14)),
                    PF15 = Convert.ToString(a.t.GetField(owner.PF15)),
                    PF16 = Convert.ToString(a.t.GetField(owner.PF16)),
                    PF17 = Convert.ToString(a.t.GetField(owner.PF17)),
                    PF18 = Convert.ToString(a.t.GetField(owner.PF18)),
                    PF19 = Convert.ToString(a.t.GetField(owner.PF19)),
                    PF20 = Convert.ToString(a.t.GetField(owner.PF20)),
                    EVASF4 = Convert.ToString(a.t.GetField(owner.EVASF4)),
                    EVASF5 = Convert.ToString(a.t.GetField(owner.EVASF5)),
                    ID = Convert.ToString(a.t.ID),
                    UniqueID = Convert.ToString(a.t.UniqueID),
                    Guid = a.t.Guid,
                    IsWorkPackage = TrueOrFalse(CommonFunctions.WPDefinition(), Convert.ToString(a.t.GetField(owner.EVASF4)), CommonFunctions.WPLogic(), CommonFunctions.WPIncludeBlanks()),
                    IsMilestone = TrueOrFalse(CommonFunctions.MSDefinition(), Convert.ToString(a.t.GetField(owner.EVASF5)), CommonFunctions.MSLogic(), CommonFunctions.MSIncludeBlanks())
                };
            }
        }
    }
}
