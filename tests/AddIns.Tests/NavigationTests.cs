/*
 * Starts TelreTix on a new copy of the sample project and clicks its bookmark, clipboard filter,
 * show all and find controls, checking the selected task, the visible tasks and the calculation
 * mode. ShownUniqueIDs reads what a filter leaves visible, and Type answers an input box.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeHost;
using Xunit;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace AddIns.Tests
{
    // Bookmarks, clipboard filter, find and show all in the MS Project add-in, on the sample project
    // (seven tasks; after its blank row, IDs and unique IDs differ).
    public class NavigationTests : AddInTest
    {
        private static Host StartOnSample()
        {
            // Each test gets its own folder, so changes made to the copy never reach the shared
            // sample.
            string dir = Paths.NewFolder();
            string file = Path.Combine(dir, "sample.xml");
            File.Copy(Path.Combine(Paths.Root, "stubs/data/sample.xml"), file);
            return Host.Start("TelreTix", file);
        }

        private static int[] ShownUniqueIDs(Host host)
        {
            // Null entries are blank rows and are skipped, leaving the unique IDs in view order.
            return host.Project.VisibleTasks.Cast<MSProject.Task>().Where(t => t != null).Select(t => t.UniqueID).ToArray();
        }

        [Fact]
        public void GoToBookmarkSelectsTheBookmarkedTaskAgain()
        {
            Host host = StartOnSample();
            // Row 3 is selected and bookmarked; the stored bookmark begins with unique ID 3 and a
            // dash.
            host.Select(new[] { 3 });
            host.Click("SetBookmark2");
            Assert.StartsWith("3-", TelreTix.Properties.Settings.Default.Bookmark2);
            host.Select(new[] { 5 });
            // After moving to row 5, going to the bookmark brings back unique ID 3.
            host.Click("GotoBookmark2");
            Assert.Equal(3, host.Project.ActiveCell.Task.UniqueID);
            // The Bookmark Clipboard Filter shows the bookmarked task.
            Dialogs.Answer(() => host.Click("CBFilter"), (f, text) => Dialogs.Press(f, "Yes"));
            Assert.Equal(new[] { 3 }, ShownUniqueIDs(host));
        }

        [Fact]
        public void ClipboardFilterShowsJustTheListedTasksNumberedInOrderAndShowAllBringsAllBack()
        {
            Host host = StartOnSample();
            // Unique IDs 7 and then 3, one per line.
            Clipboard.SetText("7\r\n3");
            Dialogs.Answer(() => host.Click("FilterImage"), (f, text) => Dialogs.Press(f, "Yes"));
            // The filter keeps the clipboard's order, and Number1 numbers the tasks 1 and 2 in
            // that order.
            Assert.Equal(new[] { 7, 3 }, ShownUniqueIDs(host));
            MSProject.PjField number = host.Project.FieldNameToFieldConstant("Number1");
            Assert.Equal("1", host.Project.ActiveProject.Tasks.UniqueID[7].GetField(number));
            Assert.Equal("2", host.Project.ActiveProject.Tasks.UniqueID[3].GetField(number));

            host.Click("ShowAll");
            // Show All brings back all seven tasks.
            Assert.Equal(7, ShownUniqueIDs(host).Length);

            // Declining the flagging leaves calculation automatic.
            Dialogs.Answer(() => host.Click("FilterImage"), (f, text) => Dialogs.Press(f, text.Contains("to Flag") ? "No" : "Yes"));
            Assert.Equal(MSProject.PjCalculation.pjAutomatic, host.Project.Calculation);

            // In a view of resources Show All fails; declining the task view leaves calculation automatic.
            host.Project.ViewApply("Resource Sheet");
            Dialogs.Answer(() => host.Click("ShowAll"), (f, text) => Dialogs.Press(f, "No"));
            Assert.Equal(MSProject.PjCalculation.pjAutomatic, host.Project.Calculation);
        }

        [Fact]
        public void FindUniqueIDSelectsThatTaskAndAnUnknownIDGivesTheMessage()
        {
            Host host = StartOnSample();
            // The input box gets 6, then OK.
            Dialogs.Answer(() => host.Click("SearchUID"), (f, text) => Type(f, "6"));
            Assert.Equal(6, host.Project.ActiveCell.Task.UniqueID);

            string message = null;
            Dialogs.Answer(() => host.Click("SearchUID"), (f, text) =>
            {
                // The dialog with a text box is the input box and gets 99; the other is the
                // not-found message, which is kept and closed with OK.
                if (f.Controls.OfType<TextBox>().Any()) Type(f, "99"); else { message = text; Dialogs.Press(f, "OK"); }
            });
            Assert.Contains("could not be found", message);
        }

        // Types into an input box and presses OK.
        private static void Type(Form f, string text)
        {
            // Fills the first text box found in the dialog.
            Dialogs.All(f).OfType<TextBox>().First().Text = text;
            Dialogs.Press(f, "OK");
        }
    }
}
