/*
 * Lists preset and user-defined distribution curves as comma-separated percentages, charts the one
 * picked, and spreads an amount over periods by such a curve. Curves_Load sets up the chart area
 * and series that CreateChart redraws, so CreateChart can't run before the form has loaded.
 * Entering a custom box records that box and its settings property name and relabels the update
 * button. BtnUpdateCurve_Click reads that state, saves the box text to the user settings only when
 * its values sum to 100, then resets the label. Spread is static and uses none of the form's
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace WelviRix
{
    public partial class Curves : Form
    {
        /// <summary>
        /// Each of the six presets holds ten values that total 100. The handlers chart these
        /// strings, not the text of the read-only boxes that show them.
        /// </summary>
        public static string BackLoad = "5, 5, 5, 5, 5, 5, 5, 15, 20, 30";
        public static string Bell = "2, 5, 8, 15, 20, 20, 15, 8, 5, 2";
        public static string FrontLoad = "30, 20, 10, 10, 5, 5, 5, 5, 5, 5";
        public static string Camel = "5, 12.5, 15, 12.5, 5, 5, 12.5, 15, 12.5, 5";
        public static string Duck = "7, 9, 9, 5, 5, 5, 11, 17, 17, 15";
        public static string ReverseDuck = "15, 17, 17, 11, 5, 5, 5, 9, 9, 7";
        /// <summary>
        /// Assigned in Curves_Load from the designer's chart and used by every CreateChart call.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea;
        private System.Windows.Forms.DataVisualization.Charting.SeriesCollection chartSeries;


        /// <summary>
        /// Set to the last custom box entered, with CurrentDefaultSetting holding the matching
        /// settings property name; BtnUpdateCurve_Click reads both.
        /// </summary>
        public TextBox CurrentCustomTb;
        public string CurrentDefaultSetting;




        public Curves()
        {
            InitializeComponent();
        }

        private void Curves_Load(object sender, EventArgs e)
        {
            try
            {
                 
                this.CenterToScreen();
                chartArea = chart1.ChartAreas[0];

                chartSeries = chart1.Series;

                // Makes the chart area fill the whole chart control, given in percent of its size.
                chartArea.Position = new ElementPosition(0, 0, 100, 100);
                chartArea.BackColor = Color.FromArgb(128, 252, 252, 252);
                chartArea.AxisY.LabelStyle.Angle = -70;
                chartArea.AxisX.LabelStyle.Angle = -70;
                // One X label per point, starting at 1, to match the X values CreateChart assigns
                // from 1.
                chartArea.AxisX.Interval = 1;
                chartArea.AxisX.IntervalOffset = 1;
                chartArea.AxisX.MajorGrid.Enabled = false;
                TbFrontLoad.Text = FrontLoad;
                TbBackLoad.Text = BackLoad;
                TbBell.Text = Bell;
                TbCamel.Text = Camel;
                TbDuck.Text = Duck;
                TbReverseDuck.Text = ReverseDuck;
                // The custom curves come from the same user settings that BtnUpdateCurve_Click
                // saves to.
                TbCustomCurve1.Text = global::WelviRix.Properties.Settings.Default.CustomCurve1;
                TbCustomCurve2.Text = global::WelviRix.Properties.Settings.Default.CustomCurve2;
                TbCustomCurve3.Text = global::WelviRix.Properties.Settings.Default.CustomCurve3;
                TbCustomCurve4.Text = global::WelviRix.Properties.Settings.Default.CustomCurve4;
                TbCustomCurve5.Text = global::WelviRix.Properties.Settings.Default.CustomCurve5;
                TbCustomCurve6.Text = global::WelviRix.Properties.Settings.Default.CustomCurve6;
                TbCustomCurve7.Text = global::WelviRix.Properties.Settings.Default.CustomCurve7;
                TbCustomCurve8.Text = global::WelviRix.Properties.Settings.Default.CustomCurve8;
                TbCustomCurve9.Text = global::WelviRix.Properties.Settings.Default.CustomCurve9;
                TbCustomCurve10.Text = global::WelviRix.Properties.Settings.Default.CustomCurve10;
                // FrontLoad is charted first so the chart is not blank when the form opens.
                CreateChart(TbFrontLoad, Curves.FrontLoad);
            }
            catch (Exception Exp)
            {
                // Any failure during setup is shown to the user rather than thrown out of the Load
                // handler.
                MessageBox.Show(new Form { TopMost = true }, "Could not create form.e\r\n\r\n" + Exp.ToString() + " " + Exp.Message);
            }

        }

        /// <summary>
        /// Charts a comma-separated curve as a single series named after the box's
        /// AccessibleDescription. Needs chartArea and chartSeries, which are only assigned in Curves_Load.
        /// </summary>
        public void CreateChart(TextBox Tb, string CurveString)
        {

            // Clearing first means the chart only ever shows one curve.
            chartSeries.Clear();
            var series1 = chartSeries.Add(Tb.AccessibleDescription);


            // Split leaves the spaces after each comma, and double.Parse accepts surrounding white
            // space but throws on an empty entry, such as from a trailing comma or an empty box.
            // Parsing follows the current culture's decimal separator. A curve that does not parse
            // (an empty box, or an edit in progress) leaves the chart empty.
            double[] DataPointsArray;
            try
            {
                DataPointsArray = Array.ConvertAll(CurveString.Split(','), double.Parse);
            }
            catch (FormatException)
            {
                return;
            }
            // Points go at X = 1..n. For example, FrontLoad's ten values plot at X 1 to 10, with
            // the Y axis topping at 32 (30 + 2) and the X axis at 11, which leaves a margin past
            // the last point and the highest value.
            for (int i = 0; i <= DataPointsArray.GetUpperBound(0); i++)
            {
                series1.Points.AddXY(i + 1, DataPointsArray[i]);

            }
            chartArea.AxisY.Maximum = DataPointsArray.Max() + 2;
            chartArea.AxisX.Maximum = DataPointsArray.Length + 1;
            series1.IsVisibleInLegend = false;
        }


        /// <summary>
        /// The preset boxes are read-only, so clicking one just charts its preset string.
        /// </summary>
        private void TbFrontLoad_Click(object sender, EventArgs e)
        {
            CreateChart(TbFrontLoad, FrontLoad);
        }

        private void TbBackLoad_Click(object sender, EventArgs e)
        {
            CreateChart(TbBackLoad, BackLoad);
        }

        private void TbBell_Click(object sender, EventArgs e)
        {
            CreateChart(TbBell, Bell);
        }

        private void TbCamel_Click(object sender, EventArgs e)
        {
            CreateChart(TbCamel, Camel);
        }

        private void TbDuck_Click(object sender, EventArgs e)
        {
            CreateChart(TbDuck, Duck);
        }

        private void TbReverseDuck_Click(object sender, EventArgs e)
        {
            CreateChart(TbReverseDuck, ReverseDuck);
        }

        /// <summary>
        /// Enter fires when the box gains focus, by click or by tab. It charts the box's current
        /// text and arms the update button for this box; boxes 2 to 10 follow the same pattern with
        /// their own setting names.
        /// </summary>
        private void TbCustomCurve1_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve1");
            CreateChart(TbCustomCurve1, TbCustomCurve1.Text);
            BtnUpdateCurve.Text = "Update Custom 1";
            CurrentCustomTb = TbCustomCurve1;

        }

        private void TbCustomCurve2_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve2");
            CreateChart(TbCustomCurve2, TbCustomCurve2.Text);
            BtnUpdateCurve.Text = "Update Custom 2";
            CurrentCustomTb = TbCustomCurve2;

        }

        private void TbCustomCurve3_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve3");
            CreateChart(TbCustomCurve3, TbCustomCurve3.Text);
            BtnUpdateCurve.Text = "Update Custom 3";
            CurrentCustomTb = TbCustomCurve3;
        }

        private void TbCustomCurve4_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve4");
            CreateChart(TbCustomCurve4, TbCustomCurve4.Text);
            BtnUpdateCurve.Text = "Update Custom 4";
            CurrentCustomTb = TbCustomCurve4;
        }

        private void TbCustomCurve5_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve5");
            CreateChart(TbCustomCurve5, TbCustomCurve5.Text);
            BtnUpdateCurve.Text = "Update Custom 5";
            CurrentCustomTb = TbCustomCurve5;
        }

        private void TbCustomCurve6_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve6");
            CreateChart(TbCustomCurve6, TbCustomCurve6.Text);
            BtnUpdateCurve.Text = "Update Custom 6";
            CurrentCustomTb = TbCustomCurve6;
        }

        private void TbCustomCurve7_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve7");
            CreateChart(TbCustomCurve7, TbCustomCurve7.Text);
            BtnUpdateCurve.Text = "Update Custom 7";
            CurrentCustomTb = TbCustomCurve7;
        }

        private void TbCustomCurve8_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve8");
            CreateChart(TbCustomCurve8, TbCustomCurve8.Text);
            BtnUpdateCurve.Text = "Update Custom 8";
            CurrentCustomTb = TbCustomCurve8;
        }

        private void TbCustomCurve9_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve9");
            CreateChart(TbCustomCurve9, TbCustomCurve9.Text);
            BtnUpdateCurve.Text = "Update Custom 9";
            CurrentCustomTb = TbCustomCurve9;
        }

        private void TbCustomCurve10_Enter(object sender, EventArgs e)
        {
            CurrentDefaultSetting = ("CustomCurve10");
            CreateChart(TbCustomCurve10, TbCustomCurve10.Text);
            BtnUpdateCurve.Text = "Update Custom 10";
            CurrentCustomTb = TbCustomCurve10;
        }

        private void BtnUpdateCurve_Click(object sender, EventArgs e)
        {
            // The label reads "Update" until a custom box has been entered, and again after each
            // attempt. So a click with no box selected does nothing, and each save needs the box
            // entered again.
            if (BtnUpdateCurve.Text != "Update")
            {
                try
                {
                    // Any parse error lands in the catch below, which restores the saved text.
                    double[] DataPointsArray = Array.ConvertAll(CurrentCustomTb.Text.Split(','), double.Parse);
                    // The sum is compared with 100 exactly, with no tolerance. Camel's 5 + 12.5 +
                    // 15 + 12.5 + 5 + 5 + 12.5 + 15 + 12.5 + 5 sums to exactly 100 and passes.
                    if (DataPointsArray.Sum() == 100)
                    {
                        // The setting is indexed by the name the Enter handler stored, and Save
                        // persists it for the next Curves_Load.
                        Properties.Settings.Default[CurrentDefaultSetting] = CurrentCustomTb.Text;
                        Properties.Settings.Default.Save();
                        MessageBox.Show(new Form { TopMost = true }, CurrentDefaultSetting + " successfully updated with values...\r\n\r\n" + Properties.Settings.Default[CurrentDefaultSetting] + "\r\n\r\nTotal Data Points:  " + DataPointsArray.Length + "\r\nSum of Data Points:  " + DataPointsArray.Sum());
                        CreateChart(CurrentCustomTb, CurrentCustomTb.Text);
                    }
                    else
                    {
                        MessageBox.Show(new Form { TopMost = true }, CurrentDefaultSetting + " values do not total 100...\r\n\r\nValues must total 100 to get an accuate spread.\r\n\r\nTotal Data Points:  " + DataPointsArray.Length + "\r\nSum of Data Points:  " + DataPointsArray.Sum());
                        // A total other than 100 puts the last saved curve back in the box instead
                        // of keeping the edit.
                        CurrentCustomTb.Text = (string)global::WelviRix.Properties.Settings.Default[CurrentDefaultSetting];
                    }
                }
                catch
                {
                    MessageBox.Show(new Form { TopMost = true }, CurrentCustomTb.Text + " has a non numeric value.  \r\nCheck your curves and try again.");
                    CurrentCustomTb.Text = (string)global::WelviRix.Properties.Settings.Default[CurrentDefaultSetting];
                    BtnUpdateCurve.Text = "Update";
                }
                // Resets the label after either outcome, which disarms the button until a custom
                // box is entered again.
                BtnUpdateCurve.Text = "Update";
            }
        }

        /// <summary>
        /// Spreads CUsage over TotalPeriods periods by a curve of percentages (ten totalling 100
        /// for the presets): the Edit Row Wizard's spread, which the MS Project add-in's CAP also
        /// uses. Returns one amount per period.
        /// </summary>
        public static List<double> Spread(double[] CurveArray, int TotalPeriods, double CUsage)
        {
            List<double> CurveList = new List<double>();
            List<double> PercentArray = new List<double>();
            foreach (double Percent in CurveArray)
            {
                PercentArray.Add(Percent);
            }
            // The step is how far along the curve each period advances, counted in curve values:
            // ten values over 4 periods gives 2.5.
            double PercentArraylength = PercentArray.Count;
            double SumationpercentX = PercentArraylength * (1.0 / TotalPeriods);
            double XAxis = 0;
            double PreviousTotal = 0;
            for (int period = 1; period <= TotalPeriods; period++)
            {
                XAxis += SumationpercentX;
                double perTemp = 0;
                // XAxis is split into the whole curve values already covered (perintX) and the
                // fraction of the next one (dblperX).
                int perintX = (int)XAxis;
                double dblperX = XAxis - perintX;
                for (int counterX = 1; counterX <= PercentArray.Count; counterX++)
                {
                    // The counter loop only checks that XAxis has not passed the curve's end, with
                    // a small tolerance for rounding in the repeated additions. The body does not
                    // use counterX and breaks after one result. With an empty curve nothing is
                    // added, so the list comes back empty.
                    if (counterX >= XAxis - 0.00000001)
                    {
                        // Builds the cumulative percentage up to XAxis: the whole values in full,
                        // plus a linear share of the next value.
                        for (int percentIndex = 1; percentIndex <= perintX; percentIndex++)
                        {
                            perTemp = perTemp + PercentArray[percentIndex - 1];
                        }
                        if (dblperX > 0.00000001)
                        {
                            perTemp = perTemp + (PercentArray[perintX] * dblperX);
                        }
                        // Each period gets its cumulative share of CUsage less what earlier
                        // periods already got. Example with FrontLoad, 4 periods and CUsage 200:
                        // at XAxis 2.5 the share is 30 + 20 + 10 × 0.5 = 55%, so 110. At 5 it is
                        // 75%, giving 150 − 110 = 40. The last two periods get 25 and 25, for a
                        // total of 200.
                        CurveList.Add((perTemp / 100) * CUsage - PreviousTotal);
                        PreviousTotal += CurveList[CurveList.Count - 1];
                        break;
                    }
                }
            }
            // The amounts add up to the curve's total percent of CUsage, so they equal CUsage only
            // when the curve sums to 100. A TotalPeriods of zero or less gives an empty list.
            return CurveList;
        }
    }
}
