/*
 * Event handlers for the options form keep the stored user settings in step with its controls.
 * Each checkbox handler copies its Checked state into the matching Settings.Default flag and saves
 * at once. Each combo box handler passes a settings key and its control to ChangeDefault. All of
 * these are gated by RunEvents, so control changes made while it is false are not written back.
 * The buttons open the EVAS dialog, sometimes tagged with a source field, or set the QBD text file
 * location by picking, creating or typing a path, which is then saved to QBDLocation.
 */
using System;
using System.Windows.Forms;
using System.IO;
using TelreTix.Properties;

namespace TelreTix
{
    public partial class SoltaBexProperties : Form
    {
        /// <summary>
        /// Mirrors the checkbox into a boolean setting of the same name; the next three handlers
        /// and the later checkbox handlers follow the same pattern.
        /// </summary>
        private void ChbMSProHide8_CheckedChanged(object sender, EventArgs e)
        {
            // With RunEvents false the handler does nothing, so neither the setting nor the saved
            // store changes.
            if (RunEvents)
            {
                if (ChbMSProHide8.Checked)
                { Settings.Default.ChbMSProHide8 = true; }
                else
                { Settings.Default.ChbMSProHide8 = false; }
                // Saving on every toggle persists the whole Settings.Default store immediately
                // rather than on form close.
                Settings.Default.Save();
            }
        }

        private void ChbMSProHide9_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbMSProHide9.Checked)
                { Settings.Default.ChbMSProHide9 = true; }
                else
                { Settings.Default.ChbMSProHide9 = false; }
                Settings.Default.Save();
            }
        }

        private void ChbMSProHide10_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbMSProHide10.Checked)
                { Settings.Default.ChbMSProHide10 = true; }
                else
                { Settings.Default.ChbMSProHide10 = false; }
                Settings.Default.Save();
            }
        }

        private void ChbMSProVL_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbMSProVL.Checked)
                { Settings.Default.ChbMSProVL = true; }
                else
                { Settings.Default.ChbMSProVL = false; }
                Settings.Default.Save();
            }
        }

        private void CbRateBBL_MouseClick(object sender, MouseEventArgs e)
        {
            
        }

        private void CbRateBF_MouseClick(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// The string is the settings key given to ChangeDefault and differs from the control name,
        /// so renaming either one must keep this string matched to the real setting.
        /// </summary>
        private void CbRateBBL_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbRateBBaseline", CbRateBBL); }
        }

        private void CbRateBF_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbRateBForecast", CbRateBF); }
        }

        /// <summary>
        /// The key names a cushion while the control names an offset; both first and last period
        /// handlers pair them this way.
        /// </summary>
        private void CbFirstPeriodOffset_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbFirstPeriodCushion", CbFirstPeriodOffset); }
        }
          
        private void CbLastPeriodOffset_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbLastPeriodCushion", CbLastPeriodOffset); }
        }

        private void CbView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbView", CbView); }
        }

        /// <summary>
        /// Like the other combo boxes, a selection only reaches ChangeDefault when RunEvents is
        /// true.
        /// </summary>
        private void CbClient_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (RunEvents)
            {  ChangeDefault("CbClient", CbClient); }
        }
        private void CbMSProSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbMSProSetting", CbMSProSetting); }
        }

        private void CbSSPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbSSPosition", CbSSPosition); }

        }

        private void CbPathPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbPathPosition", CbPathPosition); }

        }

        private void BtnEVAS_Click(object sender, EventArgs e)
        {
            // Without ThisSourceField set, the dialog opens with whatever default that property
            // has.
            EVAS EVASWin = new EVAS();
            // ShowDialog blocks until the dialog closes, and a form shown modally is not disposed
            // automatically, hence the explicit Close and Dispose afterwards.
            EVASWin.ShowDialog();
            EVASWin.Close();
            EVASWin.Dispose();
        }

        private void BtnDefineWP_Click(object sender, EventArgs e)
        {
            EVAS EVASWin = new EVAS();
            // The source field must be set before ShowDialog so the dialog has it when it loads;
            // the MS and EVT buttons differ only in this value.
            EVASWin.ThisSourceField = "WP";
            EVASWin.ShowDialog();
            EVASWin.Close();
            EVASWin.Dispose();
        }


        private void BtnDefineMS_Click(object sender, EventArgs e)
        {
            EVAS EVASWin = new EVAS();
            EVASWin.ThisSourceField = "MS";
            EVASWin.ShowDialog();
            EVASWin.Close();
            EVASWin.Dispose();
        }

        private void BtnDefineEVT_Click(object sender, EventArgs e)
        {
            EVAS EVASWin = new EVAS();
            EVASWin.ThisSourceField = "EVT";
            EVASWin.ShowDialog();
            EVASWin.Close();
            EVASWin.Dispose();
        }

        /// <summary>
        /// Picks an existing .txt file and, only on OK, shows it in TbQBDFile and saves it as
        /// QBDLocation.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "Text Files (*.txt)|*.txt";
            open.FilterIndex = 1;
            if (open.ShowDialog() == DialogResult.OK)
            {
                string f = open.FileName;
                TbQBDFile.Text = f;
                Settings.Default.QBDLocation = f;
                Settings.Default.Save();
            }
        }


        /// <summary>
        /// Picks a path to save to, creating an empty file there if none exists, and then records
        /// it just as the open button does.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            SaveFileDialog savefile = new SaveFileDialog();

            // set filters - this can be done in properties as well  
            savefile.Filter = "Text Files (*.txt)|*.txt";
            savefile.RestoreDirectory = true;

            // The dialog result is ignored; on Cancel FileName keeps its empty value, so the check
            // below skips all updates.
            savefile.ShowDialog();
            string f = savefile.FileName;
            if (f != null && f!="")
            {
                if (!File.Exists(f))
                {
                    // File.Create returns an open stream, and the using block disposes it at once
                    // so the new empty file is not left locked; an existing file is left
                    // untouched.
                    using (File.Create(f)){};
                }
                TbQBDFile.Text = f;
                Settings.Default.QBDLocation = f;
                Settings.Default.Save();
            }
        }

        private void BrnQBDWeb_Click(object sender, EventArgs e)
        {
            string ThisPath = Settings.Default.QBDLocation;
            // The current location is offered as the default text, so confirming without edits
            // stores the same path again. Cancel, or an emptied box, returns "" and keeps it.
            string NewLocation = Microsoft.VisualBasic.Interaction.InputBox("Enter the address for the QBD Text file", "Location", ThisPath);
            if (NewLocation != "")
            {
                Settings.Default.QBDLocation = NewLocation;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The update interval is stored through ChangeDefault under the same key name as the
        /// control.
        /// </summary>
        private void CbUpdateInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            { ChangeDefault("CbUpdateInterval", CbUpdateInterval); }
        }

        private void ChbCATCPIBreak_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbCATCPIBreak.Checked)
                { Settings.Default.ChbCATCPIBreak = true; }
                else
                { Settings.Default.ChbCATCPIBreak = false; }
                Settings.Default.Save();
            }
        }

        private void ChbWPTCPIBreak_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbWPTCPIBreak.Checked)
                { Settings.Default.ChbWPTCPIBreak = true; }
                else
                { Settings.Default.ChbWPTCPIBreak = false; }
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The ChbEnableEvents setting is separate from RunEvents; this handler itself still only
        /// runs its body when RunEvents is true.
        /// </summary>
        private void ChbEnableEvents_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbEnableEvents.Checked)
                { Settings.Default.ChbEnableEvents = true; }
                else
                { Settings.Default.ChbEnableEvents = false; }
                Settings.Default.Save();
            }
        }

        private void ChbMSProSort_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbMSProSort.Checked)
                { Settings.Default.ChbMSProSort = true; }
                else
                { Settings.Default.ChbMSProSort = false; }
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Same Checked-to-setting pattern as the other checkbox handlers, saved immediately.
        /// </summary>
        private void ChbMSPro2Paths_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (ChbMSPro2Paths.Checked)
                { Settings.Default.ChbMSPro2Paths = true; }
                else
                { Settings.Default.ChbMSPro2Paths = false; }
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items and can be null when the designer added
            // none, so it is checked before disposing; managed parts are disposed only when
            // disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposal always runs, whatever the disposing flag.
            base.Dispose(disposing);
        }
    }
}
