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
    /// <summary>
    /// Reads one task into a flat record in a fixed order: progress step, UniqueID, raw Project
    /// properties, link and assignment collections, PF1–PF20, Cobra1–Cobra15, EVASF6, the composite
    /// key, Cobra4 again, the two normalized actual dates, four parsed custom dates and twelve type
    /// flags. Consumers index this record by position, so adding, removing or reordering a value
    /// here shifts every later slot. The text fields pass through Convert.ToString, so a null field
    /// value becomes an empty string rather than null.
    /// </summary>
    internal k<int, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool> bpx(MSProject::Task t)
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
        // Custom field ids come from the bpo.bqc settings, so which Project fields fill PF1–PF20
        // and Cobra1–Cobra15 depends on that configuration at call time.
        string item = global::System.Convert.ToString(t.GetField(bpo.bqc.PF1));
        string item2 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF2));
        string item3 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF3));
        string item4 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF4));
        string item5 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF5));
        string item6 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF6));
        string item7 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF7));
        string item8 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF8));
        string item9 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF9));
        string item10 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF10));
        string item11 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF11));
        string item12 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF12));
        string item13 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF13));
        string item14 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF14));
        string item15 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF15));
        string item16 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF16));
        string item17 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF17));
        string item18 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF18));
        string item19 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF19));
        string item20 = global::System.Convert.ToString(t.GetField(bpo.bqc.PF20));
        string item21 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra1));
        string item22 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra2));
        string item23 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra3));
        string item24 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra4));
        string item25 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra5));
        string item26 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra6));
        string item27 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra7));
        string item28 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra8));
        string item29 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra9));
        string item30 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra10));
        string item31 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra11));
        string item32 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra12));
        string item33 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra13));
        string item34 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra14));
        string item35 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra15));
        string item36 = global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF6));
        // Builds the composite key from Cobra1, then "-Cobra2" and "-Cobra3" unless their
        // DoNotExport flags are set. With Cobra1 "A", Cobra2 "B", Cobra3 "C" and only CA3
        // excluded, the result is "A-B". Fields that are included but empty still add their
        // hyphen, so "A", "" and "C" give "A--C".
        string item37 = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra1)) + (bpo.bqc.DoNotExportCA2 ? "" : ("-" + global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra2)))) + (bpo.bqc.DoNotExportCA3 ? "" : ("-" + global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra3))));
        // Cobra4 is read again here and stored in its own slot after the composite key, apart from
        // item24.
        string text = global::System.Convert.ToString(t.GetField(bpo.bqc.Cobra4));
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
        // of throwing from Convert.ToDateTime. The parsed value in bpo.dttemp is discarded and the
        // field is read and converted a second time. The twelve trailing flags classify the task,
        // in order: discrete, LOE, PP, WP, MS, EVT, Z1, XY, SMT, SVT, CP, DJ. Each compares one
        // EVAS text field with a configured definition, logic and blank-handling setting. Z1 and
        // XY both test EVASF6 and differ only in their settings.
        return new k<int, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>(step, uniqueID, externalTask, summary, baselineStart, baselineFinish, baselineDuration, percentComplete, actualFinish, milestone, constraintType, actualStart, totalSlack, baselineWork, baselineCost, finishVariance, physicalPercentComplete, predecessors, successors, guid, duration, start, finish, predecessorTasks, successorTasks, taskDependencies, assignments, item, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11, item12, item13, item14, item15, item16, item17, item18, item19, item20, item21, item22, item23, item24, item25, item26, item27, item28, item29, item30, item31, item32, item33, item34, item35, item36, item37, text, actualStart2, actualFinish2, (!DateTime.TryParse(t.GetField(bpo.bqc.Cobra13), out bpo.dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(bpo.bqc.Cobra13)), (!DateTime.TryParse(t.GetField(bpo.bqc.Cobra14), out bpo.dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(bpo.bqc.Cobra14)), (!DateTime.TryParse(t.GetField(bpo.bqc.Cobra9), out bpo.dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(bpo.bqc.Cobra9)), (!DateTime.TryParse(t.GetField(bpo.bqc.Cobra10), out bpo.dttemp)) ? DateTime.MaxValue : global::System.Convert.ToDateTime(t.GetField(bpo.bqc.Cobra10)), CommonFunctions.TrueOrFalse(CommonFunctions.DiscreteDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF1)), CommonFunctions.DiscreteLogic(), CommonFunctions.DiscreteIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.LOEDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF2)), CommonFunctions.LOELogic(), CommonFunctions.LOEIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.PPDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF3)), CommonFunctions.PPLogic(), CommonFunctions.PPIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.WPDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF4)), CommonFunctions.WPLogic(), CommonFunctions.WPIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.MSDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF5)), CommonFunctions.MSLogic(), CommonFunctions.MSIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.EVTDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF12)), CommonFunctions.EVTLogic(), CommonFunctions.EVTIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.Z1Definition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF6)), CommonFunctions.Z1Logic(), CommonFunctions.Z1IncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.XYDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF6)), CommonFunctions.XYLogic(), CommonFunctions.XYIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.SMTDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF7)), CommonFunctions.SMTLogic(), CommonFunctions.SMTIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.SVTDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF8)), CommonFunctions.SVTLogic(), CommonFunctions.SVTIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.CPDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF9)), CommonFunctions.CPLogic(), CommonFunctions.CPIncludeBlanks()), CommonFunctions.TrueOrFalse(CommonFunctions.DJDefinition(), global::System.Convert.ToString(t.GetField(bpo.bqc.EVASF10)), CommonFunctions.DJLogic(), CommonFunctions.DJIncludeBlanks()));
    }
 
    /// <summary>
    /// Returns true only when no entry in FinalTaskList matches w under the comparison in fn.bqd,
    /// so a record is added at most once. An empty list always yields true.
    /// </summary>
    internal bool bpy(k<int, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool> w)
    {
        // The closure object carries w into the predicate so the Any call can compare each listed
        // entry with it.
        fn closure = new fn();
        closure.w = w;
        return !global::System.Linq.Enumerable.Any<j<int, MSProject::Task, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>>(this.FinalTaskList, new global::System.Func<j<int, MSProject::Task, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>, bool>(closure.bqd));
    }
 
    /// <summary>
    /// Tests whether a work-package group's actual finish falls after StatusDate. The dynamic
    /// comparison is resolved at run time against the boxed value, so a stored DateTime.MaxValue
    /// for an unfinished group always counts as after the status date. A value that cannot be
    /// compared with StatusDate throws at run time.
    /// </summary>
    internal bool bpz(aa<List<j<int, MSProject::Task, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>>, string, DateTime, DateTime, DateTime, DateTime, object, object, int> x)
    {
        dynamic actualFinish = x.FActualFinish;
        return actualFinish > this.StatusDate;
    }
 
    /// <summary>
    /// Returns true only when no group in WPDateDetailGroup matches w under fr.bqj, which keeps
    /// group entries unique. An empty group list yields true.
    /// </summary>
    internal bool bqa(z<List<j<int, MSProject::Task, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>>, string, DateTime, DateTime, DateTime, DateTime, object, object, int, int> w)
    {
        fr closure = new fr();
        closure.w = w;
        return !global::System.Linq.Enumerable.Any<aa<List<j<int, MSProject::Task, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>>, string, DateTime, DateTime, DateTime, DateTime, object, object, int>>(this.WPDateDetailGroup, new global::System.Func<aa<List<j<int, MSProject::Task, int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, string, string, string, object, object, object, MSProject::Tasks, MSProject::Tasks, MSProject::TaskDependencies, MSProject::Assignments, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string, object, object, DateTime, DateTime, DateTime, DateTime, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool, bool>>, string, DateTime, DateTime, DateTime, DateTime, object, object, int>, bool>(closure.bqj));
    }
 }
 }
}
