/*
 * Marks the selected rows of the change request sheet as imported by editing the first-column
 * marker of each row, then protects that sheet and its copy.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        /// <summary>Flags the selected change request rows as imported.</summary>
        public void BCRFlag()
        {
            BCRSettings set = new(true, false);
            if (set.StopProcessing)
            { return; }
            // Areas are 1-based, and each separate block of a multi-area selection is handled on
            // its own.
            for (int i = 1; i <= set.ResourceRange.Areas.Count; i++)
            {
                int startRow = set.ResourceRange.Areas[i].Row;
                int rows = set.ResourceRange.Areas[i].Rows.Count;
                int endRow = startRow + rows - 1;
                // Columns 1 and 2 are read in one call, so the block is edited in memory and
                // written back once at the end; only column 1 changes.
                Excel.Range markerCells = set.BCRSheet.Range[set.BCRSheet.Cells[startRow, 1], set.BCRSheet.Cells[endRow, 2]];
                dynamic markers = markerCells.Value;
                // This is reset for each area, so the warning shows at most once per area.
                bool warned = false;
                for (int r = 1; r <= rows; r++)
                {
                    var marker = markers[r, 1];
                    if (marker == null)
                    {
                        markers[r, 1] = "Import";
                    }
                    else
                    {
                        string text = Convert.ToString(marker);
                        if (!text.Contains("Import"))
                        {
                            if (!text.Contains("Add"))
                            {
                                marker = "Import";
                                // Appends to the existing text, so "Change" becomes
                                // "ChangeImport".
                                markers[r, 1] += marker;
                            }
                            else if (!warned)
                            {
                                warned = true;
                                // A new topmost form as owner keeps the dialog in front of Excel.
                                _ = MessageBox.Show(new Form() { TopMost = true }, 
                                    "You cannot Import Added Rows, they must be entered into MS Project manually. " +
                                    "Will continue to flag eligible rows.", "Warning", MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
                markerCells.Value = markers;
            }
            set.ProtectSheet(set.BCRSheet, true);
            set.ProtectSheet(set.BCRCopySheet, true);
        }
    }
}
