namespace WelviRix
{
    /// <summary>
    /// Global objects of the add-in: the loaded ThisAddIn, set by its Startup.
    /// </summary>
    internal sealed partial class Globals
    {
        internal static ThisAddIn ThisAddIn;
        // Whether the Edit Row Wizard last sent the sheet to its top (see ResetUsageWindowLocation).
        internal static bool IsWindowsTop;
    }
}
