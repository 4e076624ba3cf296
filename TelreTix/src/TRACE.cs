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
 private sealed partial class fl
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
    internal dynamic bpx(MSProject::Task t)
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
        string item = global::System.Convert.ToString(t.GetField(owner.PF1));
        string item2 = global::System.Convert.ToString(t.GetField(owner.PF2));
        string item3 = global::System.Convert.ToString(t.GetField(owner.PF3));
        string item4 = global::System.Convert.ToString(t.GetField(owner.PF4));
        string item5 = global::System.Convert.ToString(t.GetField(owner.PF5));
        string item6 = global::System.Convert.ToString(t.GetField(owner.PF6));
        string item7 = global::System.Convert.ToString(t.GetField(owner.PF7));
        string item8 = global::System.Convert.ToString(t.GetField(owner.PF8));
        string item9 = global::System.Convert.ToString(t.GetField(owner.PF9));
        string item10 = global::System.Convert.ToString(t.GetField(owner.PF10));
        string item11 = global::System.Convert.ToString(t.GetField(owner.PF11));
        string item12 = global::System.Convert.ToString(t.GetField(owner.PF12));
        string item13 = global::System.Convert.ToString(t.GetField(owner.PF13));
        string item14 = global::System.Convert.ToString(t.GetField(owner.PF14));
        string item15 = global::System.Convert.ToString(t.GetField(owner.PF15));
        string item16 = global::System.Convert.ToString(t.GetField(owner.PF16));
        string item17 = global::System.Convert.ToString(t.GetField(owner.PF17));
        string item18 = global::System.Convert.ToString(t.GetField(owner.PF18));
        string item19 = global::System.Convert.ToString(t.GetField(owner.PF19));
        string item20 = global::System.Convert.ToString(t.GetField(owner.PF20));
        string item21 = global::System.Convert.ToString(t.GetField(owner.Cobra1));
        string item22 = global::System.Convert.ToString(t.GetField(owner.Cobra2));
        string item23 = global::System.Convert.ToString(t.GetField(owner.Cobra3));
        string item24 = global::System.Convert.ToString(t.GetField(owner.Cobra4));
        string item25 = global::System.Convert.ToString(t.GetField(owner.Cobra5));
        string item26 = global::System.Convert.ToString(t.GetField(owner.Cobra6));
        string item27 = global::System.Convert.ToString(t.GetField(owner.Cobra7));
        string item28 = global::System.Convert.ToString(t.GetField(owner.Cobra8));
        string item29 = global::System.Convert.ToString(t.GetField(owner.Cobra9));
        string item30 = global::System.Convert.ToString(t.GetField(owner.Cobra10));
        string item31 = global::System.Convert.ToString(t.GetField(owner.Cobra11));
        string item32 = global::System.Convert.ToString(t.GetField(owner.Cobra12));
        string item33 = global::System.Convert.ToString(t.GetField(owner.Cobra13));
        string item34 = global::System.Convert.ToString(t.GetField(owner.Cobra14));
        string item35 = global::System.Convert.ToString(t.GetField(owner.Cobra15));
        string item36 = global::System.Convert.ToString(t.GetField(owner.EVASF6));
        // Builds the composite key from Cobra1, then "-Cobra2" and "-Cobra3" unless their
        // DoNotExport flags are set. With Cobra1 "A", Cobra2 "B", Cobra3 "C" and only CA3
        // excluded, the result is "A-B". Fields that are included but empty still add their
        // hyphen, so "A", "" and "C" give "A--C".
        string item37 = global::System.Convert.ToString(t.GetField(owner.Cobra1)) + (owner.DoNotExportCA2 ? "" : ("-" + global::System.Convert.ToString(t.GetField(owner.Cobra2)))) + (owner.DoNotExportCA3 ? "" : ("-" + global::System.Convert.ToString(t.GetField(owner.Cobra3))));
        // Cobra4 is read again here and stored in its own slot after the composite key, apart from
        // item24.
        string text = global::System.Convert.ToString(t.GetField(owner.Cobra4));
        // Project reports an actual date that has not been recorded as the text "NA", so the
        // string form is tested before conversion. A task with no actual start gets
        // DateTime.MaxValue, which sorts after every real date and makes any "started by" or
        // "finished by" comparison against a status date come out false.
        object actualStart2 = (global::System.Convert.ToString(t.ActualStart) == "NA") ? global::System.DateTime.MaxValue : global::System.Convert.ToDateTime(t.ActualStart);
        // Same "NA" rule as the actual start: an unfinished task carries DateTime.MaxValue as its
        // actual finish, so later "finished after the status date" tests treat it as later than
        // any status date.
        object actualFinish2 = (global::System.Convert.ToString(t.ActualFinish) == "NA") ? global::System.DateTime.MaxValue : global::System.Convert.ToDateTime(t.ActualFinish);
        // The four custom date fields (Cobra13, Cobra14, Cobra9, Cobra10) go through
        // DateTime.TryParse first so that blank or non-date text yields DateTime.MaxValue instead
        // of throwing from Convert.ToDateTime. The parsed value in dttemp is discarded and the
        // field is read and converted a second time. The twelve trailing flags classify the task,
        // in order: discrete, LOE, PP, WP, MS, EVT, Z1, XY, SMT, SVT, CP, DJ. Each compares one
        // EVAS text field with a configured definition, logic and blank-handling setting. Z1 and
        // XY both test EVASF6 and differ only in their settings.
        return new { Step = step, UniqueID = uniqueID, ExternalTask = externalTask, Summary = summary, BaselineStart = baselineStart, BaselineFinish = baselineFinish, BaselineDuration = baselineDuration, PercentComplete = percentComplete, ActualFinish = actualFinish, Milestone = milestone, ConstraintType = constraintType, ActualStart = actualStart, TotalSlack = totalSlack, BaselineWork = baselineWork, BaselineCost = baselineCost, FinishVariance = finishVariance, PhysicalPercentComplete = physicalPercentComplete, Predecessors = predecessors, Successors = successors, Guid = guid, Duration = duration, Start = start, Finish = finish, PredecessorTasks = predecessorTasks, SuccessorTasks = successorTasks, TaskDependencies = taskDependencies, Assignments = assignments, PF1 = item, PF2 = item2, PF3 = item3, PF4 = item4, PF5 = item5, PF6 = item6, PF7 = item7, PF8 = item8, PF9 = item9, PF10 = item10, PF11 = item11, PF12 = item12, PF13 = item13, PF14 = item14, PF15 = item15, PF16 = item16, PF17 = item17, PF18 = item18, PF19 = item19, PF20 = item20, Cobra1 = item21, Cobra2 = item22, Cobra3 = item23, Cobra4 = item24, Cobra5 = item25, Cobra6 = item26, Cobra7 = item27, Cobra8 = item28, Cobra9 = item29, Cobra10 = item30, Cobra11 = item31, Cobra12 = item32, Cobra13 = item33, Cobra14 = item34, Cobra15 = item35, EVASF6 = item36, ControlAccount = item37, Cobra4Text = text, ActualStartDate = actualStart2, ActualFinishDate = actualFinish2, Cobra13Date = (!DateTime.TryParse(t.GetField(owner.Cobra13), out dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(owner.Cobra13)), Cobra14Date = (!DateTime.TryParse(t.GetField(owner.Cobra14), out dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(owner.Cobra14)), Cobra9Date = (!DateTime.TryParse(t.GetField(owner.Cobra9), out dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(owner.Cobra9)), Cobra10Date = (!DateTime.TryParse(t.GetField(owner.Cobra10), out dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(owner.Cobra10)), IsDiscrete = CommonFunctions.TrueOrFalse(CommonFunctions.DiscreteDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF1)), CommonFunctions.DiscreteLogic(), CommonFunctions.DiscreteIncludeBlanks()), IsLOE = CommonFunctions.TrueOrFalse(CommonFunctions.LOEDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF2)), CommonFunctions.LOELogic(), CommonFunctions.LOEIncludeBlanks()), IsPP = CommonFunctions.TrueOrFalse(CommonFunctions.PPDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF3)), CommonFunctions.PPLogic(), CommonFunctions.PPIncludeBlanks()), IsWP = CommonFunctions.TrueOrFalse(CommonFunctions.WPDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF4)), CommonFunctions.WPLogic(), CommonFunctions.WPIncludeBlanks()), IsMS = CommonFunctions.TrueOrFalse(CommonFunctions.MSDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF5)), CommonFunctions.MSLogic(), CommonFunctions.MSIncludeBlanks()), IsEVT = CommonFunctions.TrueOrFalse(CommonFunctions.EVTDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF12)), CommonFunctions.EVTLogic(), CommonFunctions.EVTIncludeBlanks()), IsZ1 = CommonFunctions.TrueOrFalse(CommonFunctions.Z1Definition(), global::System.Convert.ToString(t.GetField(owner.EVASF6)), CommonFunctions.Z1Logic(), CommonFunctions.Z1IncludeBlanks()), IsXY = CommonFunctions.TrueOrFalse(CommonFunctions.XYDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF6)), CommonFunctions.XYLogic(), CommonFunctions.XYIncludeBlanks()), IsSMT = CommonFunctions.TrueOrFalse(CommonFunctions.SMTDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF7)), CommonFunctions.SMTLogic(), CommonFunctions.SMTIncludeBlanks()), IsSVT = CommonFunctions.TrueOrFalse(CommonFunctions.SVTDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF8)), CommonFunctions.SVTLogic(), CommonFunctions.SVTIncludeBlanks()), IsCP = CommonFunctions.TrueOrFalse(CommonFunctions.CPDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF9)), CommonFunctions.CPLogic(), CommonFunctions.CPIncludeBlanks()), IsDJ = CommonFunctions.TrueOrFalse(CommonFunctions.DJDefinition(), global::System.Convert.ToString(t.GetField(owner.EVASF10)), CommonFunctions.DJLogic(), CommonFunctions.DJIncludeBlanks()) };
    }
 
    /// <summary>
    /// Returns true only when no entry in FinalTaskList matches w under the comparison in fn.bqd,
    /// so a record is added at most once. An empty list always yields true.
    /// </summary>
    internal bool bpy(dynamic w)
    {
        // The closure object carries w into the predicate so the Any call can compare each listed
        // entry with it.
        fn closure = new fn();
        closure.w = w;
        return !global::System.Linq.Enumerable.Any<dynamic>(this.FinalTaskList, new global::System.Func<dynamic, bool>(closure.bqd));
    }
 
    /// <summary>
    /// Tests whether a work-package group's actual finish falls after StatusDate. The dynamic
    /// comparison is resolved at run time against the boxed value, so a stored DateTime.MaxValue
    /// for an unfinished group always counts as after the status date. A value that cannot be
    /// compared with StatusDate throws at run time.
    /// </summary>
    internal bool bpz(dynamic x)
    {
        dynamic actualFinish = x.FActualFinish;
        return actualFinish > this.StatusDate;
    }
 
    /// <summary>
    /// Returns true only when no group in WPDateDetailGroup matches w under fr.bqj, which keeps
    /// group entries unique. An empty group list yields true.
    /// </summary>
    internal bool bqa(dynamic w)
    {
        fr closure = new fr();
        closure.w = w;
        return !global::System.Linq.Enumerable.Any<dynamic>(this.WPDateDetailGroup, new global::System.Func<dynamic, bool>(closure.bqj));
    }
 }

 /// <summary>
 /// Predicate of fl.bpy: a gathered record matches w when it is the same task.
 /// </summary>
 private sealed class fn
 {
    public dynamic w;

    internal bool bqd(dynamic x)
    {
        return x.UniqueID == w.UniqueID;
    }
 }

 /// <summary>
 /// Predicate of fl.bqa: a stored work-package group matches w when it has the same code.
 /// </summary>
 private sealed class fr
 {
    public dynamic w;

    internal bool bqj(dynamic x)
    {
        return x.WorkPackage == w.WorkPackage;
    }
 }
 }
}
