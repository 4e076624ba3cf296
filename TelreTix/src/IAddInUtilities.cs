using System.Runtime.InteropServices;

namespace TelreTix
{
    /// <summary>
    /// The automation interface that other add-ins reach through COMAddIns (the Excel add-in calls
    /// RouteToMethod("CBFilter") on it).
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAddInUtilities
    {
        object RouteToMethod(string method, object altdata = null);
    }
}
