using System;
using System.Drawing;
using System.Windows.Forms;
using TelreTix.Properties;

namespace TelreTix
{
    /// <summary>
    /// Editor of the EVAS definitions that the EVAS checks read through CommonFunctions
    /// (DiscreteDefinition() to XYLogic()): per category the value a task's field is tested
    /// against, the test (TrueOrFalse's Logic) and whether blank values count, and the source
    /// fields of work packages and milestones (EVASF4, EVASF5). With ThisSourceField set ("WP",
    /// "MS" or "EVT") only that category is shown. Save stores them all; closing otherwise keeps
    /// the settings as they were.
    /// </summary>
    public class EVAS : Form
    {
        public string ThisSourceField = "";

        // Code, caption, definition setting, number of its CbENE/ChbBlank settings, source field setting.
        private static readonly string[,] Categories =
        {
            { "Discrete", "Discrete", "CbDiscrete", "1", "" },
            { "LOE", "Level of effort", "CbLOE", "2", "" },
            { "PP", "Planning package", "CbPP", "3", "" },
            { "WP", "Work package", "CbWP", "4", "EVASF4" },
            { "MS", "Milestone", "CbMS", "5", "EVASF5" },
            { "Z1", "Z1", "CbZ1", "6", "" },
            { "SMT", "Schedule margin task", "CbSMT", "7", "" },
            { "SVT", "Schedule visibility task", "CbSVT", "8", "" },
            { "CP", "Critical path", "CbEVASCP", "9", "" },
            { "DJ", "Justification", "CbJustification", "10", "" },
            { "XY", "XY", "CbXY", "11", "" },
            { "EVT", "EVT", "CbEVT", "12", "" }
        };

        // The tests CommonFunctions.TrueOrFalse knows.
        private static readonly string[] Logics =
        {
            "Equals", "Equals[OR]Equals (For 2+ Equal conditions)", "Does Not Equal",
            "Does Not Equal[AND]Does Not Equal (For 2+ Does Not Equal conditions)", "Contains",
            "Contains[OR]Contains (For 2+ Contains conditions)", "Does Not Contain",
            "Does Not Contain[AND]Does Not Contain(For 2 + Does Not Contain conditions)", "All Tasks", "No Tasks"
        };

        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 5 };

        public EVAS()
        {
            Text = "EVAS Definitions";
            ClientSize = new Size(1080, 460);
            foreach (string header in new[] { "Category", "Source field", "Value", "Test", "" })
            {
                table.Controls.Add(new Label { Text = header, AutoSize = true });
            }
            for (int i = 0; i < Categories.GetLength(0); i++)
            {
                string n = Categories[i, 3];
                string source = Categories[i, 4];
                table.Controls.Add(new Label { Name = "Lbl" + Categories[i, 0], Text = Categories[i, 1], AutoSize = true, Anchor = AnchorStyles.Left });
                if (source != "")
                {
                    Button field = new Button { Name = "Btn" + source, Text = Convert.ToString(Settings.Default[source]), Width = 220 };
                    field.Click += (s, e) => SoltaBexProperties.UpdateField(field, "");
                    table.Controls.Add(field);
                }
                else
                {
                    table.Controls.Add(new Label { Name = "Lbl" + n });
                }
                table.Controls.Add(new ComboBox { Name = Categories[i, 2], Text = Convert.ToString(Settings.Default[Categories[i, 2]]), Width = 220 });
                ComboBox logic = new ComboBox { Name = "CbENE" + n, DropDownStyle = ComboBoxStyle.DropDownList, Width = 330 };
                logic.Items.AddRange(Logics);
                string saved = Convert.ToString(Settings.Default["CbENE" + n]);
                // A saved test this list lacks is kept as it is.
                if (!logic.Items.Contains(saved))
                {
                    logic.Items.Add(saved);
                }
                logic.SelectedItem = saved;
                table.Controls.Add(logic);
                table.Controls.Add(new CheckBox { Name = "ChbBlank" + n, Text = "Include blanks", AutoSize = true, Checked = (bool)Settings.Default["ChbBlank" + n] });
            }
            Button save = new Button { Name = "BtnSave", Text = "Save" };
            save.Click += BtnSave_Click;
            Button cancel = new Button { Name = "BtnCancel", Text = "Cancel" };
            cancel.Click += (s, e) => Close();
            table.Controls.Add(save);
            table.Controls.Add(cancel);
            Controls.Add(table);
            Load += EVAS_Load;
        }

        private void EVAS_Load(object sender, EventArgs e)
        {
            CenterToScreen();
            TopMost = true;
            if (!string.IsNullOrEmpty(ThisSourceField))
            {
                // Only the asked category's row stays: its controls are the five after its label.
                for (int i = 0; i < Categories.GetLength(0); i++)
                {
                    int at = table.Controls.IndexOfKey("Lbl" + Categories[i, 0]);
                    for (int c = at; c < at + 5; c++)
                    {
                        table.Controls[c].Visible = Categories[i, 0] == ThisSourceField;
                    }
                }
            }
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Categories.GetLength(0); i++)
            {
                string n = Categories[i, 3];
                Settings.Default[Categories[i, 2]] = table.Controls[Categories[i, 2]].Text;
                Settings.Default["CbENE" + n] = table.Controls["CbENE" + n].Text;
                Settings.Default["ChbBlank" + n] = ((CheckBox)table.Controls["ChbBlank" + n]).Checked;
                if (Categories[i, 4] != "")
                {
                    Settings.Default[Categories[i, 4]] = table.Controls["Btn" + Categories[i, 4]].Text;
                }
            }
            Settings.Default.Save();
            Close();
        }
    }
}
