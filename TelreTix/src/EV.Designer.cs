namespace TelreTix
{
    partial class EV
    {
        public static bool FileExists = false;
        public static Microsoft.Office.Interop.MSProject.PjFieldType TaskFieldType = Microsoft.Office.Interop.MSProject.PjFieldType.pjTask;

        #region Windows Form Designer generated code

        public static string Cobra15Name = CommonFunctions.RP(Properties.Settings.Default.Cobra15);

        public static int UpdateInterval = System.Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.UIDColumn = new BrightIdeasSoftware.OLVColumn();
            this.AllowOpenPCColumn = new BrightIdeasSoftware.OLVColumn();
            this.AcctMonthsColumn = new BrightIdeasSoftware.OLVColumn();
            this.OwnerColumn = new BrightIdeasSoftware.OLVColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.treeListView1 = new BrightIdeasSoftware.TreeListView();
            this.Level = new BrightIdeasSoftware.OLVColumn();
            this.Description = new BrightIdeasSoftware.OLVColumn();
            this.EVT = new BrightIdeasSoftware.OLVColumn();
            this.PercentComplete = new BrightIdeasSoftware.OLVColumn();
            this.BAC = new BrightIdeasSoftware.OLVColumn();
            this.BCWP = new BrightIdeasSoftware.OLVColumn();
            this.BCWS = new BrightIdeasSoftware.OLVColumn();
            this.SV = new BrightIdeasSoftware.OLVColumn();
            this.SPI = new BrightIdeasSoftware.OLVColumn();
            this.bcwpcur = new BrightIdeasSoftware.OLVColumn();
            this.bcwscur = new BrightIdeasSoftware.OLVColumn();
            this.svcur = new BrightIdeasSoftware.OLVColumn();
            this.spicur = new BrightIdeasSoftware.OLVColumn();
            this.BACHours = new BrightIdeasSoftware.OLVColumn();
            this.BCWPHours = new BrightIdeasSoftware.OLVColumn();
            this.BCWSHours = new BrightIdeasSoftware.OLVColumn();
            this.SVHours = new BrightIdeasSoftware.OLVColumn();
            this.SPIHours = new BrightIdeasSoftware.OLVColumn();
            this.ETC = new BrightIdeasSoftware.OLVColumn();
            this.ETCHours = new BrightIdeasSoftware.OLVColumn();
            this.FutureBudget = new BrightIdeasSoftware.OLVColumn();
            this.FutureBudgetHours = new BrightIdeasSoftware.OLVColumn();
            this.Change = new BrightIdeasSoftware.OLVColumn();
            this.ChangeHours = new BrightIdeasSoftware.OLVColumn();
            this.BaselineStartDate = new BrightIdeasSoftware.OLVColumn();
            this.BaselineFinishDate = new BrightIdeasSoftware.OLVColumn();
            this.ForecastStartDate = new BrightIdeasSoftware.OLVColumn();
            this.ForecastFinishDate = new BrightIdeasSoftware.OLVColumn();
            this.BCWR = new BrightIdeasSoftware.OLVColumn();
            this.BCWRHours = new BrightIdeasSoftware.OLVColumn();
            this.TCPI = new BrightIdeasSoftware.OLVColumn();
            this.TCPIHours = new BrightIdeasSoftware.OLVColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandAllChildrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportDataToExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // treeListView1
            // 
            this.treeListView1.AllColumns.Add(this.Level);
            this.treeListView1.AllColumns.Add(this.Description);
            this.treeListView1.AllColumns.Add(this.EVT);
            this.treeListView1.AllColumns.Add(this.PercentComplete);
            this.treeListView1.AllColumns.Add(this.BAC);
            this.treeListView1.AllColumns.Add(this.BCWP);
            this.treeListView1.AllColumns.Add(this.BCWS);
            this.treeListView1.AllColumns.Add(this.SV);
            this.treeListView1.AllColumns.Add(this.SPI);
            this.treeListView1.AllColumns.Add(this.bcwpcur);
            this.treeListView1.AllColumns.Add(this.bcwscur);
            this.treeListView1.AllColumns.Add(this.svcur);
            this.treeListView1.AllColumns.Add(this.spicur);
            this.treeListView1.AllColumns.Add(this.BACHours);
            this.treeListView1.AllColumns.Add(this.BCWPHours);
            this.treeListView1.AllColumns.Add(this.BCWSHours);
            this.treeListView1.AllColumns.Add(this.SVHours);
            this.treeListView1.AllColumns.Add(this.SPIHours);
            this.treeListView1.AllColumns.Add(this.ETC);
            this.treeListView1.AllColumns.Add(this.ETCHours);
            this.treeListView1.AllColumns.Add(this.FutureBudget);
            this.treeListView1.AllColumns.Add(this.FutureBudgetHours);
            this.treeListView1.AllColumns.Add(this.Change);
            this.treeListView1.AllColumns.Add(this.ChangeHours);
            this.treeListView1.AllColumns.Add(this.BaselineStartDate);
            this.treeListView1.AllColumns.Add(this.BaselineFinishDate);
            this.treeListView1.AllColumns.Add(this.ForecastStartDate);
            this.treeListView1.AllColumns.Add(this.ForecastFinishDate);
            this.treeListView1.AllColumns.Add(this.BCWR);
            this.treeListView1.AllColumns.Add(this.BCWRHours);
            this.treeListView1.AllColumns.Add(this.TCPI);
            this.treeListView1.AllColumns.Add(this.TCPIHours);
            this.treeListView1.AllowColumnReorder = true;
            this.treeListView1.AllowDrop = true;
            this.treeListView1.CellEditUseWholeCell = false;
            this.treeListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Level,
            this.Description,
            this.EVT,
            this.PercentComplete,
            this.BAC,
            this.BCWP,
            this.BCWS,
            this.SV,
            this.SPI,
            this.BACHours,
            this.BCWPHours,
            this.BCWSHours,
            this.SVHours,
            this.SPIHours,
            this.ETC,
            this.ETCHours,
            this.FutureBudget,
            this.FutureBudgetHours,
            this.Change,
            this.ChangeHours,
            this.BaselineStartDate,
            this.BaselineFinishDate,
            this.ForecastStartDate,
            this.ForecastFinishDate,
            this.BCWR,
            this.BCWRHours,
            this.TCPI,
            this.TCPIHours});
            this.treeListView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListView1.LargeImageList = this.imageList1;
            this.treeListView1.Location = new System.Drawing.Point(0, 0);
            this.treeListView1.Name = "treeListView1";
            this.treeListView1.ShowGroups = false;
            this.treeListView1.Size = new System.Drawing.Size(1959, 1195);
            this.treeListView1.TabIndex = 63;
            this.treeListView1.UseCompatibleStateImageBehavior = false;
            this.treeListView1.View = System.Windows.Forms.View.Details;
            this.treeListView1.VirtualMode = true;
            this.treeListView1.CellRightClick += new System.EventHandler<BrightIdeasSoftware.CellRightClickEventArgs>(this.treeListView1_CellRightClick);
            // 
            // Level
            // 
            this.Level.AspectName = "Level";
            this.Level.Text = "Level";
            // 
            // Description
            // 
            this.Description.AspectName = "Desc";
            this.Description.Text = "Description";
            // 
            // EVT
            // 
            this.EVT.AspectName = "EVT";
            this.EVT.Text = "EVT";
            // 
            // PercentComplete
            // 
            this.PercentComplete.AspectName = "PC";
            this.PercentComplete.AspectToStringFormat = "";
            this.PercentComplete.Text = "Percent Complete";
            // 
            // BAC
            // 
            this.BAC.AspectName = "BAC";
            this.BAC.AspectToStringFormat = "{0:C}";
            this.BAC.Text = "BAC";
            // 
            // BCWP
            // 
            this.BCWP.AspectName = "BCWP";
            this.BCWP.AspectToStringFormat = "{0:C}";
            this.BCWP.Text = "BCWP";
            // 
            // BCWS
            // 
            this.BCWS.AspectName = "BCWS";
            this.BCWS.AspectToStringFormat = "{0:C}";
            this.BCWS.Text = "BCWS";
            // 
            // SV
            // 
            this.SV.AspectName = "SV";
            this.SV.AspectToStringFormat = "{0:C}";
            this.SV.Text = "SV";
            // 
            // SPI
            // 
            this.SPI.AspectName = "SPI";
            this.SPI.AspectToStringFormat = "{0:#0.00}";
            this.SPI.Text = "SPI";
            // 
            // bcwpcur
            // 
            this.bcwpcur.AspectName = "bcwp";
            this.bcwpcur.AspectToStringFormat = "{0:C}";
            this.bcwpcur.IsVisible = false;
            this.bcwpcur.Text = "bcwp";
            // 
            // bcwscur
            // 
            this.bcwscur.AspectName = "bcws";
            this.bcwscur.AspectToStringFormat = "{0:C}";
            this.bcwscur.IsVisible = false;
            this.bcwscur.Text = "bcws";
            // 
            // svcur
            // 
            this.svcur.AspectName = "sv";
            this.svcur.AspectToStringFormat = "{0:C}";
            this.svcur.IsVisible = false;
            this.svcur.Text = "sv";
            // 
            // spicur
            // 
            this.spicur.AspectName = "spi";
            this.spicur.AspectToStringFormat = "{0:#0.00}";
            this.spicur.IsVisible = false;
            this.spicur.Text = "spi";
            // 
            // BACHours
            // 
            this.BACHours.AspectName = "BACHours";
            this.BACHours.AspectToStringFormat = "{0:#,##0.0}";
            this.BACHours.Text = "BAC Hours";
            // 
            // BCWPHours
            // 
            this.BCWPHours.AspectName = "BCWPHours";
            this.BCWPHours.AspectToStringFormat = "{0:#,##0.0}";
            this.BCWPHours.Text = "BCWP Hours";
            // 
            // BCWSHours
            // 
            this.BCWSHours.AspectName = "BCWSHours";
            this.BCWSHours.AspectToStringFormat = "{0:#,##0.0}";
            this.BCWSHours.Text = "BCWS Hours";
            // 
            // SVHours
            // 
            this.SVHours.AspectName = "SVHours";
            this.SVHours.AspectToStringFormat = "{0:#,##0.0}";
            this.SVHours.Text = "SV Hours";
            // 
            // SPIHours
            // 
            this.SPIHours.AspectName = "SPIHours";
            this.SPIHours.AspectToStringFormat = "{0:#0.00}";
            this.SPIHours.Text = "SPI Hours";
            // 
            // ETC
            // 
            this.ETC.AspectName = "ETC";
            this.ETC.AspectToStringFormat = "{0:C}";
            this.ETC.Text = "ETC";
            // 
            // ETCHours
            // 
            this.ETCHours.AspectName = "ETCHours";
            this.ETCHours.AspectToStringFormat = "{0:#,##0.0}";
            this.ETCHours.Text = "ETC Hours";
            this.ETCHours.Width = 189;
            // 
            // FutureBudget
            // 
            this.FutureBudget.AspectName = "FutureBudget";
            this.FutureBudget.AspectToStringFormat = "{0:C}";
            this.FutureBudget.Text = "Remaining Budget";
            this.FutureBudget.Width = 152;
            // 
            // FutureBudgetHours
            // 
            this.FutureBudgetHours.AspectName = "FutureBudgetHours";
            this.FutureBudgetHours.AspectToStringFormat = "{0:#,##0.0}";
            this.FutureBudgetHours.Text = "Remaining Budget Hours";
            // 
            // Change
            // 
            this.Change.AspectName = "Change";
            this.Change.AspectToStringFormat = "{0:C}";
            this.Change.Text = "Change";
            // 
            // ChangeHours
            // 
            this.ChangeHours.AspectName = "ChangeHours";
            this.ChangeHours.AspectToStringFormat = "{0:#,##0.0}";
            this.ChangeHours.Text = "Change Hours";
            // 
            // BaselineStartDate
            // 
            this.BaselineStartDate.AspectName = "BaselineStartDate";
            this.BaselineStartDate.AspectToStringFormat = "{0:d}";
            this.BaselineStartDate.Text = "Baseline Start Date";
            // 
            // BaselineFinishDate
            // 
            this.BaselineFinishDate.AspectName = "BaselineFinishDate";
            this.BaselineFinishDate.AspectToStringFormat = "{0:d}";
            this.BaselineFinishDate.Text = "Baseline Finish Date";
            // 
            // ForecastStartDate
            // 
            this.ForecastStartDate.AspectName = "ForecastStartDate";
            this.ForecastStartDate.AspectToStringFormat = "{0:d}";
            this.ForecastStartDate.Text = "Forecast Start Date";
            // 
            // ForecastFinishDate
            // 
            this.ForecastFinishDate.AspectName = "ForecastFinishDate";
            this.ForecastFinishDate.AspectToStringFormat = "{0:d}";
            this.ForecastFinishDate.Text = "Forecast Finish Date";
            // 
            // BCWR
            // 
            this.BCWR.AspectName = "BCWR";
            this.BCWR.AspectToStringFormat = "{0:C}";
            this.BCWR.Text = "BCWR";
            // 
            // BCWRHours
            // 
            this.BCWRHours.AspectName = "BCWRHours";
            this.BCWRHours.AspectToStringFormat = "{0:#,##0.0}";
            this.BCWRHours.Text = "BCWR Hours";
            // 
            // TCPI
            // 
            this.TCPI.AspectName = "TCPI";
            this.TCPI.AspectToStringFormat = "{0:#,##0.0}";
            this.TCPI.Text = "TCPI";
            // 
            // TCPIHours
            // 
            this.TCPIHours.AspectName = "TCPIHours";
            this.TCPIHours.AspectToStringFormat = "{0:#,##0.0}";
            this.TCPIHours.Text = "TCPI Hours";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllChildrenToolStripMenuItem,
            this.collapseAllToolStripMenuItem,
            this.exportDataToExcelToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(281, 94);
            // 
            // expandAllChildrenToolStripMenuItem
            // 
            this.expandAllChildrenToolStripMenuItem.Name = "expandAllChildrenToolStripMenuItem";
            this.expandAllChildrenToolStripMenuItem.Size = new System.Drawing.Size(280, 30);
            this.expandAllChildrenToolStripMenuItem.Text = "Expand All Levels Below";
            this.expandAllChildrenToolStripMenuItem.Click += new System.EventHandler(this.expandAllChildrenToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(280, 30);
            this.collapseAllToolStripMenuItem.Text = "Collapse All Levels Below";
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // exportDataToExcelToolStripMenuItem
            // 
            this.exportDataToExcelToolStripMenuItem.Name = "exportDataToExcelToolStripMenuItem";
            this.exportDataToExcelToolStripMenuItem.Size = new System.Drawing.Size(280, 30);
            this.exportDataToExcelToolStripMenuItem.Text = "Export Data To Excel";
            this.exportDataToExcelToolStripMenuItem.Click += new System.EventHandler(this.exportDataToExcelToolStripMenuItem_Click);
            // 
            // EV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1959, 1195);
            this.Controls.Add(this.treeListView1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "EV";
            this.Text = "Earned Value";
            this.Load += new System.EventHandler(this.EV_Load);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
