/*
 * Shared helpers for a Microsoft Project add-in, working on the application object App. They cover
 * testing whether a value reads as a boolean, selecting a task by a Unique ID taken from a
 * "number-text" string, trimming a bracketed field label to a bare name, and parsing
 * comma-separated curve strings into double arrays. ShowAll resets the active view by sorting,
 * ungrouping, filtering and optionally expanding and calculating subprojects, then selects again
 * the task that was active beforehand. It shares state with the rest of the class: App, pj, Ex,
 * the one-time prompt flags AskToCalcSubs and AskShowOptions, the ShowAllTries failure counter and
 * the curve arrays. On failure ShowAll calls itself again after switching to another view, and
 * ShowAllTries limits how often that happens.
 */
using System;
using WelviRix;
using Microsoft.Office.Interop.MSProject;
using System.Windows.Forms;
using System.IO;


namespace TelreTix
{
    partial class CommonFunctions
    {
        /// <summary>
        /// Returns true only for text that bool.TryParse accepts: "True" or "False" in any letter
        /// case, with surrounding white space allowed. A null argument becomes an empty string and
        /// gives false. The parsed value in Check is thrown away.
        /// </summary>
        public static bool IsBool(object PassedValue)
        {
            bool Check;
            if (bool.TryParse(Convert.ToString(PassedValue), out Check))
            {
                return true;
            }
            else
            {
                return false;
            }
        }




        /// <summary>
        /// Takes the digits before the first hyphen as the Unique ID, so "125-Design" gives 125 and
        /// a Find on the Unique ID field. Any exception goes to the catch and shows the message
        /// instead. Examples are a missing hyphen (Substring with length -1), a leading hyphen
        /// (empty text to ToInt32) or non-digits before the hyphen.
        /// </summary>
        public static void BookMark(object UID)
        {
            //'=========================================================
            //'Select a task based upon UID (from clicked file)
            //'=========================================================
            try
            {
                string strUniqueID;
                int numUniqueIDLength;
                int intUniqueID;
                strUniqueID = Convert.ToString(UID);
                numUniqueIDLength = strUniqueID.IndexOf("-");
                intUniqueID = Convert.ToInt32(strUniqueID.Substring(0, numUniqueIDLength));
                App.Find("Unique ID", "equals", intUniqueID);
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Could not find UID " + UID + ". It might be filtered. Use ShowAll to unfilter quickly.");
            }
        }



        /// <summary>
        /// Resets the active view to ID order, no grouping and the All Tasks filter, then
        /// optionally expands subprojects. Calculation is switched to manual for the whole run and
        /// goes back to automatic at its end, or when it fails, only when AutoCalc is true, so an
        /// AutoCalc=false run leaves the project in manual calculation.
        /// </summary>
        public void ShowAll(bool showsummary, bool indent, bool OutShowAllTasks, bool AutoCalc = true, bool AskToDisable = false)
        {
            //'Show all tasks
            App.Calculation = PjCalculation.pjManual;
            // Saved before the view is sorted and filtered, so that the same task can be selected
            // again by its Unique ID once the reset is done.
            Task activeTask = null;
            // Ex is a shared field cleared on each call. Because the inner catch swallows
            // ActiveCell errors, afterwards it can only hold the message of a failed
            // WindowActivate.
            Ex = null;

            try
            {
                // Activating the window and reading ActiveCell can throw when no task cell is
                // active. The inner catch keeps activeTask null, and the outer one records only the
                // message in Ex.
                App.WindowActivate(Type.Missing, Type.Missing, true);
                
                try
                {
                    if (App.ActiveCell.Task != null)
                    {
                        activeTask = App.ActiveCell.Task;
                    }
                }
                catch
                {
                    //just ignore 
                }

            }
            catch (System.Exception exx)
            {
                Ex = exx.Message;
            }
            
            try
            {                
                // All later steps sit in one try. The first exception skips everything after it,
                // including both settings prompts, and goes to the retry logic in the catch.
                App.SelectAll();
                // Sorts on ID alone. The string "False" sits in the seventh position, Renumber, so
                // task IDs are not renumbered by the sort.
                App.Sort("ID", Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "False");
                App.GroupApply("No Group");
                
                try
                {
                    App.FilterApply("All Tasks");
                }
                catch
                {
                    // If "All Tasks" cannot be applied, AutoFilter is toggled and the filter is
                    // applied once more. A second failure falls through to the outer catch.
                    App.AutoFilter();
                    App.FilterApply("All Tasks");
                }

                App.SummaryTasksShow(showsummary);
                // Only the thirteenth parameter is given, and it gets the indent flag. Every other
                // parameter is omitted with Type.Missing.
                App.OptionsViewEx(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, indent);
                // pj is a shared field, refreshed here from whatever project is active after the
                // reset.
                pj = App.ActiveProject;

                // Outlines are expanded, and calculated when ChbCalcSubs is on, only when the
                // caller asks for it. Otherwise the view stays with the filter and sort alone.
                if (OutShowAllTasks == true)
                {
                    //if statement to see if we have subs
                    long masterTasks = 0;
                    if (pj.Subprojects.Count > 0)
                    {
                        foreach (Subproject e in pj.Subprojects)
                        {
                            // A subproject is processed when its file exists or its path starts
                            // with "<>". Any other entry only gets a message, and the loop
                            // continues with the next subproject.
                            if (File.Exists(e.Path) || e.Path.IndexOf("<>") == 0)
                            {
                                if (e.IsLoaded == true)
                                {
                                    e.Application.SelectAll();
                                    e.Application.OutlineShowAllTasks();
                                    e.Application.OptionsViewEx(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, indent);

                                    if (Properties.Settings.Default.ChbCalcSubs)
                                    {
                                        e.Application.CalculateAll();
                                    }
                                    masterTasks += e.SourceProject.Tasks.Count;
                                }
                                else
                                {
                                    // For a subproject that is not loaded, the master outline is
                                    // expanded first. The subproject then gets the same steps as a
                                    // loaded one.
                                    App.OutlineShowAllTasks();
                                    e.Application.SelectAll();
                                    e.Application.OutlineShowAllTasks();
                                    e.Application.OptionsViewEx(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, indent);
                                    masterTasks += e.SourceProject.Tasks.Count;
                                    if (Properties.Settings.Default.ChbCalcSubs)
                                    {
                                        e.Application.CalculateAll();
                                    }


                                }
                            }
                            else
                            {
                                MessageBox.Show(new Form { TopMost = true }, "Could not find: \n" + e.Path);
                            }
                        }
                        // Expands the master outline once more after every subproject has been
                        // handled.
                        App.OutlineShowAllTasks();
                    }
                    else
                    {
                        App.OutlineShowAllTasks();
                        if (Properties.Settings.Default.ChbCalcSubs)
                        {
                            App.CalculateAll();
                        }
                        masterTasks = pj.Tasks.Count;
                    }

                }

                try
                {
                    // Looked up by Unique ID because that value survives the sort. If the lookup
                    // fails it is ignored, and the selection stays wherever the reset left it.
                    if (activeTask != null)
                    {
                        try
                        {
                            App.Find("Unique ID", "equals", activeTask.UniqueID);
                        }
                        catch
                        {
                            //ignore
                        }
                    }
                }
                catch
                {
                    //ignore
                }

                //Check to see if we need to ask about calculating subprojects
                if (Properties.Settings.Default.ChbCalcSubs && AskToCalcSubs == true)
                {
                    if (Properties.Settings.Default.ChbCalcSubsAsk == true)
                    {
                        // Cleared before the dialog, whatever answer follows, so later calls skip
                        // this question while the field stays false. Cancel changes no setting.
                        AskToCalcSubs = false;
                        string strShowTitle = "Calculate Subprojects is turned on";
                        string strShowMessage = "Calculate Subprojects is turned on in application settings. This is meant as a one time use item to populate enterprise codes or other subproject calculation needs. " +
                            "It is recommeneded to turn this off after each use to speed up processing time.  Would you like to turn it off now?\r\n\r\n" +
                            "Select Yes turn this feature off.  It can be applied again in application settings\r\n" +
                            "Select No to keep it on and disable asking.  You can enable this message by unchecking the Ask To Disable button in application settings (View After section).\r\n" +
                            "Select Cancel to keep them on and continue to ask";
                        var result = MessageBox.Show(new Form { TopMost = true }, strShowMessage, strShowTitle, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                        // Yes turns off subproject calculation itself, and No turns off only the
                        // question. Each answer is saved at once.
                        if (result == DialogResult.Yes)
                        {
                            Properties.Settings.Default.ChbCalcSubs = false;
                            Properties.Settings.Default.Save();
                        }
                        if (result == DialogResult.No)
                        {
                            Properties.Settings.Default.ChbCalcSubsAsk = false;
                            Properties.Settings.Default.Save();
                        }
                    }               
                }


                //Now check to see if options are on
                if (AskToDisable == true && Properties.Settings.Default.ChbShowAsk == true && AskShowOptions == true)
                {
                    // Reached only when the caller passes AskToDisable, ChbShowAsk is on and
                    // AskShowOptions is still true. Retries from the catch pass AskToDisable as
                    // false, so they never prompt.
                    if (Properties.Settings.Default.cbShowSummary == true || Properties.Settings.Default.cbOutline == true || Properties.Settings.Default.cbIndent == true)
                    {
                        AskShowOptions = false;
                        string strShowTitle = "One or more Show Options are on";
                        string strShowMessage = "One or more of the show options are turned on in application settings. " +
                            "These are meant as one time use items. It is recommeneded to turn this off after each use.  Would you like to turn them off now?\r\n\r\n" +
                            "Select Yes turn this feature off.  It can be applied again in application settings\r\n" +
                            "Select No to keep them on and disable asking. You can enable this message again by unchecking the Ask To Disable button in application settings (Show All section).\r\n" +
                            "Select Cancel to keep them on and continue to ask";
                        var result = MessageBox.Show(new Form { TopMost = true }, strShowMessage, strShowTitle, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                        // Yes clears all three show options together, not only the ones that are
                        // on.
                        if (result == DialogResult.Yes)
                        {
                            Properties.Settings.Default.cbShowSummary = false;
                            Properties.Settings.Default.cbOutline = false;
                            Properties.Settings.Default.cbIndent = false;
                            Properties.Settings.Default.Save();
                        }
                        if (result == DialogResult.No)
                        {
                            Properties.Settings.Default.ChbShowAsk = false;
                            Properties.Settings.Default.Save();
                        }
                    }               
                }

                //Reset calculation to automatic
                if (AutoCalc == true)
                {
                    App.Calculation = PjCalculation.pjAutomatic;
                }

            }
            catch (System.Exception ex)
            {
                //Reset calculation to automatic; a retry below sets manual again
                if (AutoCalc == true)
                {
                    App.Calculation = PjCalculation.pjAutomatic;
                }

                // ShowAllTries counts failures across nested calls. On the first failure it is 1,
                // and the user is asked to apply the CbView view and rerun. If that rerun fails,
                // the counter becomes 2, then 3, the Gantt Chart is applied and the method runs
                // again. A further failure makes it 4, which only shows the message.
                ShowAllTries++;

                if (ShowAllTries > 2)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Could not show all.  Make sure a task view is in the top pane \r\n\r\n" + ex + " " + ex.Message);
                }
                else if (ShowAllTries == 1)
                {
                    try
                    {
                        string strShowTitle = "Not in a Task View";
                        string strShowMessage = "It's highly possible Show All failed because your not in a task view.  " +
                            "Would you like to attempt to swith to the default task view you've defined in Application Settings (" + Properties.Settings.Default.CbView + ")? " +
                            "If your default view doesn't work the built in Gantt Chart view will be attempted.\r\n\r\n" +
                            "Select Yes to apply your default view\r\n" +
                            "Select No exit processing\r\n";
                        // Any answer other than Yes, including Cancel, ends processing without a
                        // retry.
                        var result = MessageBox.Show(new Form { TopMost = true }, strShowMessage, strShowTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (result == System.Windows.Forms.DialogResult.Yes)
                        {
                            // If applying the named view throws, the catch below falls back to the
                            // Gantt Chart. A failure inside the rerun is handled by that call's
                            // own catch, not by this one.
                            App.ViewApply(Properties.Settings.Default.CbView);
                            ShowAll(showsummary, indent, OutShowAllTasks, AutoCalc, false);
                        }
                        else
                        {
                            return;
                        }

                    }
                    catch //try to use Gantt Chart view as a back up
                    {
                        try
                        {
                            // Applies the built-in Gantt Chart by view type rather than by name.
                            // If this fails too, nothing more is tried in this branch.
                            App.ViewApplyEx(Type.Missing, Type.Missing, Type.Missing, 0, PjViewType.pjViewGantt);
                            ShowAll(showsummary, indent, OutShowAllTasks, AutoCalc, false);
                        }
                        catch
                        {

                        }
                    }
                }
                // Not an else branch; it runs in the call where the counter has just reached 2.
                // The counter is raised first, so a failed rerun goes straight to the message. In
                // outer calls the counter has already passed 2, so this block runs only once.
                if (ShowAllTries == 2)
                {
                    try
                    {
                        ShowAllTries++;
                        App.ViewApplyEx(Type.Missing, Type.Missing, Type.Missing, 0, PjViewType.pjViewGantt);
                        ShowAll(showsummary, indent, OutShowAllTasks, AutoCalc, false);
                    }
                    catch 
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Removes the space before "Start" and "Finish", then cuts at the last "(" and drops the
        /// character just before it. "ID (ID)" gives "ID", and "Baseline Start (Baseline Start)"
        /// gives "BaselineStart". Text without "(" or starting with "(" makes Substring throw, and
        /// a null Field throws at Contains.
        /// </summary>
        public static string RP(string Field)
        {
            //'=========================================================
            //'Replace Fields
            //'=========================================================

            //'intended for fields such as: ID (ID) (#id#) ...so it returns just the ID value that's in the field
            //'takes a field in brackets and returns just the name

            if (Field.Contains(" Start"))
            {
                Field = Field.Replace(" Start", "Start");
            }

            if (Field.Contains(" Finish"))
            {
                Field = Field.Replace(" Finish", "Finish");
            }

            return Field.Substring(0, Field.LastIndexOf("(") - 1);
        }

        /// <summary>
        /// Parses each curve string into a double array that the class keeps as a field. Returns
        /// false after a message if any value fails to parse. The fields are assigned in order, so
        /// a failure at Custom3 leaves FrontLoad through Custom2 with new arrays and the rest with
        /// their earlier values.
        /// </summary>
        public bool CurveSetup () //Convert to array here to reduce processing
        {
            try
            {
                // Each string is split on commas and each piece is parsed with double.Parse under
                // the current culture. An empty string splits into one empty piece, which fails
                // and leads to the catch.
                FrontLoad = Array.ConvertAll(Curves.FrontLoad.Split(','), double.Parse);
                BackLoad = Array.ConvertAll(Curves.BackLoad.Split(','), double.Parse);
                Bell = Array.ConvertAll(Curves.Bell.Split(','), double.Parse);
                Camel = Array.ConvertAll(Curves.Camel.Split(','), double.Parse);
                Duck = Array.ConvertAll(Curves.Duck.Split(','), double.Parse);
                ReverseDuck = Array.ConvertAll(Curves.ReverseDuck.Split(','), double.Parse);
                Custom1 = Array.ConvertAll(Properties.Settings.Default.CustomCurve1.Split(','), double.Parse);
                Custom2 = Array.ConvertAll(Properties.Settings.Default.CustomCurve2.Split(','), double.Parse);
                Custom3 = Array.ConvertAll(Properties.Settings.Default.CustomCurve3.Split(','), double.Parse);
                Custom4 = Array.ConvertAll(Properties.Settings.Default.CustomCurve4.Split(','), double.Parse);
                Custom5 = Array.ConvertAll(Properties.Settings.Default.CustomCurve5.Split(','), double.Parse);
                Custom6 = Array.ConvertAll(Properties.Settings.Default.CustomCurve6.Split(','), double.Parse);
                Custom7 = Array.ConvertAll(Properties.Settings.Default.CustomCurve7.Split(','), double.Parse);
                Custom8 = Array.ConvertAll(Properties.Settings.Default.CustomCurve8.Split(','), double.Parse);
                Custom9 = Array.ConvertAll(Properties.Settings.Default.CustomCurve9.Split(','), double.Parse);
                Custom10 = Array.ConvertAll(Properties.Settings.Default.CustomCurve10.Split(','), double.Parse);
                return true;
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "A Custom Curve contains a non numeric value.  \r\nCheck your curves and re-run.");
                return false;
            }

        }
    }
}
