using System;
using System.Data;
using System.Linq;
using Microsoft.Office.Interop.MSProject;

namespace TelreTix
{
    internal partial class EVASCommon
    {
        /// <summary>
        /// Builds one row per task of the active project, with baseline, progress, custom-field
        /// text, derived dates, SPI, CPI, two status strings and twelve classification flags.
        /// Returns an empty table for internal runs and null on any failure.
        /// </summary>
        public DataTable DtEVASCommon(Microsoft.Office.Interop.MSProject.Application baseline)
        {
            // Internal runs get a table with no columns at all. Callers that index columns by name
            // must not assume the schema exists on this path.
            if (CommonFunctions.InternalRun)
            {
                var dt = new DataTable("ProjectData");
                return dt;
            }

            // Used only as the out target of TryParse. The parsed value is discarded and the text
            // is converted again.
            DateTime dttemp;

            try
            {
                #region datatable define columns
                // The schema built below is the same whether or not any task matches, so callers
                // can rely on the column set whenever the result is not null and this is not an
                // internal run.
                var dt = new DataTable("ProjectData");

                var IDColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.Int32"),
                    ColumnName = "ID"
                };
                var dvColumn = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.Task"),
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
                    DataType = System.Type.GetType("System.DateTime"),
                    ColumnName = "BaselineStart"
                };
                var BLFColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.DateTime"),
                    ColumnName = "BaselineFinish"
                };
                var BLDColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"), //System.DateTime
                    ColumnName = "BaselineDuration"
                };
                var PCColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.Decimal"),
                    ColumnName = "PercentComplete"
                };
                var AFColumn = new DataColumn
                {
                    DataType = System.Type.GetType("System.DateTime"),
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
                    DataType = System.Type.GetType("System.DateTime"),
                    ColumnName = "ActualStart"
                };
                var PFColumn1 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF1
                };
                var PFColumn2 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF2
                };
                var PFColumn3 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF3
                };
                var PFColumn4 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF4
                };
                var PFColumn5 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF5
                };
                var PFColumn6 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF6
                };
                var PFColumn7 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF7
                };
                var PFColumn8 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF8
                };
                var PFColumn9 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF9
                };
                var PFColumn10 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF10
                };
                var PFColumn11 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF11
                };
                var PFColumn12 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF12
                };
                var PFColumn13 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF13
                };
                var PFColumn14 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF14
                };
                var PFColumn15 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF15
                };
                var PFColumn16 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF16
                };
                var PFColumn17 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF17
                };
                var PFColumn18 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF18
                };
                var PFColumn19 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF19
                };
                var PFColumn20 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.PF20
                };

                var CobraColumn1 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra1
                };
                var CobraColumn2 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra2
                };
                var CobraColumn3 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra3
                };
                var CobraColumn4 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra4
                };
                var CobraColumn5 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra5
                };
                var CobraColumn6 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra6
                };
                var CobraColumn7 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra7
                };
                var CobraColumn8 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra8
                };
                var CobraColumn9 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra9
                };
                var CobraColumn10 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra10
                };
                var CobraColumn11 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra11
                };
                var CobraColumn12 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra12
                };
                var CobraColumn13 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra13
                };
                var CobraColumn14 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra14
                };
                var CobraColumn15 = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.Cobra15
                };

                var EVASF6Column = new DataColumn
                {
                    DataType = System.Type.GetType("System.String"),
                    ColumnName = CommonFunctions.EVASF6
                };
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
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.Tasks"),
                    ColumnName = "PREDECESORS"
                };
                var SUCCCol = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.Tasks"),
                    ColumnName = "SUCCESORS"
                };
                var PRSuccessors = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.Tasks"),
                    ColumnName = "PRSuccessors"
                };
                var PRPredecessors = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.Tasks"),
                    ColumnName = "PRPredecessors"
                };
                var HasFSSuccessors = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.TaskDependencies"),
                    ColumnName = "HasFSSuccessors"
                };
                var HasFFPredecessors = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.TaskDependencies"),
                    ColumnName = "HasFFPredecessors"
                };
                var resourceNames = new DataColumn
                {
                    DataType = System.Type.GetType("Microsoft.Office.Interop.MSProject.Assignments"),
                    ColumnName = "ResourceNames"
                };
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

                // Columns added by name alone are typed string, so SPI and CPI can hold either a
                // computed value or the text "NA".
                dt.Columns.Add("SPI");
                dt.Columns.Add("CPI");

                dt.Columns.Add("TaskStatus");

                dt.Columns.Add("OnlyStatus");

                // These string columns hold the Cobra date fields after conversion, with
                // DateTime.MaxValue standing for "NA".
                dt.Columns.Add("Cobra13 dt");
                dt.Columns.Add("Cobra14 dt");

                dt.Columns.Add("Cobra9 dt");
                dt.Columns.Add("Cobra10 dt");

                // The Boolean flag columns take the TrueOrFalse results. Each flag is judged from
                // one EVASF field against its own definition, logic and blank-handling setting.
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



                // Runs before the task query is built, so anything it sets is in place when the
                // query first enumerates.
                WorkInProgressReport_Load(baseline);

                var step = "Load tasks";
                // A task that is not external is always kept. An external task is kept only when
                // CheckExternalTasks is true, since only then does its ExternalTask value match.
                var CheckExternalTasks = CommonFunctions.CheckExternalTasks();
                // A task is dropped when the text of its PFExclude field equals this marker
                // exactly.
                var excludeMarker = CommonFunctions.PFExcludeValue();

                //https://msdn.microsoft.com/en-us/library/bb341064.aspx  LINQ Converting Types
                #region tasks

                var tasks = from Task t in baseline.ActiveProject.Tasks
                            where t != null
                            where t.ExternalTask == false || t.ExternalTask == CheckExternalTasks
                            where Convert.ToString(t.GetField(PFExclude)) != excludeMarker
                            select new
                            {
                                // The projection runs lazily, so this progress update fires once
                                // per task each time the query is enumerated, not when the query
                                // is built.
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

                // Count() runs the whole deferred query and the foreach below runs it again, so
                // every field read and every progress message happens twice per task.
                // Materialising the query once would halve that work.
                if (tasks == null || tasks.Count() < 1)
                {
                    // The no-task case returns the full schema with zero rows. CheckSameColumn and
                    // CheckCompletionPercentages are not applied here.
                    return dt;
                }

                // Each pass reads task properties through interop, so the time this loop takes
                // grows with task count and field count.
                foreach (var at in tasks)
                {
                    var nr = dt.NewRow();

                    #region nr

                    // These writes use literal column names, so each CommonFunctions PF, Cobra and
                    // EVASF6 name must equal its literal here. Otherwise the indexer throws and
                    // the method returns null.
                    nr["ID"] = at.Task.ID;
                    // The live Task object is stored so later steps can reach the task without
                    // looking it up again. It is valid only while the project stays open.
                    nr["dv"] = at.Task;
                    nr["UID"] = at.UniqueID;
                    nr["ExternalTask"] = at.ExternalTask;
                    nr["Summary"] = at.Summary;
                    nr["BaselineStart"] = at.BaselineStart;
                    nr["BaselineFinish"] = at.BaselineFinish;
                    // Duration-like values go into string columns, so their text form is kept as
                    // produced by the interop value.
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

                    nr["MainDateString"] = at.MainDateString;
                    nr["Duration"] = at.Duration;
                    // Start and Finish go into DateTime columns, so values the column cannot
                    // convert throw and end in the catch.
                    nr["Start"] = at.Start;
                    nr["Finish"] = at.Finish;

                    // These hold the live predecessor and successor collections, not copies of
                    // names or IDs.
                    nr["PRPredecessors"] = at.PredecessorTasks;
                    nr["PRSuccessors"] = at.SuccessorTasks;
                    // Both dependency columns hold the same TaskDependencies collection. Telling
                    // finish-to-start from finish-to-finish links is left to whoever reads them.
                    nr["HasFSSuccessors"] = at.TaskDependencies;
                    nr["HasFFPredecessors"] = at.TaskDependencies;

                    // The column was added as "ResourceNames". DataColumnCollection falls back to
                    // a case-insensitive match when there is no exact one, so this lower-case key
                    // still resolves.
                    nr["resourceNames"] = at.Assignments;
                    // SPI and CPI are computed only for tasks in progress: started on or before
                    // the progress date and with no actual finish. DateTime.MaxValue marks an "NA"
                    // actual date, so an unstarted or finished task gets the text "NA".
                    nr["SPI"] = at.ActualStartDate != DateTime.MaxValue && at.ActualStartDate <= CommonFunctions.progressDate && at.ActualFinishDate == DateTime.MaxValue
                         ? SPI(Convert.ToString(at.Duration),
                               Convert.ToString(at.BaselineDuration), Convert.ToString(at.BaselineWork))
                         : "NA";
                    nr["CPI"] = at.ActualStartDate != DateTime.MaxValue && at.ActualStartDate <= CommonFunctions.progressDate && at.ActualFinishDate == DateTime.MaxValue
                         ? CPI(Convert.ToString(at.PercentComplete), Convert.ToString(at.Duration),
                               Convert.ToString(at.BaselineWork), Convert.ToString(at.BaselineCost))
                         : "NA";

                    #region taskstatus
                    //90% time reached or beyond - regardless of finish date
                    var progressAdjusted =
                        (CommonFunctions.progressDate.Date == CommonFunctions.StatusDate().Date &&
                         DateTime.Parse(Convert.ToString(at.BaselineStart)) != DateTime.Parse("1/1/1984 12:00 AM")
                            ? CommonFunctions.IfNA(Convert.ToString(at.BaselineDuration))
                            : CommonFunctions.Duration100pct(DateTime.Parse(Convert.ToString(at.ActualStartDate)),
                                                             DateTime.Parse(Convert.ToString(at.ActualFinishDate))));

                    //finished and has finish date available, task duration 
                    var finishedEarly =
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) <= CommonFunctions.progressDate &&
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) !=
                        DateTime.Parse("1/1/1984 12:00 AM");


                    var remaining = OnlyFinishRemaining(Convert.ToString(at.PercentComplete), Convert.ToString(at.ActualFinishDate));

                    // A task whose actual finish is on or before the progress date is FINISHED
                    // whatever its percent complete. Every other task takes the
                    // OnlyFinishRemaining result.
                    nr["TaskStatus"] = finishedEarly
                                   ? CommonFunctions.FINISHED
                                   : remaining;
                    #endregion

                    #region onlystatus
                    //90% time reached or beyond - regardless of finish date
                    var progressAdjusted2 =
                        (CommonFunctions.progressDate.Date == CommonFunctions.StatusDate().Date &&
                         DateTime.Parse(Convert.ToString(at.BaselineStart)) != DateTime.Parse("1/1/1984 12:00 AM")
                            ? CommonFunctions.IfNA(Convert.ToString(at.BaselineDuration))
                            : CommonFunctions.Duration100pct(DateTime.Parse(Convert.ToString(at.ActualStartDate)),
                                                             DateTime.Parse(Convert.ToString(at.ActualFinishDate))));

                    //finished and has finish date available, task duration 
                    var finishedEarly2 =
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) <= CommonFunctions.progressDate &&
                        DateTime.Parse(Convert.ToString(at.ActualFinishDate)) !=
                        DateTime.Parse("1/1/1984 12:00 AM");


                    var remaining2 = OnlyFinishRemaining(Convert.ToString(at.PercentComplete), Convert.ToString(at.ActualFinishDate));

                    // Percent complete is read with "NA" as zero. Examples: 0 gives NOT_STARTED,
                    // 45 gives REMAIN, 100 gives COMPLETE, and a negative value gives NOT_STARTED.
                    // A finish on or before the progress date overrides all of these with
                    // FINISHED.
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

                    // Only the exact text "NA" maps to the DateTime.MaxValue sentinel. Any other
                    // text that is not a date throws, which lands in the catch and makes the whole
                    // method return null.
                    nr["Cobra13 dt"] = at.Cobra13 == "NA" ? DateTime.MaxValue : Convert.ToDateTime(at.Cobra13);
                    nr["Cobra14 dt"] = at.Cobra14 == "NA" ? DateTime.MaxValue : Convert.ToDateTime(at.Cobra14);

                    nr["Cobra9 dt"] = at.Cobra9 == "NA" ? DateTime.MaxValue : Convert.ToDateTime(at.Cobra9);
                    nr["Cobra10 dt"] = at.Cobra10 == "NA" ? DateTime.MaxValue : Convert.ToDateTime(at.Cobra10);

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


                    // Rows are added in query order, which follows the project's task collection
                    // order after filtering.
                    dt.Rows.Add(nr);
                }

                // This runs only after every row is added, so the column check sees the final
                // table. Completion percentages are adjusted on that checked result.
                dt = CommonFunctions.CheckSameColumn(dt);
                dt = CheckCompletionPercentages(dt);
                return dt;
            }
            catch (Exception ex)
            {
                // Only message and stack trace are written. The table built so far is discarded.
                CommonFunctions.WriteToText(ex.Message + " : " + ex.StackTrace);
                // Any failure, including a bad date conversion or a row name that matches no
                // column, comes back as null rather than an empty table. Callers must tell null
                // (failed) apart from zero rows (no matching tasks).
                return null;
            }
        }
    }
}
