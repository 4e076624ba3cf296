using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows;
using Microsoft.Win32;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Core;
using MSProject = Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using System.Reflection.Emit;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;

namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// Builds one pivot record for a task's resource use in period i; i must be a valid index
        /// into both PeriodStartList and PeriodEndList, which supply AcctMB and AcctME.
        /// </summary>
        public TCAPPivot AppendInfo(string tID, string ResourceGuid, string tResource, int i, double RUsage, double RAvailableHours, dynamic task, double RUsageCost, string RType="Cost", string RAType="",string CurveString="",string AltAssignmentsCode="",string Source="Task Level", MSProject.Assignment ta=null, double resourceUsageTotal=0)
        {
            double Heads = 0;
            // Heads is computed only for work-type rows (RType or task PF16 equal to "Work") and
            // only when available hours are nonzero, so zero hours gives 0 rather than a
            // divide-by-zero result. Example: 320 hours used against 160 available gives 2 heads.
            if (RAvailableHours != 0&&(RType=="Work"|| task.PF16 == "Work"))
            {
                Heads = RUsage / RAvailableHours;
            }
            dynamic ProjectStart;
            dynamic ProjectFinish;
            // Baseline dates are the default; "Cost" and "CostAll" switch to current dates, and an
            // empty RAType takes the dates stored in PF17 and PF18.
            ProjectStart = task.BaselineStart;
            ProjectFinish = task.BaselineFinish;
            if (RAType == "Cost" || RAType == "CostAll")
            {
                ProjectStart = task.Start;
                ProjectFinish = task.Finish;
            }
            else if (RAType=="")//cost rebaseline uses timephased data
            {
                // Convert.ToDateTime throws if PF17 or PF18 holds text that is not a date.
                ProjectStart = Convert.ToDateTime(task.PF17);
                ProjectFinish = Convert.ToDateTime(task.PF18);
            }
            string Cobra2 = Convert.ToString(task.Cobra2);
            string Cobra3 = Convert.ToString(task.Cobra3);
            // Blanking these codes also drops them from RecordID below, so two rows differing only
            // in those codes end up with the same key.
            if (DoNotExportCA2) { Cobra2 = ""; }
            if (DoNotExportCA3) { Cobra3 = ""; }
            dynamic RecordUsage = RUsage; //this is the value to record.  If a User Field is set for resource usage, this value is replaced by that User Field.  This is here because
            //a user can choose <none> for the cost or work rebaseline but chosse a User Field to CobraMetric against.  Even if <none> is chosen, that becomes RAType and RType = work or cost.  Without this
            //code, the usage would be recorded as work or cost but the CobraMetric value would be from the User Field.
            //user fields are stored at the task level and that's why we only use the resource usage from assignment if assignment is passed as a parameter
            if (Source == "Task Level")
            {
                // At task level these three values always come from the task and override whatever
                // the caller passed, except that the caller's CurveString is kept when CurveData
                // is set.
                AltAssignmentsCode = task.PF15;
                if (!CurveData) { CurveString = task.PF19; }
                RecordUsage = task.PF20; //this makes PF20 the AU to record to the pivot
            }

            // RUsage is still stored in Usage even when PF20 replaces the recorded value in tPF20.
            TCAPPivot PivotTable = new TCAPPivot()
            {
                ID = tID,
                tID = task.ID,
                tUID = task.UniqueID,
                tGUID = task.Guid,
                tName = task.Name,
                Resource = Convert.ToString(tResource),
                Usage = RUsage,
                AcctMB = PeriodStartList[i],
                AcctME = PeriodEndList[i],
                tPF1 = task.PF1,
                tPF2 = task.PF2,
                tPF3 = task.PF3,
                tPF4 = task.PF4,
                tPF5 = task.PF5,
                tPF6 = task.PF6,
                tPF7 = task.PF7,
                tPF8 = task.PF8,
                tPF9 = task.PF9,
                tPF10 = task.PF10,
                tPF11 = task.PF11,
                tPF12 = task.PF12,
                tPF13 = task.PF13,
                tPF14 = task.PF14,
                tPF15 = AltAssignmentsCode,
                tPF16 = tResource, //setting tPF16 to the Resource name for plotting ghc charts
                tPF17 = task.PF17,
                tPF18 = task.PF18,
                tPF19 = CurveString,
                tPF20 = RecordUsage,//this will equal the RUsage unless there is a custom field defined for resource usage results -- if it is it will merge the value from the custom field for tasks, and add the resource usage for the assignement
                                                                             //to that value
                IsMilestone = task.Milestone,
                tCobra1 = Convert.ToString(task.Cobra1),
                tCobra2 = Cobra2,
                tCobra3 = Cobra3,
                tCobra4 = Convert.ToString(task.Cobra4),
                RecordID = Convert.ToString(task.Cobra1) + Cobra2 + Cobra3 + Convert.ToString(task.Cobra4) + Convert.ToString(task.UniqueID) + Convert.ToString(tResource)
                , //composite key of unique id, custom fields and resource name to help differentiate users because sometimes the same resource can exist on a task as hard coded text and also as an enterprise resource
                tCobra5 = task.Cobra5,
                tCobra6 = task.Cobra6,
                tCobra7 = task.Cobra7,
                tCobra8 = task.Cobra8,
                tCobra9 = task.Cobra9,
                tCobra10 = task.Cobra10,
                tCobra11 = task.Cobra11,
                tCobra12 = task.Cobra12,
                tCobra13 = task.Cobra13,
                tCobra14 = task.Cobra14,
                tCobra15 = task.Cobra15,
                AvailableHours = RAvailableHours,
                Heads = Heads,
                Cost = RUsageCost,
                ResourceType = RType,
                ResourceUsageTotal = resourceUsageTotal,
                RGuid = ResourceGuid,
                ProjectStart = ProjectStart,
                ProjectFinish = ProjectFinish,
                ProjectBaselineStart = task.BaselineStart,
                ProjectBaselineFinish = task.BaselineFinish,
                tta=ta
            };
            // RecordID is a plain concatenation with no separators, so adjacent values can run
            // together; for example, codes "1" and "23" give the same key as "12" and "3".
            return PivotTable;
        }
    }
}
