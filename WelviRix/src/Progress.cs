/*
 * A progress window that keeps its state in static fields, so code anywhere can update the most
 * recently constructed form through static methods. The constructor must run first, because it
 * stores the instance, sizes the bar and starts the stopwatch that the update methods read.
 * Callers can move the bar by fraction or by counting LINQ records, change the step and message
 * text, and read the cancel flag that the Cancel button sets.
 */
using System;
using System.Windows.Forms;

namespace WelviRix
{
    public partial class Progress : Form
    {
        public static Progress ProgressForm;
        private static System.Diagnostics.Stopwatch stopwatch;
        public static double ElapsedRolling = 0;
        public static TimeSpan ElapsedLast;
        public static double ElapsedIncrement = 0;
        public static bool cancel = false;
        public static int LINQIncrement = 0;
        public static int LINQCount = 0;

        public static void UpdateProgress(double pc, string step, string message)
        {
            // pc is a fraction, so at the designer width of 306 pixels the bar limit is 302.94,
            // and a pc of 0.5 gives a bar 151 pixels wide.
            ProgressForm.LblBar.Width = Convert.ToInt32(Math.Round(groupBoxWidth * pc, 0));
            ProgressForm.LblPC.Text = Convert.ToString(pc * 100) + "% Complete";
            ProgressForm.LblStep.Text = step;
            ProgressForm.LblTimer.Text = stopwatch.Elapsed.ToString(@"mm\:ss") + " minutes:seconds";
            ProgressForm.LblMessage.Text=message;
            ProgressForm.Refresh();
        }

        public static void ChangeMessage(string step, string message)
        {
            ProgressForm.LblStep.Text = step;
            ProgressForm.LblMessage.Text=message;
            ProgressForm.Refresh();
        }
        public static void ChangeStep(string step)
        {
            ProgressForm.LblStep.Text = step;
            ProgressForm.Refresh();
        }

        /// <summary>
        /// Sets the record count used by the progress bar during LINQ processing
        /// </summary>
        /// <param name="LINQSourceCount">Fixes the count for the progress bar</param>
        public static void ResetLINQCount(int LINQSourceCount)
        {
            LINQIncrement = 0;
            LINQCount = LINQSourceCount;
        }

        public static int ChangeLINQMessage(string step)
        {
            LINQIncrement++;
            // The form is redrawn only on every 100th call, so per-record calls mostly just count.
            if (LINQIncrement % 100 == 0)
            {
                // With 300 of 1000 records done, pc is 0.3, which shows "30% Complete" and a bar
                // about 91 pixels wide.
                double pc = Math.Round((double)LINQIncrement / LINQCount, 2);
                ProgressForm.LblBar.Width = Convert.ToInt32(Math.Round(groupBoxWidth * pc, 0));
                ProgressForm.LblPC.Text = Convert.ToString(pc * 100) + "% Complete";
                ProgressForm.LblStep.Text = step;
                ProgressForm.LblMessage.Text = LINQIncrement + " of " + LINQCount + " initial processing of records complete";
                ProgressForm.Refresh();
            }
            // LINQCount is returned unchanged whether or not a redraw happened.
            return LINQCount;
        }

        /// <summary>
        /// Adds the time since the last call and returns true once the total passes UpdateInterval
        /// seconds. With an interval of 1 and calls every 0.4 seconds, the totals are 0.4, 0.8 and
        /// 1.2, so the third call returns true and the total resets.
        /// </summary>
        public static bool UpdateElapsedTime(double UpdateInterval)
        {
            TimeSpan elapsed;
            elapsed = stopwatch.Elapsed;
            ElapsedIncrement = elapsed.TotalSeconds - ElapsedLast.TotalSeconds;
            ElapsedRolling = ElapsedRolling + ElapsedIncrement;
            ElapsedLast = elapsed;
            if (ElapsedRolling > UpdateInterval)
            {
                ElapsedRolling = 0;
                return true;
            }
            return false;
        }

        public static double groupBoxWidth;
        public Progress(string message)
        {
            this.CenterToScreen();
            this.TopMost = true;
            InitializeComponent();
            ProgressForm = this;
            // At 99% of the group box width, a full bar (pc of 1) stays narrower than the box.
            groupBoxWidth = ProgressForm.GbBar.Width * 0.99;
            stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            // These statics outlive earlier forms, so a cancel or time total left over from a
            // previous run is cleared here.
            cancel = false;
            ElapsedIncrement = 0;
            ElapsedRolling = 0;
            ElapsedLast = new TimeSpan();
            ProgressForm.LblMessage.Text=message;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            cancel = true;
        }
    }
}
