/*
 * Reads the tasks of a Microsoft Project plan into a per-task table and per-task records, scores
 * them, and reports the results in an Excel workbook. WorkInProgressReport_Load first copies field
 * ids from the settings into this class's members through FieldFromSetting and sets the shared
 * CommonFunctions.progressDate; both DtEVASCommon and GatherTasks call it before reading any task.
 * DtEVASCommon builds a ProjectData DataTable of field text, SPI and CPI values, status strings
 * and classification flags. HC14 and EVAS turn gathered records into CheckResult entries through
 * Check and Index, and WriteReport writes one sheet per flagged check plus a Summary sheet. EVAS
 * also calls DtEVASCommon to find planning packages with progress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;

namespace TelreTix
{
    internal partial class EVASCommon
    {
        /// <summary>
        /// Builds one row per kept task of the project active in the given Project application.
        /// With CommonFunctions.InternalRun set it returns a table with no columns at all. On any
        /// exception it logs and returns null. A caller can therefore get rows, an empty schema or
        /// null, and must tell them apart.
        /// </summary>
        public DataTable DtEVASCommon(Microsoft.Office.Interop.MSProject.Application baseline)
        {
            // Nothing is read from Project on this path. The returned table has no columns, so a
            // caller that looks for a column, as EVAS does with "PP", skips its work.
            if (CommonFunctions.InternalRun)
            {
                var dt = new DataTable("ProjectData");
                return dt;
            }

            // Only serves as the out target of the DateTime.TryParse tests in the query; the date
            // itself is taken by a second Convert.ToDateTime call.
            DateTime dttemp;

            try
            {
                #region datatable define columns
                // Has the same table name as the InternalRun table. The column objects are created
                // first and only appended to dt.Columns further down, so the order of the Add
                // calls, not of these declarations, sets each column's ordinal.
                var dt = new DataTable("ProjectData");

                var IDColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.Int32"),
                    ColumnName = "ID"
                };
                // Holds the live Project Task object itself, so code reading a row can reach the
                // task and not just the copied field values.
                var dvColumn = new DataColumn
                {
                    DataType = typeof(Task),
                    ColumnName = "dv"
                };
                var UIDColumn = new DataColumn //notice I am creating these as temporary variables and only adding them to the collection
                {
                    DataType = System.Type.GetType("System.Int32"),
                    ColumnName = "UID"
                };
                var ExternalTaskColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "ExternalTask"
                };
                var SummaryColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Summary"
                };
                var BLSColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime, but "NA" when not set
                    ColumnName = "BaselineStart"
                };
                var BLFColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime, but "NA" when not set
                    ColumnName = "BaselineFinish"
                };
                var BLDColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime
                    ColumnName = "BaselineDuration"
                };
                // Decimal column; CheckCompletionPercentages later overwrites it with 100 for
                // every row whose TaskStatus is FINISHED.
                var PCColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.Decimal"),
                    ColumnName = "PercentComplete"
                };
                var AFColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime, but "NA" when not set
                    ColumnName = "ActualFinish"
                };
                var MSColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.Boolean
                    ColumnName = "Milestone"
                };
                var ConstraintTypeColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.Short
                    ColumnName = "ConstraintType"
                };
                var ASColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime, but "NA" when not set
                    ColumnName = "ActualStart"
                };
                // PF1 to PF20 hold the text of the task fields whose ids are in the members PF1 to
                // PF20, which are loaded from the HC14F1 to HC14F20 settings.
                var PFColumn1 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF1"
                };
                var PFColumn2 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF2"
                };
                var PFColumn3 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF3"
                };
                var PFColumn4 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF4"
                };
                var PFColumn5 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF5"
                };
                var PFColumn6 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF6"
                };
                var PFColumn7 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF7"
                };
                var PFColumn8 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF8"
                };
                var PFColumn9 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF9"
                };
                var PFColumn10 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF10"
                };
                var PFColumn11 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF11"
                };
                var PFColumn12 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF12"
                };
                var PFColumn13 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF13"
                };
                var PFColumn14 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF14"
                };
                var PFColumn15 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF15"
                };
                var PFColumn16 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF16"
                };
                var PFColumn17 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF17"
                };
                var PFColumn18 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF18"
                };
                var PFColumn19 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF19"
                };
                var PFColumn20 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "PF20"
                };

                // Cobra1 to Cobra15 hold the text of the fields named by the Cobra1 to Cobra15
                // settings; Cobra9, Cobra10, Cobra13 and Cobra14 are also parsed into the "dt"
                // columns added below.
                var CobraColumn1 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra1"
                };
                var CobraColumn2 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra2"
                };
                var CobraColumn3 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra3"
                };
                var CobraColumn4 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra4"
                };
                var CobraColumn5 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra5"
                };
                var CobraColumn6 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra6"
                };
                var CobraColumn7 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra7"
                };
                var CobraColumn8 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra8"
                };
                var CobraColumn9 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra9"
                };
                var CobraColumn10 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra10"
                };
                var CobraColumn11 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra11"
                };
                var CobraColumn12 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra12"
                };
                var CobraColumn13 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra13"
                };
                var CobraColumn14 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra14"
                };
                var CobraColumn15 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "Cobra15"
                };

                // Text of the EVASF6 field, which the query also feeds to both the Z1 and the XY
                // classification.
                var EVASF6Column = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "EVASF6"
                };
                // Filled with the joined Cobra1, Cobra2 and Cobra3 text built in the query.
                var MainDateString = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = "MainDateString"
                };
                var TDColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime
                    ColumnName = "Duration"
                };

                var STColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.DateTime"),
                    ColumnName = "Start"
                };
                var FTColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.DateTime"),
                    ColumnName = "Finish"
                };
                var PREDCol = new DataColumn
                {
                    DataType = typeof(Tasks),
                    ColumnName = "PREDECESORS"
                };
                var SUCCCol = new DataColumn
                {
                    DataType = typeof(Tasks),
                    ColumnName = "SUCCESORS"
                };
                // PRSuccessors and PRPredecessors hold Project Tasks collections, the successor
                // and predecessor tasks of the row's task.
                var PRSuccessors = new DataColumn
                {
                    DataType = typeof(Tasks),
                    ColumnName = "PRSuccessors"
                };
                var PRPredecessors = new DataColumn
                {
                    DataType = typeof(Tasks),
                    ColumnName = "PRPredecessors"
                };
                // Both columns are typed TaskDependencies, and the row loop stores the same
                // collection of the task's links in each.
                var HasFSSuccessors = new DataColumn
                {
                    DataType = typeof(TaskDependencies),
                    ColumnName = "HasFSSuccessors"
                };
                var HasFFPredecessors = new DataColumn
                {
                    DataType = typeof(TaskDependencies),
                    ColumnName = "HasFFPredecessors"
                };
                // Holds the task's Assignments collection, not resource name text; the loop writes
                // it through the key "resourceNames".
                var resourceNames = new DataColumn
                {
                    DataType = typeof(Assignments),
                    ColumnName = "ResourceNames"
                };
                // The Add order fixes column ordinals: Duration is appended before MainDateString
                // although it is declared after it.
                dt.Columns.Add(IDColumn);
                dt.Columns.Add(dvColumn);
                dt.Columns.Add(UIDColumn);
                dt.Columns.Add(ExternalTaskColumn);
                dt.Columns.Add(SummaryColumn);
                dt.Columns.Add(BLSColumn);
                dt.Columns.Add(BLFColumn);
                dt.Columns.Add(BLDColumn);
                dt.Columns.Add(PCColumn);
                dt.Columns.Add(AFColumn);
                dt.Columns.Add(MSColumn);
                dt.Columns.Add(ConstraintTypeColumn);
                dt.Columns.Add(ASColumn);
                dt.Columns.Add(PFColumn1);
                dt.Columns.Add(PFColumn2);
                dt.Columns.Add(PFColumn3);
                dt.Columns.Add(PFColumn4);
                dt.Columns.Add(PFColumn5);
                dt.Columns.Add(PFColumn6);
                dt.Columns.Add(PFColumn7);
                dt.Columns.Add(PFColumn8);
                dt.Columns.Add(PFColumn9);
                dt.Columns.Add(PFColumn10);
                dt.Columns.Add(PFColumn11);
                dt.Columns.Add(PFColumn12);
                dt.Columns.Add(PFColumn13);
                dt.Columns.Add(PFColumn14);
                dt.Columns.Add(PFColumn15);
                dt.Columns.Add(PFColumn16);
                dt.Columns.Add(PFColumn17);
                dt.Columns.Add(PFColumn18);
                dt.Columns.Add(PFColumn19);
                dt.Columns.Add(PFColumn20);
                dt.Columns.Add(CobraColumn1);
                dt.Columns.Add(CobraColumn2);
                dt.Columns.Add(CobraColumn3);
                dt.Columns.Add(CobraColumn4);
                dt.Columns.Add(CobraColumn5);
                dt.Columns.Add(CobraColumn6);
                dt.Columns.Add(CobraColumn7);
                dt.Columns.Add(CobraColumn8);
                dt.Columns.Add(CobraColumn9);
                dt.Columns.Add(CobraColumn10);
                dt.Columns.Add(CobraColumn11);
                dt.Columns.Add(CobraColumn12);
                dt.Columns.Add(CobraColumn13);
                dt.Columns.Add(CobraColumn14);
                dt.Columns.Add(CobraColumn15);
                dt.Columns.Add(EVASF6Column);

                dt.Columns.Add(TDColumn);
                dt.Columns.Add(MainDateString);
                dt.Columns.Add(STColumn);
                dt.Columns.Add(FTColumn);
                dt.Columns.Add(PREDCol);
                dt.Columns.Add(SUCCCol);

                dt.Columns.Add(PRSuccessors);
                dt.Columns.Add(PRPredecessors);

                dt.Columns.Add(HasFSSuccessors);
                dt.Columns.Add(HasFFPredecessors);
                dt.Columns.Add(resourceNames);

                // Columns added by name alone get type string, so SPI and CPI hold a two-decimal
                // number as text or "NA".
                dt.Columns.Add("SPI");
                dt.Columns.Add("CPI");

                // TaskStatus gets CommonFunctions.FINISHED, COMPLETE, REMAIN or NOT_STARTED;
                // CheckCompletionPercentages keys on FINISHED in this column.
                dt.Columns.Add("TaskStatus");

                // Takes the same four values as TaskStatus, but once a task is not finished by the
                // progress date the value comes from percent complete alone.
                dt.Columns.Add("OnlyStatus");

                // Text columns for the four parsed Cobra dates; a DateTime stored here is kept in
                // its string form.
                dt.Columns.Add("Cobra13 dt");
                dt.Columns.Add("Cobra14 dt");

                dt.Columns.Add("Cobra9 dt");
                dt.Columns.Add("Cobra10 dt");

                // The twelve Boolean columns DS to DJ hold the CommonFunctions.TrueOrFalse results
                // computed per task in the query; EVAS reads "PP".
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "DS"
                });


                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "LE"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "PP"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "WP"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "M1"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "EVT"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "Z1"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "XY"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "SMT"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "SVT"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "CED"
                });
                dt.Columns.Add(new DataColumn
                {
                    DataType = System.Type.GetType("System.Boolean"), //System.Boolean
                    ColumnName = "DJ"
                });

                #endregion



                // Must come before the query: it sets the field ids the query passes to GetField
                // and the CommonFunctions.progressDate that the SPI, CPI and status tests compare
                // against.
                WorkInProgressReport_Load(baseline);

                // Message handed to Progress.ChangeLINQMessage for each record the query produces.
                var step = "Load tasks";
                // In the query a task that is not external always passes; an external task passes
                // only when this flag is true.
                var CheckExternalTasks = CommonFunctions.CheckExternalTasks();
                // A task whose PFExclude field text equals this marker is left out of the table;
                // null entries, which Project gives for blank rows, are left out too.
                var excludeMarker = CommonFunctions.PFExcludeValue();

                //https://msdn.microsoft.com/en-us/library/bb341064.aspx  LINQ Converting Types
                #region tasks

                var tasks = from Task t in baseline.ActiveProject.Tasks
                            where t != null
                            where t.ExternalTask == false || t.ExternalTask == CheckExternalTasks
                            where Convert.ToString(t.GetField(PFExclude)) != excludeMarker
                            select new
                            {
                                // The select runs once for every task that passes the filters.
                                // Each field is read with GetField and turned into text, and the
                                // four Cobra date fields fall back to DateTime.MaxValue when their
                                // text is not a date. The twelve flags come from TrueOrFalse with
                                // a definition, a field text, a logic setting and a blanks
                                // setting. The field pairs are EVASF1 for DS, EVASF2 LE, EVASF3
                                // PP, EVASF4 WP, EVASF5 M1, EVASF12 EVT, EVASF6 for both Z1 and
                                // XY, EVASF7 SMT, EVASF8 SVT, EVASF9 CED and EVASF10 DJ.
                                ProgressStep = Progress.ChangeLINQMessage(step),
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
                                PF1 = Convert.ToString(t.GetField(PF1)),
                                PF2 = Convert.ToString(t.GetField(PF2)),
                                PF3 = Convert.ToString(t.GetField(PF3)),
                                PF4 = Convert.ToString(t.GetField(PF4)),
                                PF5 = Convert.ToString(t.GetField(PF5)),
                                PF6 = Convert.ToString(t.GetField(PF6)),
                                PF7 = Convert.ToString(t.GetField(PF7)),
                                PF8 = Convert.ToString(t.GetField(PF8)),
                                PF9 = Convert.ToString(t.GetField(PF9)),
                                PF10 = Convert.ToString(t.GetField(PF10)),
                                PF11 = Convert.ToString(t.GetField(PF11)),
                                PF12 = Convert.ToString(t.GetField(PF12)),
                                PF13 = Convert.ToString(t.GetField(PF13)),
                                PF14 = Convert.ToString(t.GetField(PF14)),
                                PF15 = Convert.ToString(t.GetField(PF15)),
                                PF16 = Convert.ToString(t.GetField(PF16)),
                                PF17 = Convert.ToString(t.GetField(PF17)),
                                PF18 = Convert.ToString(t.GetField(PF18)),
                                PF19 = Convert.ToString(t.GetField(PF19)),
                                PF20 = Convert.ToString(t.GetField(PF20)),

                                Cobra1 = Convert.ToString(t.GetField(Cobra1)),
                                Cobra2 = Convert.ToString(t.GetField(Cobra2)),
                                Cobra3 = Convert.ToString(t.GetField(Cobra3)),
                                Cobra4 = Convert.ToString(t.GetField(Cobra4)),
                                Cobra5 = Convert.ToString(t.GetField(Cobra5)),
                                Cobra6 = Convert.ToString(t.GetField(Cobra6)),
                                Cobra7 = Convert.ToString(t.GetField(Cobra7)),
                                Cobra8 = Convert.ToString(t.GetField(Cobra8)),
                                Cobra9 = Convert.ToString(t.GetField(Cobra9)),
                                Cobra10 = Convert.ToString(t.GetField(Cobra10)),
                                Cobra11 = Convert.ToString(t.GetField(Cobra11)),
                                Cobra12 = Convert.ToString(t.GetField(Cobra12)),
                                Cobra13 = Convert.ToString(t.GetField(Cobra13)),
                                Cobra14 = Convert.ToString(t.GetField(Cobra14)),
                                Cobra15 = Convert.ToString(t.GetField(Cobra15)),

                                EVASF6 = Convert.ToString(t.GetField(EVASF6)),

                                MainDateString = Convert.ToString(
                                    t.GetField(Cobra1)) +
                                      (DoNotExportCA2
                                          ? ""
                                          : "-" + Convert.ToString(t.GetField(Cobra2))) +
                                      (DoNotExportCA3
                                          ? ""
                                          : "-" + Convert.ToString(t.GetField(Cobra3))),
                                Cobra4Field = Convert.ToString(t.GetField(Cobra4)),

                                ActualStartDate = Convert.ToString(t.ActualStart) != "NA"
                                          ? Convert.ToDateTime(t.ActualStart)
                                          : DateTime.MaxValue,
                                ActualFinishDate = Convert.ToString(t.ActualFinish) != "NA"
                                          ? Convert.ToDateTime(t.ActualFinish)
                                          : DateTime.MaxValue,
                                Cobra13Date = !DateTime.TryParse(t.GetField(Cobra13), out dttemp)
                                          ? DateTime.MaxValue
                                          : Convert.ToDateTime(t.GetField(Cobra13)),
                                Cobra14Date = !DateTime.TryParse(t.GetField(Cobra14), out dttemp)
                                          ? DateTime.MaxValue
                                          : Convert.ToDateTime(t.GetField(Cobra14)),
                                Cobra9Date = !DateTime.TryParse(t.GetField(Cobra9), out dttemp)
                                          ? DateTime.MaxValue
                                          : Convert.ToDateTime(t.GetField(Cobra9)),
                                Cobra10Date = !DateTime.TryParse(t.GetField(Cobra10), out dttemp)
                                          ? DateTime.MaxValue
                                          : Convert.ToDateTime(t.GetField(Cobra10)),


                                DS = CommonFunctions.TrueOrFalse(CommonFunctions.DiscreteDefinition(),
                                                            Convert.ToString(t.GetField(EVASF1)),
                                                            CommonFunctions.DiscreteLogic(),
                                                            CommonFunctions.DiscreteIncludeBlanks()),
                                LE = CommonFunctions.TrueOrFalse(CommonFunctions.LOEDefinition(),
                                                       Convert.ToString(t.GetField(EVASF2)),
                                                       CommonFunctions.LOELogic(),
                                                       CommonFunctions.LOEIncludeBlanks()),
                                PP = CommonFunctions.TrueOrFalse(CommonFunctions.PPDefinition(),
                                                       Convert.ToString(t.GetField(EVASF3)),
                                                       CommonFunctions.PPLogic(), CommonFunctions.PPIncludeBlanks()),
                                WP = CommonFunctions.TrueOrFalse(CommonFunctions.WPDefinition(),
                                                       Convert.ToString(t.GetField(EVASF4)),
                                                       CommonFunctions.WPLogic(), CommonFunctions.WPIncludeBlanks()),
                                M1 = CommonFunctions.TrueOrFalse(CommonFunctions.MSDefinition(),
                                                       Convert.ToString(t.GetField(EVASF5)),
                                                       CommonFunctions.MSLogic(), CommonFunctions.MSIncludeBlanks()),
                                EVT = CommonFunctions.TrueOrFalse(CommonFunctions.EVTDefinition(),
                                                       Convert.ToString(t.GetField(EVASF12)),
                                                       CommonFunctions.EVTLogic(), CommonFunctions.EVTIncludeBlanks()),
                                Z1 = CommonFunctions.TrueOrFalse(CommonFunctions.Z1Definition(),
                                                       Convert.ToString(t.GetField(EVASF6)),
                                                       CommonFunctions.Z1Logic(), CommonFunctions.Z1IncludeBlanks()),
                                XY = CommonFunctions.TrueOrFalse(CommonFunctions.XYDefinition(),
                                                       Convert.ToString(t.GetField(EVASF6)),
                                                       CommonFunctions.XYLogic(), CommonFunctions.XYIncludeBlanks()),
                                SMT = CommonFunctions.TrueOrFalse(CommonFunctions.SMTDefinition(),
                                                       Convert.ToString(t.GetField(EVASF7)),
                                                       CommonFunctions.SMTLogic(), CommonFunctions.SMTIncludeBlanks()),
                                SVT = CommonFunctions.TrueOrFalse(CommonFunctions.SVTDefinition(),
                                                       Convert.ToString(t.GetField(EVASF8)),
                                                       CommonFunctions.SVTLogic(), CommonFunctions.SVTIncludeBlanks()),
                                CED = CommonFunctions.TrueOrFalse(CommonFunctions.CPDefinition(),
                                                       Convert.ToString(t.GetField(EVASF9)),
                                                       CommonFunctions.CPLogic(), CommonFunctions.CPIncludeBlanks()),
                                DJ = CommonFunctions.TrueOrFalse(CommonFunctions.DJDefinition(),
                                                       Convert.ToString(t.GetField(EVASF10)),
                                                       CommonFunctions.DJLogic(), CommonFunctions.DJIncludeBlanks())
                            };

                #endregion

                // Count() enumerates the deferred query, and the foreach enumerates it again, so
                // every Project read and progress message in the select happens once per pass.
                // With no task kept, the table is returned with all its columns and no rows.
                if (tasks == null || tasks.Count() < 1)
                {
                    return dt;
                }

                foreach (var at in tasks)
                {
                    // NewRow only creates a row with this table's columns; the row joins dt.Rows
                    // at the Add after all its values are set.
                    var nr = dt.NewRow();

                    #region nr

                    // The PF, Cobra and EVASF6 columns are named after the record members they
                    // hold, the names written here.
                    nr["ID"] = at.Task.ID;
                    // The Task object is stored as is, so the row keeps a reference into the open
                    // project.
                    nr["dv"] = at.Task;
                    nr["UID"] = at.UniqueID;
                    nr["ExternalTask"] = at.ExternalTask;
                    nr["Summary"] = at.Summary;
                    // The baseline, actual, milestone and constraint values go into text columns,
                    // so an unset Project date lands as the text "NA".
                    nr["BaselineStart"] = at.BaselineStart;
                    nr["BaselineFinish"] = at.BaselineFinish;
                    nr["BaselineDuration"] = at.BaselineDuration;
                    nr["PercentComplete"] = at.PercentComplete;
                    nr["ActualFinish"] = at.ActualFinish;
                    nr["Milestone"] = at.Milestone;
                    nr["ConstraintType"] = at.ConstraintType;
                    nr["ActualStart"] = at.ActualStart;

                    nr["PF1"] = at.PF1;
                    nr["PF2"] = at.PF2;
                    nr["PF3"] = at.PF3;
                    nr["PF4"] = at.PF4;
                    nr["PF5"] = at.PF5;
                    nr["PF6"] = at.PF6;
                    nr["PF7"] = at.PF7;
                    nr["PF8"] = at.PF8;
                    nr["PF9"] = at.PF9;
                    nr["PF10"] = at.PF10;
                    nr["PF11"] = at.PF11;
                    nr["PF12"] = at.PF12;
                    nr["PF13"] = at.PF13;
                    nr["PF14"] = at.PF14;
                    nr["PF15"] = at.PF15;
                    nr["PF16"] = at.PF16;
                    nr["PF17"] = at.PF17;
                    nr["PF18"] = at.PF18;
                    nr["PF19"] = at.PF19;
                    nr["PF20"] = at.PF20;

                    nr["Cobra1"] = at.Cobra1;
                    nr["Cobra2"] = at.Cobra2;
                    nr["Cobra3"] = at.Cobra3;
                    nr["Cobra4"] = at.Cobra4;
                    nr["Cobra5"] = at.Cobra5;
                    nr["Cobra6"] = at.Cobra6;
                    nr["Cobra7"] = at.Cobra7;
                    nr["Cobra8"] = at.Cobra8;
                    nr["Cobra9"] = at.Cobra9;
                    nr["Cobra10"] = at.Cobra10;
                    nr["Cobra11"] = at.Cobra11;
                    nr["Cobra12"] = at.Cobra12;
                    nr["Cobra13"] = at.Cobra13;
                    nr["Cobra14"] = at.Cobra14;
                    nr["Cobra15"] = at.Cobra15;

                    nr["EVASF6"] = at.EVASF6;

                    // Example: Cobra1 "A", Cobra2 "B" and Cobra3 "C" give "A-B-C". With
                    // DoNotExportCA3 set the result is "A-B", and with both flags set it is just
                    // "A".
                    nr["MainDateString"] = at.MainDateString;
                    nr["Duration"] = at.Duration;
                    nr["Start"] = at.Start;
                    nr["Finish"] = at.Finish;

                    // The predecessor and successor Tasks collections go to the PR columns.
                    nr["PRPredecessors"] = at.PredecessorTasks;
                    nr["PRSuccessors"] = at.SuccessorTasks;
                    // Both dependency columns receive the same TaskDependencies collection, which
                    // holds the task's links in either direction.
                    nr["HasFSSuccessors"] = at.TaskDependencies;
                    nr["HasFFPredecessors"] = at.TaskDependencies;

                    // The key "resourceNames" reaches the column "ResourceNames" because DataRow
                    // lookup by name falls back to a case-insensitive match.
                    nr["resourceNames"] = at.Assignments;
                    // SPI is worked out only for a task in progress: it has an actual start on or
                    // before the progress date and no actual finish, where DateTime.MaxValue means
                    // unset. A task not yet started, one started after the progress date, or a
                    // finished task gets "NA".
                    nr["SPI"] = at.ActualStartDate != DateTime.MaxValue && at.ActualStartDate <= CommonFunctions.progressDate && at.ActualFinishDate == DateTime.MaxValue
                         ? SPI(Convert.ToString(at.Duration),
                               Convert.ToString(at.BaselineDuration), Convert.ToString(at.BaselineWork))
                         : "NA";
                    // CPI uses the same in-progress test. Percent complete, duration, baseline
                    // work and baseline cost are passed as text and parsed inside CPI.
                    nr["CPI"] = at.ActualStartDate != DateTime.MaxValue && at.ActualStartDate <= CommonFunctions.progressDate && at.ActualFinishDate == DateTime.MaxValue
                         ? CPI(Convert.ToString(at.PercentComplete), Convert.ToString(at.Duration),
                               Convert.ToString(at.BaselineWork), Convert.ToString(at.BaselineCost))
                         : "NA";

                    #region taskstatus
                    //90% time reached or beyond - regardless of finish date
                    var progressAdjusted =
                        (CommonFunctions.progressDate.Date == CommonFunctions.StatusDate().Date &&
                         Convert.ToString(at.BaselineStart) != "NA"
                            ? CommonFunctions.IfNA(Convert.ToString(at.BaselineDuration))
                            : CommonFunctions.Duration100pct(DateTime.Parse(Convert.ToString(at.ActualStartDate)),
                                                             DateTime.Parse(Convert.ToString(at.ActualFinishDate))));

                    //finished and has finish date available, task duration 
                    var finishedEarly =
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) <= CommonFunctions.progressDate &&
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) !=
                        DateTime.Parse("1/1/1984 12:00 AM");


                    // finishedEarly is true only for an actual finish on or before the progress
                    // date that also differs from the fixed date it is compared with. An unset
                    // finish is DateTime.MaxValue and never qualifies, and OnlyFinishRemaining
                    // then decides the status.
                    var remaining = OnlyFinishRemaining(Convert.ToString(at.PercentComplete), Convert.ToString(at.ActualFinishDate));

                    // Example: an actual finish one day before the progress date gives FINISHED,
                    // and one day after gives COMPLETE from OnlyFinishRemaining. No finish at 40%
                    // gives REMAIN, and no finish at 0% gives NOT_STARTED.
                    nr["TaskStatus"] = finishedEarly
                                   ? CommonFunctions.FINISHED
                                   : remaining;
                    #endregion

                    #region onlystatus
                    //90% time reached or beyond - regardless of finish date
                    var progressAdjusted2 =
                        (CommonFunctions.progressDate.Date == CommonFunctions.StatusDate().Date &&
                         Convert.ToString(at.BaselineStart) != "NA"
                            ? CommonFunctions.IfNA(Convert.ToString(at.BaselineDuration))
                            : CommonFunctions.Duration100pct(DateTime.Parse(Convert.ToString(at.ActualStartDate)),
                                                             DateTime.Parse(Convert.ToString(at.ActualFinishDate))));

                    //finished and has finish date available, task duration 
                    var finishedEarly2 =
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) <= CommonFunctions.progressDate &&
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) !=
                        DateTime.Parse("1/1/1984 12:00 AM");


                    var remaining2 = OnlyFinishRemaining(Convert.ToString(at.PercentComplete), Convert.ToString(at.ActualFinishDate));

                    // Unlike TaskStatus, a task not finished by the progress date is judged by
                    // percent alone: above 0 and not 100 gives REMAIN, 0 or below gives
                    // NOT_STARTED, and 100 or more gives COMPLETE. So a task at 50% with an actual
                    // finish after the progress date is COMPLETE in TaskStatus but REMAIN here.
                    nr["OnlyStatus"] = finishedEarly2
                                   ? CommonFunctions.FINISHED
                                   : (Convert.ToDouble(
                                           CommonFunctions.StringNADefaultZeroToDouble(Convert.ToString(at.PercentComplete))) > 0 &&
                                       Convert.ToDouble(
                                           CommonFunctions.StringNADefaultZeroToDouble(Convert.ToString(at.PercentComplete))) !=
                                       100
                                           ? CommonFunctions.REMAIN
                                           : ((Convert.ToDouble(
                                               CommonFunctions.StringNADefaultZeroToDouble(Convert.ToString(at.PercentComplete))) <=
                                               0) ? CommonFunctions.NOT_STARTED : CommonFunctions.COMPLETE));

                    #endregion

                    // The dates parsed in the query: text that is not a date ("NA" or a blank text
                    // field) is the DateTime.MaxValue sentinel.
                    nr["Cobra13 dt"] = at.Cobra13Date;
                    nr["Cobra14 dt"] = at.Cobra14Date;

                    nr["Cobra9 dt"] = at.Cobra9Date;
                    nr["Cobra10 dt"] = at.Cobra10Date;

                    // Flags are copied as computed. A true "PP" together with an OnlyStatus other
                    // than NOT_STARTED is what EVAS flags as a planning package with progress.
                    nr["DS"] = at.DS;
                    nr["LE"] = at.LE;
                    nr["PP"] = at.PP;
                    nr["WP"] = at.WP;
                    nr["M1"] = at.M1;
                    nr["EVT"] = at.EVT;
                    nr["Z1"] = at.Z1;
                    nr["XY"] = at.XY;
                    nr["SMT"] = at.SMT;
                    nr["SVT"] = at.SVT;
                    nr["CED"] = at.CED;
                    nr["DJ"] = at.DJ;

                    #endregion


                    // A row is added only after all its values are set. A failure partway through
                    // a task adds no partial row; control goes to the catch, and the whole call
                    // returns null.
                    dt.Rows.Add(nr);
                }

                // CheckSameColumn runs on the filled table, and the table it returns replaces dt
                // before the percent pass.
                dt = CommonFunctions.CheckSameColumn(dt);
                // Needs TaskStatus filled, which the loop does for every row.
                dt = CheckCompletionPercentages(dt);
                return dt;
            }
            catch (Exception ex)
            {
                // The message and stack trace go to the log through CommonFunctions.WriteToText.
                CommonFunctions.WriteToText(ex.Message + " : " + ex.StackTrace);
                // Null tells the caller the build failed; EVAS tests for it before reading rows.
                return null;
            }
        }

        /// <summary>
        /// Loads a run's field ids from the settings (PF1-PF20 from the health check fields,
        /// Cobra1-Cobra15, the WP and MS fields and the exclude field; a blank setting keeps the
        /// default) and takes the status date as the progress date.
        /// </summary>
        private void WorkInProgressReport_Load(Microsoft.Office.Interop.MSProject.Application baseline)
        {
            // PF1 to PF20 take their ids from the settings HC14F1 to HC14F20.
            for (int i = 1; i <= 20; i++)
            {
                FieldFromSetting(baseline, "PF" + i, "HC14F" + i);
            }
            for (int i = 1; i <= 15; i++)
            {
                // Cobra1 to Cobra15 take their ids from the settings of the same name.
                FieldFromSetting(baseline, "Cobra" + i, "Cobra" + i);
            }
            // Of the EVASF members, only EVASF4 and EVASF5 are reloaded here.
            FieldFromSetting(baseline, "EVASF4", "EVASF4");
            FieldFromSetting(baseline, "EVASF5", "EVASF5");
            // The exclude field id comes from the HC14Exclude setting and drives the PFExclude
            // filter in DtEVASCommon.
            FieldFromSetting(baseline, "PFExclude", "HC14Exclude");
            // Set last, after the field ids. DtEVASCommon, the SPI and CPI gating and GatherTasks
            // all read this shared static, so each load moves it to the current status date.
            CommonFunctions.progressDate = CommonFunctions.StatusDate();
        }

        /// <summary>
        /// Puts the field id for the setting's field name into the member named Field. A blank
        /// setting leaves the member's current id unchanged, so a cleared setting does not reset a
        /// value loaded earlier.
        /// </summary>
        private void FieldFromSetting(Microsoft.Office.Interop.MSProject.Application baseline, string Field, string Setting)
        {
            // The setting is read by name through the settings indexer and turned into text.
            string name = Convert.ToString(Properties.Settings.Default[Setting]);
            if (name != "")
            {
                // Type.GetField with only a name finds public fields only, so Field must name a
                // public field of this class. RP is applied to the stored name before Project maps
                // it with FieldNameToFieldConstant for TaskFieldType.
                GetType().GetField(Field).SetValue(this, baseline.FieldNameToFieldConstant(RP(name), TaskFieldType));
            }
        }

        /// <summary>
        /// Schedule index of a task in progress: baseline duration over forecast duration, or "NA"
        /// when either is zero (a task with no baseline work has no schedule to earn).
        /// </summary>
        public string SPI(string Duration, string BaselineDuration, string BaselineWork)
        {
            // Both durations are turned into numbers through CommonFunctions.IfNA.
            double d = CommonFunctions.IfNA(Duration), bd = CommonFunctions.IfNA(BaselineDuration);
            // Example: baseline duration 4800 and duration 6000 give 0.8. A duration of 0, a
            // baseline duration of 0 or baseline work of 0 gives "NA", so no division by zero is
            // reached.
            return d == 0 || bd == 0 || CommonFunctions.IfNA(BaselineWork) == 0 ? "NA" : Convert.ToString(Math.Round(bd / d, 2));
        }

        /// <summary>
        /// Cost index of a task in progress: earned value (percent complete of the baseline cost)
        /// over the cost of the work at the forecast duration (baseline cost per minute of
        /// baseline work), or "NA" when there is nothing to divide.
        /// </summary>
        public string CPI(string PercentComplete, string Duration, string BaselineWork, string BaselineCost)
        {
            // Percent is taken as a fraction, so 50 becomes 0.5. Percent and cost go through
            // StringNADefaultZeroToDouble, while duration and work go through IfNA.
            double pc = CommonFunctions.StringNADefaultZeroToDouble(PercentComplete) / 100, d = CommonFunctions.IfNA(Duration);
            double bw = CommonFunctions.IfNA(BaselineWork), bc = CommonFunctions.StringNADefaultZeroToDouble(BaselineCost);
            // Example: 50%, duration 6000, baseline work 4800 and baseline cost 1000 give 0.5 ×
            // 6000 × (1000 / 4800) = 625. Zero baseline work makes the rate, and so actual, 0.
            double actual = pc * d * (bw == 0 ? 0 : bc / bw);
            // Continuing the example, 0.5 × 1000 / 625 = 0.8. Whenever actual is not 0, percent
            // and cost cancel and the result equals baseline work over duration; 0% always gives
            // "NA".
            return actual == 0 ? "NA" : Convert.ToString(Math.Round(pc * bc / actual, 2));
        }

        /// <summary>
        /// Status of a task not finished by the progress date: COMPLETE when it has an actual
        /// finish or 100%, REMAIN when started, else NOT_STARTED.
        /// </summary>
        public string OnlyFinishRemaining(string PercentComplete, string ActualFinish)
        {
            // The percent text goes through StringNADefaultZeroToDouble.
            double pc = CommonFunctions.StringNADefaultZeroToDouble(PercentComplete);
            // The caller passes DateTime.MaxValue as text for an unset finish. Parsed back, it is
            // 23:59:59 on the last day, which is not below MaxValue.Date at midnight. So only a
            // real actual finish, here one after the progress date, or a percent of 100 or more
            // gives COMPLETE.
            if (pc >= 100 || DateTime.Parse(ActualFinish) < DateTime.MaxValue.Date)
            {
                return CommonFunctions.COMPLETE;
            }
            // Any percent above 0 counts as started.
            return pc > 0 ? CommonFunctions.REMAIN : CommonFunctions.NOT_STARTED;
        }

        /// <summary>
        /// A task counted FINISHED is 100% complete, whatever percent was entered.
        /// </summary>
        public DataTable CheckCompletionPercentages(DataTable dt)
        {
            // Runs over every row; rows with other statuses keep their percent.
            foreach (DataRow r in dt.Rows)
            {
                // Compares the text of TaskStatus, so only the exact FINISHED value matches.
                if (Convert.ToString(r["TaskStatus"]) == CommonFunctions.FINISHED)
                {
                    // Written into the Decimal PercentComplete column; the table is changed in
                    // place and is also returned.
                    r["PercentComplete"] = 100;
                }
            }
            return dt;
        }

        /// <summary>
        /// One check of a run: the records it looked at (Of), the ones it flags, its threshold and
        /// result, and for an index its value.
        /// </summary>
        private class CheckResult
        {
            /// <summary>
            /// Only Value starts as empty text; Name, Threshold and Result stay null until Check or
            /// Index sets them. WriteReport treats a non-empty Value as an index row.
            /// </summary>
            public string Name, Threshold, Result, Value = "";
            /// <summary>
            /// The count of records the test ran over, and the base for a percent threshold.
            /// </summary>
            public int Of;
            /// <summary>
            /// The dynamic task records that failed the test; an empty list means no sheet and no
            /// link in the report.
            /// </summary>
            public List<dynamic> Flagged = new List<dynamic>();
        }

        // Project's constraint types Must Start On, Must Finish On, Start No Later Than, Finish No Later Than.
        private static readonly int[] HardConstraints = { 2, 3, 5, 7 };

        /// <summary>
        /// The 14-point schedule health check on the given tasks (and the active one). "AllNoCP"
        /// leaves out the critical path test. Writes a workbook with one sheet per failing check
        /// and a Summary sheet last.
        /// </summary>
        public void HC14(List<Task> Tasks, string RunType, Task ActiveTask)
        {
            // Summary tasks are kept only when the ChbSumTasks14 setting is on.
            CheckRun run = GatherTasks("Health Check", Tasks, ActiveTask, Properties.Settings.Default.ChbSumTasks14);
            // With ChbIgnoreBaseline14pt set, checks 8 and 11 and the due list use the current
            // finish and duration in place of the baseline ones.
            bool baseline = !Properties.Settings.Default.ChbIgnoreBaseline14pt;
            // The status date that GatherTasks captured from CommonFunctions.progressDate.
            DateTime sd = run.StatusDate;
            // Open records are those with no actual finish, marked by the DateTime.MaxValue
            // sentinel.
            List<dynamic> open = run.FinalTaskList.Where(x => x.ActualFinishDate == DateTime.MaxValue).ToList();
            // Due records have their chosen finish on or before the status date; a "NA" finish
            // becomes DateTime.MaxValue and is never due.
            List<dynamic> due = run.FinalTaskList.Where(x => DateOf(baseline ? x.BaselineFinish : x.Finish) <= sd).ToList();
            // Checks 1 to 8 and 10 run over open records, check 11 over due records, and check 9
            // over all records. Leads and lags look at the links into the task from its
            // predecessors. High float and high duration flag more than 21,120 minutes (44 × 480).
            // Check 10 counts milestones only when Cb14ptMS is set. A due task without an actual
            // finish has DateTime.MaxValue and so always counts as missed.
            var checks = new List<CheckResult>
            {
                Check("1 Logic", open, x => x.PredecessorTasks.Count == 0 || x.SuccessorTasks.Count == 0, "5%"),
                Check("2 Leads", open, x => PredecessorLinks((object)x).Any(l => Minutes(l.Lag) < 0), "0"),
                Check("3 Lags", open, x => PredecessorLinks((object)x).Any(l => Minutes(l.Lag) > 0), "5%"),
                Check("4 Relationship Types", open, x => PredecessorLinks((object)x).Any(l => l.Type != PjTaskLinkType.pjFinishToStart), "10%"),
                Check("5 Hard Constraints", open, x => HardConstraints.Contains(Convert.ToInt32((object)x.ConstraintType)), "5%"),
                Check("6 High Float", open, x => Minutes(x.TotalSlack) > 44 * 480, "5%"),
                Check("7 Negative Float", open, x => Minutes(x.TotalSlack) < 0, "0"),
                Check("8 High Duration", open, x => Minutes(baseline ? x.BaselineDuration : x.Duration) > 44 * 480, "5%"),
                Check("9 Invalid Dates", run.FinalTaskList, x => x.ActualStartDate != DateTime.MaxValue && x.ActualStartDate > sd || x.ActualFinishDate != DateTime.MaxValue && x.ActualFinishDate > sd
                    || x.ActualFinishDate == DateTime.MaxValue && (x.ActualStartDate == DateTime.MaxValue && DateOf(x.Start) < sd || DateOf(x.Finish) < sd), "0"),
                Check("10 Resources", open, x => x.Assignments.Count == 0 && (Properties.Settings.Default.Cb14ptMS || !Convert.ToBoolean(x.Milestone)), "0"),
                Check("11 Missed Tasks", due, x => x.ActualFinishDate > DateOf(baseline ? x.BaselineFinish : x.Finish), "5%")
            };
            // Any run type other than "AllNoCP" adds check 12.
            if (RunType != "AllNoCP")
            {
                // The critical path runs through the open tasks without float and must reach the
                // latest forecast finish.
                CheckResult cp = Check("12 Critical Path Test", open, x => Minutes(x.TotalSlack) <= 0, "");
                // The latest forecast finish among open records; with none open it is
                // DateTime.MinValue.
                DateTime last = open.Select(x => DateOf(x.Finish)).DefaultIfEmpty(DateTime.MinValue).Max();
                // The result Check computed from the "" threshold is replaced here. Pass needs at
                // least one open task with zero or negative float finishing on that latest date.
                // Example: open finishes run to day 120 and a zero-float task ends on day 120, so
                // it passes; if the only zero-float task ends on day 100, it fails. With no open
                // records it fails.
                cp.Result = cp.Flagged.Any(x => DateOf(x.Finish) == last) ? "Pass" : "Fail";
                // Appended after check 11, so the two index checks below follow it on the Summary
                // sheet.
                checks.Add(cp);
            }
            // CPLI = (critical path length + project float) / critical path length, in days from
            // the status date; BEI = tasks finished / tasks due by the status date.
            DateTime finish = run.FinalTaskList.Select(x => DateOf(x.Finish)).DefaultIfEmpty(sd).Max();
            // Records with no baseline finish are skipped. With none left, the baseline finish
            // equals the forecast finish, which gives a project float of 0.
            DateTime blFinish = run.FinalTaskList.Select(x => DateOf(x.BaselineFinish)).Where(d => d != DateTime.MaxValue).DefaultIfEmpty(finish).Max();
            // Days from the status date to the latest forecast finish; a value of 0 or less makes
            // CPLI "NA".
            double cpl = (finish - sd).TotalDays;
            // Example: a finish 100 days after the status date and a baseline finish 10 days
            // earlier give (100 − 10) / 100 = 0.9, below 0.95, so Fail. Of is the number of
            // records checked.
            checks.Add(Index("13 CPLI", cpl <= 0 ? double.NaN : (cpl + (blFinish - finish).TotalDays) / cpl, run.FinalTaskList.Count));
            // Counts all records finished by the status date, including ones whose planned finish
            // is later.
            int done = run.FinalTaskList.Count(x => x.ActualFinishDate <= sd);
            // Example: 18 done and 20 due give 0.9, so Fail; no due tasks give "NA". Because done
            // is counted over all records, BEI can exceed 1.
            checks.Add(Index("14 BEI", due.Count == 0 ? double.NaN : (double)done / due.Count, due.Count));
            // Here the baseline flag only sets the Data line of the Summary sheet.
            WriteReport("Health Check", RunType, run, checks, baseline);
        }

        /// <summary>
        /// Checks the tasks (and the active one) against the EVAS definitions in the settings.
        /// "AllNoCP" leaves out the critical path test; a run on selected tasks leaves out the
        /// work-package test, which needs every task of a work package.
        /// </summary>
        public void EVAS(List<Task> Tasks, string RunType, Task ActiveTask, bool SelectedRun)
        {
            // Summary tasks are never gathered for EVAS.
            CheckRun run = GatherTasks("EVAS", Tasks, ActiveTask, false);
            List<dynamic> all = run.FinalTaskList;
            // Tests on the classification flags of each record. A work package needs an EVT, no
            // task may be both discrete and LOE, and every task must be at least one of discrete,
            // LOE, planning package or milestone.
            var checks = new List<CheckResult>
            {
                Check("1 WP Without EVT", all, x => x.IsWP && !x.IsEVT, "0"),
                Check("2 Discrete And LOE", all, x => x.IsDiscrete && x.IsLOE, "0"),
                Check("3 Unclassified Tasks", all, x => !x.IsDiscrete && !x.IsLOE && !x.IsPP && !x.IsMS, "0")
            };
            // Planning packages hold budget only: one with progress breaks its definition.
            DataTable dt = DtEVASCommon(App);
            // DtEVASCommon reads the whole active project, not just the gathered tasks. A null
            // table, or one with no columns (InternalRun), skips check 4.
            if (dt != null && dt.Columns.Contains("PP"))
            {
                // The unique IDs of table rows marked PP whose OnlyStatus is anything but
                // NOT_STARTED, that is, finished by the progress date or above 0%.
                var started = new HashSet<int>(dt.Rows.Cast<DataRow>().Where(r => (bool)r["PP"] && Convert.ToString(r["OnlyStatus"]) != CommonFunctions.NOT_STARTED).Select(r => (int)r["UID"]));
                // Runs only over PP records, so Of counts planning packages; a record fails when
                // its UniqueID is in that set.
                checks.Add(Check("4 PP With Progress", all.Where(x => x.IsPP).ToList(), x => started.Contains(x.UniqueID), "0"));
            }
            // Unfinished LOE tasks with zero or negative float count as on the critical path.
            if (RunType != "AllNoCP")
            {
                checks.Add(Check("5 LOE On Critical Path", all, x => x.IsLOE && x.ActualFinishDate == DateTime.MaxValue && Minutes(x.TotalSlack) <= 0, "0"));
            }
            // Runs only on full runs, since a selection may hold only part of a work package.
            if (!SelectedRun)
            {
                // Work packages (by the Cobra4 code) due by the status date but not finished.
                foreach (dynamic x in all.Where(x => x.IsWP && x.Cobra4Text != ""))
                {
                    // A candidate group keyed by the Cobra4 text; Index is the position it would
                    // take in WPDateDetailGroup.
                    dynamic w = new { WorkPackage = (string)x.Cobra4Text, Index = run.WPDateDetailGroup.Count };
                    // A group is added only when run.IsNewWorkPackage accepts w.
                    if (run.IsNewWorkPackage(w))
                    {
                        // Members are all gathered records with that code, whether work packages
                        // or not.
                        List<dynamic> members = all.Where(m => m.Cobra4Text == w.WorkPackage).ToList();
                        // BaselineFinish is the latest member baseline finish, or
                        // DateTime.MaxValue if any member lacks one, so such a group never counts
                        // as due. FActualFinish is DateTime.MaxValue while any member is open,
                        // otherwise the latest actual finish.
                        run.WPDateDetailGroup.Add(new
                        {
                            Tasks = members,
                            WorkPackage = w.WorkPackage,
                            BaselineFinish = members.Max(m => (DateTime)DateOf(m.BaselineFinish)),
                            FActualFinish = members.Any(m => m.ActualFinishDate == DateTime.MaxValue) ? DateTime.MaxValue : members.Max(m => (DateTime)m.ActualFinishDate)
                        });
                    }
                }
                // A group is late when its baseline finish is on or before the status date and
                // run.FinishesAfterStatusDate accepts it; the member records of all late groups
                // are collected.
                List<dynamic> late = run.WPDateDetailGroup.Where(g => g.BaselineFinish <= run.StatusDate && run.FinishesAfterStatusDate(g)).SelectMany(g => (List<dynamic>)g.Tasks).ToList();
                // Only work-package records are tested, so the non-WP members of a late group
                // raise nothing.
                checks.Add(Check("6 WP Past Baseline Finish", all.Where(x => x.IsWP).ToList(), x => late.Contains(x), "0"));
            }
            // EVAS always reports the Data line as Baseline.
            WriteReport("EVAS", RunType, run, checks, true);
        }

        /// <summary>
        /// Gathers one record per task (SelectTaskFields), leaving out blank rows, summary tasks
        /// unless asked, external tasks unless set, excluded tasks and repeats.
        /// </summary>
        private CheckRun GatherTasks(string Step, List<Task> Tasks, Task ActiveTask, bool Summaries)
        {
            // Reloads the field ids and moves progressDate to the status date before the run
            // copies it.
            WorkInProgressReport_Load(App);
            // The run holds the status date, the external flag and the exclude marker as read at
            // this moment.
            CheckRun run = new CheckRun { owner = this, step = Step, CheckExternalTasks = CommonFunctions.CheckExternalTasks(), ExcludeMarker = CommonFunctions.PFExcludeValue(), StatusDate = CommonFunctions.progressDate };
            // The active task is appended to the list, and null entries, including a null active
            // task, are dropped; a task present twice reaches the IsNewTask test twice.
            List<Task> all = Tasks.Concat(new[] { ActiveTask }).Where(t => t != null).ToList();
            // The progress count is never zero, even for an empty list.
            Progress.ResetLINQCount(Math.Max(1, all.Count));
            foreach (Task t in all)
            {
                // The tests short-circuit left to right, so ReadTaskRecord and IsNewTask run only
                // for tasks that passed the summary, external and exclusion tests.
                if ((Summaries || !Convert.ToBoolean(t.Summary)) && run.IncludeExternalTask(t) && run.IsNotExcluded(t) && run.IsNewTask(run.ReadTaskRecord(t)))
                {
                    // The record added is built by SelectTaskFields, a separate read from
                    // ReadTaskRecord.
                    run.FinalTaskList.Add(run.SelectTaskFields(t));
                }
            }
            return run;
        }

        /// <summary>
        /// Runs Test over every record in Of and scores the number of hits against the threshold.
        /// </summary>
        private static CheckResult Check(string Name, List<dynamic> Of, Func<dynamic, bool> Test, string Threshold)
        {
            var r = new CheckResult { Name = Name, Of = Of.Count, Threshold = Threshold, Flagged = Of.Where(Test).ToList() };
            // "5%" allows up to that share of the tasks looked at, "0" allows none.
            double allowed = Threshold.EndsWith("%") ? double.Parse(Threshold.TrimEnd('%')) / 100 * r.Of : 0;
            // Example: 200 open tasks with "5%" allow 10, so 10 flagged pass and 11 fail. "0" and
            // "" allow none, so a single hit fails.
            r.Result = r.Flagged.Count <= allowed ? "Pass" : "Fail";
            return r;
        }

        private static CheckResult Index(string Name, double Value, int Of)
        {
            // NaN marks an index with no base to divide by.
            bool na = double.IsNaN(Value);
            // Example: 0.949 shows as "0.95" but fails, because the unrounded value is compared.
            return new CheckResult { Name = Name, Of = Of, Threshold = "0.95", Value = na ? "NA" : Convert.ToString(Math.Round(Value, 2)), Result = na ? "NA" : Value >= 0.95 ? "Pass" : "Fail" };
        }

        /// <summary>
        /// Takes object, and callers cast their dynamic record to object, so the call binds
        /// statically and returns a typed list on which Any with a lambda compiles. A dynamic
        /// argument would make the result dynamic.
        /// </summary>
        private static List<TaskDependency> PredecessorLinks(object Record)
        {
            dynamic x = Record;
            int uid = x.UniqueID;
            // TaskDependencies holds links in both directions; keeping those whose To is this task
            // leaves the links from its predecessors.
            return ((System.Collections.IEnumerable)x.TaskDependencies).Cast<TaskDependency>().Where(l => l.To.UniqueID == uid).ToList();
        }

        // A number read from Project (durations, slack and lags are in minutes), with "NA" as 0.
        private static double Minutes(object Value)
        {
            return CommonFunctions.IfNA(Convert.ToString(Value));
        }

        // A Project date, with "NA" as DateTime.MaxValue.
        private static DateTime DateOf(object Value)
        {
            // Any value other than "NA" must convert to a date, or Convert.ToDateTime throws.
            return Convert.ToString(Value) == "NA" ? DateTime.MaxValue : Convert.ToDateTime(Value);
        }

        /// <summary>
        /// Writes the report workbook: a sheet per check that flagged tasks (AppendArr's layout,
        /// unique IDs in column AJ) and the Summary sheet last, whose table from row 13 lists
        /// every check with its count, result and unique IDs. The workbook is left open.
        /// </summary>
        private void WriteReport(string Title, string RunType, CheckRun run, List<CheckResult> checks, bool baseline)
        {
            // Each call starts a new Excel instance and keeps it in the xlApp member.
            xlApp = new Excel.Application();
            Excel.Workbook wb = xlApp.Workbooks.Add();
            // The workbook's first sheet becomes Summary, and every check sheet is inserted before
            // it.
            Excel.Worksheet summary = wb.Worksheets[1];
            summary.Name = "Summary";
            // Row 1 of a check sheet after AppendArr's link in A1: Cobra2-15, PF1-20 (by their
            // field names), UniqueID (AJ) and the five C columns.
            string[] last = { "UniqueID", "Check", "Name", "Predecessors", "Start", "Finish" };
            // Forty header cells for columns B to AO of a check sheet.
            object[,] headers = new object[1, 40];
            for (int i = 0; i < 40; i++)
            {
                // Indexes 0 to 13 read the settings Cobra2 to Cobra15 and indexes 14 to 33 read
                // HC14F1 to HC14F20; index 34 and above read no setting.
                string setting = i < 34 ? Convert.ToString(Properties.Settings.Default[i < 14 ? "Cobra" + (i + 2) : "HC14F" + (i - 13)]) : "";
                // A set name goes through RP. A blank Cobra header stays empty, and a blank PF
                // header becomes "Text" plus its number, so index 14 gives "Text1". Indexes 34 to
                // 39 take the fixed names, so UniqueID at index 34 lands in column 36, AJ.
                headers[0, i] = i >= 34 ? last[i - 34] : setting != "" ? RP(setting) : i < 14 ? "" : "Text" + (i - 13);
            }
            // Header row of the Summary table, written at row 13.
            string[] titles = { "Check", "Count", "Of", "Percent", "Threshold", "Result", "Unique IDs" };
            // One header row plus one row per check.
            object[,] rows = new object[checks.Count + 1, 7];
            for (int i = 0; i < 7; i++)
            {
                rows[0, i] = titles[i];
            }
            for (int n = 0; n < checks.Count; n++)
            {
                CheckResult c = checks[n];
                // A sheet is made only for a check that flagged something.
                if (c.Flagged.Count > 0)
                {
                    // Inserting before Summary each time keeps the check sheets in check order
                    // with Summary last.
                    Excel.Worksheet ws = wb.Worksheets.Add(Before: summary);
                    // The check name becomes the sheet name, which the Summary hyperlinks target.
                    ws.Name = c.Name;
                    // The set gathers one IssueFields per flagged record, carrying the check name,
                    // task name, predecessors, start and finish.
                    var issues = new HashSet<IssueFields>();
                    foreach (dynamic x in c.Flagged)
                    {
                        string[] info = { c.Name, Convert.ToString(x.Task.Name), Convert.ToString(x.Predecessors), Convert.ToString(x.Start), Convert.ToString(x.Finish) };
                        issues.Add(new IssueFields((object)x, ref info));
                    }
                    AppendArr(ref issues, ws);
                    // Written after AppendArr, so these headers replace whatever it left in
                    // B1:AO1.
                    ws.Range[ws.Cells[1, 2], ws.Cells[1, 41]].Value = headers;
                }
                rows[n + 1, 0] = c.Name;
                // Index checks show their value, and count checks show their flagged count.
                rows[n + 1, 1] = c.Value != "" ? (object)c.Value : c.Flagged.Count;
                rows[n + 1, 2] = c.Of;
                // Example: 7 flagged of 150 gives "4.7%"; index checks and checks over 0 records
                // leave the cell blank.
                rows[n + 1, 3] = c.Value != "" || c.Of == 0 ? "" : Convert.ToString(Math.Round(100.0 * c.Flagged.Count / c.Of, 1)) + "%";
                rows[n + 1, 4] = c.Threshold;
                rows[n + 1, 5] = c.Result;
                // The unique IDs of all flagged records as a comma-separated list.
                rows[n + 1, 6] = string.Join(",", c.Flagged.Select(x => Convert.ToString(x.UniqueID)));
            }
            // A1 gets the project name without its file extension.
            summary.Cells[1, 1].Value = Path.GetFileNameWithoutExtension(Convert.ToString(App.ActiveProject.Name));
            summary.Cells[1, 2].Value = Title;
            // Four label and value pairs for A2:B5; the status date is written as year-month-day
            // text.
            object[,] runInfo = { { "Status Date", run.StatusDate.ToString("yyyy-MM-dd") }, { "Run", RunType }, { "Tasks Checked", run.FinalTaskList.Count }, { "Data", baseline ? "Baseline" : "Current" } };
            summary.Range["A2:B5"].Value = runInfo;
            // The table starts at row 13 with the header, then check n at row 14 + n, across seven
            // columns.
            summary.Range[summary.Cells[13, 1], summary.Cells[13 + checks.Count, 7]].Value = rows;
            for (int n = 0; n < checks.Count; n++)
            {
                if (checks[n].Flagged.Count > 0)
                {
                    // Links exist only where a check sheet was made. The quotes around the sheet
                    // name are needed because check names contain spaces.
                    summary.Hyperlinks.Add(summary.Cells[14 + n, 1], "", "'" + checks[n].Name + "'!A1");
                }
            }
            summary.Columns.AutoFit();
            summary.Activate();
            // The workbook is shown and left open and unsaved; nothing here closes or releases
            // Excel.
            xlApp.Visible = true;
        }
    }
}
