/*
 * Supplies the per-task pieces of a check run: two filters that decide whether a task is
 * considered at all, and a projection that flattens a kept task into one dynamic row. That row
 * holds schedule values, custom field texts, parsed dates and earned value category flags. All
 * three read shared CheckRun state: owner's field id mapping, CheckExternalTasks, ExcludeMarker,
 * step and the scratch dttemp. That state must therefore be set before any of them is called.
 * Several custom fields, such as Cobra1 to Cobra3, the Cobra date fields and EVASF6, are read
 * through GetField more than once for a single row.
 */
using Microsoft.Office.Interop.MSProject;
using System;
using System.Windows.Forms;
using MathNet.Numerics.LinearAlgebra.Double;
using System.Reflection;
using MathNet.Numerics.Statistics;
using MathNet.Numerics.Distributions;
using MathNet.Numerics;
namespace TelreTix
{
    internal partial class EVASCommon
    {
        private sealed partial class CheckRun
        {
            /// <summary>
            /// Projects one task into a flat anonymous object holding every value the earned value
            /// filters read. The result is dynamic because the type is anonymous, so callers bind
            /// member names at run time, and a renamed property fails only when it is read, not at
            /// compile time. Every custom field is read through GetField with an id held in
            /// owner, so changing that mapping changes which column lands in each PF, Cobra and
            /// EVASF slot.
            /// </summary>
            internal dynamic SelectTaskFields(Task t)
            {
                // Date handling differs by source. ActualStart and ActualFinish become
                // DateTime.MaxValue only when their text is exactly "NA"; otherwise they go
                // through Convert.ToDateTime. The Cobra9, 10, 13 and 14 dates fall back to
                // MaxValue whenever TryParse fails. ControlAccount puts a hyphen before each
                // included later part, so Cobra1 "A", Cobra2 "B" and Cobra3 "C" with
                // DoNotExportCA3 true give "A-B". Each Is flag passes one EVASF field's text to
                // CommonFunctions.TrueOrFalse with that category's definition, logic and blank
                // rule. IsZ1 and IsXY both read EVASF6 but apply different rules.
                return new
                {
                    Step = Progress.ChangeLINQMessage(step),
                    Task = t,
                    UniqueID = t.UniqueID,
                    ExternalTask = t.ExternalTask,
                    Summary = t.Summary,
                    BaselineStart = t.BaselineStart,
                    BaselineFinish = t.BaselineFinish,
                    BaselineDuration = t.BaselineDuration,
                    PercentComplete = t.PercentComplete,
                    ActualFinish = t.ActualFinish,
                    Milestone = t.Milestone,
                    ConstraintType = t.ConstraintType,
                    ActualStart = t.ActualStart,
                    TotalSlack = t.TotalSlack,
                    BaselineWork = t.BaselineWork,
                    BaselineCost = t.BaselineCost,
                    FinishVariance = t.FinishVariance,
                    PhysicalPercentComplete = t.PhysicalPercentComplete,
                    Predecessors = t.Predecessors,
                    Successors = t.Successors,
                    Guid = t.Guid,
                    Duration = t.Duration,
                    Start = t.Start,
                    Finish = t.Finish,
                    PredecessorTasks = t.PredecessorTasks,
                    SuccessorTasks = t.SuccessorTasks,
                    TaskDependencies = t.TaskDependencies,
                    Assignments = t.Assignments,
                    PF1 = Convert.ToString(t.GetField(owner.PF1)),
                    PF2 = Convert.ToString(t.GetField(owner.PF2)),
                    PF3 = Convert.ToString(t.GetField(owner.PF3)),
                    PF4 = Convert.ToString(t.GetField(owner.PF4)),
                    PF5 = Convert.ToString(t.GetField(owner.PF5)),
                    PF6 = Convert.ToString(t.GetField(owner.PF6)),
                    PF7 = Convert.ToString(t.GetField(owner.PF7)),
                    PF8 = Convert.ToString(t.GetField(owner.PF8)),
                    PF9 = Convert.ToString(t.GetField(owner.PF9)),
                    PF10 = Convert.ToString(t.GetField(owner.PF10)),
                    PF11 = Convert.ToString(t.GetField(owner.PF11)),
                    PF12 = Convert.ToString(t.GetField(owner.PF12)),
                    PF13 = Convert.ToString(t.GetField(owner.PF13)),
                    PF14 = Convert.ToString(t.GetField(owner.PF14)),
                    PF15 = Convert.ToString(t.GetField(owner.PF15)),
                    PF16 = Convert.ToString(t.GetField(owner.PF16)),
                    PF17 = Convert.ToString(t.GetField(owner.PF17)),
                    PF18 = Convert.ToString(t.GetField(owner.PF18)),
                    PF19 = Convert.ToString(t.GetField(owner.PF19)),
                    PF20 = Convert.ToString(t.GetField(owner.PF20)),
                    Cobra1 = Convert.ToString(t.GetField(owner.Cobra1)),
                    Cobra2 = Convert.ToString(t.GetField(owner.Cobra2)),
                    Cobra3 = Convert.ToString(t.GetField(owner.Cobra3)),
                    Cobra4 = Convert.ToString(t.GetField(owner.Cobra4)),
                    Cobra5 = Convert.ToString(t.GetField(owner.Cobra5)),
                    Cobra6 = Convert.ToString(t.GetField(owner.Cobra6)),
                    Cobra7 = Convert.ToString(t.GetField(owner.Cobra7)),
                    Cobra8 = Convert.ToString(t.GetField(owner.Cobra8)),
                    Cobra9 = Convert.ToString(t.GetField(owner.Cobra9)),
                    Cobra10 = Convert.ToString(t.GetField(owner.Cobra10)),
                    Cobra11 = Convert.ToString(t.GetField(owner.Cobra11)),
                    Cobra12 = Convert.ToString(t.GetField(owner.Cobra12)),
                    Cobra13 = Convert.ToString(t.GetField(owner.Cobra13)),
                    Cobra14 = Convert.ToString(t.GetField(owner.Cobra14)),
                    Cobra15 = Convert.ToString(t.GetField(owner.Cobra15)),
                    EVASF6 = Convert.ToString(t.GetField(owner.EVASF6)),
                    ControlAccount = Convert.ToString(t.GetField(owner.Cobra1))
                        + (owner.DoNotExportCA2 ? "" : "-" + Convert.ToString(t.GetField(owner.Cobra2)))
                        + (owner.DoNotExportCA3 ? "" : "-" + Convert.ToString(t.GetField(owner.Cobra3))),
                    Cobra4Text = Convert.ToString(t.GetField(owner.Cobra4)),
                    ActualStartDate = Convert.ToString(t.ActualStart) == "NA" ? DateTime.MaxValue : Convert.ToDateTime(t.ActualStart),
                    ActualFinishDate = Convert.ToString(t.ActualFinish) == "NA" ? DateTime.MaxValue : Convert.ToDateTime(t.ActualFinish),
                    Cobra13Date = !DateTime.TryParse(t.GetField(owner.Cobra13), out dttemp) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra13)),
                    Cobra14Date = !DateTime.TryParse(t.GetField(owner.Cobra14), out dttemp) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra14)),
                    Cobra9Date = !DateTime.TryParse(t.GetField(owner.Cobra9), out dttemp) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra9)),
                    Cobra10Date = !DateTime.TryParse(t.GetField(owner.Cobra10), out dttemp) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra10)),
                    IsDiscrete = CommonFunctions.TrueOrFalse(CommonFunctions.DiscreteDefinition(), Convert.ToString(t.GetField(owner.EVASF1)), CommonFunctions.DiscreteLogic(), CommonFunctions.DiscreteIncludeBlanks()),
                    IsLOE = CommonFunctions.TrueOrFalse(CommonFunctions.LOEDefinition(), Convert.ToString(t.GetField(owner.EVASF2)), CommonFunctions.LOELogic(), CommonFunctions.LOEIncludeBlanks()),
                    IsPP = CommonFunctions.TrueOrFalse(CommonFunctions.PPDefinition(), Convert.ToString(t.GetField(owner.EVASF3)), CommonFunctions.PPLogic(), CommonFunctions.PPIncludeBlanks()),
                    IsWP = CommonFunctions.TrueOrFalse(CommonFunctions.WPDefinition(), Convert.ToString(t.GetField(owner.EVASF4)), CommonFunctions.WPLogic(), CommonFunctions.WPIncludeBlanks()),
                    IsMS = CommonFunctions.TrueOrFalse(CommonFunctions.MSDefinition(), Convert.ToString(t.GetField(owner.EVASF5)), CommonFunctions.MSLogic(), CommonFunctions.MSIncludeBlanks()),
                    IsEVT = CommonFunctions.TrueOrFalse(CommonFunctions.EVTDefinition(), Convert.ToString(t.GetField(owner.EVASF12)), CommonFunctions.EVTLogic(), CommonFunctions.EVTIncludeBlanks()),
                    IsZ1 = CommonFunctions.TrueOrFalse(CommonFunctions.Z1Definition(), Convert.ToString(t.GetField(owner.EVASF6)), CommonFunctions.Z1Logic(), CommonFunctions.Z1IncludeBlanks()),
                    IsXY = CommonFunctions.TrueOrFalse(CommonFunctions.XYDefinition(), Convert.ToString(t.GetField(owner.EVASF6)), CommonFunctions.XYLogic(), CommonFunctions.XYIncludeBlanks()),
                    IsSMT = CommonFunctions.TrueOrFalse(CommonFunctions.SMTDefinition(), Convert.ToString(t.GetField(owner.EVASF7)), CommonFunctions.SMTLogic(), CommonFunctions.SMTIncludeBlanks()),
                    IsSVT = CommonFunctions.TrueOrFalse(CommonFunctions.SVTDefinition(), Convert.ToString(t.GetField(owner.EVASF8)), CommonFunctions.SVTLogic(), CommonFunctions.SVTIncludeBlanks()),
                    IsCP = CommonFunctions.TrueOrFalse(CommonFunctions.CPDefinition(), Convert.ToString(t.GetField(owner.EVASF9)), CommonFunctions.CPLogic(), CommonFunctions.CPIncludeBlanks()),
                    IsDJ = CommonFunctions.TrueOrFalse(CommonFunctions.DJDefinition(), Convert.ToString(t.GetField(owner.EVASF10)), CommonFunctions.DJLogic(), CommonFunctions.DJIncludeBlanks())
                };
            }

            /// <summary>
            /// Internal tasks always pass. An external task passes only when CheckExternalTasks is
            /// true, because it is then equal to ExternalTask.
            /// </summary>
            internal bool IncludeExternalTask(Task t)
            {
                // Trace: an external task with CheckExternalTasks false gives false || (true ==
                // false), so it is dropped. With CheckExternalTasks true the second test is true,
                // so the task is kept.
                return t.ExternalTask == false || t.ExternalTask == CheckExternalTasks;
            }

            /// <summary>
            /// A task counts as excluded only when the text of its PFExclude field is exactly equal
            /// to ExcludeMarker. Any other text, including empty text, keeps the task.
            /// </summary>
            internal bool IsNotExcluded(Task t)
            {
                // The != is an ordinal, case-sensitive comparison with no trimming, so a field
                // reading "x" or "X " does not match a marker of "X" and the task stays in. The
                // field id is taken from owner.PFExclude on every call, so changing the mapping
                // changes which column is tested.
                return Convert.ToString(t.GetField(owner.PFExclude)) != ExcludeMarker;
            }
        }
    }
}
