/*
 * Removes the text "Import" from column-1 labels in each area of the settings' resource range,
 * writing each area back in one block, then calls ProtectSheet with true on both the sheet and its
 * copy.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        /// <summary>
        /// Removes the "Import" flag from the resource labels.
        /// </summary>
        public void BCRUnflag()
        {
            CommonFunctions.BCRSettings bcrsettings = new CommonFunctions.BCRSettings(true, false);
            // When StopProcessing is set, the method returns before any sheet is changed or
            // protected.
            if (bcrsettings.StopProcessing)
            {
                return;
            }
            for (int j = 1; j <= bcrsettings.ResourceRange.Areas.Count; j++)
            {
                int startRow = bcrsettings.ResourceRange.Areas[j].Row;
                int rowCount = bcrsettings.ResourceRange.Areas[j].Rows.Count;
                int endRow = startRow + rowCount - 1;
                // Two columns always make a multi-cell range, so Value is a 1-based
                // two-dimensional array.
                Microsoft.Office.Interop.Excel.Range range = bcrsettings.BCRSheet.Range[bcrsettings.BCRSheet.Cells[startRow, 1], bcrsettings.BCRSheet.Cells[endRow, 2]];
                dynamic value = range.Value;
                for (int k = 1; k <= rowCount; k++)
                {
                    dynamic label = value[k, 1];
                    if (label != null)
                    {
                        if (Convert.ToString(label).Contains("Import"))
                        {
                            // Every occurrence is removed and spaces are kept, so "Import Labor"
                            // becomes " Labor".
                            label = label.Replace("Import", "");
                            value[k, 1] = label;
                        }
                    }
                }
                // Column 2 is written back exactly as it was read.
                range.Value = value;
            }
            bcrsettings.ProtectSheet(bcrsettings.BCRSheet, true);
            bcrsettings.ProtectSheet(bcrsettings.BCRCopySheet, true);
        }
    }
}
