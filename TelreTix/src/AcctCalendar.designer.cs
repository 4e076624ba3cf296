namespace TelreTix
{
    partial class AcctCalendar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.objectListView1 = new BrightIdeasSoftware.ObjectListView();
            this.PEDateColumn = new BrightIdeasSoftware.OLVColumn();
            this.LabelColumn = new BrightIdeasSoftware.OLVColumn();
            this.AvailableHoursColumn = new BrightIdeasSoftware.OLVColumn();
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // objectListView1
            // 
            this.objectListView1.AllColumns.Add(this.PEDateColumn);
            this.objectListView1.AllColumns.Add(this.LabelColumn);
            this.objectListView1.AllColumns.Add(this.AvailableHoursColumn);
            this.objectListView1.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.SingleClickAlways;
            this.objectListView1.CellEditUseWholeCell = false;
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.PEDateColumn});
            this.objectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.objectListView1.FullRowSelect = true;
            this.objectListView1.HeaderWordWrap = true;
            this.objectListView1.Location = new System.Drawing.Point(9, 27);
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.ShowGroups = false;
            this.objectListView1.Size = new System.Drawing.Size(263, 609);
            this.objectListView1.TabIndex = 3;
            this.objectListView1.UseAlternatingBackColors = true;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.UseHotControls = false;
            this.objectListView1.View = System.Windows.Forms.View.Details;
            // 
            // PEDateColumn
            // 
            this.PEDateColumn.AspectName = "PEDate";
            this.PEDateColumn.AspectToStringFormat = "{0:d}";
            this.PEDateColumn.Text = "Period End Date";
            this.PEDateColumn.Width = 190;
            // 
            // LabelColumn
            // 
            this.LabelColumn.AspectName = "Label";
            this.LabelColumn.AspectToStringFormat = "";
            this.LabelColumn.DisplayIndex = 1;
            this.LabelColumn.IsVisible = false;
            this.LabelColumn.ShowTextInHeader = false;
            this.LabelColumn.Text = "Label";
            this.LabelColumn.Width = 106;
            // 
            // AvailableHoursColumn
            // 
            this.AvailableHoursColumn.AspectName = "AvailableHours";
            this.AvailableHoursColumn.DisplayIndex = 1;
            this.AvailableHoursColumn.IsVisible = false;
            this.AvailableHoursColumn.Text = "Available Hours";
            this.AvailableHoursColumn.Width = 204;
            // 
            // AcctCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 646);
            this.Controls.Add(this.objectListView1);
            this.Name = "AcctCalendar";
            this.Text = "Accounting Calendar";
            this.Load += new System.EventHandler(this.AcctCalendar_Load);
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        private BrightIdeasSoftware.ObjectListView objectListView1;
        private BrightIdeasSoftware.OLVColumn PEDateColumn;
        private BrightIdeasSoftware.OLVColumn LabelColumn;
        private BrightIdeasSoftware.OLVColumn AvailableHoursColumn;
    }
}
