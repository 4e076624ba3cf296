// Stand-in for the Office host: the COM add-ins list. The host registers an add-in's automation object
// under its ProgID; the list is global, as every Office application on the machine sees the same add-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public class COMAddIns
    {
        static readonly List<COMAddIn> Registered = new List<COMAddIn>();

        public static void Register(string progId, object automationObject)
        {
            Registered.RemoveAll(a => string.Equals(a.ProgId, progId, StringComparison.OrdinalIgnoreCase));
            Registered.Add(new COMAddIn { ProgId = progId, Object = automationObject });
        }

        // By ProgID or 1-based position; an unknown one fails as COM does.
        public COMAddIn Item(ref object Index)
        {
            object index = Index;
            COMAddIn hit = index is int ? Registered.ElementAtOrDefault((int)index - 1)
                : Registered.FirstOrDefault(a => string.Equals(a.ProgId, Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
            if (hit == null)
            {
                throw new COMException("The add-in is not registered: " + index, unchecked((int)0x80004005));
            }
            return hit;
        }
    }

    public class COMAddIn
    {
        public string ProgId { get; internal set; }
        public dynamic Object { get; set; }
    }
}
