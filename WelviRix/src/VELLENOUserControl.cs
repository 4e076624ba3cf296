/*
 * Holds the state of a Windows Forms user control that works through an Excel worksheet one row at
 * a time. Column numbers, cached cell ranges and the values last taken from the current row all
 * sit in public fields, so other code can set and read them directly. The constructor does no
 * setup of that state. ConvertExcelColorToRGB turns an Excel color integer into a .NET Color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        #region Properties
        public bool FormVisible = true;
        /// <summary>
        /// Static, so every instance of the control shares one Excel application reference, and
        /// assigning it through any instance changes it for all of them.
        /// </summary>
        public static Excel.Application App;
        public Excel.Worksheet BCRSheet;
        public DateTime CurrentDate;
        public string ControlName = "Not Defined";
        public string QueuedData;
        public bool MoveToNext;
        public bool CurveIssue;
        public int WorkingRow;      // The row that is currently being displayed
        public int PreviousRow;     // The row that was last displayed
        public int NextRow;         // The row that will be displayed next if Next is clicked
        /// <summary>
        /// Column numbers on the worksheet; as ints they stay zero until assigned.
        /// </summary>
        public int ResourceSpreadStartColumn;
        public int ResourceSpreadFinishColumn;
        public int TaskNameColumnNum;
        public int EVTColumnNum;
        public int UsageTypeColumnNum;
        public int TaskFirstInstanceColumnNum;
        public int PercentCompleteColumnNum;
        public int TaskStartColumnNum;
        public int TaskFinishColumnNum;
        public int ResourceNameColumnNum;
        public int ResourceUsageColumnNum;
        public int MultiuseColumnNum;
        public int LastPEColumnNum;
        public int PastCellValue;
        public DateTime StatusDate;
        public DateTime StatusDateBOD;
        /// <summary>
        /// Declared dynamic, so member access on these values is resolved at run time rather than
        /// checked when compiling.
        /// </summary>
        public dynamic TaskName;
        /// <summary>
        /// Typed object, so any value can be stored here and callers must test or cast it before
        /// use.
        /// </summary>
        public object EVT;
        public object PC;
        public object UsageType;
        public object Resource;
        public dynamic Start;
        public dynamic Finish;
        public object Usage;
        public object Multiuse;
        public object LatestPEDate;
        public object PercentCompleteT100;
        public bool TaskFirstInstanceBool;
        public int TaskFirstInstanceRowNumber;
        public object HeaderRowData;
        public dynamic CurrentRowData;
        /// <summary>
        /// Cached Excel ranges; each keeps a COM reference to its cells until it is replaced.
        /// </summary>
        public Excel.Range TaskNameCell;
        public Excel.Range EVTCell;
        public Excel.Range UsageTypeCell;
        public Excel.Range TaskFirstInstanceCell;
        public Excel.Range PercentCompleteCell;
        public Excel.Range TaskStartCell;
        public Excel.Range TaskFinishCell;
        public Excel.Range ResourceNameCell;
        public Excel.Range UsageCell;
        public Excel.Range MultiuseCell;
        public Excel.Range LatestPEDateCell;
        public Excel.Range EditRow;
        public Excel.Range PEDates;
        public Excel.Range AvailableHours;
        public Excel.Range DateCopyRange;
        public Excel.Range ResourceRange;
        public bool UsageWarningDisplayed;
        #endregion
        #region Form Designer Required Informaiton
        private System.ComponentModel.IContainer components;
        private DateTimePicker DTPStart;
        private Label label2;
        private Label label5;
        private DateTimePicker DTPFinish;
        private ComboBox CbResources;
        private Label label7;
        private TextBox TbName;
        private Label label8;
        private Label label9;
        private TextBox TbPC;
        private Label label3;
        private TextBox TbUsage;
        private Label label4;
        private ComboBox CbCurve;
        private Label label6;
        private TextBox TbEVT;
        private Button BtnUpdateRow;
        private Label label11;
        private ComboBox CbUsageType;
        private Button BtnStartColor;
        private Button BtnFinishColor;
        private Button BtnUsageColor;
        private Button BtnNext;
        private Button BtnPrevious;
        private Label LblMultiuse;
        private TextBox TbNotes;
        private Button BtnTaskRowMessage;
        private Label LblType;
        private Button BtnChooseRow;
        private Button BtnCurves;
        private Button BtnRestoreRow;
        private Button BtnRestoreCell;
        private Label label12;
        private Button BtnSequalP;
        private Button BtnZero;
        private Button BtnNetZero;
        private Label label16;
        private Label label17;
        private Label label18;
        private GroupBox groupBox1;
        private CheckBox ChbMoveNext;
        private Button BtnMoreData;
        private CheckBox ChbCopyAbove;
        private Button BtnAdd;
        private Label label1;
        private Button BtnResourceEnabled;
        private Button BtnSpread;
        private Button BtnPCColor;
        #endregion
        #region Class constructor etc...
        public VELLENOUserControl()
        {
            // The only work done on construction; the row, column and range fields keep their
            // defaults until other code assigns them.
            InitializeComponent();
        }

        #region ConvertExcelColorToRGB

        /// <summary>
        /// Excel stores a color as one integer with red in the lowest byte, then green, then blue,
        /// and the method peels them off with remainders and integer division. For example, C =
        /// 33023 (255 + 128*256) gives r = 255, g = 128, b = 0. Bits above the third byte are
        /// dropped by the last % 256. A negative C gives negative parts, which Color.FromArgb
        /// rejects with an ArgumentException.
        /// </summary>
        public Color ConvertExcelColorToRGB(int C)
        {
            double r = C % 256;
            // C / 256 is integer division on the int before the result becomes a double, so the
            // fraction is already gone.
            double g = (C / 256) % 256;
            double b = (C / 65536) % 256;
            return Color.FromArgb((int)r, (int)g, (int)b);
        }
        #endregion
        #endregion
    }
}
