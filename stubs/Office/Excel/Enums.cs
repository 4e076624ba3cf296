// Stand-in for the Excel host: the enumerations the add-ins use, with Excel's numeric values.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Each enumeration here carries only a few of Excel's members; others Excel has, such as
    /// xlCalculationSemiautomatic, have no counterpart.
    /// </summary>
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135 }
    public enum XlCellType { xlCellTypeFormulas = -4123, xlCellTypeVisible = 12 }
    public enum XlPasteType { xlPasteAll = -4104, xlPasteValues = -4163 }
    public enum XlPasteSpecialOperation { xlPasteSpecialOperationNone = -4142 }
    public enum XlFindLookIn { xlFormulas = -4123, xlValues = -4163 }
    public enum XlLookAt { xlWhole = 1, xlPart = 2 }
    public enum XlSearchDirection { xlNext = 1, xlPrevious = 2 }
    public enum XlSortOrder { xlAscending = 1, xlDescending = 2 }
    public enum XlCutCopyMode { xlCopy = 1, xlCut = 2 }
    public enum XlAutoFilterOperator { xlAnd = 1 }
    public enum XlInsertShiftDirection { xlShiftDown = -4121, xlShiftToRight = -4161 }
    public enum XlFormatConditionType { xlExpression = 2 }
    public enum XlFileAccess { xlReadWrite = 2, xlReadOnly = 3 }
}
