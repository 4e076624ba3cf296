namespace TelreTix
{
    partial class Progress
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
            this.GbBar = new System.Windows.Forms.GroupBox();
            this.LblBar = new System.Windows.Forms.Label();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.LblPC = new System.Windows.Forms.Label();
            this.LblMessage = new System.Windows.Forms.Label();
            this.LblTimer = new System.Windows.Forms.Label();
            this.LblStep = new System.Windows.Forms.Label();
            this.GbBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // GbBar
            // 
            this.GbBar.Controls.Add(this.LblBar);
            this.GbBar.Location = new System.Drawing.Point(9, 50);
            this.GbBar.Name = "GbBar";
            this.GbBar.Size = new System.Drawing.Size(306, 33);
            this.GbBar.TabIndex = 0;
            this.GbBar.TabStop = false;
            // 
            // LblBar
            // 
            this.LblBar.BackColor = System.Drawing.SystemColors.Highlight;
            this.LblBar.Location = new System.Drawing.Point(2, 8);
            this.LblBar.Name = "LblBar";
            this.LblBar.Size = new System.Drawing.Size(10, 22);
            this.LblBar.TabIndex = 0;
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(9, 137);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 1;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // LblPC
            // 
            this.LblPC.AutoSize = true;
            this.LblPC.Location = new System.Drawing.Point(9, 15);
            this.LblPC.Name = "LblPC";
            this.LblPC.Size = new System.Drawing.Size(68, 13);
            this.LblPC.TabIndex = 2;
            this.LblPC.Text = "0% Complete";
            // 
            // LblMessage
            // 
            this.LblMessage.Location = new System.Drawing.Point(9, 87);
            this.LblMessage.MaximumSize = new System.Drawing.Size(300, 40);
            this.LblMessage.Name = "LblMessage";
            this.LblMessage.Size = new System.Drawing.Size(300, 40);
            this.LblMessage.TabIndex = 3;
            // 
            // LblTimer
            // 
            this.LblTimer.AutoSize = true;
            this.LblTimer.Location = new System.Drawing.Point(149, 142);
            this.LblTimer.MaximumSize = new System.Drawing.Size(200, 40);
            this.LblTimer.Name = "LblTimer";
            this.LblTimer.Size = new System.Drawing.Size(116, 13);
            this.LblTimer.TabIndex = 4;
            this.LblTimer.Text = "00:00 minutes:seconds";
            // 
            // LblStep
            // 
            this.LblStep.AutoSize = true;
            this.LblStep.Location = new System.Drawing.Point(9, 34);
            this.LblStep.Name = "LblStep";
            this.LblStep.Size = new System.Drawing.Size(29, 13);
            this.LblStep.TabIndex = 5;
            this.LblStep.Text = "Step";
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 173);
            this.Controls.Add(this.LblStep);
            this.Controls.Add(this.LblTimer);
            this.Controls.Add(this.LblMessage);
            this.Controls.Add(this.LblPC);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.GbBar);
            this.Name = "Progress";
            this.Text = "Progress";
            this.GbBar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox GbBar;
        private System.Windows.Forms.Label LblBar;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Label LblPC;
        private System.Windows.Forms.Label LblMessage;
        private System.Windows.Forms.Label LblTimer;
        private System.Windows.Forms.Label LblStep;
    }
}
