namespace TelreTix
{
    using System;
    using System.Windows.Forms;
    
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
    }
}
