/*
 * Defines three serializable record types that hold calendar, rate and rate-buildup values, each
 * built by a constructor that copies its arguments straight into public dynamic properties. They
 * do no validation or conversion, so any value, including null, is stored as given and its type is
 * checked only when code later uses the property.
 */
using Microsoft.Office.Core;
using System;

namespace WelviRix
{
    public partial class MyRibbon : IRibbonExtensibility
    {
    }

    /// <summary>
    /// Serializable only marks the class; serialization still fails at runtime if the value held in
    /// a dynamic property is not itself serializable.
    /// </summary>
    [Serializable]
    public class calendar
    {
        /// <summary>
        /// Stores both arguments unchanged, so a caller can pass a date and its hours in any
        /// runtime type.
        /// </summary>
        public calendar(dynamic oCalendarDate, dynamic oCalendarDateHours)
        {
            CalendarDate = oCalendarDate;
            CalendarDateHours = oCalendarDateHours;
        }

        /// <summary>
        /// Because the type is dynamic, member access and conversions on this value are resolved at
        /// runtime, and a wrong type only fails where it is used.
        /// </summary>
        public dynamic CalendarDate { get; set; }

        public dynamic CalendarDateHours { get; set; }
    }

    [Serializable]
    public class rate
    {
        /// <summary>
        /// oRateBuildup defaults to null, so a call with four arguments leaves RateBuildup null and
        /// readers must handle that case.
        /// </summary>
        public rate(dynamic oRateFile, dynamic oRateName, dynamic oRateDate, dynamic oRateValue, dynamic oRateBuildup = null)
        {
            RateFile = oRateFile;
            RateName = oRateName;
            RateDate = oRateDate;
            RateValue = oRateValue;
            RateBuildup = oRateBuildup;
        }

        public dynamic RateFile { get; set; }

        public dynamic RateName { get; set; }

        public dynamic RateDate { get; set; }


        public dynamic RateValue { get; set; }

        public dynamic RateBuildup { get; set; }
    }

    [Serializable]
    public class ratebuildup
    {
        /// <summary>
        /// All 24 parameters are dynamic and positional, so two swapped arguments compile without
        /// error and are stored under each other's properties.
        /// </summary>
        public ratebuildup(dynamic oBuildupFile, dynamic oBuildupName, dynamic oBuildupDate, dynamic oWrapRate,
            dynamic oBuilup1, dynamic oBuilup2, dynamic oBuilup3, dynamic oBuilup4, dynamic oBuilup5, dynamic oBuilup6,
            dynamic oBuilup7, dynamic oBuilup8, dynamic oBuilup9, dynamic oBuilup10, dynamic oBuilup11,
            dynamic oBuilup12, dynamic oBuilup13, dynamic oBuilup14, dynamic oBuilup15, dynamic oCode1,
            dynamic oCode2, dynamic oCode3, dynamic oCode4, dynamic oCode5)
        {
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

        public dynamic BuildupFile { get; set; }

        public dynamic BuildupName { get; set; }

        public dynamic BuildupDate { get; set; }

        public dynamic WrapRate { get; set; }

        /// <summary>
        /// Buildup1 to Buildup15 and Code1 to Code5 are separate numbered properties rather than a
        /// collection, so code reading them must name each one.
        /// </summary>
        public dynamic Buildup1 { get; set; }

        public dynamic Buildup2 { get; set; }

        public dynamic Buildup3 { get; set; }

        public dynamic Buildup4 { get; set; }

        public dynamic Buildup5 { get; set; }

        public dynamic Buildup6 { get; set; }

        public dynamic Buildup7 { get; set; }

        public dynamic Buildup8 { get; set; }

        public dynamic Buildup9 { get; set; }

        public dynamic Buildup10 { get; set; }

        public dynamic Buildup11 { get; set; }

        public dynamic Buildup12 { get; set; }

        public dynamic Buildup13 { get; set; }

        public dynamic Buildup14 { get; set; }

        public dynamic Buildup15 { get; set; }

        public dynamic Code1 { get; set; }

        public dynamic Code2 { get; set; }

        public dynamic Code3 { get; set; }

        public dynamic Code4 { get; set; }

        public dynamic Code5 { get; set; }
    }

}
