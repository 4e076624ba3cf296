using System;
using Microsoft.Office.Tools;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    /// <summary>
    /// The add-in as Excel loads it: Startup hands the host's Application to every part and
    /// CreateRibbonExtensibilityObject gives the host the ribbon. PaneCollection holds the task panes.
    /// </summary>
    public partial class ThisAddIn
    {
        public Excel.Application Application;
        public CustomTaskPaneCollection PaneCollection = new CustomTaskPaneCollection();

        public ThisAddIn(Excel.Application application)
        {
            Application = application;
        }

        public void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Globals.ThisAddIn = this;
            MyRibbon.App = Application;
            CommonFunctions.App = Application;
            CobraImport.App = Application;
            ProjectImport.App = Application;
            VELLENOUserControl.App = Application;
        }

        public void RemoveTaskPanes()
        {
            while (PaneCollection.Count > 0)
            {
                PaneCollection.RemoveAt(0);
            }
        }

        public Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new MyRibbon();
        }
    }
}
