namespace WelviRix
{
    /// <summary>
    /// Global objects of the add-in: the loaded ThisAddIn, set by its Startup.
    /// </summary>
    internal sealed partial class Globals
    {
        internal static ThisAddIn ThisAddIn;
    }
}
