// Stand-in for the MS Project host: the enumerations the add-ins use, with MS Project's own values.
namespace Microsoft.Office.Interop.MSProject
{
    /// <summary>
    /// Each enumeration holds only some of MS Project's members, such as the one view type and the
    /// one pool option; members MS Project has beyond these do not exist here.
    /// </summary>
    public enum PjCalculation { pjManual = 0, pjAutomatic = -1 }

    public enum PjFieldType { pjTask = 0, pjResource = 1, pjProject = 2 }

    public enum PjSaveType { pjDoNotSave = 0, pjSave = 1, pjPromptSave = 2 }

    public enum PjPoolOpen { pjPromptPool = 0 }

    public enum PjViewType { pjViewGantt = 4 }

    public enum PjItemType { pjTaskItem = 0, pjResourceItem = 1 }

    public enum PjAutoFilterType { pjAutoFilterClear = 0, pjAutoFilterCustom = 1 }

    public enum PjResourceTypes { pjResourceTypeWork = 0, pjResourceTypeMaterial = 1, pjResourceTypeCost = 2 }

    public enum PjTaskLinkType { pjFinishToFinish = 0, pjFinishToStart = 1, pjStartToFinish = 2, pjStartToStart = 3 }

    // Custom field ids are the PjField values of the custom fields; the code only casts to this type.
    public enum PjCustomField { }

    // Task fields the add-ins name or let the user pick. Text31-35 are named by the add-ins but do not
    // exist in MS Project; they get free values here.
    public enum PjField
    {
        /// <summary>
        /// Only these task fields exist here: the field table is built from them, so any other MS
        /// Project field name fails to resolve.
        /// </summary>
        pjTaskID = 188743703, pjTaskUniqueID = 188743766, pjTaskName = 188743694, pjTaskGuid = 188744823,
        pjTaskOutlineLevel = 188743765, pjTaskOutlineNumber = 188743782, pjTaskSummary = 188743772,
        pjTaskStart = 188743715, pjTaskFinish = 188743716, pjTaskDuration = 188743709, pjTaskWork = 188743680,
        pjTaskCost = 188743685, pjTaskPercentComplete = 188743712, pjTaskPhysicalPercentComplete = 188744799,
        pjTaskActualStart = 188743721, pjTaskActualFinish = 188743722, pjTaskActualDuration = 188743708,
        pjTaskActualWork = 188743682, pjTaskActualCost = 188743687,
        pjTaskBaselineStart = 188743723, pjTaskBaselineFinish = 188743724, pjTaskBaselineDuration = 188743707,
        pjTaskBaselineWork = 188743681, pjTaskBaselineCost = 188743686,
        pjTaskDurationVariance = 188743710, pjTaskFinishVariance = 188743726, pjTaskTotalSlack = 188743702,
        pjTaskCritical = 188743699, pjTaskMilestone = 188743704, pjTaskExternalTask = 188743912,
        pjTaskConstraintType = 188743697, pjTaskConstraintDate = 188743698,
        pjTaskPredecessors = 188743727, pjTaskSuccessors = 188743728, pjTaskResourceNames = 188743729,
        pjTaskText1 = 188743731, pjTaskText2 = 188743734, pjTaskText3 = 188743737, pjTaskText4 = 188743740,
        pjTaskText5 = 188743743, pjTaskText6 = 188743746, pjTaskText7 = 188743747, pjTaskText8 = 188743748,
        pjTaskText9 = 188743749, pjTaskText10 = 188743750, pjTaskText11 = 188743997, pjTaskText12 = 188743998,
        pjTaskText13 = 188743999, pjTaskText14 = 188744000, pjTaskText15 = 188744001, pjTaskText16 = 188744002,
        pjTaskText17 = 188744003, pjTaskText18 = 188744004, pjTaskText19 = 188744005, pjTaskText20 = 188744006,
        pjTaskText21 = 188744007, pjTaskText22 = 188744008, pjTaskText23 = 188744009, pjTaskText24 = 188744010,
        pjTaskText25 = 188744011, pjTaskText26 = 188744012, pjTaskText27 = 188744013, pjTaskText28 = 188744014,
        pjTaskText29 = 188744015, pjTaskText30 = 188744016, pjTaskText31 = 188744017, pjTaskText32 = 188744018,
        pjTaskText33 = 188744019, pjTaskText34 = 188744020, pjTaskText35 = 188744021,
        pjTaskNumber1 = 188743767, pjTaskNumber2 = 188743768, pjTaskNumber3 = 188743769, pjTaskNumber4 = 188743770,
        pjTaskNumber5 = 188743771, pjTaskNumber6 = 188743982, pjTaskNumber7 = 188743983, pjTaskNumber8 = 188743984,
        pjTaskNumber9 = 188743985, pjTaskNumber10 = 188743986, pjTaskNumber11 = 188743987, pjTaskNumber12 = 188743988,
        pjTaskNumber13 = 188743989, pjTaskNumber14 = 188743990, pjTaskNumber15 = 188743991, pjTaskNumber16 = 188743992,
        pjTaskNumber17 = 188743993, pjTaskNumber18 = 188743994, pjTaskNumber19 = 188743995, pjTaskNumber20 = 188743996,
        pjTaskFlag1 = 188743752, pjTaskFlag2 = 188743753, pjTaskFlag3 = 188743754, pjTaskFlag4 = 188743755,
        pjTaskFlag5 = 188743756, pjTaskFlag6 = 188743757, pjTaskFlag7 = 188743758, pjTaskFlag8 = 188743759,
        pjTaskFlag9 = 188743760, pjTaskFlag10 = 188743761, pjTaskFlag11 = 188743972, pjTaskFlag12 = 188743973,
        pjTaskFlag13 = 188743974, pjTaskFlag14 = 188743975, pjTaskFlag15 = 188743976, pjTaskFlag16 = 188743977,
        pjTaskFlag17 = 188743978, pjTaskFlag18 = 188743979, pjTaskFlag19 = 188743980, pjTaskFlag20 = 188743981,
        pjTaskDate1 = 188743945, pjTaskDate2 = 188743946, pjTaskDate3 = 188743947, pjTaskDate4 = 188743948,
        pjTaskDate5 = 188743949, pjTaskDate6 = 188743950, pjTaskDate7 = 188743951, pjTaskDate8 = 188743952,
        pjTaskDate9 = 188743953, pjTaskDate10 = 188743954
    }

    public enum PjTimescaleUnit { pjTimescaleYears = 0, pjTimescaleQuarters = 1, pjTimescaleMonths = 2, pjTimescaleWeeks = 3, pjTimescaleDays = 4 }

    public enum PjAssignmentTimescaledData
    {
        pjAssignmentTimescaledWork = 8, pjAssignmentTimescaledBaselineWork = 16, pjAssignmentTimescaledCost = 26, pjAssignmentTimescaledBaselineCost = 32
    }
}
