/*
 * Bundles a CAP report's rows and period grids and passes them to an Excel workbook writer.
 * CAPData holds the pivot rows, available-hours grid, period-end array and status date. TCAPPivot
 * is one loosely typed row per task or assignment. BCR checks that the bundle has rows, updates
 * the progress step, then passes its parts to WelviRix.BCRWorkbook.Write together with a fresh
 * Excel application and any rate buildups named in settings.
 */
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Windows.Forms;
using MSProject = Microsoft.Office.Interop.MSProject;
using Microsoft.CSharp;
using MathNet.Numerics.LinearAlgebra;

namespace TelreTix
{
    internal partial class CommonFunctions
    {    
        /// <summary>
        /// Only groups the inputs for the workbook writer; BCR unpacks each field into a separate
        /// argument of the write call.
        /// </summary>
        public class CAPData
        {
            public List<TCAPPivot> CAPPivotList;
            public double[,] AvailableHours;
            public object[,] PeriodEndArray;
            public DateTime StatusDate;

            /// <summary>
            /// Stores the given references without checks or copies, so a null or empty list is
            /// accepted here and only caught later by BCR's guard.
            /// </summary>
            public CAPData(List<TCAPPivot> CCAPPivotList, double[,] CAvailableHours, object[,] CPE, DateTime CStatusDate)
            {
                CAPPivotList = CCAPPivotList;
                AvailableHours = CAvailableHours;
                PeriodEndArray = CPE;
                StatusDate = CStatusDate;
            }
        }

        public class WPMinMax { public string WP; public DateTime MinWPStartDate, MaxWPFinishDate; }
        /// <summary>
        /// Most members are dynamic, so member access and conversions on them are resolved at run
        /// time, and a wrong type shows up as a runtime binder error rather than a compile error.
        /// </summary>
        public class TCAPPivot
        {
            public string ID;
            public dynamic tID;
            public dynamic tUID;
            public string tGUID;
            public string Resource;
            public double Usage;
            public DateTime AcctMB;
            public DateTime AcctME;
            public dynamic tPF1;
            public dynamic tPF2;
            public dynamic tPF3;
            public dynamic tPF4;
            public dynamic tPF5;
            public dynamic tPF6;
            public dynamic tPF7;
            public dynamic tPF8;
            public dynamic tPF9;
            public dynamic tPF10;
            public dynamic tPF11;
            public dynamic tPF12;
            public dynamic tPF13;
            public dynamic tPF14;
            public dynamic tPF15;
            public dynamic tPF16;
            public dynamic tPF17;
            public dynamic tPF18;
            public dynamic tPF19;
            public dynamic tPF20;
            public string RecordID;
            public dynamic tCobra1;
            public dynamic tCobra2;
            public dynamic tCobra3;
            public dynamic tCobra4;
            public dynamic tCobra5;
            public dynamic tCobra6;
            public dynamic tCobra7;
            public dynamic tCobra8;
            public dynamic tCobra9;
            public dynamic tCobra10;
            public dynamic tCobra11;
            public dynamic tCobra12;
            public dynamic tCobra13;
            public dynamic tCobra14;
            public dynamic tCobra15;
            public bool IsMilestone;
            public dynamic tName;
            public dynamic Heads;
            public dynamic AvailableHours;
            public dynamic Cost;
            public dynamic ResourceType;
            public dynamic RGuid;
            public double ResourceUsageTotal;
            public dynamic ProjectStart;
            public dynamic ProjectFinish;
            public dynamic ProjectBaselineStart;
            public dynamic ProjectBaselineFinish;
            /// <summary>
            /// Holds a live MS Project interop assignment object, so the row stays tied to that
            /// project's COM object rather than to a snapshot of its values.
            /// </summary>
            public MSProject.Assignment tta;
            public dynamic AssignmentType;
            public dynamic RateFileUsed;
            public dynamic TaskStartDate;
            public dynamic TaskFinishDate;
            public dynamic Hours;
            public dynamic Rate;
            public dynamic BuildupValue1;
            public dynamic BuildupValue2;
            public dynamic BuildupValue3;
            public dynamic BuildupValue4;
            public dynamic BuildupValue5;
            public dynamic BuildupValue6;
            public dynamic BuildupValue7;
            public dynamic BuildupValue8;
            public dynamic BuildupValue9;
            public dynamic BuildupValue10;
            public dynamic BuildupValue11;
            public dynamic BuildupValue12;
            public dynamic BuildupValue13;
            public dynamic BuildupValue14;
            public dynamic BuildupValue15;
            public dynamic BuildupValue16;
            public dynamic BuildupValue17;
            public dynamic BuildupValue18;
            public dynamic BuildupValue19;
            public dynamic BuildupValue20;
            /// <summary>
            /// Plain doubles, so a row that never sets them reads as 0 rather than null.
            /// </summary>
            public double EV;
            public double EVHours;
            public double PCDouble;
        }

        /// <summary>
        /// Every member is dynamic; nothing here fixes the type or format of dates or rates.
        /// </summary>
        public class RateItems
        {
            public dynamic RateFile;
            public dynamic RateName;
            public dynamic Date;
            public dynamic WrapRate;
            public dynamic ProjectRate;
        }

        /// <summary>
        /// Writes the change-request workbook from the CAP data into a new Excel instance, which is
        /// left open for the user (the caller quits its own instance, where the Cobra reports are
        /// open). The Excel add-in's writer builds it, so its BCR tools work on it. The EV and TP
        /// sheets and the CA/WP lists may be null; ActiveCF adds the status conditional formatting.
        /// </summary>
        public void BCR(CAPData capData, bool ActiveCF, Microsoft.Office.Interop.Excel.Worksheet xlEVSheet, Microsoft.Office.Interop.Excel.Worksheet xlTPSheet, List<MyRibbon.EarnedValue> CAList, List<MyRibbon.EarnedValue> WPList)
        {
            // The || checks short-circuit left to right, so CAPPivotList is read only when capData
            // is non-null, and Count only when the list is non-null; in each of the three cases no
            // Excel instance is started.
            if (capData == null || capData.CAPPivotList == null || capData.CAPPivotList.Count == 0)
            {
                // A new TopMost form is passed as the owner so the message box opens in front of
                // other windows.
                MessageBox.Show(new Form { TopMost = true }, "No task or assignment data was found for the report.");
                return;
            }
            Progress.ChangeStep("Creating Change Request Workbook");
            // Settings are read once and used for both buildup lookups below.
            Properties.Settings s = Properties.Settings.Default;
            // An empty primaryratebuildups or secondaryratebuildups setting passes null for that
            // buildup without calling LoadRateBuildups; otherwise the setting's own name is the
            // key loaded. For example, a filled primary and an empty secondary setting send one
            // loaded buildup and one null.
            WelviRix.BCRWorkbook.Write(new Microsoft.Office.Interop.Excel.Application(), capData.CAPPivotList, capData.PeriodEndArray, capData.AvailableHours, capData.StatusDate, ActiveCF,
                s.primaryratebuildups == "" ? null : MyRibbon.LoadRateBuildups("primaryratebuildups"),
                s.secondaryratebuildups == "" ? null : MyRibbon.LoadRateBuildups("secondaryratebuildups"),
                xlEVSheet, xlTPSheet, CAList, WPList);
        }
    }
}
