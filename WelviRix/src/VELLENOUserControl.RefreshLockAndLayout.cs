/*
 * Refreshes, locks and lays out the task-pane control for the selected Excel row.
 * AddinSelectionChanged is the full refresh: it calls UpdateTaskPane, then clears the fields and
 * resets their colours, then shows messages and the colour buttons' cell fills. Last, it unlocks
 * either every field or a few, depending on TaskFirstInstanceBool. SwitchRows and CheckIsEditable
 * run the same steps in smaller sets. The lock methods disable fields, and LockPCFields also moves
 * controls to fixed positions. TaskFirstInstanceBool is read only after UpdateTaskPane has run,
 * and the unlock step always comes last, so it decides the final enabled state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;


namespace WelviRix
{
    /// <summary>
    /// This user control is an InfoBar for the VELLENO Ribbon
    /// The user control displays the infomation from the current excel entry
    /// User can edit the information or interact with excel spread sheet entries
    /// </summary>
    public partial class VELLENOUserControl : UserControl
    {
        // Fields to track the Control that last received the focus
        private Control lastFocusedControl = null;
        private Control actionControl = null;
        private bool _BeenActive = false;

        /// <summary>
        /// AddinSelectionChanged:
        /// This event fires when focus changes to a different Excel cell.
        /// Called from ThisAddIn event chain.
        /// </summary>
        public void AddinSelectionChanged()
        {
            /// Verify the current instance of the task is still selected
            UpdateTaskPane();

            /// Clear all of the controls
            CleanUserControl(TaskFirstInstanceBool);

            // Get and remember the currently focused Control from ThisAddIn
            lastFocusedControl = ActiveControl;

            // Reset All Controls To Normal Color...
            DTPStart.CalendarForeColor = SystemColors.ControlText;
            DTPStart.CalendarMonthBackground = SystemColors.Control;
            // The two combo boxes go back to Window and the text boxes to White. The same reset
            // appears in CheckIsEditable, so change both together to keep the two refresh paths
            // alike.
            CbResources.BackColor = SystemColors.Window;
            TbEVT.BackColor = Color.White;
            TbName.BackColor = Color.White;
            TbPC.BackColor = Color.White;
            TbUsage.BackColor = Color.White;
            CbCurve.BackColor = SystemColors.Window;
            CbUsageType.BackColor = SystemColors.Window;
            DTPFinish.CalendarForeColor = SystemColors.ControlText;
            DTPFinish.CalendarMonthBackground = SystemColors.Control;
            // Notes is reset to the grey Control colour, not the designer's ButtonHighlight.
            TbNotes.BackColor = SystemColors.Control;

            ///Check to see if current row data has a message assigned and display it
            checkForMessages();
            // Runs for every row, so the colour buttons show the current cells' fills even when
            // the row is not a first instance.
            DisplayQAReview();

            // Reset Action Controls
            ResetButtons();

            // Refresh Buttons
            if (TaskFirstInstanceBool)
                BtnPCColor.Enabled = true;
            else
                DisablePCFields();

            /// Highlight Items on The spread sheet that have changed
            if (TaskFirstInstanceBool)
                DisplayQAReview();

            // Highlight Current Usage 
            BtnUsageColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(UsageCell.DisplayFormat.Interior.Color));

            // Move the editing rows (restore functions this is to reset them)
            LblType.Text = $"-Row {WorkingRow} queued for updates";

            // UpdateTaskPane (above) has already disabled Next and Previous at the ends of the table.

            /// Lock non editable cells from editing access
            if (TaskFirstInstanceBool == true) UnlockFirstInstance();
            else UnLockCells();
        }

        /// <summary>
        /// This is a lighter refresh than AddinSelectionChanged. It skips the message check, the
        /// highlighting, moving the editable rows and the navigation button limits.
        /// </summary>
        public void SwitchRows()
        {
            // This clear uses the flag as it stands before CheckIsEditable calls UpdateTaskPane.
            // CheckIsEditable then clears again with the refreshed flag.
            CleanUserControl(TaskFirstInstanceBool);

            //Refresh Tooltips
            CheckIsEditable();

            // Runs after CheckIsEditable, so the colour buttons read the cells once the lock or
            // unlock is done.
            DisplayQAReview();

            // Reset Action Controls
            ResetButtons();

            // Refresh Buttons
            if (TaskFirstInstanceBool)
                BtnPCColor.Enabled = true;
            else
                DisablePCFields();

        }

        /// <summary>
        /// Selects column ResourceSpreadStartColumn + PastCellValue + 1 of the active row, whatever
        /// column is active. Subtracting the active column turns that absolute column into the
        /// relative offset Offset needs. For example, with a start column of 10, PastCellValue 12
        /// and the active cell in column 3, the offset is 10 + 12 + 1 - 3 = 20, which selects
        /// column 23.
        /// </summary>
        public void SelectCurrPeriodCells()
        {
            // This offsets from the active cell by the current-period column count on the same
            // row. For example, a count of 12 selects the cell 12 columns to the right.
            Excel.Range currentrange = Globals.ThisAddIn.Application.ActiveCell.Offset[0, ResourceSpreadStartColumn + PastCellValue + 1 - Globals.ThisAddIn.Application.ActiveCell.Column];
            currentrange.Select();
        }

        /// <summary>
        /// Only refreshes the colour buttons from the cells' displayed fills. Nothing here draws
        /// borders.
        /// </summary>
        public void UpdateBorders()
        {
            DisplayQAReview();
        }

        /// <summary>
        /// Clean all elements of the user control
        /// </summary>
        private void CleanUserControl(bool firstinstance)
        {
            /// Clear all of the boxes
            TbName.Text = "";
            TbEVT.Text = "";
            CbResources.Text = "";
            TbPC.Text = "";
            TbUsage.Text = "";
            CbCurve.Text = "";
            CbUsageType.Text = "";
            TbNotes.Text = "";
            DTPStart.Text = "";
            DTPFinish.Text = "";
            // The date pickers are re-enabled on every clear, so the lock or unlock call that
            // follows decides their final state. LockStartAndFinish is the only method here that
            // disables them.
            DTPStart.Enabled = true;
            DTPFinish.Enabled = true;

            // The resource list is emptied only for a first-instance row, so UpdateTaskPane refills
            // it. The list is bound through DataSource, so unbinding is what empties it.
            if (firstinstance) CbResources.DataSource = null;
        }

        /// <summary>
        /// open a message box to read the messages for the current row
        /// </summary>
        private void DisplayRowMessages()
        {
            // The box is modal and offers only OK, so the pane waits until it is closed.
            MessageBox.Show(VELLENOMessages.TaskMessages(), "VELLENO Helper - Message Check",
            MessageBoxButtons.OK);
        }


        /// <summary>
        /// Check to see if the current cell is editable or not and lock/unlock cells as needed
        /// Also, check to see if current row is first instance row, if so display more information about the parent task
        /// </summary>
        public void CheckIsEditable()
        {
            /// Verify the current instance of the task is still selected
            UpdateTaskPane();

            /// Clear all of the controls
            CleanUserControl(TaskFirstInstanceBool);

            // Reset All Controls To Normal Color...
            DTPStart.CalendarForeColor = SystemColors.ControlText;
            DTPStart.CalendarMonthBackground = SystemColors.Control;
            // This matches the colour reset in AddinSelectionChanged, so either path leaves the
            // fields with the same colours before the unlock step.
            CbResources.BackColor = SystemColors.Window;
            TbEVT.BackColor = Color.White;
            TbName.BackColor = Color.White;
            TbPC.BackColor = Color.White;
            TbUsage.BackColor = Color.White;
            CbCurve.BackColor = SystemColors.Window;
            CbUsageType.BackColor = SystemColors.Window;
            DTPFinish.CalendarForeColor = SystemColors.ControlText;
            DTPFinish.CalendarMonthBackground = SystemColors.Control;
            TbNotes.BackColor = SystemColors.Control;

            /// Lock non editable cells from editing access
            if(TaskFirstInstanceBool == true) UnlockFirstInstance();
            else UnLockCells();
        }

        /// <summary>
        /// Scrolls to either the top or bottom of Usage Graph
        /// </summary>
        public void ResetUsageWindowLocation()
        {
            // Passing null for both sender and e is fine here, because BtnCurves_Click reads
            // neither. It opens the Curves form; the flag is left as it is.
            if (Globals.IsWindowsTop == true)
                BtnCurves_Click(null, null);
        }

        /// <summary>
        /// Resets the focus to the last Control before the Ribbon Menu click
        /// Deals with awkward return focus from ribbon when changing tabs.
        /// </summary>
        public void ResetFocus()
        {
            // lastFocusedControl is null after an update and before any selection change. In that
            // case focus is left where it is.
            if (lastFocusedControl != null)
                lastFocusedControl.Focus();
        }

        #region Unlock and lock cells

        /// <summary>
        /// Unlock the Row Entries For First Instance
        /// </summary>
        private void UnlockFirstInstance()
        {
            // Enables everything that UnLockCells, LockUsage, DisablePCFields and
            // LockStartAndFinish turn off. BtnPCColor is the exception: AddinSelectionChanged and
            // SwitchRows enable it in their own first-instance branch.
            CbUsageType.Enabled = true;
            TbNotes.Enabled = true;
            BtnRestoreCell.Enabled = true;
            BtnRestoreRow.Enabled = true;
            BtnStartColor.Enabled = true;
            BtnFinishColor.Enabled = true;
            TbEVT.Enabled = true;
            TbName.Enabled = true;
            TbPC.Enabled = true;
            // The percent-complete actions that DisablePCFields greys out on other rows.
            BtnZero.Enabled = true;
            BtnSequalP.Enabled = true;
            BtnNetZero.Enabled = true;
            label16.Enabled = true;
            label18.Enabled = true;
            // DisablePCFields set these text colours to gray explicitly, and Enabled does not undo
            // that, so black is restored by hand.
            BtnNetZero.ForeColor = Color.Black;
            BtnSequalP.ForeColor = Color.Black;
            BtnZero.ForeColor = Color.Black;
            DTPFinish.Enabled = true;
            // Restores the calendar colours that LockStartAndFinish changed.
            DTPFinish.CalendarForeColor = SystemColors.ControlText;
            DTPFinish.CalendarMonthBackground = SystemColors.Control;
            DTPStart.Enabled = true;
            DTPStart.CalendarForeColor = SystemColors.ControlText;
            DTPStart.CalendarMonthBackground = SystemColors.Control;
            // Called last, so the resource, usage and curve fields follow the same first-instance
            // state.
            UnLockUsage();
        }

        /// <summary>
        /// Used to unlock cells when current row is not first instance
        /// Unlock the static task item cells
        ///Lock resource, usage, usage type
        /// </summary>
        private void UnLockCells()
        {
            //Unlock 
            CbUsageType.Enabled = true;
            // Only usage type, notes and restore-cell are enabled here. Name, EVT and restore-row
            // keep whatever state an earlier call left, and the date pickers stay enabled from
            // CleanUserControl.
            TbNotes.Enabled = true;
            BtnRestoreCell.Enabled = true;

            //And Lock Resources and Usage
            LockUsage();
        }

        /// <summary>
        /// Lock all the entries on the active row
        /// </summary>
        public void LockAll()
        {
            // Only moves the percent-complete layout and locks usage. The dates and task fields
            // are not touched, unlike LockedFields.
            LockPCFields();
            this.LockUsage();
        }

        /// <summary>
        /// Unlocks resource selection, usage and usage curve
        /// </summary>
        public void UnLockUsage()
        {
            CbResources.Enabled = true;
            TbUsage.Enabled = true;
            // Restores the Window background, where LockUsage leaves White and LockedFields leaves
            // Control.
            CbResources.BackColor = SystemColors.Window;
            this.CbCurve.BackColor = SystemColors.Window;
            this.CbCurve.Enabled = true;
        }

        /// <summary>
        /// Like the name says
        /// </summary>
        public void LockUsage()
        {
            //Lock usage
            CbResources.Enabled = false;
            // CbResources is a drop-down list, so clearing its Text and changing its colour here
            // does not add any entries.
            CbResources.BackColor = Color.White;
            // Nothing in this method clears a value. The fields keep the row's text while
            // disabled.
            TbUsage.Enabled = false;

            // disable Usage Curve on other rows except first instance
            CbCurve.Enabled = false;
        }

        /// <summary>
        /// Runs ResetButtons, then the clear, which uses the current first-instance flag. It then
        /// resets the label to the designer's "-Edits" and calls LockedFields, which runs
        /// ResetButtons again. Next and Previous are disabled last, because LockedFields changes
        /// only their position and text.
        /// </summary>
        public void LockEverything()
        {
            ResetButtons();
            CleanUserControl(TaskFirstInstanceBool);
            LblType.Text = "-Edits";
            LockedFields();
            BtnNext.Enabled = false;
            BtnPrevious.Enabled = false;
        }

        /// <summary>
        /// Locks All Possible Controls
        /// </summary>
        public void LockedFields()
        {
            ResetButtons();
            // This call only moves controls and resets their text. The percent-complete fields
            // themselves are not disabled by it.
            LockPCFields();
            LockStartAndFinish();
            DisableTaskFields();
            // The resource toggle is hidden, and none of the unlock methods above makes it visible
            // again.
            BtnResourceEnabled.Visible = false;
            CbResources.BackColor = SystemColors.Control;
            TbNotes.BackColor = SystemColors.Control;
            // The text is cleared again so LockedFields also blanks the resource when it is called
            // without LockEverything.
            CbResources.Text = "";
            TbUsage.BackColor = SystemColors.Control;
            // Runs last. It sets only the colour buttons' backgrounds, not the grey field
            // backgrounds set above.
            DisplayQAReview();
        }

        /// <summary>
        /// Visually Moves All The Percent Complete Entries  To One Location
        /// </summary>
        public void LockPCFields()
        {
            //First Move The Current Fields On Top
            TbPC.Location = new System.Drawing.Point(5555, 5555);
            // The point (5555, 5555) lies far outside the 316 by 687 control, so these controls
            // leave the visible area while Visible stays true. The three buttons sit inside
            // groupBox1, so their point is relative to that box, while TbPC's is relative to the
            // control.
            BtnSequalP.Location = new System.Drawing.Point(5555, 5555);
            BtnZero.Location = new System.Drawing.Point(5555, 5555);
            BtnNetZero.Location = new System.Drawing.Point(5555, 5555);
            // Most of the points below repeat those in InitializeComponent, so this call puts
            // those controls back after any other layout. Points for controls inside groupBox1 are
            // relative to the box.
            BtnRestoreRow.Location = new System.Drawing.Point(4, 161);
            BtnRestoreCell.Location = new System.Drawing.Point(136, 161);
            BtnCurves.Location = new System.Drawing.Point(206, 272);
            BtnSpread.Location = new System.Drawing.Point(7, 50);
            BtnChooseRow.Location = new System.Drawing.Point(7, 21);
            BtnUpdateRow.Location = new System.Drawing.Point(6, 272);
            BtnNext.Location = new System.Drawing.Point(148, 301);
            BtnPrevious.Location = new System.Drawing.Point(6, 301);
            label1.Location = new System.Drawing.Point(3, 241);
            label12.Location = new System.Drawing.Point(7, 190);
            label16.Location = new System.Drawing.Point(3, 79);
            label17.Location = new System.Drawing.Point(7, 134);
            label18.Location = new System.Drawing.Point(177, 81);
            BtnAdd.Location = new System.Drawing.Point(169, 270);
            ChbCopyAbove.Location = new System.Drawing.Point(20, 274);
            ChbMoveNext.Location = new System.Drawing.Point(7, 335);
            BtnMoreData.Location = new System.Drawing.Point(170, 331);
            // Resets the navigation text to the designer's wording.
            BtnNext.Text = "Next Row >>";
            BtnPrevious.Text = "<< Previous Row";

            //Then set Sizes
            groupBox1.Size = new Size(272, 307);

            //Lastly Make Visible
            BtnNetZero.Visible = true;
            // They are made visible at the off-screen point set above, so they still cannot be
            // seen.
            BtnSequalP.Visible = true;
            BtnZero.Visible = true;
            BtnRestoreRow.Text = "Restore Active Row(s)";
            BtnRestoreCell.Text = "Restore Active Cell(s)";
        }

        public void LockStartAndFinish()
        {
            //Lock Start + Finish
            DTPStart.Enabled = false;
            DTPFinish.Enabled = false;
            // Black here, where the unlock and reset code use ControlText.
            DTPStart.CalendarForeColor = Color.Black;
            DTPStart.CalendarMonthBackground = SystemColors.Control;
            DTPFinish.CalendarForeColor = Color.Black;
            DTPFinish.CalendarMonthBackground = SystemColors.Control;
            // The colour buttons are disabled as well, so their click handlers cannot run while
            // the dates are locked.
            BtnStartColor.Enabled = false;
            BtnFinishColor.Enabled = false;

        }

        public void DisableTaskFields()
        {
            TbName.Enabled = false;
            TbEVT.Enabled = false;
            // The text is cleared as well as disabled, so a later UnlockFirstInstance shows empty
            // boxes until something refills them.
            TbName.Text = "";
            TbEVT.Text = "";

        }

        public void DisablePCFields()
        {
            // This greys out percent complete for rows that are not the first instance. The
            // controls themselves keep their normal size and position.
            TbPC.BackColor = SystemColors.Control;
            TbPC.Enabled = false;
            BtnZero.Enabled = false;
            BtnSequalP.Enabled = false;
            BtnNetZero.Enabled = false;
            label16.Enabled = false;
            label18.Enabled = false;
            // Disabled here. Only the first-instance branches of AddinSelectionChanged and
            // SwitchRows turn it back on.
            BtnPCColor.Enabled = false;
            // Gray marks the disabled buttons. UnlockFirstInstance sets them back to black.
            BtnNetZero.ForeColor = Color.Gray;
            BtnSequalP.ForeColor = Color.Gray;
            BtnZero.ForeColor = Color.Gray;
        }
        #endregion Unlock and lock cells

        #region Reset / Change Buttons

        /// <summary>
        /// Reset the action buttons to default color and font
        /// </summary>
        private void ResetButtons()
        {
            // Each new Font is built from the button's current font with only the style changed.
            // This keeps the designer family and size, such as 8 point for S=P.
            this.BtnPCColor.Font = new Font(this.BtnPCColor.Font, FontStyle.Regular);
            this.BtnSequalP.Font = new Font(this.BtnSequalP.Font, FontStyle.Regular);
            this.BtnZero.Font = new Font(this.BtnZero.Font, FontStyle.Regular);
            this.BtnNetZero.Font = new Font(this.BtnNetZero.Font, FontStyle.Regular);
            this.BtnNetZero.Font = new Font(this.BtnNetZero.Font, FontStyle.Regular);
            // Update Row is the only button set back to bold. Its resting style in the designer is
            // bold as well.
            this.BtnUpdateRow.Font = new Font(this.BtnUpdateRow.Font, FontStyle.Bold);
            this.BtnStartColor.Font = new Font(this.BtnStartColor.Font, FontStyle.Regular);
            this.BtnFinishColor.Font = new Font(this.BtnFinishColor.Font, FontStyle.Regular);
            this.BtnResourceEnabled.Font = new Font(this.BtnResourceEnabled.Font, FontStyle.Regular);
            this.BtnUsageColor.Font = new Font(this.BtnUsageColor.Font, FontStyle.Regular);
            this.BtnTaskRowMessage.Font = new Font(this.BtnTaskRowMessage.Font, FontStyle.Regular);
            this.BtnCurves.Font = new Font(this.BtnCurves.Font, FontStyle.Regular);
            this.BtnRestoreRow.Font = new Font(this.BtnRestoreRow.Font, FontStyle.Regular);
            this.BtnRestoreCell.Font = new Font(this.BtnRestoreCell.Font, FontStyle.Regular);
            // BtnPrevious, BtnNext, BtnCurves and ChbMoveNext get no font in the designer. These
            // lines give them an explicit copy of the inherited font, so they stop following later
            // font changes on the control.
            this.BtnPrevious.Font = new Font(this.BtnPrevious.Font, FontStyle.Regular);
            this.BtnNext.Font = new Font(this.BtnNext.Font, FontStyle.Regular);
            this.BtnSpread.Font = new Font(this.BtnSpread.Font, FontStyle.Regular);
            this.BtnMoreData.Font = new Font(this.BtnMoreData.Font, FontStyle.Regular);
            this.BtnAdd.Font = new Font(this.BtnAdd.Font, FontStyle.Regular);
            this.ChbMoveNext.Font = new Font(this.ChbMoveNext.Font, FontStyle.Regular);
            this.BtnChooseRow.Font = new Font(this.BtnChooseRow.Font, FontStyle.Regular);
        }
        #endregion Reset / Change Buttons

        /// <summary>
        /// Shows the review of the queued row on the colour buttons: each takes its cell's displayed
        /// colour, pink for a value to check and yellow for a change (see the buttons' messages).
        /// </summary>
        private void DisplayQAReview()
        {
            // DisplayFormat includes conditional-format fills, and Interior.Color comes back as an
            // object, so it is first converted to an int. Excel packs red in the low byte, so a
            // pure red fill arrives as 255 before ConvertExcelColorToRGB builds the button colour.
            BtnPCColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(PercentCompleteCell.DisplayFormat.Interior.Color));
            BtnStartColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(TaskStartCell.DisplayFormat.Interior.Color));
            BtnFinishColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(TaskFinishCell.DisplayFormat.Interior.Color));
            BtnUsageColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(UsageCell.DisplayFormat.Interior.Color));
            BtnResourceEnabled.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(ResourceNameCell.DisplayFormat.Interior.Color));
        }

        #region Bot Buttons

        /// <summary>
        /// Contacts ThisAddin doing a function
        /// CheckCurrentSelection()
        /// Check to see if there is a message for the current row.
        /// </summary>
        public void checkForMessages()
        {
            if (VELLENOMessages.TaskMessages() != "")
            {
                //Highlight the button
                BtnTaskRowMessage.Image = global::WelviRix.Properties.Resources.message16;
            }
            else
            {
                BtnTaskRowMessage.Image = global::WelviRix.Properties.Resources.message16;
            }
        }

        #endregion Bot Buttons

        #region Load

        private void VELLENOUserControl_Load(object sender, EventArgs e)
        {
            // Sets the date pickers to allow the formated date string to fit
            // Must use lower case for mm to stand for minutes, MM is for month
            DTPStart.CustomFormat = "MM/dd/yyyy";
            // CustomFormat only applies because the designer sets Format to Custom on both
            // pickers.
            DTPFinish.CustomFormat = "MM/dd/yyyy";
            // Each button gets its own ToolTip instance, and none of them is disposed here.
            ToolTip tooltipResource = new ToolTip();
            ToolTip tooltipTaskRowMsg = new ToolTip();
            ToolTip tooltipUsageColor = new ToolTip();
            ToolTip tooltipStartColor = new ToolTip();
            ToolTip tooltipFinishColor = new ToolTip();
            ToolTip tooltipPCColor = new ToolTip();

            // The tooltips are created at load and are not kept in fields, so their text can only
            // be changed here.
            tooltipResource.SetToolTip(this.BtnResourceEnabled, "Click the Yellow Paper / Red X to enable/disable. Yellow means strict resource selection is enabled and you can choose another resource,\nred X means restrictions are turned off and you can input any text. \nPlease note that this will not affect the active resource names for the Daily Allocation Timesheet program.\nThis setting is not saved in the file, only in this user control. So it is possible to leave the resource choice open\nand use it for another purpose if desired.");
            tooltipTaskRowMsg.SetToolTip(this.BtnTaskRowMessage, "Click this note for red text messages the designers use to explain the function of different program components.");
            tooltipUsageColor.SetToolTip(this.BtnUsageColor, "Click this bold color button to select resource usage range on the current row. Remember that resource usage\ncell can be any cell on the current row. It is included on the user control for convenience.");
            tooltipStartColor.SetToolTip(this.BtnStartColor, "Click this bold color button to select the start time on the current row.");
            tooltipFinishColor.SetToolTip(this.BtnFinishColor, "Click this bold color button to select the finish time on the current row.");
            tooltipPCColor.SetToolTip(this.BtnPCColor, "Click this bold color button to select the percent complete cell (first instance table only) to verify task completion. You can also click the cell to verify directly.");

            // Keep the hosting form out of the taskbar and ALT-TAB list
            if (this.Parent is Form)
            {
                // This runs only when the direct parent is a Form. Any other host window keeps its
                // own style.
                Form form = this.Parent as Form;
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow; ;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ShowIcon = false;
            }
            actionControl = null;
            // The percent-complete button starts disabled. The first selection change turns it on
            // if the row is a first instance.
            BtnPCColor.Enabled = false;
            // Start gets the same calendar colours the refresh methods apply, so the first display
            // matches a later reset.
            DTPStart.CalendarForeColor = SystemColors.ControlText;
            DTPStart.CalendarMonthBackground = SystemColors.Control;
            // Run at load so button fonts already match what every refresh leaves: Update Row
            // bold, the rest regular.
            ResetButtons();
            CbResources.BackColor = SystemColors.Window;
        }

        #endregion Load

        #region Component Designer generated code

        /// <summary>
        /// Creates every child control, sets its position, size, font and tab order, and wires each
        /// field's Enter and MouseUp events and each button's Click event. Layout is suspended
        /// until all children are added, and the positions set here are the ones LockPCFields
        /// restores.
        /// </summary>
        private void InitializeComponent()
        {
            this.DTPStart = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.DTPFinish = new System.Windows.Forms.DateTimePicker();
            this.CbResources = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TbName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.TbPC = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TbUsage = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.CbCurve = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.TbEVT = new System.Windows.Forms.TextBox();
            this.BtnUpdateRow = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.CbUsageType = new System.Windows.Forms.ComboBox();
            this.BtnNext = new System.Windows.Forms.Button();
            this.BtnPrevious = new System.Windows.Forms.Button();
            this.LblMultiuse = new System.Windows.Forms.Label();
            this.TbNotes = new System.Windows.Forms.TextBox();
            this.LblType = new System.Windows.Forms.Label();
            this.BtnChooseRow = new System.Windows.Forms.Button();
            this.BtnCurves = new System.Windows.Forms.Button();
            this.BtnRestoreRow = new System.Windows.Forms.Button();
            this.BtnRestoreCell = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.BtnSequalP = new System.Windows.Forms.Button();
            this.BtnZero = new System.Windows.Forms.Button();
            this.BtnNetZero = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BtnAdd = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ChbCopyAbove = new System.Windows.Forms.CheckBox();
            this.ChbMoveNext = new System.Windows.Forms.CheckBox();
            this.BtnMoreData = new System.Windows.Forms.Button();
            this.BtnResourceEnabled = new System.Windows.Forms.Button();
            this.BtnTaskRowMessage = new System.Windows.Forms.Button();
            this.BtnUsageColor = new System.Windows.Forms.Button();
            this.BtnFinishColor = new System.Windows.Forms.Button();
            this.BtnStartColor = new System.Windows.Forms.Button();
            this.BtnSpread = new System.Windows.Forms.Button();
            this.BtnPCColor = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DTPStart
            // 
            this.DTPStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTPStart.Location = new System.Drawing.Point(115, 114);
            this.DTPStart.Margin = new System.Windows.Forms.Padding(0);
            this.DTPStart.Name = "DTPStart";
            this.DTPStart.Size = new System.Drawing.Size(107, 20);
            this.DTPStart.TabIndex = 5;
            this.DTPStart.Enter += new System.EventHandler(this.DTPStart_Enter);
            this.DTPStart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DTPStart_MouseUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label2.Location = new System.Drawing.Point(3, 116);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "Start";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label5.Location = new System.Drawing.Point(3, 136);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "Finish";
            // 
            // DTPFinish
            // 
            this.DTPFinish.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTPFinish.Location = new System.Drawing.Point(115, 136);
            this.DTPFinish.Margin = new System.Windows.Forms.Padding(0);
            this.DTPFinish.Name = "DTPFinish";
            this.DTPFinish.Size = new System.Drawing.Size(107, 20);
            this.DTPFinish.TabIndex = 7;
            this.DTPFinish.Enter += new System.EventHandler(this.DTPFinish_Enter);
            this.DTPFinish.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DTPFinish_MouseUp);
            // 
            // CbResources
            // 
            this.CbResources.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.CbResources.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.CbResources.BackColor = System.Drawing.SystemColors.Window;
            this.CbResources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbResources.ForeColor = System.Drawing.SystemColors.WindowText;
            this.CbResources.FormattingEnabled = true;
            this.CbResources.Location = new System.Drawing.Point(115, 71);
            this.CbResources.Margin = new System.Windows.Forms.Padding(0);
            this.CbResources.Name = "CbResources";
            this.CbResources.Size = new System.Drawing.Size(139, 21);
            this.CbResources.TabIndex = 3;
            this.CbResources.Enter += new System.EventHandler(this.CbResources_Enter);
            this.CbResources.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CbResources_MouseUp);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label7.Location = new System.Drawing.Point(3, 71);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 15);
            this.label7.TabIndex = 14;
            this.label7.Text = "Resource";
            // 
            // TbName
            // 
            this.TbName.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.TbName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TbName.Location = new System.Drawing.Point(115, 29);
            this.TbName.Margin = new System.Windows.Forms.Padding(0);
            this.TbName.Name = "TbName";
            this.TbName.Size = new System.Drawing.Size(163, 20);
            this.TbName.TabIndex = 1;
            this.TbName.Enter += new System.EventHandler(this.TbName_Enter);
            this.TbName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TbName_MouseUp);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label8.Location = new System.Drawing.Point(3, 29);
            this.label8.Margin = new System.Windows.Forms.Padding(0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(92, 15);
            this.label8.TabIndex = 15;
            this.label8.Text = "Task/MS Name";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label9.Location = new System.Drawing.Point(3, 95);
            this.label9.Margin = new System.Windows.Forms.Padding(0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(105, 15);
            this.label9.TabIndex = 17;
            this.label9.Text = "Percent Complete";
            // 
            // TbPC
            // 
            this.TbPC.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.TbPC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TbPC.Location = new System.Drawing.Point(115, 94);
            this.TbPC.Margin = new System.Windows.Forms.Padding(0);
            this.TbPC.Name = "TbPC";
            this.TbPC.Size = new System.Drawing.Size(139, 20);
            this.TbPC.TabIndex = 4;
            this.TbPC.Text = "0%";
            this.TbPC.Enter += new System.EventHandler(this.TbPC_Enter);
            this.TbPC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TbPC_MouseUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(3, 244);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 15);
            this.label3.TabIndex = 19;
            this.label3.Text = "Resource Usage";
            // 
            // TbUsage
            // 
            this.TbUsage.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.TbUsage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TbUsage.Location = new System.Drawing.Point(115, 244);
            this.TbUsage.Margin = new System.Windows.Forms.Padding(0);
            this.TbUsage.Name = "TbUsage";
            this.TbUsage.Size = new System.Drawing.Size(139, 20);
            this.TbUsage.TabIndex = 12;
            this.TbUsage.Text = "0";
            this.TbUsage.Enter += new System.EventHandler(this.TbUsage_Enter);
            this.TbUsage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TbUsage_MouseUp);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label4.Location = new System.Drawing.Point(3, 222);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 15);
            this.label4.TabIndex = 21;
            this.label4.Text = "Usage Curve";
            // 
            // CbCurve
            // 
            this.CbCurve.BackColor = System.Drawing.SystemColors.Window;
            this.CbCurve.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbCurve.FormattingEnabled = true;
            this.CbCurve.Location = new System.Drawing.Point(115, 220);
            this.CbCurve.Margin = new System.Windows.Forms.Padding(0);
            this.CbCurve.Name = "CbCurve";
            this.CbCurve.Size = new System.Drawing.Size(164, 21);
            this.CbCurve.TabIndex = 11;
            this.CbCurve.Enter += new System.EventHandler(this.CbCurve_Enter);
            this.CbCurve.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CbCurve_MouseUp);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label6.Location = new System.Drawing.Point(3, 50);
            this.label6.Margin = new System.Windows.Forms.Padding(0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 15);
            this.label6.TabIndex = 23;
            this.label6.Text = "EV Technique";
            // 
            // TbEVT
            // 
            this.TbEVT.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.TbEVT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TbEVT.Location = new System.Drawing.Point(115, 50);
            this.TbEVT.Margin = new System.Windows.Forms.Padding(0);
            this.TbEVT.Name = "TbEVT";
            this.TbEVT.Size = new System.Drawing.Size(163, 20);
            this.TbEVT.TabIndex = 2;
            this.TbEVT.Enter += new System.EventHandler(this.TbEVT_Enter);
            this.TbEVT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TbEVT_MouseUp);
            // 
            // BtnUpdateRow
            // 
            this.BtnUpdateRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnUpdateRow.ForeColor = System.Drawing.Color.Maroon;
            this.BtnUpdateRow.Location = new System.Drawing.Point(6, 272);
            this.BtnUpdateRow.Name = "BtnUpdateRow";
            this.BtnUpdateRow.Size = new System.Drawing.Size(187, 23);
            this.BtnUpdateRow.TabIndex = 14;
            this.BtnUpdateRow.Text = "Update Row";
            this.BtnUpdateRow.UseVisualStyleBackColor = true;
            this.BtnUpdateRow.Click += new System.EventHandler(this.BtnUpdateRow_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label11.Location = new System.Drawing.Point(3, 157);
            this.label11.Margin = new System.Windows.Forms.Padding(0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 15);
            this.label11.TabIndex = 32;
            this.label11.Text = "Usage Type";
            // 
            // CbUsageType
            // 
            this.CbUsageType.BackColor = System.Drawing.SystemColors.Window;
            this.CbUsageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbUsageType.FormattingEnabled = true;
            this.CbUsageType.Location = new System.Drawing.Point(115, 157);
            this.CbUsageType.Margin = new System.Windows.Forms.Padding(0);
            this.CbUsageType.Name = "CbUsageType";
            this.CbUsageType.Size = new System.Drawing.Size(164, 21);
            this.CbUsageType.TabIndex = 9;
            this.CbUsageType.Enter += new System.EventHandler(this.CbUsageType_Enter);
            this.CbUsageType.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CbUsageType_MouseUp);
            // 
            // BtnNext
            // 
            this.BtnNext.Location = new System.Drawing.Point(148, 301);
            this.BtnNext.Name = "BtnNext";
            this.BtnNext.Size = new System.Drawing.Size(130, 23);
            this.BtnNext.TabIndex = 16;
            this.BtnNext.Text = "Next Row >>";
            this.BtnNext.UseVisualStyleBackColor = true;
            this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
            // 
            // BtnPrevious
            // 
            this.BtnPrevious.Location = new System.Drawing.Point(6, 301);
            this.BtnPrevious.Name = "BtnPrevious";
            this.BtnPrevious.Size = new System.Drawing.Size(130, 23);
            this.BtnPrevious.TabIndex = 15;
            this.BtnPrevious.Text = "<< Previous Row";
            this.BtnPrevious.UseVisualStyleBackColor = true;
            this.BtnPrevious.Click += new System.EventHandler(this.BtnPrevious_Click);
            // 
            // LblMultiuse
            // 
            this.LblMultiuse.AutoSize = true;
            this.LblMultiuse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LblMultiuse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblMultiuse.ForeColor = System.Drawing.Color.MidnightBlue;
            this.LblMultiuse.Location = new System.Drawing.Point(3, 179);
            this.LblMultiuse.Margin = new System.Windows.Forms.Padding(0);
            this.LblMultiuse.Name = "LblMultiuse";
            this.LblMultiuse.Size = new System.Drawing.Size(99, 15);
            this.LblMultiuse.TabIndex = 105;
            this.LblMultiuse.Text = "Multi-use / Notes";
            // 
            // TbNotes
            // 
            this.TbNotes.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.TbNotes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TbNotes.Location = new System.Drawing.Point(115, 179);
            this.TbNotes.Margin = new System.Windows.Forms.Padding(0);
            this.TbNotes.Multiline = true;
            this.TbNotes.Name = "TbNotes";
            this.TbNotes.Size = new System.Drawing.Size(163, 34);
            this.TbNotes.TabIndex = 10;
            this.TbNotes.Enter += new System.EventHandler(this.TbNotes_Enter);
            this.TbNotes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TbNotes_MouseUp);
            // 
            // LblType
            // 
            this.LblType.AutoSize = true;
            this.LblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblType.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.LblType.Location = new System.Drawing.Point(3, 4);
            this.LblType.Margin = new System.Windows.Forms.Padding(0);
            this.LblType.Name = "LblType";
            this.LblType.Size = new System.Drawing.Size(50, 20);
            this.LblType.TabIndex = 107;
            this.LblType.Text = "-Edits";
            // 
            // BtnChooseRow
            // 
            this.BtnChooseRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnChooseRow.ForeColor = System.Drawing.Color.Maroon;
            this.BtnChooseRow.Location = new System.Drawing.Point(7, 21);
            this.BtnChooseRow.Name = "BtnChooseRow";
            this.BtnChooseRow.Size = new System.Drawing.Size(249, 23);
            this.BtnChooseRow.TabIndex = 21;
            this.BtnChooseRow.Text = "Change Editable Row to Active Row";
            this.BtnChooseRow.UseVisualStyleBackColor = true;
            this.BtnChooseRow.Click += new System.EventHandler(this.BtnChooseRow_Click);
            // 
            // BtnCurves
            // 
            this.BtnCurves.Location = new System.Drawing.Point(206, 272);
            this.BtnCurves.Name = "BtnCurves";
            this.BtnCurves.Size = new System.Drawing.Size(72, 23);
            this.BtnCurves.TabIndex = 17;
            this.BtnCurves.Text = "Curves";
            this.BtnCurves.UseVisualStyleBackColor = true;
            this.BtnCurves.Click += new System.EventHandler(this.BtnCurves_Click);
            // 
            // BtnRestoreRow
            // 
            this.BtnRestoreRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnRestoreRow.ForeColor = System.Drawing.Color.Black;
            this.BtnRestoreRow.Location = new System.Drawing.Point(4, 161);
            this.BtnRestoreRow.Name = "BtnRestoreRow";
            this.BtnRestoreRow.Size = new System.Drawing.Size(130, 23);
            this.BtnRestoreRow.TabIndex = 25;
            this.BtnRestoreRow.Text = "Restore Active Row(s)";
            this.BtnRestoreRow.UseVisualStyleBackColor = true;
            this.BtnRestoreRow.Click += new System.EventHandler(this.BtnRestoreRow_Click);
            // 
            // BtnRestoreCell
            // 
            this.BtnRestoreCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnRestoreCell.ForeColor = System.Drawing.Color.Black;
            this.BtnRestoreCell.Location = new System.Drawing.Point(136, 161);
            this.BtnRestoreCell.Name = "BtnRestoreCell";
            this.BtnRestoreCell.Size = new System.Drawing.Size(125, 23);
            this.BtnRestoreCell.TabIndex = 26;
            this.BtnRestoreCell.Text = "Restore Active Cell(s)";
            this.BtnRestoreCell.UseVisualStyleBackColor = true;
            this.BtnRestoreCell.Click += new System.EventHandler(this.BtnRestoreCell_Click);
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.label12.Location = new System.Drawing.Point(7, 190);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(251, 48);
            this.label12.TabIndex = 112;
            this.label12.Text = "Restores original values. Note: Start, Finish, and Percent Complete values are stored in the first row instance of the task.";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label12.UseCompatibleTextRendering = true;
            // 
            // BtnSequalP
            // 
            this.BtnSequalP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSequalP.ForeColor = System.Drawing.Color.Black;
            this.BtnSequalP.Location = new System.Drawing.Point(12, 106);
            this.BtnSequalP.Name = "BtnSequalP";
            this.BtnSequalP.Size = new System.Drawing.Size(60, 23);
            this.BtnSequalP.TabIndex = 22;
            this.BtnSequalP.Text = "S=P";
            this.BtnSequalP.UseVisualStyleBackColor = true;
            this.BtnSequalP.Click += new System.EventHandler(this.BtnSequalP_Click);
            // 
            // BtnZero
            // 
            this.BtnZero.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnZero.ForeColor = System.Drawing.Color.Black;
            this.BtnZero.Location = new System.Drawing.Point(183, 106);
            this.BtnZero.Name = "BtnZero";
            this.BtnZero.Size = new System.Drawing.Size(73, 23);
            this.BtnZero.TabIndex = 24;
            this.BtnZero.Text = "Zero";
            this.BtnZero.UseVisualStyleBackColor = true;
            this.BtnZero.Click += new System.EventHandler(this.BtnZero_Click);
            // 
            // BtnNetZero
            // 
            this.BtnNetZero.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnNetZero.ForeColor = System.Drawing.Color.Black;
            this.BtnNetZero.Location = new System.Drawing.Point(100, 106);
            this.BtnNetZero.Name = "BtnNetZero";
            this.BtnNetZero.Size = new System.Drawing.Size(60, 23);
            this.BtnNetZero.TabIndex = 23;
            this.BtnNetZero.Text = "Net Zero";
            this.BtnNetZero.UseVisualStyleBackColor = true;
            this.BtnNetZero.Click += new System.EventHandler(this.BtnNetZero_Click);
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.label16.Location = new System.Drawing.Point(3, 79);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(170, 20);
            this.label16.TabIndex = 118;
            this.label16.Text = "Current Period Adjustments";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label16.UseCompatibleTextRendering = true;
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.label17.Location = new System.Drawing.Point(7, 134);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(253, 23);
            this.label17.TabIndex = 119;
            this.label17.Text = "Restore";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label17.UseCompatibleTextRendering = true;
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.label18.Location = new System.Drawing.Point(177, 81);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(81, 20);
            this.label18.TabIndex = 120;
            this.label18.Text = "All Periods";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label18.UseCompatibleTextRendering = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.BtnSpread);
            this.groupBox1.Controls.Add(this.BtnAdd);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ChbCopyAbove);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.BtnChooseRow);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.BtnSequalP);
            this.groupBox1.Controls.Add(this.BtnRestoreCell);
            this.groupBox1.Controls.Add(this.BtnZero);
            this.groupBox1.Controls.Add(this.BtnRestoreRow);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.BtnNetZero);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.groupBox1.Location = new System.Drawing.Point(7, 371);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(272, 307);
            this.groupBox1.TabIndex = 121;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Active Range Actions";
            // 
            // BtnAdd
            // 
            this.BtnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAdd.ForeColor = System.Drawing.Color.Black;
            this.BtnAdd.Location = new System.Drawing.Point(169, 270);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(87, 23);
            this.BtnAdd.TabIndex = 28;
            this.BtnAdd.Text = "Add Row(s)";
            this.BtnAdd.UseVisualStyleBackColor = true;
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.label1.Location = new System.Drawing.Point(3, 241);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(253, 23);
            this.label1.TabIndex = 124;
            this.label1.Text = "Add Row(s) Below Active Row";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.UseCompatibleTextRendering = true;
            // 
            // ChbCopyAbove
            // 
            this.ChbCopyAbove.Checked = true;
            this.ChbCopyAbove.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChbCopyAbove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChbCopyAbove.ForeColor = System.Drawing.Color.Black;
            this.ChbCopyAbove.Location = new System.Drawing.Point(4, 274);
            this.ChbCopyAbove.Margin = new System.Windows.Forms.Padding(2);
            this.ChbCopyAbove.Name = "ChbCopyAbove";
            this.ChbCopyAbove.Size = new System.Drawing.Size(160, 16);
            this.ChbCopyAbove.TabIndex = 27;
            this.ChbCopyAbove.Text = "Copy Current Row Details";
            this.ChbCopyAbove.UseVisualStyleBackColor = true;
            // 
            // ChbMoveNext
            // 
            this.ChbMoveNext.Location = new System.Drawing.Point(7, 335);
            this.ChbMoveNext.Margin = new System.Windows.Forms.Padding(2);
            this.ChbMoveNext.Name = "ChbMoveNext";
            this.ChbMoveNext.Size = new System.Drawing.Size(160, 16);
            this.ChbMoveNext.TabIndex = 18;
            this.ChbMoveNext.Text = "Go to next row on update";
            this.ChbMoveNext.UseVisualStyleBackColor = true;
            this.ChbMoveNext.CheckedChanged += new System.EventHandler(this.ChbMoveNext_CheckedChanged);
            // 
            // BtnMoreData
            // 
            this.BtnMoreData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnMoreData.ForeColor = System.Drawing.Color.Black;
            this.BtnMoreData.Location = new System.Drawing.Point(170, 331);
            this.BtnMoreData.Name = "BtnMoreData";
            this.BtnMoreData.Size = new System.Drawing.Size(108, 23);
            this.BtnMoreData.TabIndex = 19;
            this.BtnMoreData.Text = "View More Data";
            this.BtnMoreData.UseVisualStyleBackColor = true;
            this.BtnMoreData.Click += new System.EventHandler(this.BtnMoreData_Click);
            // 
            // BtnResourceEnabled
            // 
            this.BtnResourceEnabled.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BtnResourceEnabled.FlatAppearance.BorderSize = 0;
            this.BtnResourceEnabled.Image = global::WelviRix.Properties.Resources.help16;
            this.BtnResourceEnabled.Location = new System.Drawing.Point(258, 70);
            this.BtnResourceEnabled.Margin = new System.Windows.Forms.Padding(0);
            this.BtnResourceEnabled.Name = "BtnResourceEnabled";
            this.BtnResourceEnabled.Size = new System.Drawing.Size(20, 20);
            this.BtnResourceEnabled.TabIndex = 122;
            this.BtnResourceEnabled.UseVisualStyleBackColor = false;
            this.BtnResourceEnabled.Click += new System.EventHandler(this.BtnResourceEnabled_Click);
            // 
            // BtnTaskRowMessage
            // 
            this.BtnTaskRowMessage.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BtnTaskRowMessage.Image = global::WelviRix.Properties.Resources.help16;
            this.BtnTaskRowMessage.Location = new System.Drawing.Point(258, 5);
            this.BtnTaskRowMessage.Name = "BtnTaskRowMessage";
            this.BtnTaskRowMessage.Size = new System.Drawing.Size(20, 20);
            this.BtnTaskRowMessage.TabIndex = 20;
            this.BtnTaskRowMessage.UseVisualStyleBackColor = false;
            this.BtnTaskRowMessage.Click += new System.EventHandler(this.BtnTaskRowMessage_Click);
            // 
            // BtnUsageColor
            // 
            this.BtnUsageColor.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BtnUsageColor.FlatAppearance.BorderSize = 0;
            this.BtnUsageColor.Image = global::WelviRix.Properties.Resources.help16;
            this.BtnUsageColor.Location = new System.Drawing.Point(258, 243);
            this.BtnUsageColor.Margin = new System.Windows.Forms.Padding(0);
            this.BtnUsageColor.Name = "BtnUsageColor";
            this.BtnUsageColor.Size = new System.Drawing.Size(20, 20);
            this.BtnUsageColor.TabIndex = 13;
            this.BtnUsageColor.UseVisualStyleBackColor = false;
            this.BtnUsageColor.Click += new System.EventHandler(this.BtnUsageColor_Click);
            // 
            // BtnFinishColor
            // 
            this.BtnFinishColor.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BtnFinishColor.FlatAppearance.BorderSize = 0;
            this.BtnFinishColor.Image = global::WelviRix.Properties.Resources.help16;
            this.BtnFinishColor.Location = new System.Drawing.Point(225, 136);
            this.BtnFinishColor.Margin = new System.Windows.Forms.Padding(0);
            this.BtnFinishColor.Name = "BtnFinishColor";
            this.BtnFinishColor.Size = new System.Drawing.Size(20, 20);
            this.BtnFinishColor.TabIndex = 8;
            this.BtnFinishColor.UseVisualStyleBackColor = false;
            this.BtnFinishColor.Click += new System.EventHandler(this.BtnFinishColor_Click);
            // 
            // BtnStartColor
            // 
            this.BtnStartColor.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BtnStartColor.FlatAppearance.BorderSize = 0;
            this.BtnStartColor.Image = global::WelviRix.Properties.Resources.help16;
            this.BtnStartColor.Location = new System.Drawing.Point(225, 114);
            this.BtnStartColor.Margin = new System.Windows.Forms.Padding(0);
            this.BtnStartColor.Name = "BtnStartColor";
            this.BtnStartColor.Size = new System.Drawing.Size(20, 20);
            this.BtnStartColor.TabIndex = 6;
            this.BtnStartColor.UseVisualStyleBackColor = false;
            this.BtnStartColor.Click += new System.EventHandler(this.BtnStartColor_Click);
            // 
            // BtnSpread
            // 
            this.BtnSpread.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSpread.ForeColor = System.Drawing.Color.Black;
            this.BtnSpread.Location = new System.Drawing.Point(7, 50);
            this.BtnSpread.Name = "BtnSpread";
            this.BtnSpread.Size = new System.Drawing.Size(249, 23);
            this.BtnSpread.TabIndex = 125;
            this.BtnSpread.Text = "Apply Curve To Multiple Rows";
            this.BtnSpread.UseVisualStyleBackColor = true;
            this.BtnSpread.Click += new System.EventHandler(this.BtnSpread_Click);
            // 
            // BtnPCColor
            // 
            this.BtnPCColor.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BtnPCColor.FlatAppearance.BorderSize = 0;
            this.BtnPCColor.Image = global::WelviRix.Properties.Resources.help16;
            this.BtnPCColor.Location = new System.Drawing.Point(258, 95);
            this.BtnPCColor.Margin = new System.Windows.Forms.Padding(0);
            this.BtnPCColor.Name = "BtnPCColor";
            this.BtnPCColor.Size = new System.Drawing.Size(20, 20);
            this.BtnPCColor.TabIndex = 123;
            this.BtnPCColor.UseVisualStyleBackColor = false;
            this.BtnPCColor.Click += new System.EventHandler(this.BtnPCColor_Click);
            // 
            // VELLENOUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.BtnPCColor);
            this.Controls.Add(this.BtnResourceEnabled);
            this.Controls.Add(this.BtnMoreData);
            this.Controls.Add(this.ChbMoveNext);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BtnCurves);
            this.Controls.Add(this.LblType);
            this.Controls.Add(this.BtnTaskRowMessage);
            this.Controls.Add(this.LblMultiuse);
            this.Controls.Add(this.TbNotes);
            this.Controls.Add(this.BtnPrevious);
            this.Controls.Add(this.BtnNext);
            this.Controls.Add(this.BtnUsageColor);
            this.Controls.Add(this.BtnFinishColor);
            this.Controls.Add(this.BtnStartColor);
            this.Controls.Add(this.CbUsageType);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.BtnUpdateRow);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TbEVT);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.CbResources);
            this.Controls.Add(this.CbCurve);
            this.Controls.Add(this.DTPFinish);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.TbUsage);
            this.Controls.Add(this.TbPC);
            this.Controls.Add(this.DTPStart);
            this.Controls.Add(this.TbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Name = "VELLENOUserControl";
            this.Size = new System.Drawing.Size(316, 687);
            this.Load += new System.EventHandler(this.VELLENOUserControl_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code
    }
}
