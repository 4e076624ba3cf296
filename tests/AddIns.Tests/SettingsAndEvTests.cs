/*
 * Drives the settings dialog and the EV form of the TelreTix add-in through a host started on the
 * small project below. Each test starts a host, clicks a ribbon button and answers the modal forms
 * that follow from one callback, which picks a branch by form type or caption. Later clicks are
 * posted with BeginInvoke so that they run inside the open dialog's own loop. Tests that change
 * the stored TelreTix settings put them back and save them, because every test reads the same
 * stored settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using OfficeHost;
using TelreTix;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

namespace AddIns.Tests
{
    // The settings dialog (BtnAppSettings) with FieldSelector, EVAS, export, import and restore,
    // and the EV tree form (BtnEV).
    public class SettingsAndEvTests : AddInTest
    {
        // A phase of two tasks: A done (baseline 1000, 40 h), B 40 % done and half through its
        // baseline at the status date (R1 2000, 80 h; R2 1000, 40 h).
        const string Xml = @"<Project Title=""EV"" StatusDate=""2024-01-19T17:00:00"">
  <Field Name=""Text2"" Alias=""Work Package"" /><View Name=""Gantt Chart"" Type=""Task"" />
  <Resource UniqueID=""1"" Name=""R1"" Type=""Work"" /><Resource UniqueID=""2"" Name=""R2"" Type=""Work"" />
  <Task UniqueID=""1"" Name=""Phase"" OutlineLevel=""1"" Start=""2024-01-08T08:00:00"" Finish=""2024-01-26T17:00:00"" />
  <Task UniqueID=""2"" Name=""A"" OutlineLevel=""2"" Start=""2024-01-08T08:00:00"" Finish=""2024-01-12T17:00:00"" PercentComplete=""100"" BaselineStart=""2024-01-08T08:00:00"" BaselineFinish=""2024-01-12T17:00:00"" Text2=""WP-1"">
    <Assignment ResourceUniqueID=""1"" Work=""2400"" Cost=""1200"" BaselineWork=""2400"" BaselineCost=""1000"" ActualWork=""2400"" ActualCost=""1200"" /></Task>
  <Task UniqueID=""3"" Name=""B"" OutlineLevel=""2"" Start=""2024-01-15T08:00:00"" Finish=""2024-01-26T17:00:00"" PercentComplete=""40"" BaselineStart=""2024-01-15T08:00:00"" BaselineFinish=""2024-01-26T17:00:00"">
    <Assignment ResourceUniqueID=""1"" Work=""4800"" Cost=""2000"" BaselineWork=""4800"" BaselineCost=""2000"" ActualWork=""1920"" ActualCost=""800"" />
    <Assignment ResourceUniqueID=""2"" Work=""2400"" Cost=""1000"" BaselineWork=""2400"" BaselineCost=""1000"" ActualWork=""960"" ActualCost=""400"" /></Task>
</Project>";

        /// <summary>
        /// One folder serves the whole class. Start rewrites p.xml in it on every call, so each
        /// host opens the same unchanged project.
        /// </summary>
        static readonly string Dir = Paths.NewFolder();

        static Host Start()
        {
            File.WriteAllText(Path.Combine(Dir, "p.xml"), Xml);
            return Host.Start("TelreTix", Path.Combine(Dir, "p.xml"));
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // First throws when no control of type T has that name, so a renamed control fails the
            // test at this lookup.
            return Dialogs.All(form).OfType<T>().First(c => c.Name == name);
        }

        // Clicks a button of the settings dialog as a user does: on its tab.
        static void Click(Form form, string name)
        {
            Button b = Find<Button>(form, name);
            // The button's grandparent must be a TabPage or the cast throws. Selecting that tab
            // first shows the button before it is clicked.
            Find<TabControl>(form, "tabCPProperties").SelectedTab = (TabPage)b.Parent.Parent;
            b.PerformClick();
        }

        // Runs a click later on the form's own loop, so the dialogs it opens can be answered too.
        static void Later(Form form, Action action)
        {
            // BeginInvoke only posts the action and returns at once. The answering callback can
            // then return, the modal form keeps pumping, and the action runs inside that loop,
            // where the dialogs it opens reach the same callback.
            form.BeginInvoke(action);
        }

        static double[] Figures(EVTreeRow m)
        {
            // Each figure is rounded to two places so that ratios such as an SPI of 0.88 compare
            // exactly with the literals.
            return new[] { m.BAC, m.BCWP, m.BCWS, m.SV, m.SPI, m.ETC, m.BACHours, m.BCWPHours, m.BCWSHours, m.SVHours, m.ETCHours }.Select(v => Math.Round(v, 2)).ToArray();
        }

        [Fact]
        public void EvFormShowsTheLevelsExpandsCollapsesAndExports()
        {
            Host host = Start();
            // Selecting ID 1, the phase, makes it the single root of the tree.
            host.Select(new[] { 1 });
            host.Click("BtnEV");
            EV ev = Application.OpenForms.OfType<EV>().Last();
            TreeListView tree = Dialogs.All(ev).OfType<TreeListView>().Single();
            EVTreeRow total = tree.Roots.Cast<EVTreeRow>().Single();
            // Traced from the XML: BAC 4000 = 1000 + 2000 + 1000. BCWP 2200 = A's 1000 plus 40 %
            // of B's 3000. BCWS 2500 = 1000 plus half of 3000. SV = 2200 − 2500 = −300, SPI = 2200
            // / 2500 = 0.88, ETC = 4000 − 2200 = 1800. The hours follow the same pattern from 40 +
            // 80 + 40 = 160.
            Assert.Equal(new[] { 4000, 2200, 2500, -300, 0.88, 1800, 160, 88, 100, -12, 72 }, Figures(total));
            Assert.Equal(new[] { "2 - A", "3 - B" }, total.Children.Select(c => c.Level));
            // B alone earns 40 % of 3000, which is 1200, against 1500 planned. Its 120 hours give
            // 48 earned and 60 planned.
            Assert.Equal(new[] { 3000, 1200, 1500, -300, 0.8, 1800, 120, 48, 60, -12, 72 }, Figures(total.Children[1]));
            Assert.Equal(new[] { "R1", "R2" }, total.Children[1].Children.Select(c => c.Level));
            // R1 on B: 40 % of 2000 is 800, half is 1000 planned, and its 80 hours give 32 earned
            // and 40 planned.
            Assert.Equal(new[] { 2000, 800, 1000, -200, 0.8, 1200, 80, 32, 40, -8, 48 }, Figures(total.Children[1].Children[0]));

            Assert.Single(tree.Items);
            tree.SelectedObject = total;
            tree.ContextMenuStrip.Items["expandAllChildrenToolStripMenuItem"].PerformClick();
            // Six rows: the total, A with its R1, and B with R1 and R2.
            Assert.Equal(6, tree.Items.Count);
            tree.ContextMenuStrip.Items["collapseAllToolStripMenuItem"].PerformClick();
            Assert.Single(tree.Items);
            // The click runs inside Dialogs.Answer so the completion message can be answered; its
            // text is then looked up in Dialogs.Seen.
            Dialogs.Answer(() => tree.ContextMenuStrip.Items["exportDataToExcelToolStripMenuItem"].PerformClick());
            Assert.Contains("Export Complete. MS Excel file created.", Dialogs.Seen);
            ev.Close();

            // The export leaves its workbook open in the newest Excel instance, on a sheet named
            // EV. Row 1 holds the headers and row 2 the total.
            XL.Worksheet ws = XL.Application.Instances.Last().ActiveWorkbook.Worksheets["EV"];
            Assert.Equal("BAC", ws.Cells[1, 6].Value);
            Func<int, double> cell = c => Math.Round(Convert.ToDouble((object)ws.Cells[2, c].Value), 2);
            // Columns 6 to 13 hold the total's cost and hour figures in the order of Figures
            // without the ETCs, and column 16 holds the cost ETC.
            Assert.Equal(new[] { 4000, 2200, 2500, -300, 0.88, 160, 88, 100, 1800 }, new[] { 6, 7, 8, 9, 10, 11, 12, 13, 16 }.Select(cell));
            // Row 7, the sixth row below the headers, carries R2 in column 29.
            Assert.Equal("R2", ws.Cells[7, 29].Value);
        }

        [Fact]
        public void SettingsDialogHasItsControlsAndAFieldChosenStaysAfterARestart()
        {
            Host host = Start();
            // This stored location must still be there after the Location dialog is cancelled.
            TelreTix.Properties.Settings.Default.QBDLocation = "q.txt";
            List<FieldInfo> missing = null;
            string shown = null;
            int curves = 0;
            Dialogs.Answer(() => host.Click("BtnAppSettings"), (form, text) =>
            {
                if (form is SoltaBexProperties)
                {
                    List<Control> all = Dialogs.All(form).ToList();
                    // Reflection lists every private instance field whose type is a Control and
                    // whose value is not among the form's controls. A control that was created but
                    // never placed on the form therefore makes the list non-empty.
                    missing = typeof(SoltaBexProperties).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Control).IsAssignableFrom(f.FieldType) && !all.Contains(f.GetValue(form))).ToList();
                    Later(form, () =>
                    {
                        // This click opens the FieldSelector handled below. Afterwards the
                        // button's text shows the field that was chosen.
                        Click(form, "BtnCAPA");
                        shown = Find<Button>(form, "BtnCAPA").Text;
                        Click(form, "BtnResetBars");
                        Click(form, "BtnCurves");
                        // Curves stays open after its click, so counting open Curves forms tells
                        // how many times it was shown.
                        curves = Application.OpenForms.OfType<WelviRix.Curves>().Count();
                        // This opens the dialog captioned Location, which the branch below
                        // cancels.
                        Click(form, "BrnQBDWeb");
                        form.Close();
                    });
                }
                else if (text == "Location")
                {
                    Dialogs.Press(form, "Cancel");
                }
                else if (form is FieldSelector)
                {
                    // The field is chosen by its combo text, and Update is posted so that the
                    // selector closes through its own loop.
                    Find<ComboBox>(form, "CbField").Text = "Text2 (Work Package)";
                    Later(form, () => Find<Button>(form, "BtnUpdate").PerformClick());
                }
            });
            Assert.Empty(missing);
            Assert.Equal("Text2 (Work Package)", shown);
            Assert.Equal(1, curves);
            Assert.Equal("q.txt", TelreTix.Properties.Settings.Default.QBDLocation);
            Application.OpenForms.OfType<WelviRix.Curves>().Single().Close();
            // A new Settings instance reads the stored values, so this shows that the choice was
            // saved and not only held in Default.
            Assert.Equal("Text2 (Work Package)", new TelreTix.Properties.Settings().CAPF1);
            // Both settings are put back and saved because all tests share the stored settings.
            TelreTix.Properties.Settings.Default.CAPF1 = "Text1 ()";
            TelreTix.Properties.Settings.Default.QBDLocation = "";
            TelreTix.Properties.Settings.Default.Save();
        }

        [Fact]
        public void SettingsExportedChangedAndImportedComeBackAndRestoreGivesTheDefaults()
        {
            Host host = Start();
            TelreTix.Properties.Settings s = TelreTix.Properties.Settings.Default;
            // These saved starting values are what the export must capture.
            s.CAPF2 = "Text7 ()";
            s.ChbPA = true;
            s.Save();
            string file = Path.Combine(Dir, "settings.txt");
            int opened = 0;
            bool importedPA = false;
            string importedCAPF2 = null;
            Dialogs.Answer(() => host.Click("BtnAppSettings"), (form, text) =>
            {
                // The prefix ++ runs only when the form is a SoltaBexProperties, since && skips
                // its right side after a false left side. So opened counts each opening exactly
                // once: 1, then 2, then 3.
                if (form is SoltaBexProperties && ++opened == 1)
                {
                    Later(form, () =>
                    {
                        // The export runs while CAPF2 is Text7 (), then different values are
                        // saved, so only a working import can bring Text7 () back.
                        Click(form, "BtnExportSettings");
                        s.CAPF2 = "Text9 ()";
                        s.ChbPA = false;
                        s.Save();
                        Click(form, "BtnLoadSettings");
                    });
                }
                else if (form is SoltaBexProperties && opened == 2)
                {
                    // On the next opening of the dialog, the check box and CAPF2 show whether the
                    // import took effect.
                    importedPA = Find<CheckBox>(form, "ChbPA").Checked;
                    importedCAPF2 = s.CAPF2;
                    // The third opening, after Restore, is closed by the branch below.
                    Later(form, () => Click(form, "BrnRestoreSettings"));
                }
                else if (form is SoltaBexProperties)
                {
                    form.Close();
                }
                else if (text == "Save settings to a text file")
                {
                    // Both file dialogs get the same path, so the import reads the file that the
                    // export wrote.
                    Dialogs.Choose(form, file);
                }
                else if (text == "Open")
                {
                    Dialogs.Choose(form, file);
                }
                else
                {
                    // The restore confirmation gets Yes; every other message, the import success
                    // included, gets OK.
                    Dialogs.Press(form, text.Contains("restore defaults?") ? "Yes" : "OK");
                }
            });
            // The export writes one name,value line per setting.
            Assert.Contains("CAPF2,Text7 ()", File.ReadAllLines(file));
            Assert.Contains("Settings imported successfully!", Dialogs.Seen);
            Assert.True(importedPA);
            Assert.Equal("Text7 ()", importedCAPF2);
            Assert.Equal(3, opened);
            // After the restore, CAPF2 is Text2 () and ChbPA is false, which differ from both the
            // exported and the changed values.
            Assert.Equal("Text2 ()", s.CAPF2);
            Assert.False(s.ChbPA);
        }

        [Fact]
        public void EvasDefinitionsAreEditedAndSaved()
        {
            Host host = Start();
            bool othersHidden = false;
            Dialogs.Answer(() => host.Click("BtnAppSettings"), (form, text) =>
            {
                if (form is SoltaBexProperties)
                {
                    Later(form, () =>
                    {
                        // This click opens the EVAS form handled below, and then the settings
                        // dialog is closed.
                        Click(form, "BtnDefineWP");
                        form.Close();
                    });
                }
                else if (form is EVAS)
                {
                    // This is true only when the work-package combo shows and the discrete combo
                    // is hidden.
                    othersHidden = !Find<ComboBox>(form, "CbDiscrete").Visible && Find<ComboBox>(form, "CbWP").Visible;
                    Find<ComboBox>(form, "CbWP").Text = "WP-1[OR]WP-2";
                    Find<ComboBox>(form, "CbENE4").SelectedItem = "Equals[OR]Equals (For 2+ Equal conditions)";
                    Find<CheckBox>(form, "ChbBlank4").Checked = true;
                    Dialogs.Press(form, "Save");
                }
            });
            Assert.True(othersHidden);
            // A fresh Settings instance reads back the saved values of all three fields.
            TelreTix.Properties.Settings saved = new TelreTix.Properties.Settings();
            Assert.Equal(new object[] { "WP-1[OR]WP-2", "Equals[OR]Equals (For 2+ Equal conditions)", true }, new object[] { saved.CbWP, saved.CbENE4, saved.ChbBlank4 });
            // The shared stored values are restored for later tests.
            TelreTix.Properties.Settings.Default.CbWP = "";
            TelreTix.Properties.Settings.Default.CbENE4 = "Equals";
            TelreTix.Properties.Settings.Default.ChbBlank4 = false;
            TelreTix.Properties.Settings.Default.Save();
        }
    }
}
