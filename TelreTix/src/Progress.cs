/*
 * Exposes one live progress window through static members, so long-running code can report
 * progress without holding a reference to the form. The constructor registers itself as
 * ProgressForm, measures the bar width, starts the stopwatch and clears the cancel and timing
 * state, so a Progress must be constructed before any static method is called. UpdateProgress
 * draws a fraction from 0 to 1, the LINQ pair counts calls and redraws every hundredth one, and
 * UpdateElapsedTime tells loops when to poll the shared cancel flag that the Cancel button sets.
 */
using Microsoft.Office.Interop.MSProject;
using System;
using System.Windows.Forms;

namespace TelreTix
{
    public partial class Progress : Form
    {
        public static Microsoft.Office.Interop.MSProject.Application App;
        public static Progress ProgressForm;

        private static System.Diagnostics.Stopwatch stopwatch;
        public static double ElapsedRolling = 0;
        public static TimeSpan ElapsedLast;

        public static double ElapsedIncrement = 0;
        public static bool cancel = false;

        public static double groupBoxWidth;

        public static int LINQIncrement;
        public static int LINQCount;

        // method to update progress bar
        public static void UpdateProgress(double pc, string step, string message)

        {
            // pc is a fraction, not a percentage: with GbBar 306 wide, groupBoxWidth is 302.94, so
            // pc 0.5 gives a bar 151 wide.
            ProgressForm.LblBar.Width = Convert.ToInt32(Math.Round(groupBoxWidth * pc, 0));
            ProgressForm.LblPC.Text = Convert.ToString(pc * 100) + "% Complete";
            ProgressForm.LblStep.Text = step;

            ProgressForm.LblTimer.Text = stopwatch.Elapsed.ToString(@"mm\:ss") + " minutes:seconds";
            ProgressForm.LblMessage.Text = message;
            // Refresh forces an immediate repaint rather than waiting for the message loop.
            ProgressForm.Refresh();
        }

        public static void ChangeMessage(string step, string message)
        {
            ProgressForm.LblStep.Text = step;
            ProgressForm.LblMessage.Text = message;
            ProgressForm.Refresh();
        }

        public static void ChangeStep(string step)
        {
            ProgressForm.LblStep.Text = step;
            ProgressForm.Refresh();
        }

        /// <summary>
        /// Resets the counter that ChangeLINQMessage advances; call it with the record total before
        /// the first record is counted.
        /// </summary>
        public static void ResetLINQCount(int LINQSourceCount)
        {
            LINQIncrement = 0;
            LINQCount = LINQSourceCount;
        }

        public static int ChangeLINQMessage(string step)
        {
            LINQIncrement = LINQIncrement + 1;
            // only update after 100 records
            if ((LINQIncrement % 100) == 0)
            {
                // With LINQCount 1000, the 200th call gives 0.2, shown as "20% Complete"; calls
                // that are not a multiple of 100 change nothing on screen.
                double pc = Math.Round(Convert.ToDouble(LINQIncrement) / Convert.ToDouble(LINQCount), 2);
                ProgressForm.LblBar.Width = Convert.ToInt32(Math.Round(groupBoxWidth * pc, 0));
                ProgressForm.LblPC.Text = Convert.ToString(pc * 100) + "% Complete";
                ProgressForm.LblStep.Text = step;

                ProgressForm.LblMessage.Text = (LINQIncrement + " of " + LINQCount + " initial processing of records complete");
                ProgressForm.Refresh();
            }
            // Returns the total, not the running counter.
            return LINQCount;
        }
        public Progress(string message)
        {
            // Place form at a central location
            CenterToScreen();
            TopMost = true;

            InitializeComponent();
            ProgressForm = this;
            // Using 99% of the group box width keeps a full bar (pc 1) inside the box border.
            groupBoxWidth = ProgressForm.GbBar.Width * 0.99;

            stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();

            cancel = false;
            ElapsedIncrement = 0;
            ElapsedRolling = 0;
            ElapsedLast = new TimeSpan(0, 0, 0);

            ProgressForm.LblMessage.Text = message;

        }

        // Check-in/out routine that calculates the elapsed time since last check
        //  and determines if the next update interval has been reached
        public static bool UpdateElapsedTime(double UpdateInterval)
        {

            TimeSpan ElapsedTotal = stopwatch.Elapsed;
            
            // If the last check was at 3.0 s and now is 4.5 s, the increment is 1.5 s and it is
            // added to the rolling sum.
            ElapsedIncrement = (ElapsedTotal.TotalSeconds - ElapsedLast.TotalSeconds);

            ElapsedRolling = ElapsedRolling + ElapsedIncrement;
            ElapsedLast = ElapsedTotal;

            if (ElapsedRolling > UpdateInterval)
            {
                // The sum restarts at zero, so any amount beyond the interval is dropped.
                ElapsedRolling = 0;
                return true;   // flag the process to allow User Forms calling in
                // Progress.UpdateElapsedTime() to check if anything has been cancelled
            }
            else
            {
                return false;  // do not check Forms
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
        // Only sets the shared flag; the form stays open and callers must read cancel to stop.
        cancel = true;
        }
    }
}
