using System;

namespace TelreTix
{
    /// <summary>
    /// One resource's earned value figures, hours in hours. EV.PlanBAC and EV.ActualBAC hold rows
    /// of this kind too, one per task (tUID), resource and AssignmentType ("Baseline Cost", "Cost",
    /// "Work", "Baseline Work"), each filling only the figures of its type.
    /// </summary>
    public class TaskLevel3
    {
        public string tUID;
        public string ResourceNamewDesc;
        public string AssignmentType;
        public string Resource;
        public DateTime ProjectBaselineStart, ProjectBaselineFinish, ProjectStart, ProjectFinish;
        public double resourceBAC, resourceBCWP, resourceBCWS, resourceSV, resourceSPI;
        public double resourceBACHours, resourceBCWPHours, resourceBCWSHours, resourceSVHours, resourceSPIHours;
        public double resourcePerBCWP, resourceETC, resourceETCHours, resourceVAC, resourceHourVAC;
        public double resourceTCPI, resourceTCPIHours, resourceVAAC, resourceVAACHours, resourceCPI, resourceCPIHours;
    }
}
