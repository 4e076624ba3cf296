/*
 * Starts each add-in in the host as Office would and checks that every ribbon control has an
 * existing onAction callback and a label, and that its image and pressed callbacks run without
 * throwing.
 */
using System;
using System.IO;
using System.Xml.Linq;
using ClosedXML.Excel;
using OfficeHost;
using Xunit;

namespace AddIns.Tests
{
    // Both add-ins start as Office starts them, with a ribbon whose every control reaches its callbacks.
    public class StartTests : AddInTest
    {
        private static void AssertEveryControlWired(Host host)
        {
            Assert.NotEmpty(host.Controls);
            foreach (XElement e in host.Controls)
            {
                // GetMethod with only a name finds public methods, so the callback must be public
                // on the ribbon class. The control's id names any failure.
                Assert.True(host.Ribbon.GetType().GetMethod((string)e.Attribute("onAction")) != null, (string)e.Attribute("id"));
                Assert.False(string.IsNullOrEmpty(host.Label(e)), (string)e.Attribute("id"));
                // These calls are made only so that an exception fails the test.
                host.Image(e);
                host.Pressed(e);
            }
        }

        [Fact]
        public void TelreTixStartsAndSelectedTasksOnlyStaysPressedAfterARestart()
        {
            Host host = Host.Start("TelreTix", Path.Combine(Paths.Root, "stubs/data/sample.xml"));
            AssertEveryControlWired(host);
            Assert.False(host.Pressed(host.Control("ChbSelTasks")));
            host.Click("ChbSelTasks");
            // Reloading from storage shows that the pressed state was saved; the second click
            // resets it.
            TelreTix.Properties.Settings.Default.Reload();
            Assert.True(host.Pressed(host.Control("ChbSelTasks")));
            host.Click("ChbSelTasks");
        }

        [Fact]
        public void WelviRixStartsOnAWorkbook()
        {
            string file = Path.Combine(Path.GetTempPath(), "start" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (XLWorkbook x = new XLWorkbook())
            {
                // The add-in must open this file, so the cell is read back from the sheet Excel
                // shows.
                x.AddWorksheet("Changes").Cell(2, 3).Value = "Task";
                x.SaveAs(file);
            }
            Host host = Host.Start("WelviRix", file);
            AssertEveryControlWired(host);
            Assert.Equal("Task", Convert.ToString(host.Excel.ActiveSheet.Cells[2, 3].Value2));
        }
    }
}
