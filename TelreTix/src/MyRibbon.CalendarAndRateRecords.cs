/*
 * Defines three serializable record types for a calendar date, a named rate and a rate buildup.
 * Each stores every value as an untyped object, set through its constructor and still changeable
 * through public setters. A rate may hold a buildup value, which is null when the caller leaves it
 * out. The MyRibbon part declared here adds no members.
 */
namespace TelreTix {
    using Microsoft.Office.Core;
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using Microsoft.Office.Interop.Excel;
    using MathNet.Numerics.LinearAlgebra.Double;


    public partial class MyRibbon : IRibbonExtensibility{
    }

    /// <summary>
    /// Serialization goes through every property value, so each object stored in these records must
    /// itself be serializable or runtime serialization will fail.
    /// </summary>
    [Serializable()]
    public class calendar{
        /// <summary>
        /// The date is kept as given, with no conversion or null check, so callers must parse it
        /// themselves before use.
        /// </summary>
        public calendar(object oCalendarDate){
            CalendarDate = oCalendarDate;
        }
        public object CalendarDate { get; set; }
    }
    [Serializable()]
    public class rate{
        /// <summary>
        /// oRateBuildup defaults to null. Because it is typed as object, nothing ties it to a
        /// ratebuildup instance.
        /// </summary>
        public rate(object oRateFile, object oRateName, object oRateDate, object oRateValue, object oRateBuildup = null){
            RateFile = oRateFile;
            RateName = oRateName;
            RateDate = oRateDate;
            RateValue = oRateValue;
            RateBuildup = oRateBuildup;
        }
        public object RateFile { get; set; }
        public object RateName { get; set; }
        public object RateDate { get; set; }
        public object RateValue { get; set; }
        public object RateBuildup { get; set; }
    }
    [Serializable()]
    public class ratebuildup{
        /// <summary>
        /// All 24 arguments are positional and of type object, so the compiler cannot catch values
        /// passed in the wrong order. The order is file, name, date, wrap rate, then buildups 1 to
        /// 15, then codes 1 to 5.
        /// </summary>
        public ratebuildup(object oBuildupFile, object oBuildupName, object oBuildupDate, object oWrapRate, object oBuilup1,
                        object oBuilup2, object oBuilup3, object oBuilup4, object oBuilup5, object oBuilup6,
                        object oBuilup7, object oBuilup8, object oBuilup9, object oBuilup10, object oBuilup11,
                        object oBuilup12, object oBuilup13, object oBuilup14, object oBuilup15,
                        object oCode1, object oCode2, object oCode3, object oCode4, object oCode5){
            BuildupFile = oBuildupFile;
            BuildupName = oBuildupName;
            BuildupDate = oBuildupDate;
            WrapRate = oWrapRate;
            Buildup1 = oBuilup1;
            Buildup2 = oBuilup2;
            Buildup3 = oBuilup3;
            Buildup4 = oBuilup4;
            Buildup5 = oBuilup5;
            Buildup6 = oBuilup6;
            Buildup7 = oBuilup7;
            Buildup8 = oBuilup8;
            Buildup9 = oBuilup9;
            Buildup10 = oBuilup10;
            Buildup11 = oBuilup11;
            Buildup12 = oBuilup12;
            Buildup13 = oBuilup13;
            Buildup14 = oBuilup14;
            Buildup15 = oBuilup15;
            Code1 = oCode1;
            Code2 = oCode2;
            Code3 = oCode3;
            Code4 = oCode4;
            Code5 = oCode5;
        }
        public void ratebuildupHeader(object oHeader) {}
        public object BuildupFile { get; set; }
        public object BuildupName { get; set; }
        public object BuildupDate { get; set; }
        public object WrapRate { get; set; }
        public object Buildup1 { get; set; }
        public object Buildup2 { get; set; }
        public object Buildup3 { get; set; }
        public object Buildup4 { get; set; }
        public object Buildup5 { get; set; }
        public object Buildup6 { get; set; }
        public object Buildup7 { get; set; }
        public object Buildup8 { get; set; }
        public object Buildup9 { get; set; }
        public object Buildup10 { get; set; }
        public object Buildup11 { get; set; }
        public object Buildup12 { get; set; }
        public object Buildup13 { get; set; }
        public object Buildup14 { get; set; }
        public object Buildup15 { get; set; }
        public object Code1 { get; set; }
        public object Code2 { get; set; }
        public object Code3 { get; set; }
        public object Code4 { get; set; }
        public object Code5 { get; set; }
    }
}
