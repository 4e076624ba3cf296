/*
 * Loads the worksheet row picked by the settings object into the task pane so it can be edited. It
 * reads a BCRSettings snapshot first, and stops with the pane hidden if that snapshot says to
 * stop. Otherwise it works out the previous and next visible rows for navigation and caches column
 * numbers and cell references for the working row. It then reads the row and its header into
 * arrays, fills and enables the controls, and builds QueuedData as a text snapshot of the loaded
 * values. At the end it reactivates the user's column and protects both sheets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    public partial class VELLENOUserControl : UserControl
    {
        // This sub gets called when the selected cell changes and when refresh button is clicked
        public void UpdateTaskPane()
        {
            FormVisible = true;
            // Every later value comes from this settings object. When StopProcessing is set, the
            // method returns with the pane hidden and every field still holding the previous
            // call's values.
            CommonFunctions.BCRSettings sht1RowSettings = new CommonFunctions.BCRSettings(UpdateColumns: true, PromptCopy: true);
            if (sht1RowSettings.StopProcessing == true)
            {
                FormVisible = false;
                return;
            }

            BCRSheet = sht1RowSettings.BCRSheet;
            // The column is captured here so the same column on the working row can be activated
            // again at the end.
            int selectedColumn = App.ActiveCell.Column;

            StatusDate = Convert.ToDateTime(sht1RowSettings.StatusDateRange.Value).Date;
            // StatusDate becomes the last second of the status day and StatusDateBOD its first
            // second. A status value of day D at 10:00 gives D 23:59:59 and D 00:00:00.
            StatusDate = new DateTime(StatusDate.Year, StatusDate.Month, StatusDate.Day, 23, 59, 59);
            StatusDateBOD = new DateTime(StatusDate.Year, StatusDate.Month, StatusDate.Day, 0, 0, 0);
            PastCellValue = sht1RowSettings.PastCellValue;
            WorkingRow = sht1RowSettings.CurrentRange.Row;
            BtnUpdateRow.Text = "Update Row " + WorkingRow;
            // Each area is a block of consecutive visible rows, so a filter that hides rows splits
            // the used range into several areas.
            Excel.Areas areas = BCRSheet.UsedRange.EntireRow.SpecialCells(Excel.XlCellType.xlCellTypeVisible).Areas;

            // With a single area, the neighbours are just the adjacent rows, and the range checks
            // below turn off a button when a neighbour falls outside the body rows.
            if (areas.Count == 1)
            {
                PreviousRow = WorkingRow - 1;
                NextRow = WorkingRow + 1;
            }
            else
            {
                // Areas are in row order. The last area starting above the working row sets
                // PreviousRow: its last row when the whole area lies above, otherwise the row just
                // above the working row. The first area ending below the working row sets NextRow
                // and stops the scan. Example: areas 5-10 and 15-20 with row 8 selected give 7 and
                // 9; with row 15 selected they give 10 and 16. With no visible row above or below
                // the working row, the button on that side ends the table.
                PreviousRow = 0;
                // Starting one past RowCount means the Next button ends up disabled when no
                // visible area lies below the working row.
                NextRow = sht1RowSettings.RowCount + 1;
                // Excel collections are indexed from 1, so the loop runs from 1 through Count
                // inclusive.
                for (int i = 1; i <= areas.Count; i++)
                {
                    int areaRow = areas[i].Row;
                    int areaRows = areas[i].Rows.Count;
                    // An area starting at row 15 with 6 rows ends at row 20.
                    int areaLastRow = areaRow + areaRows - 1;
                    if (areaRow < WorkingRow)
                    {
                        PreviousRow = areaRow;
                        if (areaLastRow < WorkingRow)
                        {
                            PreviousRow = areaLastRow;
                        }
                        else { PreviousRow = WorkingRow - 1; }
                    }
                    if (areaLastRow > WorkingRow)
                    {
                        NextRow = areaLastRow;
                        if (areaRow > WorkingRow)
                        {
                            NextRow = areaRow;
                            break;
                        }
                        else
                        {
                            NextRow = WorkingRow + 1;
                            break;
                        }
                    }
                }
            }

            BtnPrevious.Enabled = true;
            BtnPrevious.Text = "<< Row " + PreviousRow;
            // A previous row above StartDetailRow is the header row or row 0 from the filtered
            // scan, so there is nothing to step back to.
            if (PreviousRow < sht1RowSettings.StartDetailRow)
            {
                BtnPrevious.Enabled = false;
                BtnPrevious.Text = "Start";
            }
            BtnNext.Enabled = true;
            BtnNext.Text = "Row " + NextRow + " >>";
            // RowCount is the last body row; rows past it are the footer, so there is nothing to
            // step on to.
            if (NextRow > sht1RowSettings.RowCount)
            {
                BtnNext.Enabled = false;
                BtnNext.Text = "End";
            }

            ResourceSpreadStartColumn = sht1RowSettings.ResourceSpreadStartColumn;
            ResourceSpreadFinishColumn = sht1RowSettings.ResourceSpreadFinishColumn;

            LblType.Text = $"-Row {WorkingRow} queued for updates";
            BtnUpdateRow.Text = "Update Row " + WorkingRow;
            CurrentDate = DateTime.Now;
            // CurrentDate is today at midnight and is the fallback for any start or finish that
            // cannot be read as a date.
            CurrentDate = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, 0, 0, 0);
            TaskNameColumnNum = sht1RowSettings.TaskNameColumnNum;
            EVTColumnNum = sht1RowSettings.EVTColumnNum;
            UsageTypeColumnNum = sht1RowSettings.UsageTypeColumnNum;
            TaskFirstInstanceColumnNum = sht1RowSettings.TaskFirstInstanceColumnNumber;
            PercentCompleteColumnNum = sht1RowSettings.PercentCompleteColumn;
            TaskStartColumnNum = sht1RowSettings.TaskStartColumn;
            TaskFinishColumnNum = sht1RowSettings.TaskFinishColumn;
            ResourceNameColumnNum = sht1RowSettings.ResourceNameColumnNumber;
            ResourceUsageColumnNum = sht1RowSettings.UsageColumnNum;
            MultiuseColumnNum = sht1RowSettings.MultiuseColumnNumber;
            LastPEColumnNum = sht1RowSettings.ResourceSpreadFinishColumn;
            // These cell references to the working row are stored in fields so that other members
            // of the control can write back to the same cells.
            TaskNameCell = BCRSheet.Cells[WorkingRow, TaskNameColumnNum];
            EVTCell = BCRSheet.Cells[WorkingRow, EVTColumnNum];
            UsageTypeCell = BCRSheet.Cells[WorkingRow, UsageTypeColumnNum];
            TaskFirstInstanceCell = BCRSheet.Cells[WorkingRow, TaskFirstInstanceColumnNum];
            PercentCompleteCell = BCRSheet.Cells[WorkingRow, PercentCompleteColumnNum];
            TaskStartCell = BCRSheet.Cells[WorkingRow, TaskStartColumnNum];
            TaskFinishCell = BCRSheet.Cells[WorkingRow, TaskFinishColumnNum];
            ResourceNameCell = BCRSheet.Cells[WorkingRow, ResourceNameColumnNum];
            UsageCell = BCRSheet.Cells[WorkingRow, ResourceUsageColumnNum];
            MultiuseCell = BCRSheet.Cells[WorkingRow, MultiuseColumnNum];
            // This reference is to row 1 of the last spread column, not to the working row.
            LatestPEDateCell = BCRSheet.Cells[1, LastPEColumnNum];
            // Column 1 of the working row is checked below for "Add" to decide whether the
            // resource can be changed.
            EditRow = BCRSheet.Cells[WorkingRow, 1];
            PEDates = sht1RowSettings.PEDateRange;
            AvailableHours = sht1RowSettings.AvailableHoursRange;
            ResourceRange = BCRSheet.Range[BCRSheet.Cells[WorkingRow, ResourceSpreadStartColumn], BCRSheet.Cells[WorkingRow, ResourceSpreadFinishColumn]];
            // DisplayFormat gives the fill as shown on screen, including conditional formatting,
            // so the buttons match what the user sees.
            BtnPCColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(PercentCompleteCell.DisplayFormat.Interior.Color));
            BtnStartColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(TaskStartCell.DisplayFormat.Interior.Color));
            BtnFinishColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(TaskFinishCell.DisplayFormat.Interior.Color));
            BtnUsageColor.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(UsageCell.DisplayFormat.Interior.Color));
            BtnResourceEnabled.BackColor = ConvertExcelColorToRGB(Convert.ToInt32(ResourceNameCell.DisplayFormat.Interior.Color));

            // The range starts at column 1, so the 1-based array from Value can be indexed by the
            // sheet's own column numbers. For example, CurrentRowData[1, TaskNameColumnNum] is the
            // task name cell.
            Excel.Range currentRowRange = BCRSheet.Range[BCRSheet.Cells[WorkingRow, 1], BCRSheet.Cells[WorkingRow, ResourceSpreadFinishColumn]];
            // The header row is taken to be the row just above the first detail row.
            Excel.Range headerRowRange = BCRSheet.Range[BCRSheet.Cells[sht1RowSettings.StartDetailRow - 1, 1], BCRSheet.Cells[sht1RowSettings.StartDetailRow - 1, ResourceSpreadFinishColumn]];

            CurrentRowData = currentRowRange.Value;
            HeaderRowData = headerRowRange.Value;

            TaskName = CurrentRowData[1, TaskNameColumnNum];
            EVT = CurrentRowData[1, EVTColumnNum];
            PC = CurrentRowData[1, PercentCompleteColumnNum];
            UsageType = CurrentRowData[1, UsageTypeColumnNum];

            object taskFirstInstance = CurrentRowData[1, TaskFirstInstanceColumnNum];
            // The column holds either a Boolean or a row number. "True" gives true and 0, "12"
            // gives false and 12, and a blank gives false and 0.
            if (Convert.ToString(taskFirstInstance) == "True")
            {
                TaskFirstInstanceBool = true;
            }
            else
            {
                TaskFirstInstanceBool = false;
            }
            if (int.TryParse(Convert.ToString(taskFirstInstance), out int useRowNum))
            {
                TaskFirstInstanceRowNumber = Convert.ToInt32(taskFirstInstance);
            }
            else
            {
                TaskFirstInstanceRowNumber = 0;
            }

            Resource = CurrentRowData[1, ResourceNameColumnNum];

            Start = CurrentRowData[1, TaskStartColumnNum];
            // A start or finish is kept as its date, even when the cell holds date text, and an
            // unparseable one is replaced with today at midnight. That way the date comparisons
            // and ToString("MM/dd/yyyy") calls below have a date to work on.
            if (!DateTime.TryParse(Convert.ToString(Start), out DateTime myTestDateS))
            {
                myTestDateS = CurrentDate;
            }
            Start = myTestDateS;
            Finish = CurrentRowData[1, TaskFinishColumnNum];
            if (!DateTime.TryParse(Convert.ToString(Finish), out DateTime myTestDateF))
            {
                myTestDateF = CurrentDate;
            }
            Finish = myTestDateF;


            Usage = CurrentRowData[1, ResourceUsageColumnNum];
            double usageReal = 0d;

            if (Double.TryParse(Convert.ToString(Usage), out double myTestDouble))
            {
                // A usage that does not parse stays 0, and a numeric usage is rounded to two
                // decimals, so 7.126 becomes 7.13.
                usageReal = Math.Round(Convert.ToDouble(Usage), 2);
            }

            Multiuse = CurrentRowData[1, MultiuseColumnNum];
            TbName.Text = Convert.ToString(TaskName);
            TbEVT.Text = Convert.ToString(EVT);
            PercentCompleteT100 = 0;
            if (Double.TryParse(Convert.ToString(PC), out double myTestDoublePC))
            {
                // Percent complete is stored as a fraction and shown on a 0–100 scale, so 0.25
                // becomes 25. Text that does not parse shows 0.
                PercentCompleteT100 = Convert.ToDouble(PC) * 100;
            }

            TbPC.Text = Convert.ToString(PercentCompleteT100);
            List<string> comboBoxUsageType = new List<string>() { "Hours", "Currency" };
            CbUsageType.DataSource = comboBoxUsageType;
            string loadUsageType = Convert.ToString(UsageType);
            // Only "Work" maps to Hours, and any other value, including a blank, maps to Currency.
            // If the lookup still finds nothing, the first entry is selected.
            if (loadUsageType == "Work") { loadUsageType = "Hours"; } else { loadUsageType = "Currency"; }
            int indexValue = CbUsageType.FindStringExact(Convert.ToString(loadUsageType));
            if (indexValue < 0)
            {
                CbUsageType.SelectedIndex = 0;
            }
            else
            {
                CbUsageType.SelectedIndex = indexValue;
            }
            CbCurve.DataSource = new List<string> { "Current Profile (Default)", "Available Hours (Recommended)", "Full Time Equivalents", "Equally By Period", "Back Load", "Front Load", "Bell", "Camel", "Duck", "Reverse Duck", "Custom 1", "Custom 2", "Custom 3", "Custom 4", "Custom 5", "Custom 6", "Custom 7", "Custom 8", "Custom 9", "Custom 10" };
            TbUsage.Text = Convert.ToString(usageReal);
            TbNotes.Text = Convert.ToString(Multiuse);
            string startString = Convert.ToString(Start);
            string finishString = Convert.ToString(Finish);
            // Both values must parse. If either fails, both pickers are set to today and a topmost
            // message box explains the substitution.
            if (DateTime.TryParse(startString, out DateTime myDateStart) && DateTime.TryParse(finishString, out DateTime myDatefinish))
            {
                DTPStart.Value = Convert.ToDateTime(startString);
                DTPFinish.Value = Convert.ToDateTime(finishString);
            } else
            {
                DTPStart.Value = CurrentDate;
                DTPFinish.Value = CurrentDate;
                MessageBox.Show(new Form { TopMost = true }, $"Could not convert {startString} or {finishString} to Dates\r\n\r\nStart and Finish will be populated with today's date");
            }

            // Task-level fields stay editable when the row is a first instance or carries no row
            // number. A row that points to another row gets these fields disabled and the x icon.
            if (TaskFirstInstanceBool || TaskFirstInstanceRowNumber == 0)
            {
                TbName.Enabled = true;
                TbEVT.Enabled = true;
                TbPC.Enabled = true;
                BtnPCColor.Enabled = true;
                DTPStart.Enabled = true;
                DTPFinish.Enabled = true;
                CbUsageType.Enabled = true;
                BtnTaskRowMessage.Image = Properties.Resources.help16;
                BtnStartColor.Image = Properties.Resources.help16;
                BtnFinishColor.Image = Properties.Resources.help16;
            }
            else
            {
                TbName.Enabled = false;
                TbEVT.Enabled = false;
                TbPC.Enabled = false;
                BtnPCColor.Enabled = false;
                DTPStart.Enabled = false;
                DTPFinish.Enabled = false;
                CbUsageType.Enabled = false;
                BtnTaskRowMessage.Image = Properties.Resources.x16;
            }

            // The rates list is read only while the combo box is empty, so later calls reuse the
            // list built the first time.
            if (CbResources.Items.Count == 0)
            {
                int ratesSheetRows = sht1RowSettings.BCRPrimaryRatesSheet.UsedRange.Rows.Count;

                // The range runs from row 2 to the used row count, so the header in row 1 is
                // skipped. Two columns are read so that a single data row still gives an array;
                // only column 1 is listed.
                dynamic ratesDataArray = sht1RowSettings.BCRPrimaryRatesSheet.Range[sht1RowSettings.BCRPrimaryRatesSheet.Cells[2 , 1], sht1RowSettings.BCRPrimaryRatesSheet.Cells[ratesSheetRows, 2]].Value;
                List<string> ratesDropDown = new List<string>();

                int j = 1;
                // For a 1-based array, GetUpperBound(0) is the number of data rows. With 10 used
                // rows, rows 2 to 10 give 9 entries, and the three fixed entries follow them.
                while( j <= ratesDataArray.GetUpperBound(0))
                {
                    ratesDropDown.Add(Convert.ToString(ratesDataArray[j, 1]));
                    j++;
                }
                ratesDropDown.Add("Unknown");
                ratesDropDown.Add("NA");
                ratesDropDown.Add("New");
                CbResources.DataSource = ratesDropDown;
            }

            // A resource that is not in the list selects index 0, the first rate name, so the
            // combo box never shows the cell's unknown value.
            int setSelectedIndex = CbResources.FindStringExact(Convert.ToString(Resource));
            if (setSelectedIndex < 0)
            {
                CbResources.SelectedIndex = 0;
            }
            else
            {
                CbResources.SelectedIndex = setSelectedIndex;
            }

            string isBlank = Convert.ToString(EditRow.Value);
            bool addFound = false;
            // Contains is case-sensitive, so only text holding "Add" in that exact case unlocks
            // the resource choice.
            if (isBlank != null && isBlank.Contains ("Add") )
            { 
                    addFound = true;
            }
            if (addFound)
            {
                CbResources.Enabled = true;
            }
            else
            {
                CbResources.Enabled = false;
            }

            // Each null field is replaced with the text "null" so that every field leaves a
            // visible mark in the concatenated snapshot.
            if (TaskName == null) { TaskName = "null"; }
            if (EVT == null) { EVT = "null"; }
            if (UsageType == null) { UsageType = "null"; }
            if (PC == null) { PC = "null"; }
            if (Resource == null) { Resource = "null"; }
            if (Multiuse == null) { Multiuse = "null"; }
            // QueuedData joins the loaded values into one string, with both dates written as
            // MM/dd/yyyy and the rounded usage.
            QueuedData = TaskName + EVT + UsageType + PC + Resource + Start.ToString("MM/dd/yyyy") + Finish.ToString("MM/dd/yyyy") + usageReal + Multiuse;
            // Activating the cell puts the selection back on the captured column, now on the
            // working row.
            BCRSheet.Cells[WorkingRow, selectedColumn].Activate();
            // Both the BCR sheet and the copy sheet are protected only after all reads from them
            // are done.
            sht1RowSettings.ProtectSheet(BCRSheet, true);
            sht1RowSettings.ProtectSheet(sht1RowSettings.BCRCopySheet, true);
        }
    }
}
