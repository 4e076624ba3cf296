/*
 * Builds a status spreadsheet in Excel from Microsoft Project tasks. Each task's configured Cobra,
 * EVAS and extra fields are read into one row per task. Work package tasks are then merged per
 * control account and work package, and milestone tasks are merged per milestone. The field
 * constants are resolved from settings into shared class fields first, because the row query reads
 * them. The merged and sorted rows fill a 42-column array, with warning text, that is written to a
 * new workbook in one range assignment. On cancel or when no rows qualify, Project calculation is
 * set to automatic before returning; on any exception the workbook is closed without saving and
 * the error is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// The status file grouped by work package (ChbStatusFileGBWP): its work package lines
        /// gather every detail task that has a work package code, not only the tasks that the
        /// EVAS work package definition picks.
        /// </summary>
        public void CobraStatusFileWP(List<Task> Tasks)
        {
            // Passes true so the work package query groups every non-summary task with a non-empty
            // work package field instead of filtering on IsWP.
            CobraStatusFile(Tasks, true);
        }

        /// <summary>
        /// With GroupByWP false, only tasks whose IsWP test passes become work package lines.
        /// Milestone lines are built the same way in both modes. The method exits early, with no
        /// Excel created, when no row qualifies or the user cancels during the fill loop.
        /// </summary>
        public void CobraStatusFile(List<Task> Tasks, bool GroupByWP = false)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Set only after the Excel objects exist, so the catch block tries to close and
            // release them only when there is something to release.
            var excelActivated = false;
            // Declared outside the try so the catch block can still reach them during cleanup.
            Excel.Worksheet worksheet = null;
            Excel.Workbooks workbooks = null;
            Excel.Workbook workbook = null;
            try
            {
                DateTime dttemp;

                // PF1 to PF20 are class fields. They must be resolved here, before the query below
                // runs, because the query reads them through GetField. Each setting name passes
                // through RP before Project maps it to a field constant.
                PF1 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF1), TaskFieldType);
                PF2 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF2), TaskFieldType);
                PF3 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF3), TaskFieldType);
                PF4 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF4), TaskFieldType);
                PF5 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF5), TaskFieldType);
                PF6 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF6), TaskFieldType);
                PF7 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF7), TaskFieldType);
                PF8 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF8), TaskFieldType);
                PF9 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF9), TaskFieldType);
                PF10 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF10), TaskFieldType);
                PF11 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF11), TaskFieldType);
                PF12 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF12), TaskFieldType);
                PF13 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF13), TaskFieldType);
                PF14 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF14), TaskFieldType);
                PF15 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF15), TaskFieldType);
                PF16 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF16), TaskFieldType);
                PF17 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF17), TaskFieldType);
                PF18 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF18), TaskFieldType);
                PF19 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF19), TaskFieldType);
                var PF20c = RP(TelreTix.Properties.Settings.Default.CAPF20);
                PF20 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.CAPF20), TaskFieldType);
                // Cobra1 to Cobra15 map, in the query below, to CA1, CA2, CA3, work package, EVT,
                // milestone number, milestone weight, percent complete, baseline start and finish,
                // actual start and finish, start, finish, and task name, in that order.
                Cobra1 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra1), TaskFieldType);
                Cobra2 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra2), TaskFieldType);
                Cobra3 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra3), TaskFieldType);
                Cobra4 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra4), TaskFieldType);
                Cobra5 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra5), TaskFieldType);
                Cobra6 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra6), TaskFieldType);
                Cobra7 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra7), TaskFieldType);
                Cobra8 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra8), TaskFieldType);
                Cobra9 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra9), TaskFieldType);
                Cobra10 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra10), TaskFieldType);
                Cobra11 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra11), TaskFieldType);
                Cobra12 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra12), TaskFieldType);
                Cobra13 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra13), TaskFieldType);
                Cobra14 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra14), TaskFieldType);
                Cobra15 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.Cobra15), TaskFieldType);
                // EVASF4 and EVASF5 supply the values that the work package and milestone
                // definitions test to set IsWP and IsMS.
                EVASF4 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.EVASF4), TaskFieldType);
                EVASF5 = App.FieldNameToFieldConstant(RP(TelreTix.Properties.Settings.Default.EVASF5), TaskFieldType);

                Progress.ChangeMessage("Finding Work Packages", "Finding Work Packages");
                // The counter is sized to the task list because ChangeLINQMessage is called once
                // for each projected row.
                Progress.ResetLINQCount(Tasks.Count);
                var step = "Gathering task information for All Tasks - Cannot be canceled";
                // Any date field that DateTime.TryParse rejects becomes DateTime.MaxValue, which
                // the fill loop later writes as "NA". ID joins the CA parts and the work package
                // with dashes: CA1 "A", CA2 "B", CA3 "C" and WP "W1" give "A-B-C-W1", and with
                // DoNotExportCA2 set they give "A-C-W1". Because ID always contains a dash, it is
                // never empty for a task row. ToList runs every Project field read once, here,
                // rather than each time the result is enumerated.
                var taskRows = (from t in Tasks
                                     where t != null
                                     let ca1 = Convert.ToString(t.GetField(Cobra1))
                                     let ca2 = (DoNotExportCA2 ? "" : Convert.ToString(t.GetField(Cobra2)))
                                     let ca3 = (DoNotExportCA3 ? "" : Convert.ToString(t.GetField(Cobra3)))
                                     let wp = Convert.ToString(t.GetField(Cobra4))
                                     let actualstart = t.GetField(Cobra11)
                                     let actualfinish = t.GetField(Cobra12)
                                     let baselinestart = t.GetField(Cobra9)
                                     let baselinefinish = t.GetField(Cobra10)
                                     select new
                                     {
                                         // Placed first in the projection so the progress call
                                         // happens for every task as the row is built.
                                         tType = Progress.ChangeLINQMessage(step),
                                         ActualStart = (DateTime.TryParse(actualstart, out dttemp) ? Convert.ToDateTime(actualstart) : System.DateTime.MaxValue),
                                         ActualFinish = (DateTime.TryParse(actualfinish, out dttemp) ? Convert.ToDateTime(actualfinish) : System.DateTime.MaxValue),
                                         EVT = Convert.ToString(t.GetField(Cobra5)),
                                         MSWeight = Convert.ToString(t.GetField(Cobra7)),
                                         TaskName = Convert.ToString(t.GetField(Cobra15)),
                                         MSNo = Convert.ToString(t.GetField(Cobra6)),
                                         CA1 = ca1,
                                         CA2 = ca2,
                                         CA3 = ca3,
                                         WorkPackage = wp,
                                         Start = (DateTime.TryParse(t.GetField(Cobra13), out dttemp) ? Convert.ToDateTime(t.GetField(Cobra13)) : DateTime.MaxValue),
                                         Finish = (DateTime.TryParse(t.GetField(Cobra14), out dttemp) ? Convert.ToDateTime(t.GetField(Cobra14)) : DateTime.MaxValue),
                                         PercentComplete = Convert.ToString(t.GetField(Cobra8)),
                                         ID = ca1 + "-" + (DoNotExportCA2 ? "" : ca2 + "-") + (DoNotExportCA3 ? "" : ca3 + "-") + wp,
                                         Summary = t.Summary,
                                         BaselineStart = (DateTime.TryParse(baselinestart, out dttemp) ? Convert.ToDateTime(baselinestart) : DateTime.MaxValue),
                                         BaselineFinish = (DateTime.TryParse(baselinefinish, out dttemp) ? Convert.ToDateTime(baselinefinish) : DateTime.MaxValue),
                                         BaselineCost = Convert.ToString(t.GetField(PjField.pjTaskBaselineCost)),
                                         AssignmentResType = String.Join(",", (from x in t.Assignments.Cast<Assignment>().ToList() select x.ResourceType).ToList()),
                                         CAP1 = Convert.ToString(t.GetField(PF1)),
                                         CAP2 = Convert.ToString(t.GetField(PF2)),
                                         CAP3 = Convert.ToString(t.GetField(PF3)),
                                         CAP4 = Convert.ToString(t.GetField(PF4)),
                                         CAP5 = Convert.ToString(t.GetField(PF5)),
                                         CAP6 = Convert.ToString(t.GetField(PF6)),
                                         CAP7 = Convert.ToString(t.GetField(PF7)),
                                         CAP8 = Convert.ToString(t.GetField(PF8)),
                                         CAP9 = Convert.ToString(t.GetField(PF9)),
                                         CAP10 = Convert.ToString(t.GetField(PF10)),
                                         CAP11 = Convert.ToString(t.GetField(PF11)),
                                         CAP12 = Convert.ToString(t.GetField(PF12)),
                                         CAP13 = Convert.ToString(t.GetField(PF13)),
                                         CAP14 = Convert.ToString(t.GetField(PF14)),
                                         CAP15 = Convert.ToString(t.GetField(PF15)),
                                         CAP16 = Convert.ToString(t.GetField(PF16)),
                                         CAP17 = Convert.ToString(t.GetField(PF17)),
                                         CAP18 = Convert.ToString(t.GetField(PF18)),
                                         CAP19 = Convert.ToString(t.GetField(PF19)),
                                         CAP20 = Convert.ToString(t.GetField(PF20)),
                                         WPCode = Convert.ToString(t.GetField(EVASF4)),
                                         MSCode = Convert.ToString(t.GetField(EVASF5)),
                                         tID = Convert.ToString(t.ID),
                                         tUID = Convert.ToString(t.UniqueID),
                                         Guid = t.Guid,
                                         IsWP = TrueOrFalse(WPDefinition(), Convert.ToString(t.GetField(EVASF4)), WPLogic(), WPIncludeBlanks()),
                                         IsMS = TrueOrFalse(MSDefinition(), Convert.ToString(t.GetField(EVASF5)), MSLogic(), MSIncludeBlanks())
                                     }).ToList();
                // When no task makes a work package or milestone row below, calculation is set back
                // to automatic before returning so Project is not left in manual mode.
                if (!taskRows.Any(t => !t.Summary && (t.IsMS || GroupByWP && t.WorkPackage != "") || !GroupByWP && t.IsWP))
                {
                    // The TopMost owner form keeps the message above Project and the progress
                    // window.
                    MessageBox.Show(new Form() { TopMost = true }, "No Records Found.  Check your Work Package field in Application Settings - Cobra Tab");
                    App.Calculation = PjCalculation.pjAutomatic;
                    return;
                }

                Progress.ChangeMessage("Finding Work Packages", "Finding Work Packages");
                // The counter is reset to the row count before the next LINQ pass, which calls
                // ChangeLINQMessage once per group.
                Progress.ResetLINQCount(taskRows.Count);
                step = "Gathering task information for tasks defined as Work Packages";
                // Only work package tasks (with GroupByWP, every detail task that has a work package)
                // are kept, one row per distinct CA and work package key.
                // The other fields come from the first task in the group, and NumWP counts the
                // tasks that were merged.
                var statusRows = (from t in taskRows
                         where GroupByWP ? !t.Summary && t.WorkPackage != "" : t.IsWP
                         group t by new { t.CA1, t.CA2, t.CA3, t.WorkPackage, t.ID } into g
                         select new
                         {
                             // MEVT keeps every member's EVT, comma-joined, so the fill loop can
                             // warn when one work package mixes EVTs. The milestone columns and
                             // BaselineCost stay empty on these rows. Because ID is built from
                             // CA1, CA2, CA3 and the work package, grouping on it adds no further
                             // split. Min over the dates ignores MaxValue gaps when any member has
                             // a date. Max returns MaxValue, shown as "NA", as soon as one member
                             // has no date: finishes of one real date and one unparsed value give
                             // "NA".
                             tType = Progress.ChangeLINQMessage(step),
                             CA1 = g.Key.CA1,
                             CA2 = g.Key.CA2,
                             CA3 = g.Key.CA3,
                             WorkPackage = g.Key.WorkPackage,
                             WPName = g.FirstOrDefault().TaskName,
                             MEVT = String.Join(",", g.Select(x => x.EVT)),
                             EVT = g.FirstOrDefault().EVT,
                             MS = "",
                             MSName = "",
                             MSWeight = "",
                             PercentComplete = g.FirstOrDefault().PercentComplete,
                             MinActualStart = g.Min(x => x.ActualStart),
                             MaxActualFinish = g.Max(x => x.ActualFinish),
                             MinStart = g.Min(x => x.Start),
                             MaxFinish = g.Max(x => x.Finish),
                             ID = g.Key.ID,
                             NumWP = g.Count(),
                             MinBaselineStart = g.Min(x => x.BaselineStart),
                             MaxBaselineFinish = g.Max(x => x.BaselineFinish),
                             BaselineCost = "",
                             ResourceType = g.FirstOrDefault().AssignmentResType,
                             CAP1 = g.FirstOrDefault().CAP1,
                             CAP2 = g.FirstOrDefault().CAP2,
                             CAP3 = g.FirstOrDefault().CAP3,
                             CAP4 = g.FirstOrDefault().CAP4,
                             CAP5 = g.FirstOrDefault().CAP5,
                             CAP6 = g.FirstOrDefault().CAP6,
                             CAP7 = g.FirstOrDefault().CAP7,
                             CAP8 = g.FirstOrDefault().CAP8,
                             CAP9 = g.FirstOrDefault().CAP9,
                             CAP10 = g.FirstOrDefault().CAP10,
                             CAP11 = g.FirstOrDefault().CAP11,
                             CAP12 = g.FirstOrDefault().CAP12,
                             CAP13 = g.FirstOrDefault().CAP13,
                             CAP14 = g.FirstOrDefault().CAP14,
                             CAP15 = g.FirstOrDefault().CAP15,
                             CAP16 = g.FirstOrDefault().CAP16,
                             CAP17 = g.FirstOrDefault().CAP17,
                             CAP18 = g.FirstOrDefault().CAP18,
                             CAP19 = g.FirstOrDefault().CAP19,
                             CAP20 = g.FirstOrDefault().CAP20,
                             tID = g.FirstOrDefault().tID,
                             tUID = g.FirstOrDefault().tUID,
                             Guid = g.FirstOrDefault().Guid,
                             IsWP = g.FirstOrDefault().IsWP,
                             IsMS = g.FirstOrDefault().IsMS,
                             Summary = g.FirstOrDefault().Summary
                         }).ToList();

                Progress.ChangeMessage("Finding Milestones", "Finding Milestones");
                Progress.ResetLINQCount(taskRows.Count);
                step = "Gathering task information for tasks defined as Milestones";
                // A milestone group merges only tasks that share CA parts, work package, EVT,
                // milestone number and task name. ID is set to "" here, which the fill loop uses
                // to tell milestone rows from work package rows.
                var milestoneRows = (from t in taskRows
                          where t.IsMS
                          where !t.Summary
                          group t by new { t.CA1, t.CA2, t.CA3, t.WorkPackage, t.EVT, t.MSNo, t.TaskName, t.ID } into g
                          select new
                          {
                              // MSWeight and BaselineCost take the string minimum of the group,
                              // compared as text rather than as numbers. MEVT is empty, so the EVT
                              // warning never fires on milestone rows.
                              tType = Progress.ChangeLINQMessage(step),
                              CA1 = g.Key.CA1,
                              CA2 = g.Key.CA2,
                              CA3 = g.Key.CA3,
                              WorkPackage = g.Key.WorkPackage,
                              WPName = "",
                              MEVT = "",
                              EVT = g.Key.EVT,
                              MS = g.Key.MSNo,
                              MSName = g.Key.TaskName,
                              MSWeight = g.Min(x => x.MSWeight),
                              PercentComplete = g.FirstOrDefault().PercentComplete,
                              MinActualStart = g.Min(x => x.ActualStart),
                              MaxActualFinish = g.Max(x => x.ActualFinish),
                              MinStart = g.Min(x => x.Start),
                              MaxFinish = g.Max(x => x.Finish),
                              ID = "",
                              NumWP = g.Count(),
                              MinBaselineStart = g.Min(x => x.BaselineStart),
                              MaxBaselineFinish = g.Max(x => x.BaselineFinish),
                              BaselineCost = g.Min(x => x.BaselineCost),
                              ResourceType = g.FirstOrDefault().AssignmentResType,
                              CAP1 = g.FirstOrDefault().CAP1,
                              CAP2 = g.FirstOrDefault().CAP2,
                              CAP3 = g.FirstOrDefault().CAP3,
                              CAP4 = g.FirstOrDefault().CAP4,
                              CAP5 = g.FirstOrDefault().CAP5,
                              CAP6 = g.FirstOrDefault().CAP6,
                              CAP7 = g.FirstOrDefault().CAP7,
                              CAP8 = g.FirstOrDefault().CAP8,
                              CAP9 = g.FirstOrDefault().CAP9,
                              CAP10 = g.FirstOrDefault().CAP10,
                              CAP11 = g.FirstOrDefault().CAP11,
                              CAP12 = g.FirstOrDefault().CAP12,
                              CAP13 = g.FirstOrDefault().CAP13,
                              CAP14 = g.FirstOrDefault().CAP14,
                              CAP15 = g.FirstOrDefault().CAP15,
                              CAP16 = g.FirstOrDefault().CAP16,
                              CAP17 = g.FirstOrDefault().CAP17,
                              CAP18 = g.FirstOrDefault().CAP18,
                              CAP19 = g.FirstOrDefault().CAP19,
                              CAP20 = g.FirstOrDefault().CAP20,
                              tID = g.FirstOrDefault().tID,
                              tUID = g.FirstOrDefault().tUID,
                              Guid = g.FirstOrDefault().Guid,
                              IsWP = g.FirstOrDefault().IsWP,
                              IsMS = g.FirstOrDefault().IsMS,
                              Summary = g.FirstOrDefault().Summary
                          }).ToList();
                // After this, statusRows holds work packages and milestones, so its Count equals
                // CombinedList.Count.
                statusRows.AddRange(milestoneRows);

                // Work package rows have MS "", which sorts before any milestone number. Each work
                // package line therefore comes just before its milestones when both share the same
                // CA and work package values.
                var CombinedList = (from t in statusRows orderby t.CA1, t.CA2, t.CA3, t.WorkPackage, t.MS select t).ToList();
                // Grouped on the work package value alone, across both row kinds and across
                // control accounts. One entry holds every non-empty resource type list for that
                // work package, comma-joined, so the fill loop can detect mixed types.
                var resourceTypeList = (from rl in CombinedList
                                        where rl.ResourceType != ""
                                        group rl by new { rl.WorkPackage } into g
                                        select new { WorkPackage = g.Key.WorkPackage, ResourceTypes = string.Join(",", g.Select(x => x.ResourceType)) }).ToList();

                // The list has 19 fixed headers, then the 20 raw CAPF setting names, then ID, UID
                // and GUID: 42 columns in all, matching bodyData indexes 0 to 41. If a column is
                // added, the indexes in the fill loop and the text column list further down must
                // move with it.
                String[] HeaderArray = { "CA1", "CA2", "CA3", "Work Package", "EVT", "MS_NO", "Desc", "MS Description", "MS Weight", "Baseline Start", "Baseline Finish", "Actual Start", "Actual Finish", "Start", "Finish", "EV % Complete", "ID (Resource File Link)", "Warning", "Resource Warning", TelreTix.Properties.Settings.Default.CAPF1, TelreTix.Properties.Settings.Default.CAPF2, TelreTix.Properties.Settings.Default.CAPF3, TelreTix.Properties.Settings.Default.CAPF4, TelreTix.Properties.Settings.Default.CAPF5, TelreTix.Properties.Settings.Default.CAPF6, TelreTix.Properties.Settings.Default.CAPF7, TelreTix.Properties.Settings.Default.CAPF8, TelreTix.Properties.Settings.Default.CAPF9, TelreTix.Properties.Settings.Default.CAPF10, TelreTix.Properties.Settings.Default.CAPF11, TelreTix.Properties.Settings.Default.CAPF12, TelreTix.Properties.Settings.Default.CAPF13, TelreTix.Properties.Settings.Default.CAPF14, TelreTix.Properties.Settings.Default.CAPF15, TelreTix.Properties.Settings.Default.CAPF16, TelreTix.Properties.Settings.Default.CAPF17, TelreTix.Properties.Settings.Default.CAPF18, TelreTix.Properties.Settings.Default.CAPF19, TelreTix.Properties.Settings.Default.CAPF20, "ID", "UID", "GUID" };

                // HeaderExcel is a shared field shaped as one row by N columns because a
                // multi-cell Range assignment takes a two-dimensional array.
                HeaderExcel = new string[1, HeaderArray.Length];
                for (int j = 0; j <= HeaderArray.GetUpperBound(0); j++) HeaderExcel[0, j] = HeaderArray[j];

                // Filled in memory and written to Excel in one assignment, rather than cell by
                // cell through COM.
                var bodyData = new dynamic[CombinedList.Count, HeaderArray.Count()];

                var count = CombinedList.Count; var i = 0;

                while (i < count)
                {
                // Progress is redrawn and cancel is checked only when UpdateElapsedTime reports
                // that the interval has passed. For i of 49 and count of 200, percent is 50/200 =
                // 0.25.
                if (Progress.UpdateElapsedTime(UpdateInterval))
                {
                    double percent = Math.Round((double)(i + 1) / (double)count, 2);
                    if (Progress.cancel)
                    {
                        // Cancelling here closes the progress form and returns before any Excel
                        // object is created, so there is nothing to release.
                        Progress.ProgressForm.Close();
                        Progress.ProgressForm.Dispose();
                        App.Calculation = PjCalculation.pjAutomatic;
                        return;
                    }
                    else
                    {
                        Progress.UpdateProgress(percent, "Step 1 of 1: Finding Tasks", (i + 1) + " of " + count + " tasks analyzed");
                        // Pumps the message queue so the progress form repaints and a Cancel click
                        // can be seen on the next check.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
                bodyData[i, 0] = CombinedList[i].CA1;
                bodyData[i, 1] = CombinedList[i].CA2;
                bodyData[i, 2] = CombinedList[i].CA3;
                bodyData[i, 3] = CombinedList[i].WorkPackage;
                bodyData[i, 4] = CombinedList[i].EVT;
                bodyData[i, 5] = CombinedList[i].MS;
                // Only one of WPName and MSName is filled on a given row; the other is the empty
                // string.
                bodyData[i, 6] = (CombinedList[i].WPName).Trim();
                bodyData[i, 7] = (CombinedList[i].MSName).Trim();
                // The weight text is cut from the first through the last character found in
                // NumCharArray, dropping anything outside that span. That substring is stored as a
                // number when IsDouble accepts it; otherwise the cell gets 0. Work package rows
                // have an empty weight, so IndexOfAny returns -1 and they get 0.
                if (CombinedList[i].MSWeight.IndexOfAny(NumCharArray) != -1 && IsDouble(CombinedList[i].MSWeight.Substring(CombinedList[i].MSWeight.IndexOfAny(NumCharArray), CombinedList[i].MSWeight.LastIndexOfAny(NumCharArray) - CombinedList[i].MSWeight.IndexOfAny(NumCharArray) + 1))) bodyData[i, 8] = Convert.ToDouble(CombinedList[i].MSWeight.Substring(CombinedList[i].MSWeight.IndexOfAny(NumCharArray), CombinedList[i].MSWeight.LastIndexOfAny(NumCharArray) - CombinedList[i].MSWeight.IndexOfAny(NumCharArray) + 1)); else bodyData[i, 8] = 0;
                // MaxValue marks a missing or merged-away date and is written as "NA". Real dates
                // are written as text in two-digit month/day/year form.
                if (CombinedList[i].MinBaselineStart == DateTime.MaxValue) bodyData[i, 9] = "NA"; else bodyData[i, 9] = CombinedList[i].MinBaselineStart.ToString("MM/dd/yy");
                if (CombinedList[i].MaxBaselineFinish == DateTime.MaxValue) bodyData[i, 10] = "NA"; else bodyData[i, 10] = CombinedList[i].MaxBaselineFinish.ToString("MM/dd/yy");
                if (CombinedList[i].MinActualStart == DateTime.MaxValue) bodyData[i, 11] = "NA"; else bodyData[i, 11] = CombinedList[i].MinActualStart.ToString("MM/dd/yy");
                if (CombinedList[i].MaxActualFinish == DateTime.MaxValue) bodyData[i, 12] = "NA"; else bodyData[i, 12] = CombinedList[i].MaxActualFinish.ToString("MM/dd/yy");
                if (CombinedList[i].MinStart == DateTime.MaxValue) bodyData[i, 13] = "NA"; else bodyData[i, 13] = CombinedList[i].MinStart.ToString("MM/dd/yy");
                if (CombinedList[i].MaxFinish == DateTime.MaxValue) bodyData[i, 14] = "NA"; else bodyData[i, 14] = CombinedList[i].MaxFinish.ToString("MM/dd/yy");
                bodyData[i, 15] = Convert.ToString(CombinedList[i].PercentComplete);
                bodyData[i, 16] = CombinedList[i].ID;
                // Warnings are appended to column 17, which starts null; string concatenation
                // treats the null as empty, so several warnings can stack on one line.
                if (CombinedList[i].NumWP > 1 && CombinedList[i].IsMS == false)
                    bodyData[i, 17] = bodyData[i, 17] + "Warning: Found " + Convert.ToString(CombinedList[i].NumWP) + " items that make up this line and it's not a Milestone.  ";
                // Only work package rows fill MEVT. For example, "A,B,A" reduces to the distinct
                // values A and B, which raises the mixed EVT warning.
                if (CombinedList[i].MEVT != "")
                {
                    var distinctItems = CombinedList[i].MEVT.Split(',').Distinct();
                    if (distinctItems.Count() > 1) 
                        bodyData[i, 17] = bodyData[i, 17] + "Warning: Found multiple EVTs in WP: " + string.Join(",", distinctItems) + "  ";
                }
                // A non-empty ID marks a work package row, which checks resource types across
                // every row sharing its work package value. Milestone rows, whose ID is "", check
                // only their own comma-joined assignment types.
                if (CombinedList[i].ID != "")
                {
                    var matches = resourceTypeList.Where(x => x.WorkPackage == CombinedList[i].WorkPackage).Select(x => x.ResourceTypes).FirstOrDefault();
                    if (matches != null)
                    {
                        var distinctItems = matches.Split(',').Distinct();
                        if (distinctItems.Count() > 1) 
                            bodyData[i, 18] = bodyData[i, 18] + "Warning: Found multiple Resource Types: " + string.Join(",", distinctItems) + "  ";
                    }
                }
                else
                if (CombinedList[i].ResourceType != "")
                    {
                            var distinctItems = CombinedList[i].ResourceType.Split(',').Distinct();
                            if (distinctItems.Count() > 1) 
                                bodyData[i, 18] = bodyData[i, 18] + "Warning: Found multiple Resource Types: " + string.Join(",", distinctItems) + "  ";
                    }
                // Columns 19 to 38 follow the CAPF1 to CAPF20 header order.
                bodyData[i, 19] = CombinedList[i].CAP1;
                bodyData[i, 20] = CombinedList[i].CAP2;
                bodyData[i, 21] = CombinedList[i].CAP3;
                bodyData[i, 22] = CombinedList[i].CAP4;
                bodyData[i, 23] = CombinedList[i].CAP5;
                bodyData[i, 24] = CombinedList[i].CAP6;
                bodyData[i, 25] = CombinedList[i].CAP7;
                bodyData[i, 26] = CombinedList[i].CAP8;
                bodyData[i, 27] = CombinedList[i].CAP9;
                bodyData[i, 28] = CombinedList[i].CAP10;
                bodyData[i, 29] = CombinedList[i].CAP11;
                bodyData[i, 30] = CombinedList[i].CAP12;
                bodyData[i, 31] = CombinedList[i].CAP13;
                bodyData[i, 32] = CombinedList[i].CAP14;
                bodyData[i, 33] = CombinedList[i].CAP15;
                bodyData[i, 34] = CombinedList[i].CAP16;
                bodyData[i, 35] = CombinedList[i].CAP17;
                bodyData[i, 36] = CombinedList[i].CAP18;
                bodyData[i, 37] = CombinedList[i].CAP19;
                bodyData[i, 38] = CombinedList[i].CAP20;
                // ID, UID and GUID come from the first task of each group, so they identify one
                // task even when several were merged.
                bodyData[i, 39] = CombinedList[i].tID;
                bodyData[i, 40] = CombinedList[i].tUID;
                bodyData[i, 41] = CombinedList[i].Guid;
                i++;
                }


                Progress.UpdateProgress(.95, "WP and MS Calc Complete", "WP and MS Calc Complete");
                Progress.ChangeMessage("Creating Excel File", "Creating Excel File");

                    // xlApp is a shared field, so the catch block can reach the application
                    // object.
                    xlApp = new Microsoft.Office.Interop.Excel.Application();
                    workbooks = xlApp.Workbooks;
                    workbook = workbooks.Add(Type.Missing);
                    // Taken from the application's Worksheets, which refers to the workbook just
                    // added because that workbook is the active one.
                    worksheet = xlApp.Worksheets[1];
                    Excel.Range formatRange;
                    excelActivated = true;

                    worksheet.Name = "Cobra Status File";



                // Excel columns are 1-based, so 1 to 4 are the CA and work package columns and 20
                // to 23 are the first four CAPF columns. They are set to text format ("@") before
                // the data is written so Excel keeps those values as text instead of converting
                // them to numbers or dates.
                var dtCols = new List<int>();
                    dtCols.Add(1); dtCols.Add(2); dtCols.Add(3); dtCols.Add(4); dtCols.Add(20); dtCols.Add(21); dtCols.Add(22); dtCols.Add(23);
                    foreach (var x in dtCols)
                    {
                        formatRange = worksheet.Columns[x];
                        formatRange.NumberFormat = "@";
                    }

                    // Body data goes in at row 1 first. The row inserted next pushes it down to
                    // row 2, which frees row 1 for the header.
                    worksheet.Range[worksheet.Cells[1, 1], worksheet.Cells[statusRows.Count, HeaderArray.Count()]] = bodyData;

                    Excel.Range firstRow = worksheet.Rows[1];
                    firstRow.Insert(Type.Missing, Type.Missing);


                    // The column count comes from the header array, so the header range always
                    // matches HeaderExcel's width.
                    var columns = (HeaderExcel.GetUpperBound(1) + 1);
                    worksheet.Range[worksheet.Cells[1, 1], worksheet.Cells[1, columns]] = HeaderExcel;

                    worksheet.Columns.AutoFit();

                    // Excel is left open and visible for the user; the references below are
                    // released without calling Quit.
                    xlApp.Visible = true;

                    Marshal.FinalReleaseComObject(worksheet);
                    Marshal.FinalReleaseComObject(workbook);
                    Marshal.FinalReleaseComObject(workbooks);
                    Marshal.FinalReleaseComObject(xlApp);

                    MessageBox.Show(new Form() { TopMost = true }, "Activity File Complete!", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                if (excelActivated)
                {
                    try
                    {
                        // Collecting and finalizing first lets any leftover runtime callable
                        // wrappers release their COM references before the workbook is closed.
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        
                        xlApp.Visible = true;

                        // Passing 0 as SaveChanges closes the workbook without saving the partial
                        // output.
                        workbook.Close(0, Type.Missing, Type.Missing);
                        xlApp.Quit();

                        // Any failure in this cleanup is swallowed by the empty catch below, so
                        // the error message still reaches the user.
                        Marshal.FinalReleaseComObject(worksheet);
                        Marshal.FinalReleaseComObject(workbook);
                        Marshal.FinalReleaseComObject(workbooks);
                        Marshal.FinalReleaseComObject(xlApp);

                    }
                    catch
                    {
                    }
                }
                // The full exception text is shown, because most failures here come from Cobra
                // field names that Project cannot resolve or read.
                MessageBox.Show(new Form() { TopMost = true }, "Cobra tab in Application Settings yeild \r\nincorrect results.\r\nMake sure your fields are valid. \r\n\r\n" + ex.ToString() + " " + ex.Message);
            }
            // Reached after success or after a handled exception; the early returns above leave
            // the method before this line.
            Cursor.Current = Cursors.Default;
        }
    }
}
