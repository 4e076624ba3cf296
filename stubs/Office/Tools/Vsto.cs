// Stand-in for the VSTO host: the factory and ribbon collection that the add-ins' generated
// Globals and ThisRibbonCollection use, and the namespaces they import.
namespace Microsoft.Office.Tools
{
    public class Factory
    {
        private readonly Ribbon.RibbonFactory ribbonFactory = new Ribbon.RibbonFactory();

        public Ribbon.RibbonFactory GetRibbonFactory()
        {
            return ribbonFactory;
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
    }

    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory)
        {
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    // Only named by the add-ins (type aliases); nothing is called on them.
    public interface Workbook
    {
    }

    public interface Worksheet
    {
    }
}

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    // The add-ins import this namespace but use none of its types.
    internal static class NamespaceAnchor
    {
    }
}
