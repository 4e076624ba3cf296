// Stand-in for the Office host: the ribbon interfaces of Office Core, plus plain classes that a
// host program (or a test) hands to the add-ins' ribbon callbacks.
using System;

namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
        void InvalidateControl(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        string Tag { get; }
        object Context { get; }
    }

    // The control a callback receives: the host sets Id and Tag from the ribbon XML.
    public class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
        public string Tag { get; set; }
        public object Context { get; set; }
    }

    // The ribbon handle given to onLoad: InvalidateControl tells the host which control to ask
    // its callbacks about again.
    public class RibbonUI : IRibbonUI
    {
        public event Action<string> ControlInvalidated;

        public void InvalidateControl(string ControlID)
        {
            ControlInvalidated?.Invoke(ControlID);
        }
    }
}
