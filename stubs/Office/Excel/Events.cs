// Stand-in for the Excel host: the event handler types of workbooks and worksheets.
namespace Microsoft.Office.Interop.Excel
{
    public delegate void DocEvents_SelectionChangeEventHandler(Range Target);
    public delegate void DocEvents_ChangeEventHandler(Range Target);
    public delegate void WorkbookEvents_BeforeCloseEventHandler(ref bool Cancel);
    public delegate void WorkbookEvents_BeforeSaveEventHandler(bool SaveAsUI, ref bool Cancel);
    public delegate void WorkbookEvents_AfterSaveEventHandler(bool Success);
    public delegate void WorkbookEvents_SheetActivateEventHandler(object Sh);
    public delegate void WorkbookEvents_SheetDeactivateEventHandler(object Sh);
}
