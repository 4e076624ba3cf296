using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// Writes the change-request workbook from the CAP data into a new Excel instance, which is
        /// left open for the user (the caller quits its own instance, where the Cobra reports are
        /// open). The Excel add-in's writer builds it, so its BCR tools work on it. The EV and TP
        /// sheets and the CA/WP lists may be null; ActiveCF adds the status conditional formatting.
        /// </summary>
        public void BCR(CAPData capData, bool ActiveCF, Excel.Worksheet xlEVSheet, Excel.Worksheet xlTPSheet, List<MyRibbon.EarnedValue> CAList, List<MyRibbon.EarnedValue> WPList)
        {
            if (capData == null || capData.CAPPivotList == null || capData.CAPPivotList.Count == 0)
            {
                MessageBox.Show(new Form { TopMost = true }, "No task or assignment data was found for the report.");
                return;
            }
            Progress.ChangeStep("Creating Change Request Workbook");
            Properties.Settings s = Properties.Settings.Default;
            string[] fields = { s.CAPF1, s.CAPF2, s.CAPF3, s.CAPF4, s.CAPF5, s.CAPF6, s.CAPF7, s.CAPF8, s.CAPF9, s.CAPF10,
                s.CAPF11, s.CAPF12, s.CAPF13, s.CAPF14, s.CAPF15, s.CAPF16, s.CAPF17, s.CAPF18, s.CAPF19, s.CAPF20 };
            WelviRix.BCRWorkbook.Write(new Excel.Application(), capData.CAPPivotList, capData.PeriodEndArray, capData.AvailableHours, capData.StatusDate, ActiveCF, fields,
                s.primaryratebuildups == "" ? null : MyRibbon.LoadRateBuildups("primaryratebuildups"),
                s.secondaryratebuildups == "" ? null : MyRibbon.LoadRateBuildups("secondaryratebuildups"),
                xlEVSheet, xlTPSheet, CAList, WPList);
        }
    }
}
