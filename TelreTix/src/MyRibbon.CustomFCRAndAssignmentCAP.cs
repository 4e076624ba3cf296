using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;
using MSP = Microsoft.Office.Interop.MSProject;

namespace TelreTix
{
    public partial class MyRibbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Static fields are read once from saved settings when the class first loads; later
        /// settings changes do not reach them unless they are assigned again.
        /// </summary>
        public static string filterCF = Properties.Settings.Default.CBFilterCF;
        public static string filterFlag = "";
        public static string filterNumber = "";
        public static string InfoMessage = "";
        public static int UpdateInterval = Convert.ToInt32(Properties.Settings.Default.CbUpdateInterval);
        /// <summary>
        /// This string is compared with the downloaded version text in UpdateAvailable and shown in
        /// its messages.
        /// </summary>
        public static string ThisVersion = "1.0.9.0011";

        public void BtnCustomFCR(Office.IRibbonControl control)
        {
            CommonFunctions ccCF = new CommonFunctions();
            //variables
            string caption;
            string msg;
            List<MSP.Task> theTaskList = null;
            bool useCF = false;

            //Perform a quick check to see if the selected task menu is toggled
            if (Properties.Settings.Default.ChbSelectedTasks)
            {
                //Our user toggled settings to use Selected Task so we need to do a test to see if we are really on a task...
                try
                {
                    // Reading Tasks off a selection that is not a task view throws, and that
                    // exception is the test for being on a task.
                    theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch //Not actually on a task type
                {
                    MessageBox.Show(new Form { TopMost = true },"Error, must be on a task");
                    return;
                }
            }
            else
            {
                //We weren't going to directly selected tasks, let's ask them to confirm this...
                caption = "Run All Tasks?";
                msg = "Would you like to run this on all tasks?\r\n\r\n" +
                    "Select Yes to choose All Tasks.\r\n" +
                    "Select No to choose Selected Tasks.\r\n";
                // Yes means all tasks, No means the current selection, and any other result
                // (Cancel or Escape) leaves without doing anything.
                DialogResult result = MessageBox.Show(new Form { TopMost = true },msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                //They answered with yes so let's run it on all tasks
                if (result == DialogResult.Yes)
                {
                    theTaskList = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
                }
                else if (result == DialogResult.No) //They answered with No so let's use the Selected Tasks
                {
                    // or they manually selected no with the question dialog, let's check 1 last time to make sure its not null before moving on....
                    try
                    {
                        theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                    }
                    catch //Not actually on a task type
                    {
                        MessageBox.Show(new Form { TopMost = true},"Error, must be on a task");
                        return;
                    }
                }
                else //They must have hit the cancel button or escape or something so in any event return to user
                {
                    return;
                }
            }//done checking toggled states, we should now have a list of tasks to move forward with
            //Ask user to use Conditional Formatting
            caption = "Export Status Conditional Formatting?";
            msg = "Would you like to include Status Conditional Formatting?  Not recommended if Baseline is exported.\r\n\r\n" +
                "This will add conditional formatting to Resource, Percent Complete, Start, Finish and Usage!";

            if (DialogResult.Yes == MessageBox.Show(new Form { TopMost = true },msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                useCF = true;
            }
            //Lets start the processing show message...
            Progress howfar = new Progress("Gathering Task Information");
            // The progress form is shown through a static member, so Progress.ChangeStep and
            // UpdateProgress work without the howfar instance.
            Progress.ProgressForm.Show();

            // A separate Excel instance is created here and is always quit and released at the end
            // of this method, so every workbook opened below lives inside it and must be closed
            // before xlApp.Quit.
            xlApp = new Excel.Application();
            CommonFunctions.CAPData cData = ccCF.RunAssignmentCAP(theTaskList, "", "", false, true, false, false, false, false, false); // Regular CAP Data - requested for EV Report Data

            //Process EV Data
            bool EVReportOpened = false;
            Excel.Workbook xlEVWb = null;
            Excel.Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = null;
            List<EarnedValue> WPList = null;
            //Process Timephased Report
            bool TPReportOpened = false;
            Excel.Workbook xlTPWb = null;
            Excel.Worksheet xlTPSheet = null;
            try
            {
                //Check to see if Cobra Report _EV is checked in settings and if cData actually has some data, might be an empty project...
                if (Properties.Settings.Default.ChbCobraEV && cData != null)
                {
                    EVData info = CobraProjectDataReport();

                    //Format wbEV and rename
                    xlEVSheet = info.xlEVSheet;
                    EVReportOpened = info.EVReportOpened;
                    xlEVWb = info.xlEVWb;
                    CAList = info.CAList;
                    WPList = info.WPList;
                    try
                    {
                        // Renaming and freezing are cosmetic; the inner catch keeps a formatting
                        // failure from discarding the EV data already taken from info.
                        xlEVSheet.Name = "EV";
                        xlEVSheet.Outline.ShowLevels(5);
                        // ActiveWindow belongs to whichever workbook is active, so this relies on
                        // the EV workbook being the active one at this point.
                        Excel.Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes == true)
                        {
                            // Freeze panes are cleared first so the new split is set at the
                            // selected row rather than kept from an old one.
                            xlWindow.FreezePanes = false;
                        }
                        // Selecting row 3 freezes rows 1 and 2 as the header of the EV sheet.
                        xlEVSheet.Rows[3].Select(); //probably can improve this by finding if Date Row is or is not hidden...
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        //Do nothing if there is an error
                    }
                    Progress.ChangeStep("Finished Gathering EV Data");
                }
            }
            catch
            {
                // Any failure here only warns; the method goes on with whatever EV values were set
                // before the failure.
                MessageBox.Show(new Form { TopMost = true}, "Something went wrong gathering EV Data. Continuing without data.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            try
            {
                if (Properties.Settings.Default.ChbCobraTP && cData != null)
                {
                    TPData tpInfo = CobraTimephasedReport();

                    //Format wbTP and rename
                    xlTPSheet = tpInfo.xlTPSheet;
                    TPReportOpened = tpInfo.TPReportOpened;
                    xlTPWb = tpInfo.xlTPWb;
                    try
                    {
                        // Renaming and freezing are cosmetic; the inner catch keeps a formatting
                        // failure from discarding the TP data already taken from tpInfo.
                        xlTPSheet.Name = "TP";
                        xlTPSheet.Outline.ShowLevels(5);
                        Excel.Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes == true)
                        {
                            xlWindow.FreezePanes = false;
                        }
                        // Selecting row 2 freezes only row 1 as the header of the TP sheet, one
                        // row fewer than on the EV sheet.
                        xlTPSheet.Rows[2].Select(); //probably can improve this by finding if Date Row is or is not hidden...
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        //Do nothing if there is an error
                    }
                    Progress.ChangeStep("Finished Importing Time-phased Report");
                }
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true},"Something went wrong importing the Timephased Report. Continuing without it.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // BCR runs even when the EV or TP steps failed or were skipped; then it gets null
            // sheets and null CA/WP lists, so it must handle each of these being null on its own.
            ccCF.BCR(cData, useCF, xlEVSheet, xlTPSheet, CAList, WPList);//Note how useCF is being sent as the Boolean ActiveCF
            
            try
            {
                // Collecting and waiting for finalizers first frees any runtime wrappers that are
                // no longer referenced, so the explicit releases below leave Excel with no stray
                // references keeping it alive after Quit.
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // Only workbooks this add-in opened itself are closed; Close(0) discards changes
                // so Excel raises no save prompt. A report the user already had open is released
                // below but left open.
                if (EVReportOpened)
                {
                    xlEVWb.Close(0);
                }
                // The sheet is released before its workbook, the reverse of the order they were
                // obtained in.
                if (xlEVSheet != null)
                {
                    Marshal.FinalReleaseComObject(xlEVSheet);
                }
                if (xlEVWb != null)
                {
                    Marshal.FinalReleaseComObject(xlEVWb);
                }
                if (TPReportOpened)
                {
                    xlTPWb.Close(0);
                }
                if (xlTPSheet != null)
                {
                    Marshal.FinalReleaseComObject(xlTPSheet);
                }
                if (xlTPWb != null)
                {
                    Marshal.FinalReleaseComObject(xlTPWb);
                }
            }
            catch
            {
                //Doing nothing with this unless we start seeing errors still with releasing objects and then we can utilize all variable.releasecomobject
            }
            //Final closeout of excel...
            xlApp.Quit();
            // After FinalReleaseComObject the static xlApp field still points at a released
            // wrapper, so any later use must first assign a new instance.
            Marshal.FinalReleaseComObject(xlApp);

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }

        public void BtnTaskLevelFCR(Office.IRibbonControl control)
        {
            CommonFunctions ccCF = new CommonFunctions();
            //variables
            string caption;
            string msg;
            List<MSP.Task> theTaskList = null;
            bool useCF = false;

            //Perform a quick check to see if the selected task menu is toggled
            if (Properties.Settings.Default.ChbSelectedTasks)
            {
                //Our user toggled settings to use Selected Task so we need to do a test to see if we are really on a task...
                try
                {
                    theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch //Not actually on a task type
                {
                    MessageBox.Show(new Form { TopMost = true },"Error, must be on a task");
                    return;
                }
            }
            else
            {
                //We weren't going to directly selected tasks, let's ask them to confirm this...
                caption = "Run All Tasks?";
                msg = "Would you like to run this on all tasks?\r\n\r\n" +
                    "Select Yes to choose All Tasks.\r\n" +
                    "Select No to choose Selected Tasks.\r\n";
                DialogResult result = MessageBox.Show(new Form { TopMost = true },msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                //They answered with yes so let's run it on all tasks
                if (result == DialogResult.Yes)
                {
                    theTaskList = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
                }
                else if (result == DialogResult.No) //They answered with No so let's use the Selected Tasks
                {
                    // or they manually selected no with the question dialog, let's check 1 last time to make sure its not null before moving on....
                    try
                    {
                        theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                    }
                    catch //Not actually on a task type
                    {
                        MessageBox.Show(new Form { TopMost = true},"Error, must be on a task");
                        return;
                    }
                }
                else //They must have hit the cancel button or escape or something so in any event return to user
                {
                    return;
                }
            }//done checking toggled states, we should now have a list of tasks to move forward with
            //Ask user to use Conditional Formatting
            caption = "Export Status Conditional Formatting?";
            msg = "Would you like to include Status Conditional Formatting?  Not recommended if Baseline is exported.\r\n\r\n" +
                "This will add conditional formatting to Resource, Percent Complete, Start, Finish and Usage!";

            if (DialogResult.Yes == MessageBox.Show(new Form { TopMost = true},msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                useCF = true;
            }

            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            // A separate Excel instance is created here and is always quit and released at the end
            // of this method, so every workbook opened below lives inside it and must be closed
            // before xlApp.Quit.
            xlApp = new Excel.Application();
            //Running ACAP to get the CAP Data to pass to the early start >> late finish
            CommonFunctions.CAPData cData = ccCF.RunACAP(theTaskList, "", "", false, true, false, false); //Regular CAP Data - requested for EV Report Data

            //Process EV Data
            bool EVReportOpened = false;
            Excel.Workbook xlEVWb = null;
            Excel.Worksheet xlEVSheet = null;
            List<EarnedValue> CAList = null;
            List<EarnedValue> WPList = null;
            //Process Timephased Report
            bool TPReportOpened = false;
            Excel.Workbook xlTPWb = null;
            Excel.Worksheet xlTPSheet = null;
            try
            {
                //Check to see if Cobra Report _EV is checked in settings and if cData actually has some data, might be an empty project...
                if (Properties.Settings.Default.ChbCobraEV && cData != null)
                {
                    EVData info = CobraProjectDataReport();

                    //Format wbEV and rename
                    xlEVSheet = info.xlEVSheet;
                    EVReportOpened = info.EVReportOpened;
                    xlEVWb = info.xlEVWb;
                    CAList = info.CAList;
                    WPList = info.WPList;
                    try
                    {
                        // Renaming and freezing are cosmetic; the inner catch keeps a formatting
                        // failure from discarding the EV data already taken from info.
                        xlEVSheet.Name = "EV";
                        xlEVSheet.Outline.ShowLevels(5);
                        Excel.Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes == true)
                        {
                            xlWindow.FreezePanes = false;
                        }
                        // Selecting row 3 freezes rows 1 and 2 as the header of the EV sheet.
                        xlEVSheet.Rows[3].Select(); //probably can improve this by finding if Date Row is or is not hidden...
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        //Do nothing if there is an error
                    }
                    Progress.ChangeStep("Finished Gathering EV Data");
                }

            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true}, "Something went wrong gathering EV Data. Continuing without data.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            try
            {
                if (Properties.Settings.Default.ChbCobraTP && cData != null)
                {
                    TPData tpInfo = CobraTimephasedReport();

                    //Format wbTP and rename
                    xlTPSheet = tpInfo.xlTPSheet;
                    TPReportOpened = tpInfo.TPReportOpened;
                    xlTPWb = tpInfo.xlTPWb;
                    try
                    {
                        // Renaming and freezing are cosmetic; the inner catch keeps a formatting
                        // failure from discarding the TP data already taken from tpInfo.
                        xlTPSheet.Name = "TP";
                        xlTPSheet.Outline.ShowLevels(5);
                        Excel.Window xlWindow = xlApp.ActiveWindow;
                        if (xlWindow.FreezePanes == true)
                        {
                            xlWindow.FreezePanes = false;
                        }
                        // Selecting row 2 freezes only row 1 as the header of the TP sheet.
                        xlTPSheet.Rows[2].Select(); //probably can improve this by finding if Date Row is or is not hidden...
                        xlWindow.FreezePanes = true;
                    }
                    catch
                    {
                        //Do nothing if there is an error
                    }
                    Progress.ChangeStep("Finished Importing Time-phased Report");
                }

            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true},"Something went wrong importing the Timephased Report. Continuing without it.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            //Pass everything to the Build Consolidated Report
            ccCF.BCR(cData, useCF, xlEVSheet, xlTPSheet, CAList, WPList);//Note how useCF is being sent as the Boolean ActiveCF

            try
            {
                // Collecting and waiting for finalizers first frees any runtime wrappers that are
                // no longer referenced, so the explicit releases below leave Excel with no stray
                // references keeping it alive after Quit.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Only workbooks this add-in opened itself are closed; Close(0) discards changes
                // so Excel raises no save prompt.
                if (EVReportOpened)
                {
                    xlEVWb.Close(0);
                }
                if (xlEVSheet != null)
                {
                    Marshal.FinalReleaseComObject(xlEVSheet);
                }
                if (xlEVWb != null)
                {
                    Marshal.FinalReleaseComObject(xlEVWb);
                }
                if (TPReportOpened)
                {
                    xlTPWb.Close(0);
                }
                if (xlTPSheet != null)
                {
                    Marshal.FinalReleaseComObject(xlTPSheet);
                }
                if (xlTPWb != null)
                {
                    Marshal.FinalReleaseComObject(xlTPWb);
                }

            }
            catch
            {
                //Doing nothing with this unless we start seeing errors still with releasing objects it'll be all 'variable'.releasecomobject time...
            }
            //Final closeout of excel...
            xlApp.Quit();
            // After FinalReleaseComObject the static xlApp field still points at a released
            // wrapper, so any later use must first assign a new instance.
            Marshal.FinalReleaseComObject(xlApp);

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }

        public void BtnCAPAssignmentFCT(Office.IRibbonControl control) //Filter Completed/Compare Timephased Data
        {
            //variable to test whether the button clicked is for the baseline or for the compare to baseline option
            bool compareBaseline = false;
            // Any control whose Id contains "One" turns on the baseline comparison, so ribbon Ids
            // for this callback must follow that naming.
            if (control.Id.Contains("One"))
            {
                compareBaseline = true;
            }
            CommonFunctions ccCF = new CommonFunctions();
            //variables
            string caption;
            string msg;
            List<MSP.Task> theTaskList = null;

            //Perform a quick check to see if the selected task menu is toggled
            if (Properties.Settings.Default.ChbSelectedTasks)
            {
                //Our user toggled settings to use Selected Task so we need to do a test to see if we are really on a task...
                try
                {
                    theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch //Not actually on a task type
                {
                    MessageBox.Show(new Form { TopMost = true},"Error, must be on a task");
                    return;
                }
            }
            else
            {
                //We weren't going to directly selected tasks, let's ask them to confirm this...
                caption = "Run All Tasks?";
                msg = "Would you like to run this on all tasks?\r\n\r\n" +
                    "Select Yes to choose All Tasks.\r\n" +
                    "Select No to choose Selected Tasks.\r\n";
                DialogResult result = MessageBox.Show(new Form { TopMost = true},msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                //They answered with yes so let's run it on all tasks
                if (result == DialogResult.Yes)
                {
                    theTaskList = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
                }
                else if (result == DialogResult.No) //They answered with No so let's use the Selected Tasks
                {
                    // or they manually selected no with the question dialog, let's check 1 last time to make sure its not null before moving on....
                    try
                    {
                        theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                    }
                    catch //Not actually on a task type
                    {
                        MessageBox.Show(new Form { TopMost = true},"Error, must be on a task");
                        return;
                    }
                }
                else //They must have hit the cancel button or escape or something so in any event return to user
                {
                    return;
                }
            }//done checking toggled states, we should now have a list of tasks to move forward with

            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            // The return value is not used; RunAssignmentCAP is called here only for the export it
            // produces itself.
            ccCF.RunAssignmentCAP(theTaskList, "Cost", "", true, false, false, false, false, false, compareBaseline); //Baseline Cost is intentionally empty - but send - reads better that RowType isn't blank - Added the boolean here for Comparing Timephased Cost Data

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }


        public void BtnCAPAssignmentCBT(Office.IRibbonControl control)//Compare Baseline/Timephased Data
        {
            CommonFunctions ccCF = new CommonFunctions();
            //variables
            string caption;
            string msg;
            List<MSP.Task> theTaskList = null;

            //Perform a quick check to see if the selected task menu is toggled
            if (Properties.Settings.Default.ChbSelectedTasks)
            {
                //Our user toggled settings to use Selected Task so we need to do a test to see if we are really on a task...
                try
                {
                    theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                }
                catch //Not actually on a task type
                {
                    MessageBox.Show(new Form { TopMost = true },"Error, must be on a task");
                    return;
                }
            }
            else
            {
                //We weren't going to directly selected tasks, let's ask them to confirm this...
                caption = "Run All Tasks?";
                msg = "Would you like to run this on all tasks?\r\n\r\n" +
                    "Select Yes to choose All Tasks.\r\n" +
                    "Select No to choose Selected Tasks.\r\n";
                DialogResult result = MessageBox.Show(new Form { TopMost = true},msg, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                //They answered with yes so let's run it on all tasks
                if (result == DialogResult.Yes)
                {
                    theTaskList = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();
                }
                else if (result == DialogResult.No) //They answered with No so let's use the Selected Tasks
                {
                    // or they manually selected no with the question dialog, let's check 1 last time to make sure its not null before moving on....
                    try
                    {
                        theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
                    }
                    catch //Not actually on a task type
                    {
                        MessageBox.Show(new Form { TopMost = true},"Error, must be on a task");
                        return;
                    }
                }
                else //They must have hit the cancel button or escape or something so in any event return to user
                {
                    return;
                }
            }//done checking toggled states, we should now have a list of tasks to move forward with

            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            ccCF.RunAssignmentCAP(theTaskList, "CostAll", "BaselineCost", true, false, false, false, false, false, false);

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }

        public void BtnCAPAssignmentBToB(Office.IRibbonControl control)//Baseline to Baseline
        {
            CommonFunctions ccCF = new CommonFunctions();
            List<MSP.Task> theTaskList = null;
            
            // This always uses every task in the active project and never the selection or the
            // ChbSelectedTasks setting.
            theTaskList = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();

            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            ccCF.RunAssignmentCAP(theTaskList, "BaselineCost", "BaselineCost", true, false, true, false, false, false, false);

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }

        public void BtnCAPAssignmentCompareProjects(Office.IRibbonControl control)
        {
            CommonFunctions ccCF = new CommonFunctions();
            List<MSP.Task> theTaskList = null;
            
            // This always uses every task in the active project and never the selection or the
            // ChbSelectedTasks setting.
            theTaskList = App.ActiveProject.Tasks.Cast<MSP.Task>().ToList();

            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            ccCF.RunAssignmentCAP(theTaskList, "Same", "Same", true, false, true, false, false, false, false);

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }

        public void BtnCAPAssignmentCBTSelectedTasks(Office.IRibbonControl control)
        {
            CommonFunctions ccCF = new CommonFunctions();
            
            // No try here, unlike the prompting buttons, so a selection that holds no tasks throws
            // straight out of this callback.
            List<MSP.Task> theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();

            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();

            ccCF.RunAssignmentCAP(theTaskList, "CostAll", "BaselineCost", true, false, false, false,false, false, false);

            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }
        
        public void BtnCAPAssignmentSelectedTasks(Office.IRibbonControl control)//Renamed to SelectedTasks but use case hasn't changed
        {
            CommonFunctions ccCF = new CommonFunctions();
            
            // No try here, unlike the prompting buttons, so a selection that holds no tasks throws
            // straight out of this callback.
            List<MSP.Task> theTaskList = App.ActiveSelection.Tasks.Cast<MSP.Task>().ToList();
            
            Progress howfar = new Progress("Gathering Task Information");
            Progress.ProgressForm.Show();
            
            ccCF.RunAssignmentCAP(theTaskList, "", "", true,false,false,false,false,false,false);
            
            //Clear processing message
            Progress.UpdateProgress(1.0, "Process Complete", "Process Complete");
            howfar.Close();
            howfar.Dispose();
        }

        /// <summary>
        /// Opens the Gantt form without blocking, so several can be open at once.
        /// </summary>
        public void BtnVP(Office.IRibbonControl control)
        {
            GANTT GANTT_form = new GANTT();
            GANTT_form.Show();
        }

        /// <summary>
        /// Checks the published version, offers the download page when the site's version number is
        /// above ThisVersion, and otherwise tells the user the result. The wait cursor is reset at
        /// the end on every path because both steps catch their own errors.
        /// </summary>
        public void UpdateAvailable()
        {
            Cursor.Current = Cursors.WaitCursor;
            string newVersion = null;
            try
            {
                //Check what version is available from the website
                newVersion = System.Xml.Linq.XDocument.Load("http://updates.example/Files/version.xml").Root.Element("version").Value;
            }
            catch   //Something went wrong, no version file, no internet connection etc.
            {
                // The first failure only warns; the comparison below still runs with newVersion
                // null.
                MessageBox.Show(new Form { TopMost = true},"Couldn't determine version from the site\r\n" +
                                "or no Internet Connectivity.  Report a bug. \r\nCurrent Version: " + ThisVersion);
            }

            try
            {
                //Check the found version against the current version
                if (newVersion != null && new Version(ThisVersion) < new Version(newVersion))
                {
                    string caption = "New version detected. (" + newVersion + ")";
                    string message = "Download the new version?";
                    if (DialogResult.Yes == MessageBox.Show(new Form { TopMost = true},message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        //Open the webpage if the downloadnow button is pressed
                        System.Diagnostics.Process.Start("https://updates.example/Home/Download");
                }
                else
                if (newVersion == null)
                {
                    MessageBox.Show(new Form { TopMost = true},"Could not detect the latest version. \r\n" +
                                    "Possibly due to Internet Connectivity." + "Current Version: " + ThisVersion);
                }
                else
                    MessageBox.Show(new Form { TopMost = true},"The latest version (" + ThisVersion + ") is installed");
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true},"Could not detect the latest version. \r\n" +
                                "Possibly due to Internet Connectivity." + "Current Version: " + ThisVersion);
            }
            Cursor.Current = Cursors.Default;
        }

        #region Helpers

        public string GetCustomUI(string ribbonID)
        {
            // The ribbon XML is the same whatever ribbonID is passed.
            return GetResourceText("TelreTix.MyRibbon.xml");
        }

        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            // The ribbon handle is kept so controls can be invalidated later; both fields refer to
            // the same object.
            ribbon = ribbonUI;
            RibbonInterface = ribbon;
        }

        /// <summary>
        /// Returns the text of the embedded resource whose name matches case-insensitively, or null
        /// when no name matches.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        #endregion
        /// <summary>
        /// One earned-value row as passed to BCR; row holds its sheet row number.
        /// </summary>
        public class EarnedValue
        {
            public object CAWP;
            public int row;
            public double CPI;
            public double TCPI;
            public double Delta;
        }

        /// <summary>
        /// Carries the EV sheet and workbook together with the CA and WP lists; EVReportOpened
        /// tells the caller whether it must close the workbook.
        /// </summary>
        public class EVData
        {
            public bool EVReportOpened;
            public List<EarnedValue> WPList;
            public List<EarnedValue> CAList;
            public Excel.Worksheet xlEVSheet;
            public Excel.Workbook xlEVWb;
        }

        //Time-phased class
        public class TPData
        {
            public bool TPReportOpened;
            public Excel.Worksheet xlTPSheet;
            public Excel.Workbook xlTPWb;
        }
    }
}
