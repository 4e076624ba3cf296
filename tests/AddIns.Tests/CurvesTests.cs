using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using OfficeHost;
using Xunit;

namespace AddIns.Tests
{
    // The Curves form as the Edit Row Wizard's Curves button opens it: a custom curve that totals
    // 100 is saved to its setting, one that does not is refused and put back.
    public class CurvesTests : AddInTest
    {
        [Fact]
        public void CustomCurveIsSavedOnlyWhenItTotals100()
        {
            // The Edit Row Wizard's small BCR workbook.
            string bcr = EditRowWizardTests.MakeBcr();
            Host host = Host.Start("WelviRix", bcr);
            host.Select(new[] { 4 });
            Dialogs.Answer(() => host.Click("BtnEAD"));
            Form pane = Application.OpenForms.Cast<Form>().Last(f => f.Text == "Edit Row Wizard");

            WelviRix.Properties.Settings settings = WelviRix.Properties.Settings.Default;
            int seen = Dialogs.Seen.Count;
            int points = 0;
            string refused = null;
            int emptyPoints = -1;
            Button curves = Dialogs.All(pane).OfType<Button>().First(b => b.Name == "BtnCurves");
            Dialogs.Answer(() => curves.PerformClick(), (form, text) =>
            {
                Control Get(string name) => Dialogs.All(form).First(c => c.Name == name);
                Get("TbCustomCurve3").Focus();
                Get("TbCustomCurve3").Text = "40, 30, 20, 10";
                Dialogs.Answer(() => ((Button)Get("BtnUpdateCurve")).PerformClick());
                points = ((Chart)Get("chart1")).Series[0].Points.Count;
                // The button is armed again by entering the box again.
                Get("TbBell").Focus();
                Get("TbCustomCurve3").Focus();
                Get("TbCustomCurve3").Text = "40, 30, 20";
                Dialogs.Answer(() => ((Button)Get("BtnUpdateCurve")).PerformClick());
                refused = Get("TbCustomCurve3").Text;
                // A box left empty charts nothing when it is entered again.
                Get("TbCustomCurve3").Text = "";
                Get("TbBell").Focus();
                Get("TbCustomCurve3").Focus();
                emptyPoints = ((Chart)Get("chart1")).Series[0].Points.Count;
                form.Close();
            });
            Assert.Equal("40, 30, 20, 10", settings.CustomCurve3);
            Assert.Equal(4, points);
            Assert.Equal("40, 30, 20, 10", refused);
            Assert.Equal(0, emptyPoints);
            string[] shown = Dialogs.Seen.Skip(seen).ToArray();
            Assert.Contains(shown, t => t.StartsWith("CustomCurve3 successfully updated"));
            Assert.Contains(shown, t => t.StartsWith("CustomCurve3 values do not total 100"));
        }
    }
}
