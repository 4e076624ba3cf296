/*
 * Exposes a COM object that maps a command name to a ribbon or shared helper call, or returns a
 * stored setting.
 */
using System.Runtime.InteropServices;
#pragma warning disable 1591, 0108
namespace TelreTix
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through IAddInUtilities.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class AddInUtilities : StandardOleMarshalObject, IAddInUtilities
    {



        public object RouteToMethod(string method, object altdata = null)
        {

            // The two action cases return null after running; any unmatched name returns "Test".
            switch (method)
            {
                case "CBFilter":
                    MyRibbon.ClipboardFilter("NA");
                    break;
                case "Bookmark":
                    CommonFunctions.BookMark(altdata);
                    break;
                case "UsageField":
                    return Properties.Settings.Default.CAPF20;
                default:
                    return "Test";
            }

            return null;
        }
    }
}
