/*
 * Holds one row of a tree of schedule and cost figures, with each value kept both as a plain
 * figure and as an Hours figure, plus baseline and forecast dates. The constructor copies every
 * argument straight into its property and starts an empty Children list. Callers then build the
 * hierarchy by attaching nodes with addChildren.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace TelreTix
{
	public class EVTreeRow
	{
        /// <summary>
        /// Values are stored as given, with no checks and no calculations, so SV, SPI and TCPI are
        /// not derived from BCWP, BCWS or BAC here. FS and FF come near the end of the argument
        /// list, not beside BLS and BLF, so positional calls must keep that order.
        /// </summary>
        public EVTreeRow(string level, string desc, DateTime BLS, DateTime BLF, string evt, string pc, double bAC, double bCWP, double bCWS, double sV, double sPI, double bachours, double bCWPHours, double bCWSHours, double sVHours, double spihours, double etc, double etchours, double futurebudget, double futurebudgethours, double change, double changehours, DateTime FS, DateTime FF, double bcwr, double bcwrhours, double tcpi, double tcpihours, int levelnum)
        {
            // The list is created first so addChildren works on a fresh node without further
            // setup.
            Children = new List<EVTreeRow>();

            this.Level = level;
            this.Desc = desc;

            this.BaselineStartDate = BLS;
            this.BaselineFinishDate = BLF;

            this.ForecastStartDate = FS;
            this.ForecastFinishDate = FF;

            this.EVT = evt;
            this.PC = pc;

            this.BAC = bAC;
            this.BCWP = bCWP;
            this.BCWS = bCWS;
            this.SV = sV;
            this.SPI = sPI;

            this.BACHours = bachours;
            this.BCWPHours = bCWPHours;
            this.BCWSHours = bCWSHours;
            this.SVHours = sVHours;
            this.SPIHours = spihours;
            this.FutureBudget= futurebudget;
            this.FutureBudgetHours = futurebudgethours;
            this.Change = change;
            this.ChangeHours = changehours;

            this.ETC = etc;
            this.ETCHours = etchours;

            this.LevelNum = levelnum;

            this.BCWR = bcwr;
            this.BCWRHours = bcwrhours;

            this.TCPI = tcpi;
            this.TCPIHours = tcpihours;
        }

        public string Level { get; set; }
        public string Desc { get; set; }
        public DateTime BaselineStartDate { get; set; }
        public DateTime BaselineFinishDate { get; set; }
        public DateTime ForecastStartDate { get; set; }
        public DateTime ForecastFinishDate { get; set; }
        public string EVT { get; set; }
        public string PC { get; set; }
        public double BAC { get; set; }
        public double BCWP { get; set; }
        public double BCWS { get; set; }
        public double SV { get; set; }
        public double SPI { get; set; }

        /// <summary>
        /// C# is case-sensitive, so these are separate from BCWP, BCWS, SV and SPI. The constructor
        /// never sets them, so they read 0 unless assigned elsewhere.
        /// </summary>
        public double bcwp { get; set; }
        public double bcws { get; set; }
        public double sv { get; set; }
        public double spi { get; set; }

        public double BACHours { get; set; }
        public double BCWPHours { get; set; }
        public double BCWSHours { get; set; }
        public double SVHours { get; set; }
        public double SPIHours { get; set; }

        public double ETC { get; set; }
        public double ETCHours { get; set; }

        /// <summary>
        /// LevelNum is kept apart from the Level string, and nothing here keeps the two consistent
        /// or ties either to depth in Children.
        /// </summary>
        public int LevelNum { get; set; }
        public double FutureBudget { get; set; }
        public double FutureBudgetHours { get; set; }
        public double Change { get; set; }
        public double ChangeHours { get; set; }
        public double BCWR { get; set; }
        public double BCWRHours { get; set; }
        public double TCPI { get; set; }
        public double TCPIHours { get; set; }

        /// <summary>
        /// The public setter can replace or null the list, and addChildren then appends to whatever
        /// list is current.
        /// </summary>
        public List<EVTreeRow> Children {get; set;}

        public void addChildren(EVTreeRow tt)
        {
            // No check is made for null, duplicates or cycles, so the same node can be added twice
            // or placed under itself.
            Children.Add(tt);
        }
	}
}
