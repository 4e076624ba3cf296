using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.MSProject;
using MSProject = Microsoft.Office.Interop.MSProject;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Reflection.Emit;
namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// Returns one anonymous record per task of the active project, boxed as object, so callers
        /// read fields by reflection or dynamic access. The step text is passed to
        /// Progress.ChangeLINQMessage once per task, as part of building each record.
        /// </summary>
        public static List<object> GetTasksCobraLINQ(string step, CommonFunctions ecv)
        {
            // Only a discard target for TryParse; each date field is read again and converted with
            // Convert.ToDateTime after the check passes.
            System.DateTime dttemp;
            // Dates cobra9 to cobra14 fall back to DateTime.MaxValue when the field text does not
            // parse ("NA" or a blank text field).
            // In cobra1to4 each dash follows its optional part, so with both parts excluded the
            // code reads "A-D" rather than "A---D". Resource types of all assignments are joined
            // with commas, giving an empty string for a task without assignments. The whole list
            // is materialised here, so every field is read from Project at this call. Blank rows
            // come back as null tasks and are left out.
            return (from Task t in Globals.ThisAddIn.Application.ActiveProject.Tasks
                    where t != null
                    select new { Step = Progress.ChangeLINQMessage(step), cobra11 = (!DateTime.TryParse((t.GetField(ecv.Cobra11)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(ecv.Cobra11))), cobra12 = (!DateTime.TryParse((t.GetField(ecv.Cobra12)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(ecv.Cobra12))), cobra5 = Convert.ToString(t.GetField(ecv.Cobra5)), cobra7 = Convert.ToString(t.GetField(ecv.Cobra7)), cobra15 = Convert.ToString(t.GetField(ecv.Cobra15)), cobra6 = Convert.ToString(t.GetField(ecv.Cobra6)), cobra1 = Convert.ToString(t.GetField(ecv.Cobra1)), cobra2 = ecv.DoNotExportCA2 ? "" : Convert.ToString(t.GetField(ecv.Cobra2)), cobra3 = ecv.DoNotExportCA3 ? "" : Convert.ToString(t.GetField(ecv.Cobra3)), cobra4 = Convert.ToString(t.GetField(ecv.Cobra4)), cobra13 = (!DateTime.TryParse((t.GetField(ecv.Cobra13)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(ecv.Cobra13))), cobra14 = (!DateTime.TryParse((t.GetField(ecv.Cobra14)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(ecv.Cobra14))), cobra8 = Convert.ToString(t.GetField(ecv.Cobra8)), cobra1to4 = Convert.ToString(t.GetField(ecv.Cobra1)) + "-" + (ecv.DoNotExportCA2 ? "" : Convert.ToString(t.GetField(ecv.Cobra2)) + "-") + (ecv.DoNotExportCA3 ? "" : Convert.ToString(t.GetField(ecv.Cobra3)) + "-") + Convert.ToString(t.GetField(ecv.Cobra4)), summary = (t.Summary), cobra9 = (!DateTime.TryParse((t.GetField(ecv.Cobra9)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(ecv.Cobra9))), cobra10 = (!DateTime.TryParse((t.GetField(ecv.Cobra10)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(ecv.Cobra10))), blcost = Convert.ToString(t.GetField(PjField.pjTaskBaselineCost)), resourcetype = string.Join(",", (from Assignment x in t.Assignments.Cast<Assignment>().ToList<Assignment>() select x.ResourceType).ToList<PjResourceTypes>()), pf1 = Convert.ToString(t.GetField(ecv.PF1)), pf2 = Convert.ToString(t.GetField(ecv.PF2)), pf3 = Convert.ToString(t.GetField(ecv.PF3)), pf4 = Convert.ToString(t.GetField(ecv.PF4)), pf5 = Convert.ToString(t.GetField(ecv.PF5)), pf6 = Convert.ToString(t.GetField(ecv.PF6)), pf7 = Convert.ToString(t.GetField(ecv.PF7)), pf8 = Convert.ToString(t.GetField(ecv.PF8)), pf9 = Convert.ToString(t.GetField(ecv.PF9)), pf10 = Convert.ToString(t.GetField(ecv.PF10)), pf11 = Convert.ToString(t.GetField(ecv.PF11)), pf12 = Convert.ToString(t.GetField(ecv.PF12)), pf13 = Convert.ToString(t.GetField(ecv.PF13)), pf14 = Convert.ToString(t.GetField(ecv.PF14)), pf15 = Convert.ToString(t.GetField(ecv.PF15)), pf16 = Convert.ToString(t.GetField(ecv.PF16)), pf17 = Convert.ToString(t.GetField(ecv.PF17)), pf18 = Convert.ToString(t.GetField(ecv.PF18)), pf19 = Convert.ToString(t.GetField(ecv.PF19)), pf20 = Convert.ToString(t.GetField(ecv.PF20)), evasf4 = Convert.ToString(t.GetField(ecv.EVASF4)), evasf5 = Convert.ToString(t.GetField(ecv.EVASF5)), id = Convert.ToString(t.ID), uid = Convert.ToString(t.UniqueID), guid = t.Guid, wpincludenull = (TrueOrFalse(WPDefinition(), Convert.ToString(t.GetField(ecv.EVASF4)), WPLogic(), WPIncludeBlanks())), msincludenull = (TrueOrFalse(MSDefinition(), Convert.ToString(t.GetField(ecv.EVASF5)), MSLogic(), MSIncludeBlanks())) })
                .ToList<object>();
        }
    }
}
