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
        public static List<object> GetTasksCobraLINQ(string step, CommonFunctions cf)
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
                    select new { Step = Progress.ChangeLINQMessage(step), cobra11 = (!DateTime.TryParse((t.GetField(cf.Cobra11)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(cf.Cobra11))), cobra12 = (!DateTime.TryParse((t.GetField(cf.Cobra12)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(cf.Cobra12))), cobra5 = Convert.ToString(t.GetField(cf.Cobra5)), cobra7 = Convert.ToString(t.GetField(cf.Cobra7)), cobra15 = Convert.ToString(t.GetField(cf.Cobra15)), cobra6 = Convert.ToString(t.GetField(cf.Cobra6)), cobra1 = Convert.ToString(t.GetField(cf.Cobra1)), cobra2 = cf.DoNotExportCA2 ? "" : Convert.ToString(t.GetField(cf.Cobra2)), cobra3 = cf.DoNotExportCA3 ? "" : Convert.ToString(t.GetField(cf.Cobra3)), cobra4 = Convert.ToString(t.GetField(cf.Cobra4)), cobra13 = (!DateTime.TryParse((t.GetField(cf.Cobra13)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(cf.Cobra13))), cobra14 = (!DateTime.TryParse((t.GetField(cf.Cobra14)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(cf.Cobra14))), cobra8 = Convert.ToString(t.GetField(cf.Cobra8)), cobra1to4 = Convert.ToString(t.GetField(cf.Cobra1)) + "-" + (cf.DoNotExportCA2 ? "" : Convert.ToString(t.GetField(cf.Cobra2)) + "-") + (cf.DoNotExportCA3 ? "" : Convert.ToString(t.GetField(cf.Cobra3)) + "-") + Convert.ToString(t.GetField(cf.Cobra4)), summary = (t.Summary), cobra9 = (!DateTime.TryParse((t.GetField(cf.Cobra9)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(cf.Cobra9))), cobra10 = (!DateTime.TryParse((t.GetField(cf.Cobra10)), out dttemp) ? System.DateTime.MaxValue : Convert.ToDateTime(t.GetField(cf.Cobra10))), blcost = Convert.ToString(t.GetField(PjField.pjTaskBaselineCost)), resourcetype = string.Join(",", (from Assignment x in t.Assignments.Cast<Assignment>().ToList<Assignment>() select x.ResourceType).ToList<PjResourceTypes>()), pf1 = Convert.ToString(t.GetField(cf.PF1)), pf2 = Convert.ToString(t.GetField(cf.PF2)), pf3 = Convert.ToString(t.GetField(cf.PF3)), pf4 = Convert.ToString(t.GetField(cf.PF4)), pf5 = Convert.ToString(t.GetField(cf.PF5)), pf6 = Convert.ToString(t.GetField(cf.PF6)), pf7 = Convert.ToString(t.GetField(cf.PF7)), pf8 = Convert.ToString(t.GetField(cf.PF8)), pf9 = Convert.ToString(t.GetField(cf.PF9)), pf10 = Convert.ToString(t.GetField(cf.PF10)), pf11 = Convert.ToString(t.GetField(cf.PF11)), pf12 = Convert.ToString(t.GetField(cf.PF12)), pf13 = Convert.ToString(t.GetField(cf.PF13)), pf14 = Convert.ToString(t.GetField(cf.PF14)), pf15 = Convert.ToString(t.GetField(cf.PF15)), pf16 = Convert.ToString(t.GetField(cf.PF16)), pf17 = Convert.ToString(t.GetField(cf.PF17)), pf18 = Convert.ToString(t.GetField(cf.PF18)), pf19 = Convert.ToString(t.GetField(cf.PF19)), pf20 = Convert.ToString(t.GetField(cf.PF20)), evasf4 = Convert.ToString(t.GetField(cf.EVASF4)), evasf5 = Convert.ToString(t.GetField(cf.EVASF5)), id = Convert.ToString(t.ID), uid = Convert.ToString(t.UniqueID), guid = t.Guid, wpincludenull = (TrueOrFalse(WPDefinition(), Convert.ToString(t.GetField(cf.EVASF4)), WPLogic(), WPIncludeBlanks())), msincludenull = (TrueOrFalse(MSDefinition(), Convert.ToString(t.GetField(cf.EVASF5)), MSLogic(), MSIncludeBlanks())) })
                .ToList<object>();
        }
    }
}
