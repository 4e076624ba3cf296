/*
 * Holds one schedule item's data in settable properties, which the constructor fills from its
 * arguments: an identifier and name, baseline and actual start and finish dates, a weight, an
 * opening percentage, status flags, a month count and an owner.
 */
using MathNet.Numerics.Statistics;
using Microsoft.Office.Interop.MSProject;
using System;

namespace TelreTix
{
    /// <summary>
    /// Runtime serialization writes every backing field, so whatever object is stored in UID, Name
    /// or NumAcctMonths must itself be serializable or serializing the instance fails.
    /// </summary>
    [Serializable]
    public class qbd
    {
        /// <summary>
        /// Copies each argument into its matching property unchanged, with no checks, so null
        /// values and any flag combination are stored as passed.
        /// </summary>
        public qbd(object oUID, object oName
                    , DateTime oBaselineStart, DateTime oBaselineFinish
                    , DateTime oActualStart, DateTime oActualFinish
                    , double oWeight, double oOpeningPercentage
                    , bool oStarted, bool oComplete, bool oAllowOpenPC
                    , object oNumAcctMonths, string oOwner)
        {
            UID = oUID;
            Name = oName;
            BaselineStart = oBaselineStart;
            BaselineFinish = oBaselineFinish;
            ActualStart = oActualStart;
            ActualFinish = oActualFinish;
            Weight = oWeight;
            OpeningPercentage = oOpeningPercentage;
            Started = oStarted;
            Complete = oComplete;
            AllowOpenPC = oAllowOpenPC;
            NumAcctMonths = oNumAcctMonths;
            Owner = oOwner;
        }
        /// <summary>
        /// Typed as object, so readers must cast to the stored runtime type.
        /// </summary>
        public object UID { get; set; }
        public object Name { get; set; }
        public DateTime BaselineStart { get; set; }
        public DateTime BaselineFinish { get; set; }
        public DateTime ActualStart { get; set; }
        public DateTime ActualFinish { get; set; }
        public double Weight { get; set; }
        public double OpeningPercentage { get; set; }
        public bool Started { get; set; }
        public bool Complete { get; set; }
        public bool AllowOpenPC { get; set; }
        /// <summary>
        /// Also object-typed; callers must cast it before doing arithmetic with it.
        /// </summary>
        public object NumAcctMonths { get; set; }
        public string Owner { get; set; }
    }
}
