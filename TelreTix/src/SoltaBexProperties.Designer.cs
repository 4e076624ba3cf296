namespace TelreTix
{
    using System;
    using System.Windows.Forms;
    using WelviRix;
    
    /// <summary>
    /// settings class
    /// </summary>
    public partial class SoltaBexProperties : global::System.Windows.Forms.Form {
        private bool RunEvents;

        private global::System.Windows.Forms.Button BtnRiskML;

        private global::System.Windows.Forms.Button BtnRiskTSDF;

        private global::System.Windows.Forms.Button BtnRiskMaxD;

        private global::System.Windows.Forms.Button BtnRiskMinD;

        private global::System.Windows.Forms.CheckBox ChbRiskPERT;

        private global::System.Windows.Forms.CheckBox ChbCalcRW;

        private global::System.Windows.Forms.Button BtnCAPK;

        private global::System.Windows.Forms.Button BtnCAPL;

        private global::System.Windows.Forms.Button BtnCAPM;

        private global::System.Windows.Forms.Button BtnCAPN;

        private global::System.Windows.Forms.Button BtnCAPO;

        private global::System.Windows.Forms.Button BtnCAPP;

        private global::System.Windows.Forms.Button BtnCAPQ;

        private global::System.Windows.Forms.Button BtnCAPR;

        private global::System.Windows.Forms.Button BtnCAPS;

        private global::System.Windows.Forms.Button BtnCAPT;

        private global::System.Windows.Forms.Button BtnCAPI;

        private global::System.Windows.Forms.Button BtnCAPJ;

        private global::System.Windows.Forms.Button BtnCAPB;

        private global::System.Windows.Forms.Button BtnCAPC;

        private global::System.Windows.Forms.Button BtnCAPD;

        private global::System.Windows.Forms.Button BtnCAPE;

        private global::System.Windows.Forms.Button BtnCAPF;

        private global::System.Windows.Forms.Button BtnCAPG;

        private global::System.Windows.Forms.Button BtnCAPH;

        private global::System.Windows.Forms.Button BtnCAPA;

        private global::System.Windows.Forms.CheckBox ChbSumTasksCAP;

        private global::System.Windows.Forms.Button BtnExclude;

        private global::System.Windows.Forms.Button Btn14K;

        private global::System.Windows.Forms.Button Btn14L;

        private global::System.Windows.Forms.Button Btn14M;

        private global::System.Windows.Forms.Button Btn14N;

        private global::System.Windows.Forms.Button Btn14O;

        private global::System.Windows.Forms.Button Btn14P;

        private global::System.Windows.Forms.Button Btn14Q;

        private global::System.Windows.Forms.Button Btn14R;

        private global::System.Windows.Forms.Button Btn14S;

        private global::System.Windows.Forms.Button Btn14T;

        private global::System.Windows.Forms.Button Btn14I;

        private global::System.Windows.Forms.Button Btn14J;

        private global::System.Windows.Forms.Button Btn14B;

        private global::System.Windows.Forms.Button Btn14C;

        private global::System.Windows.Forms.Button Btn14D;

        private global::System.Windows.Forms.Button Btn14E;

        private global::System.Windows.Forms.Button Btn14F;

        private global::System.Windows.Forms.Button Btn14G;

        private global::System.Windows.Forms.Button Btn14H;

        private global::System.Windows.Forms.Button Btn14A;

        private global::System.Windows.Forms.Button Btn2Search;

        private global::System.Windows.Forms.Button BtnCobra11;

        private global::System.Windows.Forms.Button BtnCobra12;

        private global::System.Windows.Forms.Button BtnCobra13;

        private global::System.Windows.Forms.Button BtnCobra14;

        private global::System.Windows.Forms.Button BtnCobra15;

        private global::System.Windows.Forms.Button BtnCobra9;

        private global::System.Windows.Forms.Button BtnCobra10;

        private global::System.Windows.Forms.Button BtnCobra2;

        private global::System.Windows.Forms.Button BtnCobra3;

        private global::System.Windows.Forms.Button BtnCobra4;

        private global::System.Windows.Forms.Button BtnCobra5;

        private global::System.Windows.Forms.Button BtnCobra6;

        private global::System.Windows.Forms.Button BtnCobra7;

        private global::System.Windows.Forms.Button BtnCobra8;

        private global::System.Windows.Forms.Button BtnCobra1;

        private global::System.Windows.Forms.CheckBox cbShowSummary;
        
        private global::System.Windows.Forms.CheckBox cbShowIndent;

        private global::System.Windows.Forms.CheckBox cbShowOutline;

        private global::System.Windows.Forms.CheckBox ChbOpenAllowed;
        private global::System.Windows.Forms.CheckBox ChbCS;
        private global::System.Windows.Forms.CheckBox ChbPA;
        private global::System.Windows.Forms.CheckBox ChbWarn;
        private global::System.Windows.Forms.CheckBox ChbIgnoreCustomCalendar;
        private global::System.Windows.Forms.CheckBox ChbDoNotDby60;
        private global::System.Windows.Forms.CheckBox ChbSelTasks;
        private global::System.Windows.Forms.CheckBox ChbCA3;
        private global::System.Windows.Forms.CheckBox ChbCA2;
        private global::System.Windows.Forms.CheckBox ChbExportCAPTotals;

        private global::System.Windows.Forms.CheckBox ChbCalcSubsAsk;

        private global::System.Windows.Forms.CheckBox ChbShowAsk;

        private global::System.Windows.Forms.CheckBox ChbTimeNowPass;

        private global::System.Windows.Forms.CheckBox ChbCPLI;

        private global::System.Windows.Forms.CheckBox ChbIgnoreBaseline14pt;

        private global::System.Windows.Forms.CheckBox ChbAssignLvl14pt;

        private global::System.Windows.Forms.CheckBox CbTraceActuals;

        private global::System.Windows.Forms.CheckBox ChbStatusFileGBWP;

        private global::System.Windows.Forms.CheckBox Cb14ptMS;

        private global::System.Windows.Forms.Button BtnMSProSS;

        private global::System.Windows.Forms.Button BtnMSPro9;

        private global::System.Windows.Forms.Button BtnMSPro10;

        private global::System.Windows.Forms.Button BtnMSPro2;

        private global::System.Windows.Forms.Button BtnMSPro3;

        private global::System.Windows.Forms.Button BtnMSPro4;

        private global::System.Windows.Forms.Button BtnMSPro5;

        private global::System.Windows.Forms.Button BtnMSPro6;

        private global::System.Windows.Forms.Button BtnMSPro7;

        private global::System.Windows.Forms.Button BtnMSPro8;

        private global::System.Windows.Forms.Button BtnMSPro1;

        private global::System.Windows.Forms.Button BtnMSProMS64;

        private void ChbCalcRW_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbCalcRW.Checked)
                {
                    Properties.Settings.Default.CAPCalcRW = true;
                }
                else
                {
                    Properties.Settings.Default.CAPCalcRW = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbSumTasksCAP_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbSumTasksCAP.Checked)
                {
                    Properties.Settings.Default.ChbSumTasksCAP = true;
                }
                else
                {
                    Properties.Settings.Default.ChbSumTasksCAP = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbRiskPERT_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbRiskPERT.Checked)
                {
                    Properties.Settings.Default.RiskPERT = true;
                }
                else
                {
                    Properties.Settings.Default.RiskPERT = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void cbShowSummary_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.cbShowSummary.Checked)
                {
                    Properties.Settings.Default.cbShowSummary = true;
                }
                else
                {
                    Properties.Settings.Default.cbShowSummary = false;
                }
                Properties.Settings.Default.Save();
            }
        }
        private void cbShowOutline_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.cbShowOutline.Checked)
                {
                    Properties.Settings.Default.cbOutline = true;
                }
                else
                {
                    Properties.Settings.Default.cbOutline = false;
                }
                Properties.Settings.Default.Save();
            }
        }
        private void cbShowIndent_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.cbShowIndent.Checked)
                {
                    Properties.Settings.Default.cbIndent = true;
                }
                else
                {
                    Properties.Settings.Default.cbIndent = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbOpenAllowed_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbOpenAllowed.Checked)
                {
                    Properties.Settings.Default.ChbOpenAllowed = true;
                }
                else
                {
                    Properties.Settings.Default.ChbOpenAllowed = false;
                }
                Properties.Settings.Default.Save();
            }
        }
        private void ChbCS_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbCS.Checked)
                {
                    Properties.Settings.Default.ChbCalcSubs = true;
                }
                else
                {
                    Properties.Settings.Default.ChbCalcSubs = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbPA_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbPA.Checked)
                {
                    Properties.Settings.Default.ChbPA = true;
                }
                else
                {
                    Properties.Settings.Default.ChbPA = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbWarn_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbWarn.Checked)
                {
                    Properties.Settings.Default.ChbWarn = true;
                }
                else
                {
                    Properties.Settings.Default.ChbWarn = false;
                }
                Properties.Settings.Default.Save();
            }
        }
        private void ChbSelTasks_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbSelTasks.Checked)
                {
                    Properties.Settings.Default.ChbSelectedTasks = true;
                }
                else
                {
                    Properties.Settings.Default.ChbSelectedTasks = false;
                }
                Properties.Settings.Default.Save();
                // This buttton is on the Form AND ribbon. Ribbon will not update because it was changed with code. This line updates the checkbox 
                MyRibbon.RibbonInterface.InvalidateControl("ChbSelTasks");
            }
        }

        private void ChbIgnoreCustomCalendar_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbIgnoreCustomCalendar.Checked)
                {
                    Properties.Settings.Default.ChbIgnoreCustomCalendar = true;
                }
                else
                {
                    Properties.Settings.Default.ChbIgnoreCustomCalendar = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbDoNotDby60_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbDoNotDby60.Checked)
                {
                    Properties.Settings.Default.ChbDoNotDby60 = true;
                }
                else
                {
                    Properties.Settings.Default.ChbDoNotDby60 = false;
                }
                Properties.Settings.Default.Save();
            }
        }
        private void ChbCA2_CheckedChanged(object sender, EventArgs e)
        {
            if (RunEvents)
            {
                if (this.ChbCA2.Checked)
                {
                    Properties.Settings.Default.ChbCA2 = true;
                    BtnCobra2.Visible = false;
                }
                else
                {
                    Properties.Settings.Default.ChbCA2 = false;
                    BtnCobra2.Visible = true;

                }
                Properties.Settings.Default.Save();
            }
        }
        private void ChbCA3_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ChbCA3.Checked)
            {
                Properties.Settings.Default.ChbCA3 = true;
                BtnCobra3.Visible = false;
            }
            else
            {
                Properties.Settings.Default.ChbCA3 = false;
                BtnCobra3.Visible = true;

            }
            Properties.Settings.Default.Save();

        }
        private void ChbExportCAPTotals_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbExportCAPTotals.Checked)
                {
                    Properties.Settings.Default.ChbExportCAPTotals = true;
                }
                else
                {
                    Properties.Settings.Default.ChbExportCAPTotals = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbShowAsk_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbShowAsk.Checked)
                {
                    Properties.Settings.Default.ChbShowAsk = true;
                }
                else
                {
                    Properties.Settings.Default.ChbShowAsk = false;
                }
                Properties.Settings.Default.Save();

            }
        }
        private void ChbCalcSubsAsk_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbCalcSubsAsk.Checked)
                {
                    Properties.Settings.Default.ChbCalcSubsAsk = true;
                }
                else
                {
                    Properties.Settings.Default.ChbCalcSubsAsk = false;
                }
                Properties.Settings.Default.Save();

            }
        }
        private void ChbTimeNowPass_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbTimeNowPass.Checked)
                {
                    Properties.Settings.Default.ChbTimeNowPass = true;
                }
                else
                {
                    Properties.Settings.Default.ChbTimeNowPass = false;
                }
                Properties.Settings.Default.Save();

            }
        }

        private void ChbCPLI_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbCPLI.Checked)
                {
                    Properties.Settings.Default.ChbCPLI = true;
                }
                else
                {
                    Properties.Settings.Default.ChbCPLI = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbIgnoreBaseline14pt_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbIgnoreBaseline14pt.Checked)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Checking this causes some of the checks to look at current effort vs. baseline effort, making it not compliant with DCMA. This is useful to look at before you establish a baseline. Always uncheck this and run before submitting official data.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    Properties.Settings.Default.ChbIgnoreBaseline14pt = true;
                }
                else
                {
                    Properties.Settings.Default.ChbIgnoreBaseline14pt = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbAssignLvl14pt_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbAssignLvl14pt.Checked)
                {
                    Properties.Settings.Default.ChbAssignLvl14pt = true;
                }
                else
                {
                    // Should only be active if using field methodology
                    MessageBox.Show(new Form { TopMost = true }, "Unchecking will look to the Task Level Field Assigned in Column Q above for a resource value. This can be used to determine if a task has resources in a schedule that does not resource load.  This is usually a 'Weight' (Hours/Direct Dollars) field if at the Task Level.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Properties.Settings.Default.ChbAssignLvl14pt = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void Cb14ptMS_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.Cb14ptMS.Checked)
                {
                    Properties.Settings.Default.Cb14ptMS = true;
                }
                else
                {
                    Properties.Settings.Default.Cb14ptMS = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void CbTraceActuals_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.CbTraceActuals.Checked)
                {
                    MessageBox.Show(new Form { TopMost = true }, "This will increase the processing times of all traces and might make functions like Critical Path take too long to be useful. \r\n\r\nRecommend you turn this feature off after using it", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    Properties.Settings.Default.CbTraceActuals = true;
                }
                else
                {
                    Properties.Settings.Default.CbTraceActuals = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        private void ChbStatusFileGBWP_CheckedChanged(object sender, EventArgs e) {
            if (RunEvents) {
                if (this.ChbStatusFileGBWP.Checked)
                {
                    Properties.Settings.Default.ChbStatusFileGBWP = true;
                }
                else
                {
                    Properties.Settings.Default.ChbStatusFileGBWP = false;
                }
                Properties.Settings.Default.Save();
            }
        }

        public static void UpdateField(Button button, string DefaultField) {
            Properties.Settings.Default.FormTbCF = button.Text;
            Properties.Settings.Default.SentFrom = button.Name;
            Properties.Settings.Default.Save();
            FieldSelector FieldSelector1 = new FieldSelector();
            FieldSelector1.ShowDialog();
            button.Text = Properties.Settings.Default.FormTbCF;
            if (DefaultField != "") {
                Properties.Settings.Default[DefaultField] = button.Text;
            }
            Properties.Settings.Default.Save();
            System.Windows.Forms.ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(button, Properties.Settings.Default.FormTbCF);
        }

        private void Btn2Search_Click( object sender, EventArgs e) {
            UpdateField(Btn2Search, "CBSearchOther");// Example on changing button name so that MSP fields can be saved permanently  
        }
        private void Btn14A_Click(object sender, EventArgs e) {
            UpdateField(Btn14A, "HC14F1");
        }
        private void Btn14B_Click(object sender, EventArgs e) {
            UpdateField(Btn14B, "HC14F2");
        }
        private void Btn14C_Click(object sender, EventArgs e) {
            UpdateField(Btn14C, "HC14F3");
        }
        private void Btn14D_Click(object sender, EventArgs e) {
            UpdateField(Btn14D, "HC14F4");
        }
        private void Btn14E_Click(object sender, EventArgs e) {
            UpdateField(Btn14E, "HC14F5");
        }
        private void Btn14F_Click(object sender, EventArgs e) {
            UpdateField(Btn14F, "HC14F6");
        }
        private void Btn14G_Click(object sender, EventArgs e) {
            UpdateField(Btn14G, "HC14F7");
        }
        private void Btn14H_Click(object sender, EventArgs e) {
            UpdateField(Btn14H, "HC14F8");
        }
        private void Btn14I_Click( object sender, EventArgs e) {
            UpdateField(Btn14I, "HC14F9");
        }
        private void Btn14J_Click( object sender, EventArgs e) {
            UpdateField(Btn14J, "HC14F10");
        }
        private void Btn14K_Click(object sender, EventArgs e) {
            UpdateField(Btn14K, "HC14F11");
        }
        private void Btn14L_Click(object sender, EventArgs e) {
            UpdateField(Btn14L, "HC14F12");
        }
        private void Btn14M_Click( object sender, EventArgs e) {
            UpdateField(Btn14M, "HC14F13");
        }
        private void Btn14N_Click(object sender, EventArgs e) {
            UpdateField(Btn14N, "HC14F14");
        }
        private void Btn14O_Click(object sender, EventArgs e) {
            UpdateField(Btn14O, "HC14F15");
        }
        private void Btn14P_Click(object sender, EventArgs e) {
            UpdateField(Btn14P, "HC14F16");
        }
        private void Btn14Q_Click(object sender, EventArgs e) {
            UpdateField(Btn14Q, "HC14F17");
        }
        private void Btn14R_Click(object sender, EventArgs e) {
            UpdateField(Btn14R, "HC14F18");
        }
        private void Btn14S_Click(object sender, EventArgs e) {
            UpdateField(Btn14S, "HC14F19");
        }
        private void Btn14T_Click(object sender, EventArgs e) {
            UpdateField(Btn14T, "HC14F20");
        }
        private void BtnExclude_Click(object sender, EventArgs e) {
            UpdateField(BtnExclude, "HC14Exclude");
        }
        private void BtnCAPA_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPA, "CAPF1");
        }
        private void BtnCAPB_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPB, "CAPF2");
        }
        private void BtnCAPC_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPC, "CAPF3");
        }
        private void BtnCAPD_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPD, "CAPF4");
        }
        private void BtnCAPE_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPE, "CAPF5");
        }
        private void BtnCAPF_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPF, "CAPF6");
        }
        private void BtnCAPG_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPG, "CAPF7");
        }
        private void BtnCAPH_Click(object sender, EventArgs e) {
            UpdateField(BtnCAPH, "CAPF8");
        }
       private void BtnCAPI_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPI, "CAPF9");
        }
       private void BtnCAPJ_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPJ, "CAPF10");
        }
       private void BtnCAPK_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPK, "CAPF11");
        }
       private void BtnCAPL_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPL, "CAPF12");
        }
       private void BtnCAPM_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPM, "CAPF13");
        }
       private void BtnCAPN_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPN, "CAPF14");
        }
       private void BtnCAPO_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPO, "CAPF15");
        }
       private void BtnCAPP_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPP, "CAPF16");
        }
       private void BtnCAPQ_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPQ, "CAPF17");
        }
       private void BtnCAPR_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPR, "CAPF18");
        }
       private void BtnCAPS_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPS, "CAPF19");
        }
       private void BtnCAPT_Click( object sender, EventArgs e) {
            UpdateField(BtnCAPT, "CAPF20");
        }
        private void BtnCurves_Click(object sender, EventArgs e) {
            Curves Curves1 = new Curves();
            Curves1.Show();
        }
        private void BtnRiskMinD_Click(object sender, EventArgs e) {
            UpdateField(BtnRiskMinD, "RiskMinD");
        }
        private void BtnRiskMaxD_Click(object sender, EventArgs e) {
            UpdateField(BtnRiskMaxD, "RiskMaxD");
        }
        private void BtnRiskML_Click(object sender, EventArgs e) {
            UpdateField(BtnRiskML, "RiskML");
        }
        private void TbRiskTSDF_Click(object sender, EventArgs e) {
            UpdateField(BtnRiskTSDF, "RiskTSDF");
        }

        // Cobra buttons
        private void BtnCobra1_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra1, "Cobra1");
        }
        private void BtnCobra2_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra2, "Cobra2");
        }
        private void BtnCobra3_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra3, "Cobra3");
        }
        private void BtnCobra4_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra4, "Cobra4");
        }
        private void BtnCobra5_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra5, "Cobra5");
        }
        private void BtnCobra6_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra6, "Cobra6");
        }
        private void BtnCobra7_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra7, "Cobra7");
        }
        private void BtnCobra8_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra8, "Cobra8");
        }
        private void BtnCobra9_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra9, "Cobra9");
        }
        private void BtnCobra10_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra10, "Cobra10");
        }
        private void BtnCobra11_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra11, "Cobra11");
        }
        private void BtnCobra12_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra12, "Cobra12");
        }
        private void BtnCobra13_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra13, "Cobra13");
        }
        private void BtnCobra14_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra14, "Cobra14");
        }
        private void BtnCobra15_Click(object sender, EventArgs e) {
            UpdateField(BtnCobra15, "Cobra15");
        }


        private void BtnMSProSS_Click( object sender, EventArgs e) {
            UpdateField(BtnMSProSS, "BtnMSProSS");
        }

        private void BtnMSPro1_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro1, "BtnMSPro1");
        }

        private void BtnMSPro2_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro2, "BtnMSPro2");
        }

        private void BtnMSPro3_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro3, "BtnMSPro3");
        }

        private void BtnMSPro4_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro4, "BtnMSPro4");
        }

        private void BtnMSPro5_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro5, "BtnMSPro5");
        }

        private void BtnMSPro6_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro6, "BtnMSPro6");
        }

        private void BtnMSPro7_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro7, "BtnMSPro7");
        }

        private void BtnMSPro8_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro8, "BtnMSPro8");
        }

        private void BtnMSPro9_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro9, "BtnMSPro9");
        }

        private void BtnMSPro10_Click( object sender, EventArgs e) {
            UpdateField(BtnMSPro10, "BtnMSPro10");
        }

        private void BtnMSProMS64_Click( object sender, EventArgs e) {
            UpdateField(BtnMSProMS64, "BtnMSProMS64");
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://vendor-site.example");
        }

        private void BtnExportSettings_Click(object sender, EventArgs e)
        {
            try
            {
                string path;
                string[,] arrSettings = new string[Properties.Settings.Default.Properties.Count, 2];
                int rows = 0;
                foreach (System.Configuration.SettingsProperty p in Properties.Settings.Default.Properties)
                {
                    arrSettings[rows, 0] = p.Name;
                    arrSettings[rows, 1] = Convert.ToString(Properties.Settings.Default[p.Name]);
                    rows = rows + 1;
                }
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.Filter = "Text File|*.txt";
                dlg.Title = "Save settings to a text file";
                dlg.ShowDialog();
                path = dlg.FileName;
                if ((path != null) & (path != ""))
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write)))
                    {
                        for (int i = 0;
                            i <= arrSettings.GetUpperBound(0);
                            i++)
                        {
                            string sLine = "";
                            // setting fields like "Ves Text,Sheet1" are containing a comma that screws up a CSV file
                            sLine = arrSettings[i, 0].ToString().Replace(",", "^^^") + "," + arrSettings[i, 1].ToString().Replace(",", "^^^");
                            sw.WriteLine(sLine);
                        }
                        try
                        {
                            sw.Close();
                        }
                        catch
                        {
                        }
                    }
                    MessageBox.Show(new Form { TopMost = true }, "Settings exported successfully!");
                }
            }
            catch
            {
                MessageBox.Show(new Form { TopMost = true }, "Something went wrong! The file may be open");
            }
        }

        private System.ComponentModel.IContainer components = null;
        private TabControl tabCPProperties;
        private TableLayoutPanel page;
        private ComboBox CbIDUID, cbFNumber, cbFFlag, CbUpdateInterval, CbView, CbClient, CbCAPTimeInterval, CbCAPDOW, CbDivideBy, CbRWAutoCalc;
        private ComboBox CbFirstPeriodOffset, CbLastPeriodOffset, CbRateBBL, CbRateBF, CbMSProSetting, CbSSPosition, CbPathPosition, CbRiskPERTML, CbDDist;
        private CheckBox ChbEnableEvents, Chb14Exclude, ChbET, ChbSum, ChbCAPAS, ChbAltAssign, ChbCurve, ChbDivide100, ChbRateBuildup;
        private CheckBox ChbCobraEV, ChbCobraTP, ChbCATCPIBreak, ChbWPTCPIBreak, ChbMSProVL, ChbMSProSort, ChbMSPro2Paths;
        private CheckBox ChbMSProHide1, ChbMSProHide2, ChbMSProHide3, ChbMSProHide4, ChbMSProHide5, ChbMSProHide6, ChbMSProHide7, ChbMSProHide8, ChbMSProHide9, ChbMSProHide10;
        private Label LblAssign, LblCurve, LblDOW;
        private TextBox TbQBDFile;

        /// <summary>
        /// One tab page per area, each a plain list of rows: a caption, then the control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tabCPProperties = new TabControl { Name = "tabCPProperties", Dock = DockStyle.Fill };
            SuspendLayout();

            Page("General");
            ChbSelTasks = Check("Run on the selected tasks without asking", "ChbSelTasks", ChbSelTasks_CheckedChanged);
            ChbWarn = Check("Warn before changing tasks", "ChbWarn", ChbWarn_CheckedChanged);
            ChbShowAsk = Check("Ask before showing results", "ChbShowAsk", ChbShowAsk_CheckedChanged);
            ChbCS = Check("Calculate subprojects", "ChbCS", ChbCS_CheckedChanged);
            ChbCalcSubsAsk = Check("Ask before calculating subprojects", "ChbCalcSubsAsk", ChbCalcSubsAsk_CheckedChanged);
            ChbEnableEvents = Check("Enable project events", "ChbEnableEvents", ChbEnableEvents_CheckedChanged);
            ChbOpenAllowed = Check("Allow opening percentages", "ChbOpenAllowed", ChbOpenAllowed_CheckedChanged);
            cbShowSummary = Check("Show summary tasks", "cbShowSummary", cbShowSummary_CheckedChanged);
            cbShowOutline = Check("Show outline", "cbShowOutline", cbShowOutline_CheckedChanged);
            cbShowIndent = Check("Indent names", "cbShowIndent", cbShowIndent_CheckedChanged);
            CbIDUID = Combo("Filter by", "CbIDUID", CbIDUID_SelectedIndexChanged);
            cbFNumber = Combo("Filter number field", "cbFNumber", CbFNumber_SelectedIndexChanged);
            cbFFlag = Combo("Filter flag field", "cbFFlag", CbFFlag_SelectedIndexChanged);
            Btn2Search = Field("Search field", "Btn2Search", Btn2Search_Click);
            CbUpdateInterval = Combo("Progress update interval (s)", "CbUpdateInterval", CbUpdateInterval_SelectedIndexChanged);
            CbView = Combo("Export view", "CbView", CbView_SelectedIndexChanged);
            CbClient = Combo("Copy to status client", "CbClient", CbClient_SelectedIndexChanged);
            Command("Export settings...", BtnExportSettings_Click);
            Command("Import settings...", BtnLoadSettings_Click);
            Command("Restore defaults", BrnRestoreSettings_Click);
            Command("Reset Gantt bars", BtnResetBars_Click);

            Page("14 Point");
            Btn14A = Field("14 Point field 1", "Btn14A", Btn14A_Click);
            Btn14B = Field("14 Point field 2", "Btn14B", Btn14B_Click);
            Btn14C = Field("14 Point field 3", "Btn14C", Btn14C_Click);
            Btn14D = Field("14 Point field 4", "Btn14D", Btn14D_Click);
            Btn14E = Field("14 Point field 5", "Btn14E", Btn14E_Click);
            Btn14F = Field("14 Point field 6", "Btn14F", Btn14F_Click);
            Btn14G = Field("14 Point field 7", "Btn14G", Btn14G_Click);
            Btn14H = Field("14 Point field 8", "Btn14H", Btn14H_Click);
            Btn14I = Field("14 Point field 9", "Btn14I", Btn14I_Click);
            Btn14J = Field("14 Point field 10", "Btn14J", Btn14J_Click);
            Btn14K = Field("14 Point field 11", "Btn14K", Btn14K_Click);
            Btn14L = Field("14 Point field 12", "Btn14L", Btn14L_Click);
            Btn14M = Field("14 Point field 13", "Btn14M", Btn14M_Click);
            Btn14N = Field("14 Point field 14", "Btn14N", Btn14N_Click);
            Btn14O = Field("14 Point field 15", "Btn14O", Btn14O_Click);
            Btn14P = Field("14 Point field 16", "Btn14P", Btn14P_Click);
            Btn14Q = Field("14 Point field 17", "Btn14Q", Btn14Q_Click);
            Btn14R = Field("14 Point field 18", "Btn14R", Btn14R_Click);
            Btn14S = Field("14 Point field 19", "Btn14S", Btn14S_Click);
            Btn14T = Field("14 Point field 20", "Btn14T", Btn14T_Click);
            BtnExclude = Field("Exclude field", "BtnExclude", BtnExclude_Click);
            Chb14Exclude = Check("Exclude tasks flagged in the exclude field", "Chb14Exclude", Chb14Exclude_CheckedChanged);
            ChbET = Check("Include external tasks", "ChbET", ChbET_CheckedChanged);
            ChbSum = Check("Include summary tasks", "ChbSum", ChbSum_CheckedChanged);
            ChbIgnoreBaseline14pt = Check("Ignore baseline (not DCMA compliant)", "ChbIgnoreBaseline14pt", ChbIgnoreBaseline14pt_CheckedChanged);
            ChbAssignLvl14pt = Check("Look for resources at assignment level", "ChbAssignLvl14pt", ChbAssignLvl14pt_CheckedChanged);
            Cb14ptMS = Check("Include milestones", "Cb14ptMS", Cb14ptMS_CheckedChanged);
            ChbTimeNowPass = Check("Time now pass", "ChbTimeNowPass", ChbTimeNowPass_CheckedChanged);
            ChbCPLI = Check("Critical path length index", "ChbCPLI", ChbCPLI_CheckedChanged);
            Command("EVAS definitions...", BtnEVAS_Click);
            Command("Define work packages...", BtnDefineWP_Click);
            Command("Define milestones...", BtnDefineMS_Click);
            Command("Define EVT...", BtnDefineEVT_Click);

            Page("CAP");
            BtnCAPA = Field("CAP field 1", "BtnCAPA", BtnCAPA_Click);
            BtnCAPB = Field("CAP field 2", "BtnCAPB", BtnCAPB_Click);
            BtnCAPC = Field("CAP field 3", "BtnCAPC", BtnCAPC_Click);
            BtnCAPD = Field("CAP field 4", "BtnCAPD", BtnCAPD_Click);
            BtnCAPE = Field("CAP field 5", "BtnCAPE", BtnCAPE_Click);
            BtnCAPF = Field("CAP field 6", "BtnCAPF", BtnCAPF_Click);
            BtnCAPG = Field("CAP field 7", "BtnCAPG", BtnCAPG_Click);
            BtnCAPH = Field("CAP field 8", "BtnCAPH", BtnCAPH_Click);
            BtnCAPI = Field("CAP field 9", "BtnCAPI", BtnCAPI_Click);
            BtnCAPJ = Field("CAP field 10", "BtnCAPJ", BtnCAPJ_Click);
            BtnCAPK = Field("CAP field 11", "BtnCAPK", BtnCAPK_Click);
            BtnCAPL = Field("CAP field 12", "BtnCAPL", BtnCAPL_Click);
            BtnCAPM = Field("CAP field 13", "BtnCAPM", BtnCAPM_Click);
            BtnCAPN = Field("CAP field 14", "BtnCAPN", BtnCAPN_Click);
            BtnCAPO = Field("CAP field 15", "BtnCAPO", BtnCAPO_Click);
            BtnCAPP = Field("CAP field 16", "BtnCAPP", BtnCAPP_Click);
            BtnCAPQ = Field("CAP field 17", "BtnCAPQ", BtnCAPQ_Click);
            BtnCAPR = Field("CAP field 18", "BtnCAPR", BtnCAPR_Click);
            BtnCAPS = Field("CAP field 19", "BtnCAPS", BtnCAPS_Click);
            BtnCAPT = Field("CAP field 20", "BtnCAPT", BtnCAPT_Click);
            ChbSumTasksCAP = Check("Include summary tasks", "ChbSumTasksCAP", ChbSumTasksCAP_CheckedChanged);
            ChbCAPAS = Check("CAP after status date", "ChbCAPAS", ChbCAPAS_CheckedChanged);
            LblAssign = new Label { Name = "LblAssign", Text = "AP Task Level", AutoSize = true };
            ChbAltAssign = Check(LblAssign, "Assignment level", "ChbAltAssign", ChbAltAssign_CheckedChanged);
            LblCurve = new Label { Name = "LblCurve", Text = "AT Assignment Code", AutoSize = true };
            ChbCurve = Check(LblCurve, "Curve", "ChbCurve", ChbCurve_CheckedChanged);
            Command("Curves...", BtnCurves_Click);
            ChbPA = Check("Mirror project assignments", "ChbPA", ChbPA_CheckedChanged);
            ChbDivide100 = Check("Divide usage by 60", "ChbDivide100", ChbDivide100_CheckedChanged);
            ChbCalcRW = Check("Calculate remaining work", "ChbCalcRW", ChbCalcRW_CheckedChanged);
            ChbIgnoreCustomCalendar = Check("Ignore custom calendar", "ChbIgnoreCustomCalendar", ChbIgnoreCustomCalendar_CheckedChanged);
            ChbDoNotDby60 = Check("Do not divide by 60", "ChbDoNotDby60", ChbDoNotDby60_CheckedChanged);
            ChbExportCAPTotals = Check("Export CAP totals", "ChbExportCAPTotals", ChbExportCAPTotals_CheckedChanged);
            CbCAPTimeInterval = Combo("Time interval", "CbCAPTimeInterval", CbCAPTimeInterval_SelectedIndexChanged);
            LblDOW = new Label { Name = "LblDOW", Text = "Day of week", AutoSize = true, Visible = false };
            CbCAPDOW = Combo(LblDOW, "CbCAPDOW", CbCAPDOW_SelectedIndexChanged);
            CbCAPDOW.Visible = false;
            CbDivideBy = Combo("Divide by", "CbDivideBy", CbDivideBy_SelectedIndexChanged);
            CbRWAutoCalc = Combo("Remaining work from", "CbRWAutoCalc", CbRWAutoCalc_SelectedIndexChanged);
            CbFirstPeriodOffset = Combo("First period cushion (days)", "CbFirstPeriodOffset", CbFirstPeriodOffset_SelectedIndexChanged);
            CbLastPeriodOffset = Combo("Last period cushion (days)", "CbLastPeriodOffset", CbLastPeriodOffset_SelectedIndexChanged);
            ChbRateBuildup = Check("Rate buildup", "ChbRateBuildup", ChbRateBuildup_CheckedChanged);
            CbRateBBL = Combo("Rate buildup baseline", "CbRateBBL", CbRateBBL_SelectedIndexChanged);
            CbRateBF = Combo("Rate buildup forecast", "CbRateBF", CbRateBF_SelectedIndexChanged);
            CbRateBBL.MouseClick += CbRateBBL_MouseClick;
            CbRateBF.MouseClick += CbRateBF_MouseClick;
            // The rate buildups that the CAP reads: primaryratebuildups or secondaryratebuildups.
            CbRateBBL.Items.AddRange(new object[] { "Primary", "Secondary" });
            CbRateBF.Items.AddRange(new object[] { "Primary", "Secondary" });
            foreach (ComboBox c in new[] { CbCAPTimeInterval, CbCAPDOW, CbDivideBy, CbRWAutoCalc })
            {
                c.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            Page("Cobra");
            BtnCobra1 = Field("Cobra field 1", "BtnCobra1", BtnCobra1_Click);
            BtnCobra2 = Field("Cobra field 2", "BtnCobra2", BtnCobra2_Click);
            BtnCobra3 = Field("Cobra field 3", "BtnCobra3", BtnCobra3_Click);
            BtnCobra4 = Field("Cobra field 4", "BtnCobra4", BtnCobra4_Click);
            BtnCobra5 = Field("Cobra field 5", "BtnCobra5", BtnCobra5_Click);
            BtnCobra6 = Field("Cobra field 6", "BtnCobra6", BtnCobra6_Click);
            BtnCobra7 = Field("Cobra field 7", "BtnCobra7", BtnCobra7_Click);
            BtnCobra8 = Field("Cobra field 8", "BtnCobra8", BtnCobra8_Click);
            BtnCobra9 = Field("Cobra field 9", "BtnCobra9", BtnCobra9_Click);
            BtnCobra10 = Field("Cobra field 10", "BtnCobra10", BtnCobra10_Click);
            BtnCobra11 = Field("Cobra field 11", "BtnCobra11", BtnCobra11_Click);
            BtnCobra12 = Field("Cobra field 12", "BtnCobra12", BtnCobra12_Click);
            BtnCobra13 = Field("Cobra field 13", "BtnCobra13", BtnCobra13_Click);
            BtnCobra14 = Field("Cobra field 14", "BtnCobra14", BtnCobra14_Click);
            BtnCobra15 = Field("Cobra field 15", "BtnCobra15", BtnCobra15_Click);
            ChbCA2 = Check("Do not export control account 2", "ChbCA2", ChbCA2_CheckedChanged);
            ChbCA3 = Check("Do not export control account 3", "ChbCA3", ChbCA3_CheckedChanged);
            ChbCobraEV = Check("Import Cobra EV report", "ChbCobraEV", ChbCobraEV_CheckedChanged);
            ChbCobraTP = Check("Import Cobra time-phased report", "ChbCobraTP", ChbCobraTP_CheckedChanged);
            ChbCATCPIBreak = Check("CA TCPI break", "ChbCATCPIBreak", ChbCATCPIBreak_CheckedChanged);
            ChbWPTCPIBreak = Check("WP TCPI break", "ChbWPTCPIBreak", ChbWPTCPIBreak_CheckedChanged);
            ChbStatusFileGBWP = Check("Status file by work package", "ChbStatusFileGBWP", ChbStatusFileGBWP_CheckedChanged);

            Page("MS Pro");
            BtnMSProSS = Field("Sort field (number)", "BtnMSProSS", BtnMSProSS_Click);
            BtnMSPro1 = Field("MS Pro field 1", "BtnMSPro1", BtnMSPro1_Click);
            BtnMSPro2 = Field("MS Pro field 2", "BtnMSPro2", BtnMSPro2_Click);
            BtnMSPro3 = Field("MS Pro field 3", "BtnMSPro3", BtnMSPro3_Click);
            BtnMSPro4 = Field("MS Pro field 4", "BtnMSPro4", BtnMSPro4_Click);
            BtnMSPro5 = Field("MS Pro field 5", "BtnMSPro5", BtnMSPro5_Click);
            BtnMSPro6 = Field("MS Pro field 6", "BtnMSPro6", BtnMSPro6_Click);
            BtnMSPro7 = Field("MS Pro field 7", "BtnMSPro7", BtnMSPro7_Click);
            BtnMSPro8 = Field("MS Pro field 8", "BtnMSPro8", BtnMSPro8_Click);
            BtnMSPro9 = Field("MS Pro field 9", "BtnMSPro9", BtnMSPro9_Click);
            BtnMSPro10 = Field("MS Pro field 10", "BtnMSPro10", BtnMSPro10_Click);
            BtnMSProMS64 = Field("MS64 field", "BtnMSProMS64", BtnMSProMS64_Click);
            ChbMSProHide1 = Check("Hide field 1", "ChbMSProHide1", ChbMSProHide1_CheckedChanged);
            ChbMSProHide2 = Check("Hide field 2", "ChbMSProHide2", ChbMSProHide2_CheckedChanged);
            ChbMSProHide3 = Check("Hide field 3", "ChbMSProHide3", ChbMSProHide3_CheckedChanged);
            ChbMSProHide4 = Check("Hide field 4", "ChbMSProHide4", ChbMSProHide4_CheckedChanged);
            ChbMSProHide5 = Check("Hide field 5", "ChbMSProHide5", ChbMSProHide5_CheckedChanged);
            ChbMSProHide6 = Check("Hide field 6", "ChbMSProHide6", ChbMSProHide6_CheckedChanged);
            ChbMSProHide7 = Check("Hide field 7", "ChbMSProHide7", ChbMSProHide7_CheckedChanged);
            ChbMSProHide8 = Check("Hide field 8", "ChbMSProHide8", ChbMSProHide8_CheckedChanged);
            ChbMSProHide9 = Check("Hide field 9", "ChbMSProHide9", ChbMSProHide9_CheckedChanged);
            ChbMSProHide10 = Check("Hide field 10", "ChbMSProHide10", ChbMSProHide10_CheckedChanged);
            ChbMSProVL = Check("Vertical lines", "ChbMSProVL", ChbMSProVL_CheckedChanged);
            ChbMSProSort = Check("Sort", "ChbMSProSort", ChbMSProSort_CheckedChanged);
            ChbMSPro2Paths = Check("Two paths", "ChbMSPro2Paths", ChbMSPro2Paths_CheckedChanged);
            CbMSProSetting = Combo("Setting", "CbMSProSetting", CbMSProSetting_SelectedIndexChanged);
            CbSSPosition = Combo("Text position", "CbSSPosition", CbSSPosition_SelectedIndexChanged);
            CbPathPosition = Combo("Path text position", "CbPathPosition", CbPathPosition_SelectedIndexChanged);

            Page("Risk");
            BtnRiskMinD = Field("Minimum duration field", "BtnRiskMinD", BtnRiskMinD_Click);
            BtnRiskMaxD = Field("Maximum duration field", "BtnRiskMaxD", BtnRiskMaxD_Click);
            BtnRiskML = Field("Most likely field", "BtnRiskML", BtnRiskML_Click);
            BtnRiskTSDF = Field("Task distribution field", "BtnRiskTSDF", TbRiskTSDF_Click);
            ChbRiskPERT = Check("PERT", "ChbRiskPERT", ChbRiskPERT_CheckedChanged);
            CbRiskPERTML = Combo("PERT most likely weight", "CbRiskPERTML", CbRiskPERTML_SelectedIndexChanged);
            CbDDist = Combo("Default distribution", "CbDDist", CbDDist_SelectedIndexChanged);

            Page("Trace / QBD");
            CbTraceActuals = Check("Trace actuals", "CbTraceActuals", CbTraceActuals_CheckedChanged);
            TbQBDFile = Row("QBD file", new TextBox { ReadOnly = true, Width = 320 }, "TbQBDFile");
            Command("Open QBD file...", button1_Click);
            Command("New QBD file...", button2_Click);
            Command("QBD web address...", BrnQBDWeb_Click);

            Controls.Add(tabCPProperties);
            ClientSize = new System.Drawing.Size(760, 620);
            Name = "SoltaBexProperties";
            Text = "Application Options";
            Load += SoltaBexProperties_Load;
            ResumeLayout(false);
        }

        // Starts a tab page; the rows added next go on it.
        private void Page(string title)
        {
            page = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 2 };
            TabPage tab = new TabPage(title);
            tab.Controls.Add(page);
            tabCPProperties.TabPages.Add(tab);
        }

        // Adds a row: the caption (a text or a label) and the control.
        private T Row<T>(object caption, T control, string name) where T : Control
        {
            control.Name = name;
            page.Controls.Add(caption as Control ?? new Label { Text = (string)caption, AutoSize = true, Anchor = AnchorStyles.Left });
            page.Controls.Add(control);
            return control;
        }

        private Button Field(string caption, string name, EventHandler click)
        {
            Button b = Row(caption, new Button { Width = 320, TextAlign = System.Drawing.ContentAlignment.MiddleLeft }, name);
            b.Click += click;
            return b;
        }

        private CheckBox Check(string text, string name, EventHandler changed)
        {
            return Check("", text, name, changed);
        }

        private CheckBox Check(object caption, string text, string name, EventHandler changed)
        {
            CheckBox c = Row(caption, new CheckBox { Text = text, AutoSize = true }, name);
            c.CheckedChanged += changed;
            return c;
        }

        private ComboBox Combo(object caption, string name, EventHandler changed)
        {
            ComboBox c = Row(caption, new ComboBox { Width = 320 }, name);
            c.SelectedIndexChanged += changed;
            return c;
        }

        private void Command(string text, EventHandler click)
        {
            Button b = Row("", new Button { Text = text, AutoSize = true }, click.Method.Name.Replace("_Click", ""));
            b.Click += click;
        }
    }
}
