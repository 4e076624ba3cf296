/*
 * Holds schedule rows and issue fields as nested types of EVASCommon. PDData is a field-only
 * record for one row: account, package and milestone codes, weight, percent complete, hours, CPI
 * and TCPI, and baseline and forecast dates, with flags. The IssueFields constructor assigns its
 * arguments straight into that class's fields.
 */
namespace TelreTix
{
    using System;
    using Microsoft.Office.Interop.MSProject;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Windows.Forms;
    using MathNet.Numerics.LinearAlgebra;
    using MathNet.Numerics.LinearAlgebra.Double;

    partial class EVASCommon
    {
        #region PRIVATE CLASSES
        public class PDData
        {
            public string ControlAccount, WorkPackage, Milestone, EVT;
            public double Weight, PercentComplete, WPHours, BCWPHours, CPI, TCPI;
            public DateTime BaselineStart, BaselineFinish, ForecastStart, ForecastFinish;
            public bool TCPICPIBreak, IsCA, IsWP;
        }
        public partial class IssueFields
        {
            /// <summary>
            /// Only elements 0 to 4 of c are read. An array with fewer than five elements throws
            /// IndexOutOfRangeException, and a null array throws NullReferenceException.
            /// </summary>
            public IssueFields(string CA, string WP, string MS, string Weight, dynamic BLStart, dynamic BLFinish, dynamic Start, dynamic Finish, string EVT, ref string[] c)
            {
                Cobra1 = CA;
                Cobra4 = WP;
                Cobra5 = EVT;
                Cobra6 = MS;
                Cobra8 = Weight;
                Cobra9 = BLStart;
                Cobra10 = BLFinish;
                Cobra13 = Start;
                Cobra14 = Finish;
                C1 = c[0];
                C2 = c[1];
                C3 = c[2];
                C4 = c[3];
                C5 = c[4];
            }
        }
        #endregion
    }
}
