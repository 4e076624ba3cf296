/*
 * Holds the user settings that CobraImport reads, plus the plain record classes that its import
 * code fills and passes around. The two bool fields are instance initializers, so each new
 * CobraImport reads the saved settings afresh. UpdateInterval is static, so it is read only once,
 * when the class is first used. The nested classes have no behavior of their own: CAPData bundles
 * a pivot list with two arrays and a status date, ActivityAndResource groups lists of
 * ActivityItems and CobraItems, and the rest are field bags of Object, String, DateTime, double or
 * dynamic members. Unset fields keep the language defaults: null for references, 0 for doubles and
 * DateTime.MinValue for dates.
 */
using ClosedXML.Excel;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;
using MSP = Microsoft.Office.Interop.MSProject;
using Microsoft.Office.Tools.Excel;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using Microsoft.Win32;

namespace WelviRix
{
    partial class CobraImport
    {
        /// <summary>
        /// This is read from the saved settings each time a CobraImport instance is built, so a
        /// setting saved later reaches only instances created after that.
        /// </summary>
        public bool EnableEventsShowWarning = Properties.Settings.Default.ChbEnableEvents;
        public bool STandReduceFontSize = Properties.Settings.Default.ChbSTFS1;
        /// <summary>
        /// Because the field is static, the setting is converted once, when CobraImport's static
        /// fields initialize, and stays fixed for the rest of the process. Convert.ToInt32 turns a
        /// null setting into 0 and throws on a non-numeric one. That throw surfaces as a
        /// type-initialization failure on the first use of the class.
        /// </summary>
        public static int UpdateInterval = Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);
        
        /// <summary>
        /// Bundles a pivot list, two 2-D arrays and a status date so they can be handed on as a
        /// single argument.
        /// </summary>
        public class CAPData
        {
            public List<TCAPPivot> CAPPivotList;
            public double[,] AvailableHours;
            public object[,] PeriodEndArray;
            public DateTime StatusDate;

            /// <summary>
            /// The constructor stores the references it is given and does not copy the list or the
            /// arrays. The caller and this object therefore share the same contents, and a change
            /// made through one shows in the other.
            /// </summary>
            public CAPData(List<CobraImport.TCAPPivot> CCAPPivotList, double[,] CAvailableHours, object[,] CPE, DateTime CStatusDate)
            {
                CAPPivotList = CCAPPivotList;
                AvailableHours = CAvailableHours;
                PeriodEndArray = CPE;
                StatusDate = CStatusDate;
            }
        }

        /// <summary>
        /// Most fields are Object so that a value can be stored as read, whatever its type, and
        /// callers must cast or convert it when they use it. If never set, Usage stays 0 and AcctME
        /// stays DateTime.MinValue.
        /// </summary>
        public class TCAPPivot
        {
            public Object GroupField, ID, tUID;
            public String tGUID;
            public String Resource;
            public double Usage;
            public DateTime AcctME;
            public Object tPF1, tPF2, tPF3, tPF4, tPF5, tPF6, tPF7, tPF8, tPF9, tPF10, tPF11, tPF12, tPF13, tPF14, tPF15, tPF16, tPF17, tPF18, tPF19, tPF20;
            public String RecordID;
            public Object tCobra1, tCobra2, tCobra3, tCobra4, tCobra5, tCobra6, tCobra7, tCobra8, tCobra9, tCobra10, tCobra11, tCobra12, tCobra13, tCobra14, tCobra15, tName;
            public Object ResourceType;
            public Object ProjectStart;
            public Object ProjectFinish;
        }

        /// <summary>
        /// Every field is Object, so values are stored without conversion. The field set parallels
        /// the description, date, CAP1 to CAP20 and ID fields found in CobraItems and
        /// ActivityItems.
        /// </summary>
        public class VELLENOActivityFile
        {
            public Object CA1;
            public Object CA2;
            public Object CA3;
            public Object WorkPackage;
            public Object EVT;
            public Object MS_NO;
            public Object Desc;
            public Object MSDescription;
            public Object MSWeight;
            public Object BaselineStart;
            public Object BaselineFinish;
            public Object ActualStart;
            public Object ActualFinish;
            public Object Start;
            public Object Finish;
            public Object PComplete;
            public Object ID;
            public Object CAP1;
            public Object CAP2;
            public Object CAP3;
            public Object CAP4;
            public Object CAP5;
            public Object CAP6;
            public Object CAP7;
            public Object CAP8;
            public Object CAP9;
            public Object CAP10;
            public Object CAP11;
            public Object CAP12;
            public Object CAP13;
            public Object CAP14;
            public Object CAP15;
            public Object CAP16;
            public Object CAP17;
            public Object CAP18;
            public Object CAP19;
            public Object CAP20;
            public Object tID;
            public Object tUID;
            public Object Guid;
        }

        /// <summary>
        /// Rate fields are kept as they were read; Date and Value are dynamic, so they compare and
        /// compute as the date and number the cells hold, and are not parsed here.
        /// </summary>
        public class Rates
        {
            public String RateFile;
            public String RateSet;
            public String RateDescription;
            public dynamic Date;
            public dynamic Value;
        }

        /// <summary>
        /// Every field is dynamic, so member access and arithmetic on these fields are bound at run
        /// time. A value of an unexpected type therefore fails with a RuntimeBinderException when
        /// it is used, not at compile time.
        /// </summary>
        public class RateCalculations
        {
            public dynamic ResourceFile;
            public dynamic Resource;
            public dynamic Description;
            public dynamic FieldName;
            public dynamic Result;
            public dynamic Line;
            public dynamic Units;
            public dynamic RateSet;
            public dynamic Currency;
            public dynamic ResultCode;
            public dynamic Source1, Source2, Source3, Source4, Source5, Source6, Source7, Source8, Source9, Source10;
        }

        /// <summary>
        /// The same run-time binding as in RateCalculations applies to every field here, including
        /// Date and Value, which are not parsed when stored.
        /// </summary>
        public class VELLENORates
        {
            public dynamic Resource;
            public dynamic FieldName;
            public dynamic Date;
            public dynamic Value;
            public dynamic BuildupString;
            public dynamic Line;
            public dynamic WrapRate;
        }

        /// <summary>
        /// Mixes Object fields that keep values as read with typed String, DateTime and double
        /// fields. The doubles start at 0 and the dates at DateTime.MinValue, so an unset number
        /// cannot be told apart from a real zero by its value alone.
        /// </summary>
        public class CobraItems
        {
            public Object Desc;
            public Object EVT;
            public Object BLS;
            public Object BLF;
            public Object AS;
            public Object AF;
            public Object S;
            public Object F;
            public Object CAP1;
            public Object CAP2;
            public Object CAP3;
            public Object CAP4;
            public Object CAP5;
            public Object CAP6;
            public Object CAP7;
            public Object CAP8;
            public Object CAP9;
            public Object CAP10;
            public Object CAP11;
            public Object CAP12;
            public Object CAP13;
            public Object CAP14;
            public Object CAP15;
            public Object CAP16;
            public Object CAP17;
            public Object CAP18;
            public Object CAP19;
            public Object CAP20;
            public Object RType;
            public Object PC;
            public Object MultiUse;
            public Object UsageColumn;
            public String CA1;
            public String CA2;
            public String CA3;
            public String WP;
            public String MS_NO;
            public String MSID;
            public String MSName;
            public String MSWeight;
            public String CobraID;
            public String ThisOrLast;
            public String Resource;
            public String Message;
            public String CobraIDwMS;
            public DateTime TaskStartDate;
            public DateTime TaskFinishDate;
            public DateTime StartDate;
            public DateTime EndDate;
            public double Value;
            public double Cost;
            public double Hours;
            public double Heads;
            public double AHours;
            public double Rate;
            public double EarnedValue;
            public String UID;
        }

        /// <summary>
        /// This carries the same identifiers, dates and CAP1 to CAP20 fields as CobraItems, but has
        /// SumValue, SumCost and SumEV in place of per-item figures. Those start at 0, so they can
        /// be added into without setup. MinTSD, MaxTFD, MinDate and MaxDate start at
        /// DateTime.MinValue until assigned.
        /// </summary>
        public class ActivityItems
        {
            public String CobraID;
            public String CA1;
            public String CA2;
            public String CA3;
            public String WP;
            public String MS_NO;
            public String MSID;
            public String MSName;
            public String MSWeight;
            public String MEVT;
            public String Desc;
            public String CobraIDwMS;
            public DateTime MinTSD;
            public DateTime MaxTFD;
            public DateTime MinDate;
            public DateTime MaxDate;
            public Object CAP1;
            public Object CAP2;
            public Object CAP3;
            public Object CAP4;
            public Object CAP5;
            public Object CAP6;
            public Object CAP7;
            public Object CAP8;
            public Object CAP9;
            public Object CAP10;
            public Object CAP11;
            public Object CAP12;
            public Object CAP13;
            public Object CAP14;
            public Object CAP15;
            public Object CAP16;
            public Object CAP17;
            public Object CAP18;
            public Object CAP19;
            public Object CAP20;
            public Object BLS;
            public Object BLF;
            public Object AS;
            public Object AF;
            public Object S;
            public Object F;
            public Object RType;
            public Object PC;
            public Object MultiUse;
            public Object UsageColumn;
            public String UID;
            public double SumValue;
            public double SumCost;
            public double SumEV;
            public String ThisOrLast;
            public String CobraIDPlusUID;
        }

        /// <summary>
        /// Rates is null until a list is assigned, so it must be created before anything is added
        /// to it.
        /// </summary>
        public class PSRates
        {
            public String Resource;
            public List<double> Rates;
        }

        /// <summary>
        /// All four lists are null until assigned. NotExported holds the same CobraItems type as
        /// ResourceFile, and TaskFile the same ActivityItems type as ActivityFile, so an item can
        /// be placed in either list of a pair without conversion.
        /// </summary>
        public class ActivityAndResource
        {
            public List<ActivityItems> ActivityFile;
            public List<CobraItems> ResourceFile;
            public List<CobraItems> NotExported;
            public List<ActivityItems> TaskFile;
        }

    }
}
