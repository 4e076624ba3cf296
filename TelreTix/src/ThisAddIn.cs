using System;
using Office = Microsoft.Office.Core;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace TelreTix
{
    /// <summary>
    /// The add-in as MS Project loads it: Startup hands the host's Application to every part,
    /// CreateRibbonExtensibilityObject gives the host the ribbon, and RequestComAddInAutomationService
    /// the object that other add-ins reach through COMAddIns.
    /// </summary>
    public partial class ThisAddIn
    {
        public MSProject.Application Application;
        private AddInUtilities utilities;

        public ThisAddIn(MSProject.Application application)
        {
            Application = application;
        }

        public void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Globals.ThisAddIn = this;
            MyRibbon.App = Application;
            CommonFunctions.App = Application;
            EVASCommon.App = Application;
            EV.App = Application;
            SoltaBexProperties.App = Application;
            FieldSelector.App = Application;
            CAP.App = Application;
            Checks.App = Application;
            Progress.App = Application;
        }

        public Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new MyRibbon();
        }

        public object RequestComAddInAutomationService()
        {
            if (utilities == null)
            {
                utilities = new AddInUtilities();
            }
            return utilities;
        }
    }
}
