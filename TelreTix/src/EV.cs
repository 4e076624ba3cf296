/*
 * Shows earned value data for a Project schedule in a tree list form whose rows are EVTreeRow
 * objects nested through their Children lists. The static Project application is read while each
 * instance's fields initialize, so it has to be assigned before the form is built. The constructor
 * then wires the tree getters, and the Load handler loads the data, sizes every column and
 * maximizes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using MSP = Microsoft.Office.Interop.MSProject;
using MathNet.Numerics;
using BrightIdeasSoftware;

namespace TelreTix
{
    public partial class EV : Form
    {
        public static Excel.Application xlApp;
        public static MSP.Application App;
        public List<qbd> qbds;
        public static MSP.Task ActiveTask;


        public DateTime BaselineStart;
        public DateTime BaselineFinish;
        public DateTime Start;
        public DateTime Finish;


        private List<EVTreeRow> EVList;

        private System.ComponentModel.IContainer components;
        private OLVColumn UIDColumn;
        private OLVColumn AllowOpenPCColumn;
        private OLVColumn AcctMonthsColumn;
        private OLVColumn OwnerColumn;
        private ImageList imageList1;
        private TreeListView treeListView1;
        private OLVColumn Level;
        private OLVColumn Description;
        private OLVColumn bcwscur;
        private OLVColumn BACHours;
        private OLVColumn EVT;
        private OLVColumn PercentComplete;
        private OLVColumn BCWP;
        private OLVColumn SV;
        private OLVColumn BCWPHours;
        private OLVColumn BaselineStartDate;
        private OLVColumn BaselineFinishDate;
        private OLVColumn BCWS;
        private OLVColumn bcwpcur;
        private OLVColumn svcur;
        private OLVColumn BAC;
        private OLVColumn SPI;
        private OLVColumn spicur;
        private OLVColumn ETC;
        private OLVColumn BCWSHours;
        private OLVColumn SVHours;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem expandAllChildrenToolStripMenuItem;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private OLVColumn SPIHours;
        private ToolStripMenuItem exportDataToExcelToolStripMenuItem;
        private OLVColumn ETCHours;
        private OLVColumn FutureBudget;
        private OLVColumn FutureBudgetHours;
        private OLVColumn Change;
        private OLVColumn ChangeHours;
        private OLVColumn ForecastStartDate;
        private OLVColumn ForecastFinishDate;
        private OLVColumn BCWR;
        private OLVColumn BCWRHours;
        private OLVColumn TCPI;
        private OLVColumn TCPIHours;

        public EV()
        {
            InitializeComponent();
            // A row shows an expand toggle only when its Children list has at least one entry, and
            // the ChildrenGetter hands that same list to the tree.
            treeListView1.CanExpandGetter = (delegate (object model) { return ((EVTreeRow)model).Children.Count > 0; });
            treeListView1.ChildrenGetter = (delegate (object model) { return ((EVTreeRow)model).Children; });
            treeListView1.FullRowSelect = true;
        }

        public DateTime StatusDate = DateTime.MinValue; 

        /// <summary>
        /// Instance field initializers run before the constructor body, so the static App must
        /// already be set; if it is null, building the form throws a NullReferenceException.
        /// </summary>
        public MSP.PjField Cobra15 = App.FieldNameToFieldConstant(Cobra15Name, TaskFieldType);
        private List<EVTreeRow> TreeRoots = new List<EVTreeRow>();

        /// <summary>
        /// Both flags copy the saved settings once, at construction, so later changes to those
        /// settings do not reach a form that is already open.
        /// </summary>
        public bool DoNotExportCA2 = Properties.Settings.Default.ChbCA2;
        public bool DoNotExportCA3 = Properties.Settings.Default.ChbCA3;

        private void EV_Load(object sender, EventArgs e)
        {
            CenterToScreen();
            TopMost = true;
            LoadEVData();

            foreach (ColumnHeader c in treeListView1.Columns)
            {
                // The designer width is kept here because only the last column falls back on it.
                int width = c.Width;
                c.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                int hdrWidth = c.Width;
                c.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                int cWidth = c.Width;
                // A column ends at the wider of its header fit and content fit, so a header of 80
                // and content of 60 gives 80.
                if (hdrWidth > cWidth)
                {
                    c.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
                if (c.Index == 0)
                {
                    // The first column gets 32 more pixels plus one small image width on top of
                    // its fitted width.
                    c.Width += 32 + treeListView1.SmallImageSize.Width;
                }
                else if (c.Index == treeListView1.Columns.Count - 1)
                {
                    // The last column takes the larger of its designer width and content width and
                    // ignores the header fit: designer 100 and content 60 gives 100, while
                    // designer 50, header 80 and content 60 gives 60.
                    if (width > cWidth)
                    {
                        c.Width = width;
                    }
                    else
                    {
                        c.Width = cWidth;
                    }
                }
            }
            WindowState = FormWindowState.Maximized;
        }
    }
}
