using System;
using System.Collections.Generic;
using System.Linq;
using MSProject = Microsoft.Office.Interop.MSProject;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Security;
using Microsoft.Win32;
using TelreTix;
using Microsoft.VisualBasic.Devices;
using System.Resources;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
namespace TelreTix
{
 internal partial class EVASCommon
 {
 private sealed partial class CheckRun
 {
    // One run's state: the EVASCommon whose field ids are read, the progress step, the filters,
    // the status date, the gathered task records and the work-package groups.
    internal EVASCommon owner;
    internal string step;
    internal DateTime dttemp;
    internal bool CheckExternalTasks;
    internal string ExcludeMarker;
    internal DateTime StatusDate;
    internal List<dynamic> FinalTaskList = new List<dynamic>();
    internal List<dynamic> WPDateDetailGroup = new List<dynamic>();

    /// <summary>
    /// Reads one task into a flat record in a fixed order: progress step, UniqueID, raw Project
    /// properties, link and assignment collections, PF1–PF20, Cobra1–Cobra15, EVASF6, the composite
    /// key, Cobra4 again, the two normalized actual dates, four parsed custom dates and twelve type
    /// flags. It carries the members of SelectTaskFields except the live Task, under the same
    /// names, so it can be compared with the gathered records. The text fields pass through
    /// Convert.ToString, so a null field value becomes an empty string rather than null.
    /// </summary>
    internal dynamic ReadTaskRecord(MSProject::Task t)
    {
        // Each call advances the progress reporting as a side effect, even when the record is
        // later dropped as a duplicate. The returned step becomes the record's first slot.
        int step = Progress.ChangeLINQMessage(this.step);
        int uniqueID = t.UniqueID;
        object externalTask = t.ExternalTask;
        object summary = t.Summary;
        object baselineStart = t.BaselineStart;
        object baselineFinish = t.BaselineFinish;
        object baselineDuration = t.BaselineDuration;
        object percentComplete = t.PercentComplete;
        object actualFinish = t.ActualFinish;
        object milestone = t.Milestone;
        object constraintType = t.ConstraintType;
        object actualStart = t.ActualStart;
        object totalSlack = t.TotalSlack;
        object baselineWork = t.BaselineWork;
        object baselineCost = t.BaselineCost;
        object finishVariance = t.FinishVariance;
        object physicalPercentComplete = t.PhysicalPercentComplete;
        string predecessors = t.Predecessors;
        string successors = t.Successors;
        string guid = t.Guid;
        object duration = t.Duration;
        object start = t.Start;
        object finish = t.Finish;
        // These are live COM collections, not snapshots. Reading them later depends on the Project
        // document still being open.
        MSProject::Tasks predecessorTasks = t.PredecessorTasks;
        MSProject::Tasks successorTasks = t.SuccessorTasks;
        MSProject::TaskDependencies taskDependencies = t.TaskDependencies;
        MSProject::Assignments assignments = t.Assignments;
        // Custom field ids come from the owner's field settings, so which Project fields fill PF1–PF20
        // and Cobra1–Cobra15 depends on that configuration at call time.
        string pf1 = Convert.ToString(t.GetField(owner.PF1));
        string pf2 = Convert.ToString(t.GetField(owner.PF2));
        string pf3 = Convert.ToString(t.GetField(owner.PF3));
        string pf4 = Convert.ToString(t.GetField(owner.PF4));
        string pf5 = Convert.ToString(t.GetField(owner.PF5));
        string pf6 = Convert.ToString(t.GetField(owner.PF6));
        string pf7 = Convert.ToString(t.GetField(owner.PF7));
        string pf8 = Convert.ToString(t.GetField(owner.PF8));
        string pf9 = Convert.ToString(t.GetField(owner.PF9));
        string pf10 = Convert.ToString(t.GetField(owner.PF10));
        string pf11 = Convert.ToString(t.GetField(owner.PF11));
        string pf12 = Convert.ToString(t.GetField(owner.PF12));
        string pf13 = Convert.ToString(t.GetField(owner.PF13));
        string pf14 = Convert.ToString(t.GetField(owner.PF14));
        string pf15 = Convert.ToString(t.GetField(owner.PF15));
        string pf16 = Convert.ToString(t.GetField(owner.PF16));
        string pf17 = Convert.ToString(t.GetField(owner.PF17));
        string pf18 = Convert.ToString(t.GetField(owner.PF18));
        string pf19 = Convert.ToString(t.GetField(owner.PF19));
        string pf20 = Convert.ToString(t.GetField(owner.PF20));
        string cobra1 = Convert.ToString(t.GetField(owner.Cobra1));
        string cobra2 = Convert.ToString(t.GetField(owner.Cobra2));
        string cobra3 = Convert.ToString(t.GetField(owner.Cobra3));
        string cobra4 = Convert.ToString(t.GetField(owner.Cobra4));
        string cobra5 = Convert.ToString(t.GetField(owner.Cobra5));
        string cobra6 = Convert.ToString(t.GetField(owner.Cobra6));
        string cobra7 = Convert.ToString(t.GetField(owner.Cobra7));
        string cobra8 = Convert.ToString(t.GetField(owner.Cobra8));
        string cobra9 = Convert.ToString(t.GetField(owner.Cobra9));
        string cobra10 = Convert.ToString(t.GetField(owner.Cobra10));
        string cobra11 = Convert.ToString(t.GetField(owner.Cobra11));
        string cobra12 = Convert.ToString(t.GetField(owner.Cobra12));
        string cobra13 = Convert.ToString(t.GetField(owner.Cobra13));
        string cobra14 = Convert.ToString(t.GetField(owner.Cobra14));
        string cobra15 = Convert.ToString(t.GetField(owner.Cobra15));
        string evasf6 = Convert.ToString(t.GetField(owner.EVASF6));
        // Builds the composite key from Cobra1, then "-Cobra2" and "-Cobra3" unless their
        // DoNotExport flags are set. With Cobra1 "A", Cobra2 "B", Cobra3 "C" and only CA3
        // excluded, the result is "A-B". Fields that are included but empty still add their
        // hyphen, so "A", "" and "C" give "A--C".
        string controlAccount = Convert.ToString(t.GetField(owner.Cobra1)) + (owner.DoNotExportCA2 ? "" : ("-" + Convert.ToString(t.GetField(owner.Cobra2)))) + (owner.DoNotExportCA3 ? "" : ("-" + Convert.ToString(t.GetField(owner.Cobra3))));
        // Cobra4 is read again here and stored in its own slot after the composite key, apart from
        // cobra4.
        string cobra4Text = Convert.ToString(t.GetField(owner.Cobra4));
        // Project reports an actual date that has not been recorded as the text "NA", so the
        // string form is tested before conversion. A task with no actual start gets
        // DateTime.MaxValue, which sorts after every real date and makes any "started by" or
        // "finished by" comparison against a status date come out false.
        object actualStartDate = (Convert.ToString(t.ActualStart) == "NA") ? DateTime.MaxValue : Convert.ToDateTime(t.ActualStart);
        // Same "NA" rule as the actual start: an unfinished task carries DateTime.MaxValue as its
        // actual finish, so later "finished after the status date" tests treat it as later than
        // any status date.
        object actualFinishDate = (Convert.ToString(t.ActualFinish) == "NA") ? DateTime.MaxValue : Convert.ToDateTime(t.ActualFinish);
        // The four custom date fields (Cobra13, Cobra14, Cobra9, Cobra10) go through
        // DateTime.TryParse first so that blank or non-date text yields DateTime.MaxValue instead
        // of throwing from Convert.ToDateTime. The parsed value in dttemp is discarded and the
        // field is read and converted a second time. The twelve trailing flags classify the task,
        // in order: discrete, LOE, PP, WP, MS, EVT, Z1, XY, SMT, SVT, CP, DJ. Each compares one
        // EVAS text field with a configured definition, logic and blank-handling setting. Z1 and
        // XY both test EVASF6 and differ only in their settings.
        return new { Step = step, UniqueID = uniqueID, ExternalTask = externalTask, Summary = summary, BaselineStart = baselineStart, BaselineFinish = baselineFinish, BaselineDuration = baselineDuration, PercentComplete = percentComplete, ActualFinish = actualFinish, Milestone = milestone, ConstraintType = constraintType, ActualStart = actualStart, TotalSlack = totalSlack, BaselineWork = baselineWork, BaselineCost = baselineCost, FinishVariance = finishVariance, PhysicalPercentComplete = physicalPercentComplete, Predecessors = predecessors, Successors = successors, Guid = guid, Duration = duration, Start = start, Finish = finish, PredecessorTasks = predecessorTasks, SuccessorTasks = successorTasks, TaskDependencies = taskDependencies, Assignments = assignments, PF1 = pf1, PF2 = pf2, PF3 = pf3, PF4 = pf4, PF5 = pf5, PF6 = pf6, PF7 = pf7, PF8 = pf8, PF9 = pf9, PF10 = pf10, PF11 = pf11, PF12 = pf12, PF13 = pf13, PF14 = pf14, PF15 = pf15, PF16 = pf16, PF17 = pf17, PF18 = pf18, PF19 = pf19, PF20 = pf20, Cobra1 = cobra1, Cobra2 = cobra2, Cobra3 = cobra3, Cobra4 = cobra4, Cobra5 = cobra5, Cobra6 = cobra6, Cobra7 = cobra7, Cobra8 = cobra8, Cobra9 = cobra9, Cobra10 = cobra10, Cobra11 = cobra11, Cobra12 = cobra12, Cobra13 = cobra13, Cobra14 = cobra14, Cobra15 = cobra15, EVASF6 = evasf6, ControlAccount = controlAccount, Cobra4Text = cobra4Text, ActualStartDate = actualStartDate, ActualFinishDate = actualFinishDate, Cobra13Date = (!DateTime.TryParse(t.GetField(owner.Cobra13), out dttemp)) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra13)), Cobra14Date = (!DateTime.TryParse(t.GetField(owner.Cobra14), out dttemp)) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra14)), Cobra9Date = (!DateTime.TryParse(t.GetField(owner.Cobra9), out dttemp)) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra9)), Cobra10Date = (!DateTime.TryParse(t.GetField(owner.Cobra10), out dttemp)) ? DateTime.MaxValue : Convert.ToDateTime(t.GetField(owner.Cobra10)), IsDiscrete = CommonFunctions.TrueOrFalse(CommonFunctions.DiscreteDefinition(), Convert.ToString(t.GetField(owner.EVASF1)), CommonFunctions.DiscreteLogic(), CommonFunctions.DiscreteIncludeBlanks()), IsLOE = CommonFunctions.TrueOrFalse(CommonFunctions.LOEDefinition(), Convert.ToString(t.GetField(owner.EVASF2)), CommonFunctions.LOELogic(), CommonFunctions.LOEIncludeBlanks()), IsPP = CommonFunctions.TrueOrFalse(CommonFunctions.PPDefinition(), Convert.ToString(t.GetField(owner.EVASF3)), CommonFunctions.PPLogic(), CommonFunctions.PPIncludeBlanks()), IsWP = CommonFunctions.TrueOrFalse(CommonFunctions.WPDefinition(), Convert.ToString(t.GetField(owner.EVASF4)), CommonFunctions.WPLogic(), CommonFunctions.WPIncludeBlanks()), IsMS = CommonFunctions.TrueOrFalse(CommonFunctions.MSDefinition(), Convert.ToString(t.GetField(owner.EVASF5)), CommonFunctions.MSLogic(), CommonFunctions.MSIncludeBlanks()), IsEVT = CommonFunctions.TrueOrFalse(CommonFunctions.EVTDefinition(), Convert.ToString(t.GetField(owner.EVASF12)), CommonFunctions.EVTLogic(), CommonFunctions.EVTIncludeBlanks()), IsZ1 = CommonFunctions.TrueOrFalse(CommonFunctions.Z1Definition(), Convert.ToString(t.GetField(owner.EVASF6)), CommonFunctions.Z1Logic(), CommonFunctions.Z1IncludeBlanks()), IsXY = CommonFunctions.TrueOrFalse(CommonFunctions.XYDefinition(), Convert.ToString(t.GetField(owner.EVASF6)), CommonFunctions.XYLogic(), CommonFunctions.XYIncludeBlanks()), IsSMT = CommonFunctions.TrueOrFalse(CommonFunctions.SMTDefinition(), Convert.ToString(t.GetField(owner.EVASF7)), CommonFunctions.SMTLogic(), CommonFunctions.SMTIncludeBlanks()), IsSVT = CommonFunctions.TrueOrFalse(CommonFunctions.SVTDefinition(), Convert.ToString(t.GetField(owner.EVASF8)), CommonFunctions.SVTLogic(), CommonFunctions.SVTIncludeBlanks()), IsCP = CommonFunctions.TrueOrFalse(CommonFunctions.CPDefinition(), Convert.ToString(t.GetField(owner.EVASF9)), CommonFunctions.CPLogic(), CommonFunctions.CPIncludeBlanks()), IsDJ = CommonFunctions.TrueOrFalse(CommonFunctions.DJDefinition(), Convert.ToString(t.GetField(owner.EVASF10)), CommonFunctions.DJLogic(), CommonFunctions.DJIncludeBlanks()) };
    }
 
    /// <summary>
    /// Returns true only when no entry in FinalTaskList matches w under the comparison in
    /// TaskMatch.IsSameTask, so a record is added at most once. An empty list always yields true.
    /// </summary>
    internal bool IsNewTask(dynamic w)
    {
        // The closure object carries w into the predicate so the Any call can compare each listed
        // entry with it.
        TaskMatch closure = new TaskMatch();
        closure.w = w;
        return !FinalTaskList.Any(closure.IsSameTask);
    }
 
    /// <summary>
    /// Tests whether a work-package group's actual finish falls after StatusDate. The dynamic
    /// comparison is resolved at run time against the boxed value, so a stored DateTime.MaxValue
    /// for an unfinished group always counts as after the status date. A value that cannot be
    /// compared with StatusDate throws at run time.
    /// </summary>
    internal bool FinishesAfterStatusDate(dynamic x)
    {
        dynamic actualFinish = x.FActualFinish;
        return actualFinish > this.StatusDate;
    }
 
    /// <summary>
    /// Returns true only when no group in WPDateDetailGroup matches w under
    /// WorkPackageMatch.IsSameWorkPackage, which keeps group entries unique. An empty group list
    /// yields true.
    /// </summary>
    internal bool IsNewWorkPackage(dynamic w)
    {
        WorkPackageMatch closure = new WorkPackageMatch();
        closure.w = w;
        return !WPDateDetailGroup.Any(closure.IsSameWorkPackage);
    }
 }

 /// <summary>
 /// Predicate of CheckRun.IsNewTask: a gathered record matches w when it is the same task.
 /// </summary>
 private sealed class TaskMatch
 {
    public dynamic w;

    internal bool IsSameTask(dynamic x)
    {
        return x.UniqueID == w.UniqueID;
    }
 }

 /// <summary>
 /// Predicate of CheckRun.IsNewWorkPackage: a stored work-package group matches w when it has
 /// the same code.
 /// </summary>
 private sealed class WorkPackageMatch
 {
    public dynamic w;

    internal bool IsSameWorkPackage(dynamic x)
    {
        return x.WorkPackage == w.WorkPackage;
    }
 }
 }
}
