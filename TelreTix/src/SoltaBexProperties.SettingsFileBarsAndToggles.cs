/*
 * Imports user settings from a comma-separated text file, restores every user setting to its
 * default, resets Gantt bar formatting in the active Microsoft Project file and any subprojects,
 * and saves several checkbox options. Import and restore both write into
 * Properties.Settings.Default, skip the ChbSMA entry, save, then close this form and open a new
 * instance modally. ResetBars is static and works through the shared App and pj members rather
 * than through form controls. Each checkbox handler copies its box into the setting of the same
 * name and saves at once, but only while RunEvents is true.
 */
using Microsoft.Office.Interop.MSProject;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TelreTix
{
    public partial class SoltaBexProperties : Form
    {

        /// <summary>
        /// Reads one setting per line as name,value, with "^^^" standing for a comma inside either
        /// field. Failed assignments are counted and the first one is reported, while the rest are
        /// still imported. The outer catch covers any unexpected error, and the finally block
        /// releases the file.
        /// </summary>
        private void BtnLoadSettings_Click(object sender, EventArgs e)
        {
            StreamReader streamReader = null;
            try
            {
                // If the dialog is cancelled, FileName stays empty, so the check below skips the
                // whole import.
                OpenFileDialog OPF = new OpenFileDialog();
                OPF.Filter = "Text File|*.txt";
                OPF.ShowDialog();
                string TheFile = OPF.FileName;

                if (TheFile != null && TheFile != "")
                {
                    var fileStream = new FileStream(@TheFile, FileMode.Open, FileAccess.Read);
                    streamReader = new StreamReader(fileStream);
                    string Problem = "";
                    int counter = 0;
                    while (!streamReader.EndOfStream)
                    {
                        var line = streamReader.ReadLine();
                        // Fields past the second are ignored, so a value that contains a comma
                        // must carry it as "^^^" to survive the split.
                        dynamic[] values = line.Split(',');
                        // The guards let a line without a second field pass this step. That line
                        // still throws at the True/False comparison, which ends the import in the
                        // outer catch before anything is saved.
                        try
                        {
                            values[0] = values[0].Replace("^^^", ",");
                        }
                        catch
                        {
                        }
                        try
                        {
                            values[1] = values[1].Replace("^^^", ",");
                        }
                        catch
                        {
                        }
                        // Only the exact text "True" or "False" becomes a bool; anything else is
                        // assigned as a string. For example, "true" in lower case stays a string.
                        dynamic settingValue;
                        if (values[1] == "True")
                        {
                            settingValue = true;
                        }
                        else if (values[1] == "False")
                        {
                            settingValue = false;
                        }
                        else
                        {
                            settingValue = values[1];
                        }
                            // ChbSMA is never imported from a file, just as restore-defaults
                            // leaves it unchanged.
                            if (values[0]!= "ChbSMA")
                            {
                                try
                                {
                                    // An unknown setting name, or a value the setting's type
                                    // rejects, throws here and lands in the counter below instead
                                    // of stopping the loop.
                                    Properties.Settings.Default[values[0]] = settingValue;
                                }
                                catch
                                {
                                    counter = counter + 1;
                                    // Only the first failure is kept for the message. A value
                                    // longer than 100 characters is cut to its first 99, so a
                                    // 150-character value shows 99 characters after "name=".
                                    if (counter == 1)
                                    {
                                        Problem = Convert.ToString(values[1]);
                                        if (Problem.Length > 100)
                                        {
                                            Problem = Problem.Substring(0, 99);
                                        }
                                        Problem = values[0] + "=" + Problem;
                                    }
                                }
                            }
                    }
                    if (counter >0)
                    {
                        // The TopMost owner form makes the message box appear above other windows.
                        System.Windows.Forms.Form fc = new System.Windows.Forms.Form() { TopMost = true };
                        MessageBox.Show(fc, counter + " setting(s) was/were not imported starting with " + Problem + ". All others were imported");
                }
                    else
                    {
                        System.Windows.Forms.Form fc = new System.Windows.Forms.Form() { TopMost = true };
                        MessageBox.Show(fc, "Settings imported successfully!");
                    }
                    // The file is closed before saving and reopening the form, so it is no longer
                    // held while the new dialog is open.
                    try
                    {
                        streamReader.Close();
                        fileStream.Close();
                    }
                    catch
                    {

                    }

                // Save runs even when some lines failed, so the successful assignments are kept.
                Properties.Settings.Default.Save();
                    Close();

                    // The click handler blocks here until the reopened form is closed.
                    SoltaBexProperties n = new SoltaBexProperties();
                    n.ShowDialog();

                }
        }
            catch
            {
                System.Windows.Forms.Form fc = new System.Windows.Forms.Form() { TopMost = true };
                MessageBox.Show(fc, "Something went wrong! File may be open.  Check your settings file and try again or report a bug");

            }
            finally
            {
                // A failed read skips the close above; closing the reader also closes the file.
                streamReader?.Close();
            }

        }
        /// <summary>
        /// After a Yes confirmation, every setting except ChbSMA is overwritten with its declared
        /// default and saved. The form then reopens with its third tab selected.
        /// </summary>
        private void BrnRestoreSettings_Click(object sender, EventArgs e)
        {
            string strSetting = "Confirm Restore Defaults";
            string strMessage = "Are you sure you want to restore defaults? This will clear the Calendar, Primary Rates and Secondary Rates and restore all defaults. Make sure you have saved a settings file if your intent is to load one in the future.\r\n\r\nSelect Yes to restore defaults.\r\nSelect No to Exit.";

            System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
            if (MessageBox.Show(f, strMessage, strSetting, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (System.Configuration.SettingsProperty currentProperty in Properties.Settings.Default.Properties)
                {
                    // The default is first taken as text, and only "True" and "False" are turned
                    // into bools. All other defaults are assigned as their string form.
                    dynamic dynamicPropertyValue = System.Convert.ToString(currentProperty.DefaultValue);
                    if (System.Convert.ToString(currentProperty.DefaultValue) == "True")
                    {
                        dynamicPropertyValue = true;
                    }
                    else if (System.Convert.ToString(currentProperty.DefaultValue) == "False")
                    {
                        dynamicPropertyValue = false;
                    }
                    if (currentProperty.Name != "ChbSMA")
                    {
                        Properties.Settings.Default[currentProperty.Name] = dynamicPropertyValue;
                    }
                }
                Properties.Settings.Default.Save();
                System.Windows.Forms.Form fy = new System.Windows.Forms.Form() { TopMost = true };
                MessageBox.Show(fy, "Restored default settings successfully!  Please remember to import a Calendar, Primary Rates and Secondary Rates if needed or load a saved settings file.");

                Close();

                SoltaBexProperties n = new SoltaBexProperties();
                // TabPages is zero-based, so index 2 selects the third tab.
                n.tabCPProperties.SelectedTab = n.tabCPProperties.TabPages[2];
                n.ShowDialog();
            }
        }
        private void BtnResetBars_Click(object sender, EventArgs e)
        {
            ResetBars();
        }

        /// <summary>
        /// Resets the bar format of every non-null task. In a master project this is done per
        /// subproject, each with its own status text and error message; otherwise it works on the
        /// active project alone.
        /// </summary>
        public static void ResetBars()
        {
            Cursor.Current = Cursors.WaitCursor;
            // The shared pj field is overwritten on each call, so it always points at whatever
            // project is active at that moment.
            pj = App.ActiveProject;

            if (pj.Subprojects.Count > 0)
            {
                int i = 0;
                foreach (Microsoft.Office.Interop.MSProject.Subproject subProj in pj.Subprojects)
                {
                    // Calculation is set to manual while this subproject's bars are reset, and set
                    // to automatic afterwards whatever its earlier mode was.
                    subProj.Application.Calculation = Microsoft.Office.Interop.MSProject.PjCalculation.pjManual;
                    string currentSub = subProj.SourceProject.Name;
                    int index = 1;
                    // i is incremented before use, so it matches the one-based Subprojects index
                    // used below. On the first pass i is 1 and refers to the first subproject.
                    i++;
                    try
                    {
                        // Blank rows in a Project task list come back as null tasks, so they are
                        // filtered out before counting.
                        var tasks = subProj.SourceProject.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().Where(t => t != null).ToList();
                        int taskCount = tasks.Count;
                        foreach (Microsoft.Office.Interop.MSProject.Task task in tasks)
                        {
                            
                            // The status bar shows progress such as "Updating 1 of 40 in Name",
                            // where index starts at 1.
                            App.StatusBar = "Updating " + index + " of " + taskCount + " in " + currentSub;
                            index++;
                            try
                            {
                                // Task IDs repeat across subprojects, so the subproject name is
                                // passed with the ID. The formatting arguments are left missing
                                // and true is given as the reset flag. A failure on one task is
                                // ignored and the loop moves on to the next.
                                App.GanttBarFormatEx(task.ID, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, true, pj.Subprojects[i].SourceProject.Name);
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {
                        // This is reached when listing the subproject's tasks fails, for example
                        // when its source project cannot be reached.
                        System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                        MessageBox.Show(f, subProj.SourceProject.Name + " bar styles could not be reset.  Is the subproject loaded?");
                    }
                    subProj.Application.Calculation = Microsoft.Office.Interop.MSProject.PjCalculation.pjAutomatic;
                }
            }
            else
            {
                try
                {
                    int index = 1;
                    // With no subprojects, the ID alone is enough to identify a task in the active
                    // project.
                    var tasks = App.ActiveProject.Tasks.Cast<Microsoft.Office.Interop.MSProject.Task>().Where(t => t != null).ToList();

                    int taskCount = tasks.Count;
                    foreach (Microsoft.Office.Interop.MSProject.Task task in tasks)
                    {

                        App.StatusBar = "Updating " + index + " of " + taskCount;
                        index++;
                        try
                        {
                            App.GanttBarFormatEx(task.ID, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, true);
                        }
                        catch
                        {

                        }
                    }
                        
                }
                catch
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, "Bar styles could not be reset.");
                }
            }
            // Assigning false gives the status bar back to Project's own text, removing the last
            // progress message.
            App.StatusBar = false;
            Cursor.Current = Cursors.Default;

        }
        /// <summary>
        /// This handler and the checkbox handlers that follow change and save settings only when
        /// RunEvents is true. While it is false, ticking or unticking a box has no effect on stored
        /// settings.
        /// </summary>
        private void ChbRateBuildup_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbRateBuildup.Checked)
                {
                    Properties.Settings.Default.ChbRateBuildup = true;
                }
                else
                {
                    Properties.Settings.Default.ChbRateBuildup = false;
                }
                Properties.Settings.Default.Save();
            }

        }

        /// <summary>
        /// Besides storing the option, this keeps the CAT and WP CPI break checkboxes enabled only
        /// while ChbCobraEV is checked.
        /// </summary>
        private void ChbCobraEV_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {
                if (ChbCobraEV.Checked)
                {

                    Properties.Settings.Default.ChbCobraEV = true;
                    ChbCATCPIBreak.Enabled = true;
                    ChbWPTCPIBreak.Enabled = true;
                }
                else
                {
                    Properties.Settings.Default.ChbCobraEV = false;  
                    ChbCATCPIBreak.Enabled = false;
                    ChbWPTCPIBreak.Enabled = false;
                }

                Properties.Settings.Default.Save();
            }
        }

        private void ChbCobraTP_CheckedChanged(object sender, EventArgs e)
        {
            if(RunEvents == true)
            {
                if (ChbCobraTP.Checked)
                {

                    Properties.Settings.Default.ChbCobraTP = true;
                }
                else
                {
                    Properties.Settings.Default.ChbCobraTP = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Each ChbMSProHide handler from here to the end follows the same pattern: it copies its
        /// checkbox into the same-named setting and saves immediately.
        /// </summary>
        private void ChbMSProHide1_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide1.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide1 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide1 = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbMSProHide2_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide2.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide2 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide2 = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbMSProHide3_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide3.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide3 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide3 = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbMSProHide4_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide4.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide4 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide4 = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbMSProHide5_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide5.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide5 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide5 = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbMSProHide6_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide6.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide6 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide6 = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbMSProHide7_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents == true)
            {

                if (ChbMSProHide7.Checked)
                {
                    Properties.Settings.Default.ChbMSProHide7 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbMSProHide7 = false;
                }
                Properties.Settings.Default.Save();
            }
        }
    }}
