/*
 * Shows the add-in's saved options in one dialog and writes each change straight back to the user
 * settings. On load the form is centered, and PopComboBoxes fills every list, check box and field
 * button from Settings.Default and from the active project's custom field names, read through the
 * static App. It sets RunEvents to true only after all of that is done. Each changed handler tests
 * RunEvents, stores one value (by its own code or through ChangeDefault) and calls Save. Field
 * labels take the form "Field (Custom Name)", built the same way in PopComboBoxes, ComboBoxValue
 * and CustomFieldName, with parentheses stripped from the custom name.
 */
namespace TelreTix {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.MSProject;
    using Microsoft.Office.Tools.Ribbon;
    using Microsoft.Office.Interop.Excel;
    using _Excel = Microsoft.Office.Interop.Excel;
    using TelreTix.Properties;


    public partial class SoltaBexProperties : System.Windows.Forms.Form {
        /// <summary>
        /// Loads every control from Settings.Default in one pass and needs App and
        /// App.ActiveProject to be set, since field aliases and view names are read from them.
        /// RunEvents is set to true as the last step, so the changed handlers only act on
        /// selections made after the form is filled.
        /// </summary>
        private void PopComboBoxes()
        {

            // Binding the two-element array makes the saved text "UniqueID" or "ID" selectable by
            // exact match further down.
            CbIDUID.DataSource = varCFLabels;
            //Set the UID / ID LOV's

            string savedSetting = Settings.Default.CBFilterNum;
            // Takes the field name before " (" from a saved label, e.g. "Number5 (Cost)": "(" is
            // at index 8, so Substring(0, 7) gives "Number5". A label without "(" gives IndexOf -1
            // and a negative length.
            string savedField = savedSetting.Substring(0, savedSetting.IndexOf("(") -1);

            // FieldNameToFieldConstant turns the name into a task field constant, and
            // CustomFieldGetName returns the custom name given to that field in the project.
            string savedAlias = App.CustomFieldGetName((PjCustomField)App.FieldNameToFieldConstant(savedField, PjFieldType.pjTask));
            if (savedAlias != null)
            {
                // Removing parentheses from the alias keeps the only "(" in a label as the
                // separator, so the IndexOf and LastIndexOf searches that split labels land on it.
                savedAlias = savedAlias.Replace("(", "");
                savedAlias = savedAlias.Replace(")", "");
            }
            // An empty or null alias still yields a label, e.g. "Number5 ()", because string
            // concatenation treats null as empty.
            string savedLabel = savedField + " (" + savedAlias + ")";

            // varNumLabels has 20 slots, so GetUpperBound(0) is 19 and i runs 1..20, filling slot
            // i-1 with the label for field "Number" + i.
            for (int i = 1; i <= varNumLabels.GetUpperBound(0) + 1; i++)
            { //Set the Number LOV's
                // The saved field reuses savedLabel so that its text is identical to the string
                // searched for when cbFNumber's selection is set below.
                if (savedField == ("Number" + i))
                    varNumLabels[i - 1] = savedLabel;
                else
                {
                    var alias = App.CustomFieldGetName((PjCustomField)App.FieldNameToFieldConstant("Number" + i, PjFieldType.pjTask));
                    if (alias != null)
                    {
                        alias = alias.Replace("(", "");
                        alias = alias.Replace(")", "");
                    }
                    varNumLabels[i - 1] = "Number" + i + " (" + alias + ")";
                }

            }


            // The data source is bound only after all 20 labels are built, so the list shows the
            // finished strings.
            cbFNumber.DataSource = varNumLabels;


            // FindStringExact returns -1 when the saved text is not in the list, and setting
            // SelectedIndex to -1 leaves the combo box with no selection.
            CbIDUID.SelectedIndex = CbIDUID.FindStringExact(Settings.Default.CBFilterCF);
            cbFNumber.SelectedIndex = cbFNumber.FindStringExact(savedLabel);

            Btn2Search.Text = Settings.Default.CBSearchOther;
            // Each field button's caption is its saved label rebuilt with the current project's
            // custom name, so a renamed field shows its new name; labels that cannot be parsed are
            // shown as saved.
            Btn14A.Text = CustomFieldName(Settings.Default.HC14F1);
            Btn14B.Text = CustomFieldName(Settings.Default.HC14F2);
            Btn14C.Text = CustomFieldName(Settings.Default.HC14F3);
            Btn14D.Text = CustomFieldName(Settings.Default.HC14F4);
            Btn14E.Text = CustomFieldName(Settings.Default.HC14F5);
            Btn14F.Text = CustomFieldName(Settings.Default.HC14F6);
            Btn14G.Text = CustomFieldName(Settings.Default.HC14F7);
            Btn14H.Text = CustomFieldName(Settings.Default.HC14F8);
            Btn14I.Text = CustomFieldName(Settings.Default.HC14F9);
            Btn14J.Text = CustomFieldName(Settings.Default.HC14F10);
            Btn14K.Text = CustomFieldName(Settings.Default.HC14F11);
            Btn14L.Text = CustomFieldName(Settings.Default.HC14F12);
            Btn14M.Text = CustomFieldName(Settings.Default.HC14F13);
            Btn14N.Text = CustomFieldName(Settings.Default.HC14F14);
            Btn14O.Text = CustomFieldName(Settings.Default.HC14F15);
            Btn14P.Text = CustomFieldName(Settings.Default.HC14F16);
            Btn14Q.Text = CustomFieldName(Settings.Default.HC14F17);
            Btn14R.Text = CustomFieldName(Settings.Default.HC14F18);
            Btn14S.Text = CustomFieldName(Settings.Default.HC14F19);
            Btn14T.Text = CustomFieldName(Settings.Default.HC14F20);
            BtnExclude.Text = CustomFieldName(Settings.Default.HC14Exclude);


            BtnCAPA.Text = CustomFieldName(Settings.Default.CAPF1);
            BtnCAPB.Text = CustomFieldName(Settings.Default.CAPF2);
            BtnCAPC.Text = CustomFieldName(Settings.Default.CAPF3);
            BtnCAPD.Text = CustomFieldName(Settings.Default.CAPF4);
            BtnCAPE.Text = CustomFieldName(Settings.Default.CAPF5);
            BtnCAPF.Text = CustomFieldName(Settings.Default.CAPF6);
            BtnCAPG.Text = CustomFieldName(Settings.Default.CAPF7);
            BtnCAPH.Text = CustomFieldName(Settings.Default.CAPF8);
            BtnCAPI.Text = CustomFieldName(Settings.Default.CAPF9);
            BtnCAPJ.Text = CustomFieldName(Settings.Default.CAPF10);
            BtnCAPK.Text = CustomFieldName(Settings.Default.CAPF11);
            BtnCAPL.Text = CustomFieldName(Settings.Default.CAPF12);
            BtnCAPM.Text = CustomFieldName(Settings.Default.CAPF13);
            BtnCAPN.Text = CustomFieldName(Settings.Default.CAPF14);
            BtnCAPO.Text = CustomFieldName(Settings.Default.CAPF15);
            BtnCAPP.Text = CustomFieldName(Settings.Default.CAPF16);
            BtnCAPQ.Text = CustomFieldName(Settings.Default.CAPF17);
            BtnCAPR.Text = CustomFieldName(Settings.Default.CAPF18);
            BtnCAPS.Text = CustomFieldName(Settings.Default.CAPF19);
            BtnCAPT.Text = CustomFieldName(Settings.Default.CAPF20);

            BtnCobra1.Text = CustomFieldName(Settings.Default.Cobra1);
            BtnCobra2.Text = CustomFieldName(Settings.Default.Cobra2);
            BtnCobra3.Text = CustomFieldName(Settings.Default.Cobra3);
            BtnCobra4.Text = CustomFieldName(Settings.Default.Cobra4);
            BtnCobra5.Text = CustomFieldName(Settings.Default.Cobra5);
            BtnCobra6.Text = CustomFieldName(Settings.Default.Cobra6);
            BtnCobra7.Text = CustomFieldName(Settings.Default.Cobra7);
            BtnCobra8.Text = CustomFieldName(Settings.Default.Cobra8);
            BtnCobra9.Text = CustomFieldName(Settings.Default.Cobra9);
            BtnCobra10.Text = CustomFieldName(Settings.Default.Cobra10);
            BtnCobra11.Text = CustomFieldName(Settings.Default.Cobra11);
            BtnCobra12.Text = CustomFieldName(Settings.Default.Cobra12);
            BtnCobra13.Text = CustomFieldName(Settings.Default.Cobra13);
            BtnCobra14.Text = CustomFieldName(Settings.Default.Cobra14);
            BtnCobra15.Text = CustomFieldName(Settings.Default.Cobra15);

            BtnMSProSS.Text = CustomFieldName(Settings.Default.BtnMSProSS);
            BtnMSPro1.Text = CustomFieldName(Settings.Default.BtnMSPro1);
            BtnMSPro2.Text = CustomFieldName(Settings.Default.BtnMSPro2);
            BtnMSPro3.Text = CustomFieldName(Settings.Default.BtnMSPro3);
            BtnMSPro4.Text = CustomFieldName(Settings.Default.BtnMSPro4);
            BtnMSPro5.Text = CustomFieldName(Settings.Default.BtnMSPro5);
            BtnMSPro6.Text = CustomFieldName(Settings.Default.BtnMSPro6);
            BtnMSPro7.Text = CustomFieldName(Settings.Default.BtnMSPro7);
            BtnMSPro8.Text = CustomFieldName(Settings.Default.BtnMSPro8);
            BtnMSPro9.Text = CustomFieldName(Settings.Default.BtnMSPro9);
            BtnMSPro10.Text = CustomFieldName(Settings.Default.BtnMSPro10);
            BtnMSProMS64.Text = CustomFieldName(Settings.Default.BtnMSProMS64);

            BtnRiskMinD.Text = CustomFieldName(Settings.Default.RiskMinD);
            BtnRiskMaxD.Text = CustomFieldName(Settings.Default.RiskMaxD);
            BtnRiskML.Text = CustomFieldName(Settings.Default.RiskML);
            BtnRiskTSDF.Text = CustomFieldName(Settings.Default.RiskTSDF);

            ChbSumTasksCAP.Checked = Settings.Default.ChbSumTasksCAP;
            ChbET.Checked = Settings.Default.ChBExtTasks;
            ChbSum.Checked = Settings.Default.ChbSumTasks14;
            Chb14Exclude.Checked = Settings.Default.Chb14Exclude;
            ChbCurve.Checked = Settings.Default.CAPCurve;
            ChbRiskPERT.Checked = Settings.Default.RiskPERT;
            ChbCAPAS.Checked = Properties.Settings.Default.ChbCAPAfterStatus;
            ChbAltAssign.Checked = Properties.Settings.Default.ChbAltAssign;
            ChbDivide100.Checked = Properties.Settings.Default.CAPDivide100;
            ChbCalcRW.Checked = Properties.Settings.Default.CAPCalcRW;
            cbShowSummary.Checked = Properties.Settings.Default.cbShowSummary;
            cbShowOutline.Checked = Properties.Settings.Default.cbOutline;
            cbShowIndent.Checked = Properties.Settings.Default.cbIndent;
            ChbOpenAllowed.Checked = Properties.Settings.Default.ChbOpenAllowed;
            ChbCS.Checked = Properties.Settings.Default.ChbCalcSubs;
            ChbPA.Checked = Properties.Settings.Default.ChbPA;
            ChbWarn.Checked = Properties.Settings.Default.ChbWarn;
            ChbIgnoreCustomCalendar.Checked = Properties.Settings.Default.ChbIgnoreCustomCalendar;
            ChbDoNotDby60.Checked = Properties.Settings.Default.ChbDoNotDby60;
            ChbSelTasks.Checked = Properties.Settings.Default.ChbSelectedTasks;
            ChbCA2.Checked = Settings.Default.ChbCA2;
            ChbCA3.Checked = Settings.Default.ChbCA3;
            // The second and third Cobra field buttons are hidden whenever their matching ChbCA2
            // or ChbCA3 box is checked.
            if (ChbCA2.Checked) { BtnCobra2.Visible = false; }
            else { BtnCobra2.Visible = true; }
            if (ChbCA3.Checked) { BtnCobra3.Visible = false; }
            else { BtnCobra3.Visible = true; }
            ChbExportCAPTotals.Checked = Properties.Settings.Default.ChbExportCAPTotals;
            ChbShowAsk.Checked = Properties.Settings.Default.ChbShowAsk;
            ChbCalcSubsAsk.Checked = Properties.Settings.Default.ChbCalcSubsAsk;
            ChbCobraEV.Checked = Properties.Settings.Default.ChbCobraEV;
            ChbCobraTP.Checked = Properties.Settings.Default.ChbCobraTP;
            ChbMSProHide1.Checked = Properties.Settings.Default.ChbMSProHide1;
            ChbMSProHide2.Checked = Properties.Settings.Default.ChbMSProHide2;
            ChbMSProHide3.Checked = Properties.Settings.Default.ChbMSProHide3;
            ChbMSProHide4.Checked = Properties.Settings.Default.ChbMSProHide4;
            ChbMSProHide5.Checked = Properties.Settings.Default.ChbMSProHide5;
            ChbMSProHide6.Checked = Properties.Settings.Default.ChbMSProHide6;
            ChbMSProHide7.Checked = Properties.Settings.Default.ChbMSProHide7;
            ChbMSProHide8.Checked = Properties.Settings.Default.ChbMSProHide8;
            ChbMSProHide9.Checked = Properties.Settings.Default.ChbMSProHide9;
            ChbMSProHide10.Checked = Properties.Settings.Default.ChbMSProHide10;
            ChbMSProVL.Checked = Properties.Settings.Default.ChbMSProVL;
            ChbMSProSort.Checked = Properties.Settings.Default.ChbMSProSort;
            ChbMSPro2Paths.Checked = Properties.Settings.Default.ChbMSPro2Paths;
            // Both CPI break boxes start disabled and are enabled only when ChbCobraEV is checked;
            // their saved Checked values are loaded either way.
            ChbCATCPIBreak.Enabled = false;
            ChbWPTCPIBreak.Enabled = false;
            if (ChbCobraEV.Checked) 
            {
                ChbCATCPIBreak.Enabled = true;
                ChbWPTCPIBreak.Enabled = true;
            }
            ChbCATCPIBreak.Checked = Properties.Settings.Default.ChbCATCPIBreak;
            ChbWPTCPIBreak.Checked = Properties.Settings.Default.ChbWPTCPIBreak;
            ChbEnableEvents.Checked = Properties.Settings.Default.ChbEnableEvents;
            ChbTimeNowPass.Checked = Properties.Settings.Default.ChbTimeNowPass;
            ChbCPLI.Checked = Properties.Settings.Default.ChbCPLI;
            ChbIgnoreBaseline14pt.Checked = Properties.Settings.Default.ChbIgnoreBaseline14pt;
            ChbAssignLvl14pt.Checked = Properties.Settings.Default.ChbAssignLvl14pt;
            CbTraceActuals.Checked = Properties.Settings.Default.CbTraceActuals;
            ChbStatusFileGBWP.Checked = Properties.Settings.Default.ChbStatusFileGBWP;
            Cb14ptMS.Checked = Properties.Settings.Default.Cb14ptMS;

            // Cap Projection 1.4
            CbCAPTimeInterval.Items.Add("Daily");
            // Items.Add appends, so these fixed lists rely on PopComboBoxes running once per form,
            // which the Load handler does.
            CbCAPTimeInterval.Items.Add("Weekly");
            CbCAPTimeInterval.Items.Add("Monthly");

            CbCAPDOW.Items.Add("Monday");
            CbCAPDOW.Items.Add("Tuesday");
            CbCAPDOW.Items.Add("Wednesday");
            CbCAPDOW.Items.Add("Thursday");
            CbCAPDOW.Items.Add("Friday");
            CbCAPDOW.Items.Add("Saturday");
            CbCAPDOW.Items.Add("Sunday");

            CbDivideBy.Items.Add("60");
            CbDivideBy.Items.Add("100");

            //whatif
            CbDDist.Items.Add("Beta");
            CbDDist.Items.Add("LogNormal");
            CbDDist.Items.Add("Normal");
            CbDDist.Items.Add("Triangular");
            // The saved distribution name selects its entry, and DropDownList then stops free
            // text, so only the four listed names can be chosen.
            CbDDist.SelectedIndex = CbDDist.FindStringExact(Settings.Default.RiskDD);
            CbDDist.DropDownStyle = ComboBoxStyle.DropDownList;
            
            ChbRateBuildup.Checked = Properties.Settings.Default.ChbRateBuildup;
            CbRateBBL.Text = Properties.Settings.Default.CbRateBBaseline;
            CbRateBF.Text = Properties.Settings.Default.CbRateBForecast;

            // Range(0, 731) yields the integers 0 through 730; FindStringExact matches the
            // displayed text, so a saved "14" selects the item 14 at index 14.
            var f = Enumerable.Range(0, 731).ToList();
            CbFirstPeriodOffset.DataSource = f;
            CbFirstPeriodOffset.SelectedIndex = CbFirstPeriodOffset.FindStringExact(Settings.Default.CbFirstPeriodCushion);
            var l = Enumerable.Range(0, 731).ToList();
            CbLastPeriodOffset.DataSource = l;
            CbLastPeriodOffset.SelectedIndex = CbLastPeriodOffset.FindStringExact(Settings.Default.CbLastPeriodCushion);

            // The day-of-week picker and its label are made visible only when the saved interval
            // is "Weekly", the same rule the interval's changed handler applies later.
            if (Properties.Settings.Default.CAPTimeInterval == "Weekly")
            {
                CbCAPDOW.Visible = true;
                LblDOW.Visible = true;
            }
            CbDivideBy.SelectedIndex = CbDivideBy.FindStringExact(Properties.Settings.Default.CbDivideBy);
            CbCAPDOW.SelectedIndex = CbCAPDOW.FindStringExact(Properties.Settings.Default.CAPDOW);
            // The interval is selected after the day of week and divisor. Its changed handler,
            // which also toggles the day-of-week picker, only acts once RunEvents is true.
            CbCAPTimeInterval.SelectedIndex = CbCAPTimeInterval.FindStringExact(Properties.Settings.Default.CAPTimeInterval);
            
            CbRWAutoCalc.Items.Add("%Complete");
            CbRWAutoCalc.Items.Add("Physical %Complete");
            CbRWAutoCalc.SelectedIndex = CbRWAutoCalc.FindStringExact(Properties.Settings.Default.CAPRWAutoCalc);

            TbQBDFile.Text = Properties.Settings.Default.QBDLocation;
            
            // Values run from 1 to 10 in steps of 0.5 as text, so the saved RiskPERTML string must
            // match one of these exactly to be selected.
            var RiskPERTMLList = new List<string> { "1", "1.5", "2", "2.5", "3", "3.5", "4", "4.5", "5", "5.5", "6", "6.5", "7", "7.5", "8", "8.5", "9", "9.5", "10" };
            CbRiskPERTML.DataSource = RiskPERTMLList;
            CbRiskPERTML.DropDownStyle = ComboBoxStyle.DropDownList;
            CbRiskPERTML.SelectedIndex = CbRiskPERTML.FindStringExact(Properties.Settings.Default.RiskPERTML);
            
            //Export Summary Tab
            var viewCache = App.ActiveProject.Views.Cast<Microsoft.Office.Interop.MSProject.View>().Where(x => x.Type == PjItemType.pjTaskItem).Select(s => s.Name).ToList();
            CbView.DataSource = viewCache;
            CbView.DropDownStyle = ComboBoxStyle.DropDownList;
            CbView.SelectedIndex = CbView.FindStringExact(Properties.Settings.Default.CbView);
            // Copy to Status
            var clientList = new List<string> { "_Default", "NGCA0001", "NGUT0001", "NGUT0002", "LMTX0001" };
            // The list is sorted before binding, so the saved client is found by text rather than
            // by a fixed position.
            clientList.Sort();
            CbClient.DataSource = clientList;
            CbClient.DropDownStyle = ComboBoxStyle.DropDownList;
            CbClient.SelectedIndex = CbClient.FindStringExact(Properties.Settings.Default.CbClient);
            
            //MSPro
            var CbMSProSettingList = new List<string> {"_Default","MIT","NGCA0001"};
            CbMSProSettingList.Sort();
            CbMSProSetting.DataSource = CbMSProSettingList;
            CbMSProSetting.DropDownStyle = ComboBoxStyle.DropDownList;
            CbMSProSetting.SelectedIndex = CbMSProSetting.FindStringExact(Properties.Settings.Default.CbMSProSetting);
            
            // The two-digit prefixes keep the sorted order numeric, e.g. "10 - bar middle" sorts
            // after "09 - right bottom".
            var CbSDList = new List<string> {"01 - center middle","02 - center top","03 - center bottom","04 - left middle","05 - left top","06 - left bottom", "07 - right middle", "08 - right top", "09 - right bottom", "10 - bar middle", "11 - bar top", "12 - bar bottom", "13 - hide"};
            CbSDList.Sort();
            CbSSPosition.DataSource = CbSDList;
            CbSSPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            CbSSPosition.SelectedIndex = CbSSPosition.FindStringExact(Properties.Settings.Default.CbSSPosition);
            
            var CbPathSDList = new List<string> { "01 - center middle", "02 - center top", "03 - center bottom", "04 - left middle", "05 - left top", "06 - left bottom", "07 - right middle", "08 - right top", "09 - right bottom", "10 - bar middle", "11 - bar top", "12 - bar bottom", "13 - hide" };
            CbPathSDList.Sort();
            CbPathPosition.DataSource = CbPathSDList;
            CbPathPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            CbPathPosition.SelectedIndex = CbPathPosition.FindStringExact(Properties.Settings.Default.CbPathPosition);

            var CbUpdateIntervalList = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10"};
            CbUpdateInterval.DataSource = CbUpdateIntervalList;
            CbUpdateInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            CbUpdateInterval.SelectedIndex = CbUpdateInterval.FindStringExact(Properties.Settings.Default.CbUpdateInterval);
            // Tool tips are added after all button captions are set, because SetToolTip stores
            // each button's text as it is at that moment.
            ButtonToolTip(this);

            // From here on, every changed handler writes user edits back to the settings.
            RunEvents = true;
        }
        /// <summary>
        /// Selects in ValueToChange the label for Field built as in PopComboBoxes, e.g. "Number3
        /// (Cost)"; a label not in the list gives index -1 and clears the selection.
        /// </summary>
        public void ComboBoxValue(string Field, ComboBox ValueToChange)
        {

            string alias = App.CustomFieldGetName((PjCustomField)App.FieldNameToFieldConstant(Field, PjFieldType.pjTask));
            if (alias != null)
            {
                alias = alias.Replace("(", "");
                alias = alias.Replace(")", "");
            }
            string label = Field + " (" + alias + ")";
            ValueToChange.SelectedIndex = ValueToChange.FindStringExact(label);
        }
        /// <summary>
        /// Writes the combo box's current text to the setting named by DefaultField through the
        /// settings indexer and saves it. DefaultField must name a defined setting, or the indexer
        /// throws.
        /// </summary>
        public void ChangeDefault(string DefaultField, ComboBox ValueToChange)
        {
            if (RunEvents)
            {
                // The Text is stored rather than the index, and PopComboBoxes finds it again by
                // exact text on the next load.
                Settings.Default[DefaultField] = ValueToChange.Text;
                Settings.Default.Save();
            }
        }
        private void CbIDUID_SelectedIndexChanged(object sender, EventArgs e) {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                // With an array as the data source, SelectedValue is the chosen string itself,
                // "UniqueID" or "ID".
                Settings.Default.CBFilterCF = Convert.ToString(CbIDUID.SelectedValue);
                Settings.Default.Save();
            }
        }
        private void CbFFlag_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                ChangeDefault("CBFilterFlag", cbFFlag);
            }
        }
        private void CbFNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                // Stores the whole "Number5 (Alias)" label; PopComboBoxes later cuts it at " (" to
                // recover the field name.
                ChangeDefault("CBFilterNum", cbFNumber);
            }
        }
        private void CbCAPTimeInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                // The interval is saved first, then the day-of-week picker and its label are shown
                // only for "Weekly" and hidden for every other interval.
                ChangeDefault("CAPTimeInterval", CbCAPTimeInterval);
                if (CbCAPTimeInterval.Text == "Weekly")
                {
                    CbCAPDOW.Visible = true;
                    LblDOW.Visible = true;
                    
                }
                else
                {
                    CbCAPDOW.Visible = false;
                    LblDOW.Visible = false;
                }
            }
        }
        private void CbCAPDOW_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                ChangeDefault("CAPDOW", CbCAPDOW);
            }
        }
        private void CbDivideBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                ChangeDefault("CbDivideBy", CbDivideBy);
            }
        }
        private void CbRWAutoCalc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                ChangeDefault("CAPRWAutoCalc", CbRWAutoCalc);
            }
        }
        private void CbRiskPERTML_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                ChangeDefault("RiskPERTML", CbRiskPERTML);
            }
        }
        private void CbDDist_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
               ChangeDefault("RiskDD", CbDDist);
            }
        }
      
        private void ChbET_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                // The saved flag always follows the box, and each check box handler saves on every
                // change.
                if (ChbET.Checked) { Settings.Default.ChBExtTasks = true; }
                else { Settings.Default.ChBExtTasks = false; }
                Settings.Default.Save();
            }
        }
        private void ChbSum_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                if (ChbSum.Checked) { Settings.Default.ChbSumTasks14 = true; }
                else { Settings.Default.ChbSumTasks14 = false; }
                Settings.Default.Save();
            }
        }
        private void Chb14Exclude_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                if (Chb14Exclude.Checked) { Properties.Settings.Default.Chb14Exclude = true; }
                else { Settings.Default.Chb14Exclude = false; }
                Settings.Default.Save();
            }
        }
        private void ChbCAPAS_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                if (ChbCAPAS.Checked) { Settings.Default.ChbCAPAfterStatus = true; }
                else { Settings.Default.ChbCAPAfterStatus = false; }
                Settings.Default.Save();
            }
        }
        private void ChbAltAssign_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                // The label caption switches with the box, matching the captions the Load handler
                // sets from the saved value.
                if (ChbAltAssign.Checked) 
                { 
                    Settings.Default.ChbAltAssign = true;
                    LblAssign.Text = "AP Assignment Level";
                }
                else 
                { 
                    Settings.Default.ChbAltAssign = false;
                    LblAssign.Text = "AP Task Level";
                }
                Settings.Default.Save();
            }
        }
        private void ChbCurve_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                // Turning curves on stores the flag, changes the caption and, when needed, clears
                // ChbPA, because the two settings are not used together.
                if (ChbCurve.Checked) 
                { 
                    Settings.Default.CAPCurve = true;
                    LblCurve.Text = "AT Curve*"; 
                    if (ChbPA.Checked)
                    {
                        // This dialog owns the message, so it appears in front of the dialog.
                        MessageBox.Show(this, "Mirror Project Assignments can't be checked when using curves. This setting will be unchecked and set to false.");
                        // Setting Checked from code raises ChbPA's CheckedChanged event, and since
                        // RunEvents is already true that change is handled like a user edit.
                        ChbPA.Checked = false;
                    }
                    if (!ChbDivide100.Checked)
                    {
                        // This message and the one at 464 are advice only; they change no setting.
                        MessageBox.Show(this, "If curving MS Project Work consider applying the Divide Usage by 60 setting.");
                    }
                }
                else 
                { 
                    // Turning curves off only restores the caption and suggests ChbPA; it does not
                    // check ChbPA itself.
                    Settings.Default.CAPCurve = false;
                    LblCurve.Text = "AT Assignment Code";
                    if (!ChbPA.Checked)
                    {
                        MessageBox.Show(this, "If you will be using MS Project Assignments consider checking Mirror Project Assignments at the top of this screen.");
                    }
                }
                Settings.Default.Save();
            }
        }
        private void ChbDivide100_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents) //Recursion/infitite loop workarounds
            {
                // Stores the CAPDivide100 setting from this box alone, and saves it.
                if (ChbDivide100.Checked) { Settings.Default.CAPDivide100 = true; }
                else { Settings.Default.CAPDivide100 = false; }
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Set by the add-in's startup; static because ResetBars runs without the form.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Application App;
        /// <summary>
        /// Static like App, so it is shared by every instance of the form.
        /// </summary>
        private static Microsoft.Office.Interop.MSProject.Project pj;
        /// <summary>
        /// Data source of CbIDUID; the saved CBFilterCF text must be one of these two strings to be
        /// selected.
        /// </summary>
        public string[] varCFLabels = new string[] { "UniqueID", "ID" };
        /// <summary>
        /// Twenty slots, one per Number1..Number20 field, all filled by PopComboBoxes before they
        /// are bound to cbFNumber.
        /// </summary>
        public string[] varNumLabels = new string[20];

        public SoltaBexProperties()
        {
            InitializeComponent();
        }

        private void SoltaBexProperties_Load(object sender, EventArgs e)
        {
            // The form is centered before filling, and the controls are filled before the captions
            // below read the loaded check boxes.
            CenterToScreen();
            PopComboBoxes();
            // The two captions follow their saved check boxes, as the changed handlers set them.
            LblCurve.Text = ChbCurve.Checked ? "AT Curve*" : "AT Assignment Code";
            LblAssign.Text = ChbAltAssign.Checked ? "AP Assignment Level" : "AP Task Level";
        }

        /// <summary>
        /// A saved "Field (Custom Name)" label rebuilt with the custom name the field has in this
        /// project, as FieldSelector lists it. A label without "(" or naming no field is kept.
        /// </summary>
        public string CustomFieldName(string SavedField)
        {
            int cut = SavedField.LastIndexOf("(");
            // cut below 1 covers both no "(" at all (-1) and a "(" at position 0, which leaves no
            // field name in front of it.
            if (cut < 1)
            {
                return SavedField;
            }
            // cut - 1 drops the space before "(", e.g. "Text7 (Owner)" has "(" at 6 and gives
            // "Text7".
            string field = SavedField.Substring(0, cut - 1);
            PjField constant;
            try
            {
                // An unknown field name makes the lookup throw, and the label is then returned as
                // saved rather than failing the whole form fill.
                constant = App.FieldNameToFieldConstant(field, PjFieldType.pjTask);
            }
            catch
            {
                return SavedField;
            }
            string alias = "";
            try
            {
                // A null custom name becomes empty and parentheses are stripped, as in
                // PopComboBoxes, so the rebuilt label has one "(" only.
                alias = (App.CustomFieldGetName((PjCustomField)constant) ?? "").Replace("(", "").Replace(")", "");
            }
            catch
            {
                // Not a custom field: no custom name.
            }
            // e.g. "Text7 (Old)" with Text7 now named "Owner" returns "Text7 (Owner)"; a field
            // with no custom name gives "Text7 ()".
            return field + " (" + alias + ")";
        }

        /// <summary>
        /// Gives every button under Parent its text as tool tip, so a long field label can be read.
        /// </summary>
        private void ButtonToolTip(Control Parent)
        {
            // Passing the form's components container ties the ToolTip to the form's lifetime.
            ToolTip tips = new ToolTip(components);
            void Add(Control c)
            {
                // The local function recurses through every child control, so buttons nested in
                // group boxes, tab pages or panels also get a tip.
                foreach (Control child in c.Controls)
                {
                    if (child is Button)
                    {
                        tips.SetToolTip(child, child.Text);
                    }
                    Add(child);
                }
            }
            Add(Parent);
        }
    }
}
