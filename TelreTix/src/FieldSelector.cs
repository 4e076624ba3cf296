/*
 * Lets the user pick one MS Project field and saves it as Properties.Settings.Default.FormTbCF.
 * Load builds ProjectFields from the PjField enum as "Field (Custom)" entries, choosing Number
 * fields or task fields by Settings.SentFrom, binds them to CbField and preselects the saved
 * value. search narrows the combo box to filtered copies of that list, and BtnGFAC adds the active
 * cell's field. update accepts only entries in ProjectFields, test-reads the field, saves it and
 * closes. FormClosing compares CbField.Text with the load-time snapshot fieldvalueatload, which
 * update resets before Close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.MSProject;
using MSP = Microsoft.Office.Interop.MSProject;

namespace TelreTix
{
    /// <summary>
    /// Dialog that lists MS Project task fields as "Field (Custom Name)", lets the user search or
    /// take the active cell's field, and saves the choice to Settings.FormTbCF.
    /// </summary>
    public class FieldSelector : Form
    {
        /// <summary>
        /// Must be set before the form is constructed, because the pj initializer reads
        /// App.ActiveProject during construction.
        /// </summary>
        public static MSP.Application App;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox TbPF;
        private System.Windows.Forms.Label LblPF;
        private System.Windows.Forms.Button BtnUpdate;
        private System.Windows.Forms.Button BtnGFAC;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox CbField;
        private System.Windows.Forms.Button BtnSearch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button BtnClearSearch;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label LblChangedWarning;
        /// <summary>
        /// Field initializers run before the constructor body, so a null App fails here, before
        /// InitializeComponent.
        /// </summary>
        public Project pj = TelreTix.FieldSelector.App.ActiveProject;
        /// <summary>
        /// Full list behind CbField and the whitelist that update checks. search binds filtered
        /// copies made with FindAll, so narrowing never removes entries from it; only Load and
        /// BtnGFAC add to it.
        /// </summary>
        public List<string> ProjectFields = new List<string>();
        /// <summary>
        /// Source for TbPF's autocomplete suggestions only; it is never searched or bound to the
        /// combo box.
        /// </summary>
        public List<string> ProjectFieldsPlusCN = new List<string>();
        /// <summary>
        /// Stays empty if Load throws before taking the snapshot, so closing then compares the
        /// combo text with empty text.
        /// </summary>
        public string fieldvalueatload = "";

        public FieldSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form is shown. An exception stops list building partway and shows a
        /// message, leaving the form open with whatever was filled so far.
        /// </summary>
        private void FieldSelector_Load(object sender, EventArgs e)
        {
            try
            {
                this.CenterToScreen();
                LblChangedWarning.Visible = false;
                this.TopMost = true;
                // Saved choice from an earlier update, used below to preselect the matching entry.
                string userfield = Properties.Settings.Default.FormTbCF;
                BtnGFAC.Enabled = true;
                var fields = Enum.GetValues(typeof(Microsoft.Office.Interop.MSProject.PjField));
                // When opened from BtnMSProSS, only constants whose names contain "Number" are
                // listed. ProjectFieldsPlusCN stays empty, so the search box gets no suggestions,
                // and it is disabled anyway.
                if (Properties.Settings.Default.SentFrom == "BtnMSProSS")
                {
                    // With this button disabled, BtnGFAC cannot add another field, so in this mode
                    // update can accept only the Number entries listed here.
                    BtnGFAC.Enabled = false;
                    CbField.Text = "Number";
                    TbPF.Enabled = false;
                    TbPF.Text = "For MS Pro, the field below must be a Number";

                    foreach (Microsoft.Office.Interop.MSProject.PjField field in
                    Enum.GetValues(typeof(Microsoft.Office.Interop.MSProject.PjField)))
                    {
                        // This branch has no pjTask test, so any constant whose name contains
                        // "Number" is tried. The match is case-sensitive.
                        if (field.ToString().Contains("Number"))
                        {
                            string fieldName = App.FieldConstantToFieldName(field);
                            string customName = "";
                            try
                            {
                                // Throws for constants that are not custom fields. The catch
                                // leaves the custom name empty, so the entry reads "Name ()".
                                customName = App.CustomFieldGetName((MSP.PjCustomField)field);
                                if (customName != null)
                                {
                                    // Parentheses are stripped because search and update split
                                    // entries at the last "(". A "(" inside the custom name would
                                    // cut the field name in the wrong place.
                                    customName = customName.Replace("(", "");
                                    customName = customName.Replace(")", "");
                                }
                            }
                            catch
                            {
                            }
                            ;
                            // Constants that map to an empty field name are left out of the list.
                            if (fieldName != "")
                            {
                                ProjectFields.Add(fieldName + " (" + customName + ")");
                            }

                        }
                    }
                }
                else
                {
                    foreach (Microsoft.Office.Interop.MSProject.PjField field in
                    Enum.GetValues(typeof(Microsoft.Office.Interop.MSProject.PjField)))
                    {
                        // Only task-level constants are listed.
                        if (field.ToString().Substring(0, 6) == "pjTask")
                        {
                            string fieldName = App.FieldConstantToFieldName(field);
                            string customName = "";
                            // Records that the custom name lookup threw, which blocks the reversed
                            // entry below.
                            bool error = false;
                            try
                            {
                                customName = App.CustomFieldGetName((MSP.PjCustomField)field);
                                if (customName != null)
                                {
                                    customName = customName.Replace("(", "");
                                    customName = customName.Replace(")", "");
                                }
                            }
                            catch
                            {
                                error = true;
                            }
                            ;
                            // Null or blank names are skipped, so a constant without a usable
                            // field name never reaches either list.
                            if (fieldName != null && fieldName.Trim() != "")
                            {
                                ProjectFields.Add(fieldName + " (" + customName + ")");
                                // ProjectFieldsPlusCN holds both orders, e.g. "Number1 (Cost)" and
                                // "Cost (Number1)", so suggestions match either name. Only
                                // ProjectFields is bound to the combo box.
                                ProjectFieldsPlusCN.Add(fieldName + " (" + customName + ")");
                                // The reversed entry is added only when the lookup succeeded and
                                // returned a non-blank name, so standard fields appear once, in
                                // field-first form.
                                if (!error && customName != null && customName.Trim() != "")
                                {
                                    ProjectFieldsPlusCN.Add(customName + " (" + fieldName + ")");
                                }
                            }
                        }
                    }
                }
                // These entries are not real fields. update saves them without a field lookup.
                if (Properties.Settings.Default.SentFrom == "BtnRLabel")
                {
                    ProjectFields.Add("Name-Finish");
                    ProjectFields.Add("None");
                }
                if (Properties.Settings.Default.SentFrom == "BtnXLabel")
                {
                    ProjectFields.Add("ID-Name");
                    ProjectFields.Add("None");
                }
                // SentFrom holds one value, so at most one of these blocks runs and "None" is
                // added only once.
                if (Properties.Settings.Default.SentFrom == "BtnLLabel")
                {
                    ProjectFields.Add("None");
                }
                AutoCompleteStringCollection auto = new AutoCompleteStringCollection();
                auto.AddRange(ProjectFieldsPlusCN.ToArray());
                TbPF.AutoCompleteCustomSource = auto;
                // Binding happens after the special entries are appended, so they appear at the
                // end of the list.
                CbField.DataSource = ProjectFields;
                // FindStringExact returns -1 when the saved value is not listed, which leaves
                // nothing selected.
                CbField.SelectedIndex = CbField.FindStringExact(userfield);
                // Snapshot compared in FormClosing to detect unsaved changes.
                fieldvalueatload = CbField.Text;
            }
            catch (System.Exception ex)
            {
                // A throwaway TopMost owner keeps the message above this TopMost dialog.
                MessageBox.Show(new Form { TopMost = true }, "Could not create form.  Make sure a task view is in the top pane\r\n\r\n" + ex.ToString() + " " + ex.Message);
            }

        }

        private void BtnSearch_Click(object sender, EventArgs e)
        {
            search(TbPF.Text);
        }
        /// <summary>
        /// Rebinds CbField to the entries of ProjectFields that contain projsearchfield. When none
        /// match, it retries once with the text flipped from "Custom (Field)" to "Field (Custom)".
        /// It then focuses the combo box and either opens the list on the first result or shows "No
        /// Results Found". Exceptions in the flip step are swallowed; any other exception shows the
        /// no-results message.
        /// </summary>
        public void search(string projsearchfield)
        {
            try
            {
                LblChangedWarning.Visible = false;
                // Case-insensitive substring match. An empty search term matches every entry,
                // which restores the full list.
                List<string> results = ProjectFields.FindAll(s => s.IndexOf(projsearchfield, System.StringComparison.OrdinalIgnoreCase) >= 0);
                CbField.DataSource = results;
                try
                {
                    // FindStringExact ignores case, so typing "number1 (cost)" selects "Number1
                    // (Cost)". With no exact match the index is -1 and nothing is selected.
                    CbField.SelectedIndex = CbField.FindStringExact(projsearchfield);
                }
                catch
                {
                }
                // Flips "Custom (Field)" to "Field (Custom)". For "Cost (Number1)": the last "("
                // is at 5, so nameEnd is 4, customName is "Cost", fieldName is Substring(6, 7) =
                // "Number1", giving "Number1 (Cost)". Input without "(" gives nameEnd -2, Substring
                // throws, and the list stays empty.
                if (CbField.Items.Count == 0)//try if they searched with special characters
                {
                    try
                    {
                        int nameEnd = projsearchfield.LastIndexOf("(") - 1;
                        string customName = projsearchfield.Substring(0, nameEnd);
                        string fieldName = projsearchfield.Substring(nameEnd + 2, projsearchfield.Length - nameEnd - 3);
                        string SwappedProjField = fieldName + " (" + customName + ")";
                        // The flipped text is again matched as a case-insensitive substring, so
                        // "cost (number1)" becomes "number1 (cost)" and still finds "Number1
                        // (Cost)".
                        results = ProjectFields.FindAll(s => s.IndexOf(SwappedProjField, System.StringComparison.OrdinalIgnoreCase) >= 0);
                        CbField.DataSource = results;

                        CbField.SelectedIndex = CbField.FindStringExact(SwappedProjField);
                        // Tells the user the combo box shows the flipped form, not the text they
                        // typed.
                        LblChangedWarning.Visible = true;
                    }
                    catch
                    {
                    }
                }
                CbField.Focus();
                // Skipped for the Clear Search placeholder, so clearing does not auto-select or
                // open the list.
                if (CbField.Items.Count > 0 && CbField.Text == "" && TbPF.Text != "---Search here to narrow down the list below---")
                {
                    // Reached only when results exist but no exact match set the text, so the
                    // first filtered entry is chosen and the list is opened.
                    CbField.SelectedIndex = 0;
                    CbField.DroppedDown = true;
                    Cursor.Current = Cursors.Default;
                }
                if (CbField.Items.Count == 0)
                {
                    // Not a list entry, so update rejects it.
                    CbField.Text = "No Results Found";
                }
            }
            catch { MessageBox.Show(new Form { TopMost = true }, "Search yielded no results!"); }

        }
        public void BtnUpdate_Click(object sender, EventArgs e)
        {
            update(CbField.Text);
        }
        public void update(string projfieldtext)
        {
            // Only exact list entries are accepted. Free text typed into the combo box is refused.
            if (ProjectFields.Contains(projfieldtext)) //checks for validity
            {
                try
                {
                    // These three entries have no field constant, so they are saved without the
                    // lookup and the test read.
                    if (projfieldtext != "Name-Finish" && projfieldtext != "ID-Name" && projfieldtext != "None")
                    {
                        // Drops " (Custom)", including the space before "(". "Number1 (Cost)"
                        // becomes "Number1".
                        string projfieldtextnobrack = projfieldtext.Substring(0, projfieldtext.LastIndexOf("(") - 1);
                        // If this call or the test read below throws, the catch shows a message
                        // and nothing is saved.
                        PjField pjfield = App.FieldNameToFieldConstant(projfieldtextnobrack, PjFieldType.pjTask);
                        // The value is discarded. The call exists to throw for fields that cannot
                        // be read outside MS Project, so nothing is saved for them.
                        pj.ProjectSummaryTask.GetField(pjfield);
                        // Save persists the choice, and the next Load reads it back through
                        // userfield.
                        Properties.Settings.Default.FormTbCF = projfieldtext;
                        Properties.Settings.Default.Save();
                        // Updated before Close so FormClosing sees no change and does not prompt.
                        fieldvalueatload = projfieldtext;
                        this.Close();
                    }
                    else
                    {
                        // Special entries are saved as their literal text, for example "None".
                        Properties.Settings.Default.FormTbCF = projfieldtext;
                        Properties.Settings.Default.Save();
                        fieldvalueatload = projfieldtext;
                        this.Close();
                    }
                }
                catch { MessageBox.Show(new Form { TopMost = true }, "Invalid field selected or MS Project Internal Field Selected.  \r\nCannot access this field outside of MS Project."); }
            }
            else { MessageBox.Show(new Form { TopMost = true }, "Invalid Field Selected!"); }
        }

        /// <summary>
        /// Reads the active cell's field name, converts it to a task field constant, and formats it
        /// like the list entries so that update will accept it. Any failure before the formatting,
        /// such as having no active cell, shows a message naming the field.
        /// </summary>
        private void BtnGFAC_Click(object sender, EventArgs e)
        {
            // Kept as the message text if reading the active cell fails.
            string FieldName = "Active Cell";
            try
            {
                // Assigned first so that, if the constant lookup on the next line throws, the
                // message names the actual column rather than "Active Cell".
                FieldName = App.ActiveCell.FieldName;
                Microsoft.Office.Interop.MSProject.PjField field = App.FieldNameToFieldConstant(App.ActiveCell.FieldName, PjFieldType.pjTask);
                string fieldCust = "";
                bool error = false;
                try
                {
                    fieldCust = App.CustomFieldGetName((MSP.PjCustomField)field);
                    if (fieldCust != null)
                    {
                        fieldCust = fieldCust.Replace("(", "");
                        fieldCust = fieldCust.Replace(")", "");
                    }
                }
                catch
                {
                    error = true;
                }
                ;
                // Same "Name (Custom)" format as the list, with " ()" when the custom name lookup
                // fails.
                string custField = " ()";
                if (!error)
                {
                    custField = " (" + fieldCust + ")";
                }
                // Sets the text directly rather than selecting an item, so unless it equals the
                // load-time value, closing without update prompts.
                CbField.Text = FieldName + custField;
                // Added so update's Contains check accepts the active cell's field.
                if (!ProjectFields.Contains(CbField.Text))
                {
                    ProjectFields.Add(CbField.Text);
                }
                // Only TbPF's text changes here; search is not run, so the combo box list stays as
                // it was.
                TbPF.Text = "Field will be changed to the MS Project Active Column (Below)";
            }
            catch { MessageBox.Show(new Form { TopMost = true }, FieldName + " is not valid.  \r\nActivate another cell in the Active Project or \r\ntype a value below."); }
        }

        /// <summary>
        /// The button is hidden in the designer. It adds a column named by textBox1 to the current
        /// table, and TableApply redisplays the table.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.MSProject.Application app = App;
                object TheMissingValue = Type.Missing;
                // textBox1 supplies the one field argument, and the Type.Missing values leave
                // every other optional table setting at MS Project's defaults.
                app.TableEditEx(pj.CurrentTable,
                   true,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   this.textBox1.Text,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   TheMissingValue,
                   true); //this adds the column
                app.TableApply(pj.CurrentTable);
            }
            catch { MessageBox.Show(new Form { TopMost = true }, "Could not find Column"); }

        }

        /// <summary>
        /// Enter in the search box runs the same search as the Search button.
        /// </summary>
        private void TbPF_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData equals Enter only when no modifier keys are held.
            if (e.KeyData == Keys.Enter)
            {
                search(TbPF.Text);
            }
        }

        private void TbPF_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Selects the placeholder or the previous term so that typing replaces it.
            TbPF.SelectAll();
        }

        private void BtnClearSearch_Click(object sender, EventArgs e)
        {
            // Must match the placeholder check in search, or clearing will auto-select and drop
            // down the list.
            TbPF.Text = "---Search here to narrow down the list below---";
            search("");
            // Returns the user to the search box with the placeholder selected, ready to be typed
            // over.
            TbPF.Focus();
            TbPF.SelectAll();
        }

        private void FieldSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing after a successful update does not prompt, since update syncs
            // fieldvalueatload. Only Yes closes; No and Cancel both keep the form open.
            if (fieldvalueatload != CbField.Text)
            {
                string sCaption = "Field Changed";
                // Shows both the load-time value and the current combo text, so the user sees what
                // would be lost.
                string sMessage = "Field value was " + fieldvalueatload + " and now it's " + CbField.Text + "\r\n\r\nAre you sure you want to close the form without updating?";

                // Owned by this TopMost form so the prompt is not hidden behind the dialog.
                DialogResult result = MessageBox.Show(this, sMessage, sCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    e.Cancel = false;
                }
                else if (result == DialogResult.No)
                {
                    MessageBox.Show(this, "Select Update Field to close and save!");

                    e.Cancel = true;
                    return;
                }
                else
                {
                    MessageBox.Show(this, "Select Update Field to close and save!");
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// components is disposed only when disposing is true and it is non-null; the base call
        /// disposes the form's controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout and wires every event handler. The initial TbPF text is longer
        /// than the placeholder that search compares against, so only the Clear Search text counts
        /// as the placeholder there.
        /// </summary>
        private void InitializeComponent()
        {
            this.TbPF = new System.Windows.Forms.TextBox();
            this.LblPF = new System.Windows.Forms.Label();
            this.BtnUpdate = new System.Windows.Forms.Button();
            this.BtnGFAC = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.CbField = new System.Windows.Forms.ComboBox();
            this.BtnSearch = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.BtnClearSearch = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.LblChangedWarning = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TbPF
            // 
            this.TbPF.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.TbPF.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.TbPF.Location = new System.Drawing.Point(37, 43);
            this.TbPF.Name = "TbPF";
            this.TbPF.Size = new System.Drawing.Size(698, 26);
            this.TbPF.TabIndex = 0;
            this.TbPF.Text = "---Search here to narrow down the list below (Field Name and Custom Names allowed)---";
            this.TbPF.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TbPF_KeyDown);
            this.TbPF.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TbPF_MouseDoubleClick);
            // 
            // LblPF
            // 
            this.LblPF.AutoSize = true;
            this.LblPF.Location = new System.Drawing.Point(33, 13);
            this.LblPF.Name = "LblPF";
            this.LblPF.Size = new System.Drawing.Size(395, 20);
            this.LblPF.TabIndex = 1;
            this.LblPF.Text = "Search for a Project Field below (Enter or Click Search)";
            // 
            // BtnUpdate
            // 
            this.BtnUpdate.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.BtnUpdate.Location = new System.Drawing.Point(27, 83);
            this.BtnUpdate.Name = "BtnUpdate";
            this.BtnUpdate.Size = new System.Drawing.Size(173, 35);
            this.BtnUpdate.TabIndex = 3;
            this.BtnUpdate.Text = "Update Field";
            this.BtnUpdate.UseVisualStyleBackColor = true;
            this.BtnUpdate.Click += new System.EventHandler(this.BtnUpdate_Click);
            // 
            // BtnGFAC
            // 
            this.BtnGFAC.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnGFAC.Location = new System.Drawing.Point(545, 6);
            this.BtnGFAC.Name = "BtnGFAC";
            this.BtnGFAC.Size = new System.Drawing.Size(189, 30);
            this.BtnGFAC.TabIndex = 5;
            this.BtnGFAC.Text = "Get from Active Cell";
            this.BtnGFAC.UseVisualStyleBackColor = true;
            this.BtnGFAC.Click += new System.EventHandler(this.BtnGFAC_Click);
            // 
            // textBox1
            // 
            this.textBox1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBox1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBox1.Location = new System.Drawing.Point(472, 87);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(364, 26);
            this.textBox1.TabIndex = 6;
            this.textBox1.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(338, 82);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(128, 35);
            this.button1.TabIndex = 7;
            this.button1.Text = "Add To Table";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // CbField
            // 
            this.CbField.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.CbField.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.CbField.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.CbField.FormattingEnabled = true;
            this.CbField.Location = new System.Drawing.Point(27, 44);
            this.CbField.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.CbField.Name = "CbField";
            this.CbField.Size = new System.Drawing.Size(804, 28);
            this.CbField.TabIndex = 2;
            // 
            // BtnSearch
            // 
            this.BtnSearch.Location = new System.Drawing.Point(752, 43);
            this.BtnSearch.Name = "BtnSearch";
            this.BtnSearch.Size = new System.Drawing.Size(88, 30);
            this.BtnSearch.TabIndex = 1;
            this.BtnSearch.Text = "Search";
            this.BtnSearch.UseVisualStyleBackColor = true;
            this.BtnSearch.Click += new System.EventHandler(this.BtnSearch_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(805, 20);
            this.label1.TabIndex = 10;
            this.label1.Text = "Your Search results will appear in the drop-down below (All Fields are populated by default and with Clear Search)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(473, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 20);
            this.label2.TabIndex = 11;
            this.label2.Text = "OR";
            // 
            // BtnClearSearch
            // 
            this.BtnClearSearch.Location = new System.Drawing.Point(208, 82);
            this.BtnClearSearch.Name = "BtnClearSearch";
            this.BtnClearSearch.Size = new System.Drawing.Size(125, 36);
            this.BtnClearSearch.TabIndex = 12;
            this.BtnClearSearch.Text = "Clear Search";
            this.BtnClearSearch.UseVisualStyleBackColor = true;
            this.BtnClearSearch.Click += new System.EventHandler(this.BtnClearSearch_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.LblChangedWarning);
            this.groupBox1.Controls.Add(this.BtnClearSearch);
            this.groupBox1.Controls.Add(this.BtnUpdate);
            this.groupBox1.Controls.Add(this.CbField);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(9, 74);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Size = new System.Drawing.Size(853, 132);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            // 
            // LblChangedWarning
            // 
            this.LblChangedWarning.AutoSize = true;
            this.LblChangedWarning.Location = new System.Drawing.Point(343, 87);
            this.LblChangedWarning.Name = "LblChangedWarning";
            this.LblChangedWarning.Size = new System.Drawing.Size(452, 20);
            this.LblChangedWarning.TabIndex = 14;
            this.LblChangedWarning.Text = "*Result was flipped to Project Field (Custom Name) on purpose";
            this.LblChangedWarning.Visible = false;
            // 
            // FieldSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(871, 216);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.BtnSearch);
            this.Controls.Add(this.BtnGFAC);
            this.Controls.Add(this.LblPF);
            this.Controls.Add(this.TbPF);
            this.Name = "FieldSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Field Selector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FieldSelector_FormClosing);
            this.Load += new System.EventHandler(this.FieldSelector_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
