namespace WelviRix
{
    partial class Curves
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.TbFrontLoad = new System.Windows.Forms.TextBox();
            this.TbBackLoad = new System.Windows.Forms.TextBox();
            this.TbBell = new System.Windows.Forms.TextBox();
            this.TbCamel = new System.Windows.Forms.TextBox();
            this.TbDuck = new System.Windows.Forms.TextBox();
            this.TbReverseDuck = new System.Windows.Forms.TextBox();
            this.TbCustomCurve1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.BtnUpdateCurve = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.TbCustomCurve10 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.TbCustomCurve9 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.TbCustomCurve8 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.TbCustomCurve7 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.TbCustomCurve6 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.TbCustomCurve5 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.TbCustomCurve4 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.TbCustomCurve3 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.TbCustomCurve2 = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // chart1
            // 
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(502, 37);
            this.chart1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(706, 469);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            // 
            // TbFrontLoad
            // 
            this.TbFrontLoad.AccessibleDescription = "Front Load";
            this.TbFrontLoad.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.TbFrontLoad.Location = new System.Drawing.Point(150, 37);
            this.TbFrontLoad.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbFrontLoad.Name = "TbFrontLoad";
            this.TbFrontLoad.ReadOnly = true;
            this.TbFrontLoad.Size = new System.Drawing.Size(331, 26);
            this.TbFrontLoad.TabIndex = 1;
            this.TbFrontLoad.Click += new System.EventHandler(this.TbFrontLoad_Click);
            // 
            // TbBackLoad
            // 
            this.TbBackLoad.AccessibleDescription = "Back Load";
            this.TbBackLoad.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.TbBackLoad.Location = new System.Drawing.Point(150, 66);
            this.TbBackLoad.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbBackLoad.Name = "TbBackLoad";
            this.TbBackLoad.ReadOnly = true;
            this.TbBackLoad.Size = new System.Drawing.Size(331, 26);
            this.TbBackLoad.TabIndex = 2;
            this.TbBackLoad.Click += new System.EventHandler(this.TbBackLoad_Click);
            // 
            // TbBell
            // 
            this.TbBell.AccessibleDescription = "Bell";
            this.TbBell.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.TbBell.Location = new System.Drawing.Point(150, 95);
            this.TbBell.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbBell.Name = "TbBell";
            this.TbBell.ReadOnly = true;
            this.TbBell.Size = new System.Drawing.Size(331, 26);
            this.TbBell.TabIndex = 3;
            this.TbBell.Click += new System.EventHandler(this.TbBell_Click);
            // 
            // TbCamel
            // 
            this.TbCamel.AccessibleDescription = "Camel";
            this.TbCamel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.TbCamel.Location = new System.Drawing.Point(150, 126);
            this.TbCamel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCamel.Name = "TbCamel";
            this.TbCamel.ReadOnly = true;
            this.TbCamel.Size = new System.Drawing.Size(331, 26);
            this.TbCamel.TabIndex = 4;
            this.TbCamel.Click += new System.EventHandler(this.TbCamel_Click);
            // 
            // TbDuck
            // 
            this.TbDuck.AccessibleDescription = "Duck";
            this.TbDuck.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.TbDuck.Location = new System.Drawing.Point(150, 155);
            this.TbDuck.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbDuck.Name = "TbDuck";
            this.TbDuck.ReadOnly = true;
            this.TbDuck.Size = new System.Drawing.Size(331, 26);
            this.TbDuck.TabIndex = 5;
            this.TbDuck.Click += new System.EventHandler(this.TbDuck_Click);
            // 
            // TbReverseDuck
            // 
            this.TbReverseDuck.AccessibleDescription = "Reverse Duck";
            this.TbReverseDuck.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.TbReverseDuck.Location = new System.Drawing.Point(150, 185);
            this.TbReverseDuck.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbReverseDuck.Name = "TbReverseDuck";
            this.TbReverseDuck.ReadOnly = true;
            this.TbReverseDuck.Size = new System.Drawing.Size(331, 26);
            this.TbReverseDuck.TabIndex = 6;
            this.TbReverseDuck.Click += new System.EventHandler(this.TbReverseDuck_Click);
            // 
            // TbCustomCurve1
            // 
            this.TbCustomCurve1.AccessibleDescription = "Custom1";
            this.TbCustomCurve1.Location = new System.Drawing.Point(150, 214);
            this.TbCustomCurve1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve1.Name = "TbCustomCurve1";
            this.TbCustomCurve1.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve1.TabIndex = 7;
            this.TbCustomCurve1.Enter += new System.EventHandler(this.TbCustomCurve1_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 42);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 20);
            this.label1.TabIndex = 8;
            this.label1.Text = "Front Load";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 218);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 20);
            this.label2.TabIndex = 9;
            this.label2.Text = "Custom 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 189);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(109, 20);
            this.label3.TabIndex = 10;
            this.label3.Text = "Reverse Duck";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 160);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 20);
            this.label4.TabIndex = 11;
            this.label4.Text = "Duck";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 129);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 20);
            this.label5.TabIndex = 12;
            this.label5.Text = "Camel";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 102);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 20);
            this.label6.TabIndex = 13;
            this.label6.Text = "Bell";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 71);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(85, 20);
            this.label7.TabIndex = 14;
            this.label7.Text = "Back Load";
            // 
            // BtnUpdateCurve
            // 
            this.BtnUpdateCurve.Location = new System.Drawing.Point(24, 622);
            this.BtnUpdateCurve.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.BtnUpdateCurve.Name = "BtnUpdateCurve";
            this.BtnUpdateCurve.Size = new System.Drawing.Size(162, 29);
            this.BtnUpdateCurve.TabIndex = 15;
            this.BtnUpdateCurve.Text = "Update";
            this.BtnUpdateCurve.UseVisualStyleBackColor = true;
            this.BtnUpdateCurve.Click += new System.EventHandler(this.BtnUpdateCurve_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 488);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(86, 20);
            this.label8.TabIndex = 17;
            this.label8.Text = "Custom 10";
            // 
            // TbCustomCurve10
            // 
            this.TbCustomCurve10.AccessibleDescription = "Custom1";
            this.TbCustomCurve10.Location = new System.Drawing.Point(150, 482);
            this.TbCustomCurve10.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve10.Name = "TbCustomCurve10";
            this.TbCustomCurve10.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve10.TabIndex = 16;
            this.TbCustomCurve10.Enter += new System.EventHandler(this.TbCustomCurve10_Enter);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(20, 458);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 20);
            this.label9.TabIndex = 19;
            this.label9.Text = "Custom 9";
            // 
            // TbCustomCurve9
            // 
            this.TbCustomCurve9.AccessibleDescription = "Custom1";
            this.TbCustomCurve9.Location = new System.Drawing.Point(150, 452);
            this.TbCustomCurve9.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve9.Name = "TbCustomCurve9";
            this.TbCustomCurve9.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve9.TabIndex = 18;
            this.TbCustomCurve9.Enter += new System.EventHandler(this.TbCustomCurve9_Enter);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 426);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 20);
            this.label10.TabIndex = 21;
            this.label10.Text = "Custom 8";
            // 
            // TbCustomCurve8
            // 
            this.TbCustomCurve8.AccessibleDescription = "Custom1";
            this.TbCustomCurve8.Location = new System.Drawing.Point(150, 422);
            this.TbCustomCurve8.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve8.Name = "TbCustomCurve8";
            this.TbCustomCurve8.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve8.TabIndex = 20;
            this.TbCustomCurve8.Enter += new System.EventHandler(this.TbCustomCurve8_Enter);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(20, 397);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(77, 20);
            this.label11.TabIndex = 23;
            this.label11.Text = "Custom 7";
            // 
            // TbCustomCurve7
            // 
            this.TbCustomCurve7.AccessibleDescription = "Custom1";
            this.TbCustomCurve7.Location = new System.Drawing.Point(150, 392);
            this.TbCustomCurve7.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve7.Name = "TbCustomCurve7";
            this.TbCustomCurve7.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve7.TabIndex = 22;
            this.TbCustomCurve7.Enter += new System.EventHandler(this.TbCustomCurve7_Enter);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(20, 368);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 20);
            this.label12.TabIndex = 25;
            this.label12.Text = "Custom 6";
            // 
            // TbCustomCurve6
            // 
            this.TbCustomCurve6.AccessibleDescription = "Custom1";
            this.TbCustomCurve6.Location = new System.Drawing.Point(150, 362);
            this.TbCustomCurve6.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve6.Name = "TbCustomCurve6";
            this.TbCustomCurve6.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve6.TabIndex = 24;
            this.TbCustomCurve6.Enter += new System.EventHandler(this.TbCustomCurve6_Enter);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(20, 338);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(77, 20);
            this.label13.TabIndex = 27;
            this.label13.Text = "Custom 5";
            // 
            // TbCustomCurve5
            // 
            this.TbCustomCurve5.AccessibleDescription = "Custom1";
            this.TbCustomCurve5.Location = new System.Drawing.Point(150, 332);
            this.TbCustomCurve5.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve5.Name = "TbCustomCurve5";
            this.TbCustomCurve5.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve5.TabIndex = 26;
            this.TbCustomCurve5.Enter += new System.EventHandler(this.TbCustomCurve5_Enter);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(20, 308);
            this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(77, 20);
            this.label14.TabIndex = 29;
            this.label14.Text = "Custom 4";
            // 
            // TbCustomCurve4
            // 
            this.TbCustomCurve4.AccessibleDescription = "Custom1";
            this.TbCustomCurve4.Location = new System.Drawing.Point(150, 303);
            this.TbCustomCurve4.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve4.Name = "TbCustomCurve4";
            this.TbCustomCurve4.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve4.TabIndex = 28;
            this.TbCustomCurve4.Enter += new System.EventHandler(this.TbCustomCurve4_Enter);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(20, 278);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(77, 20);
            this.label15.TabIndex = 31;
            this.label15.Text = "Custom 3";
            // 
            // TbCustomCurve3
            // 
            this.TbCustomCurve3.AccessibleDescription = "Custom1";
            this.TbCustomCurve3.Location = new System.Drawing.Point(150, 274);
            this.TbCustomCurve3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve3.Name = "TbCustomCurve3";
            this.TbCustomCurve3.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve3.TabIndex = 30;
            this.TbCustomCurve3.Enter += new System.EventHandler(this.TbCustomCurve3_Enter);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(20, 249);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(77, 20);
            this.label16.TabIndex = 33;
            this.label16.Text = "Custom 2";
            // 
            // TbCustomCurve2
            // 
            this.TbCustomCurve2.AccessibleDescription = "Custom1";
            this.TbCustomCurve2.Location = new System.Drawing.Point(150, 245);
            this.TbCustomCurve2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.TbCustomCurve2.Name = "TbCustomCurve2";
            this.TbCustomCurve2.Size = new System.Drawing.Size(331, 26);
            this.TbCustomCurve2.TabIndex = 32;
            this.TbCustomCurve2.Enter += new System.EventHandler(this.TbCustomCurve2_Enter);
            // 
            // Curves
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1238, 688);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.TbCustomCurve2);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.TbCustomCurve3);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.TbCustomCurve4);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.TbCustomCurve5);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.TbCustomCurve6);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.TbCustomCurve7);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.TbCustomCurve8);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.TbCustomCurve9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.TbCustomCurve10);
            this.Controls.Add(this.BtnUpdateCurve);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TbCustomCurve1);
            this.Controls.Add(this.TbReverseDuck);
            this.Controls.Add(this.TbDuck);
            this.Controls.Add(this.TbCamel);
            this.Controls.Add(this.TbBell);
            this.Controls.Add(this.TbBackLoad);
            this.Controls.Add(this.TbFrontLoad);
            this.Controls.Add(this.chart1);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "Curves";
            this.Text = "Curves";
            this.Load += new System.EventHandler(this.Curves_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.Windows.Forms.TextBox TbFrontLoad;
        private System.Windows.Forms.TextBox TbBackLoad;
        private System.Windows.Forms.TextBox TbBell;
        private System.Windows.Forms.TextBox TbCamel;
        private System.Windows.Forms.TextBox TbDuck;
        private System.Windows.Forms.TextBox TbReverseDuck;
        private System.Windows.Forms.TextBox TbCustomCurve1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button BtnUpdateCurve;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox TbCustomCurve10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox TbCustomCurve9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox TbCustomCurve8;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox TbCustomCurve7;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox TbCustomCurve6;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox TbCustomCurve5;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox TbCustomCurve4;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox TbCustomCurve3;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox TbCustomCurve2;
    }
}
