/*
 * Sorts the detail rows of the BCR sheet and its copy sheet by the column of the active cell, in
 * either direction. Before sorting, each copy-sheet row is tagged with its sheet row number in a
 * tracking column just past the data, and the values that column held are saved. After sorting,
 * the sorted rows are paired with the saved values through a join, and the tracking column's
 * contents are written back. AutoFilter is switched off for the sort and restored afterwards, and
 * both sheets are reprotected on every path past the settings check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
	internal partial class CommonFunctions
	{
		public void BCRSort(string SortOrder)
		{
			var settings = new BCRSettings(true, false);
			if (settings.StopProcessing)
			{
				return;
			}

			Excel.XlSortOrder SortOrderType;
			// Only the exact string "ascending" gives an ascending sort; any other value,
			// including null, sorts descending.
			if (SortOrder == "ascending")
			{
				SortOrderType = Excel.XlSortOrder.xlAscending;
			}
			else
			{
				SortOrderType = Excel.XlSortOrder.xlDescending;
			}

			bool BCRFilterState = settings.BCRSheet.AutoFilterMode;
			settings.BCRSheet.AutoFilterMode = false;

			// Find the active cell column number
			var ActiveColumn = settings.ActiveRange.Column;
			// A column past ResourceSpreadFinishColumn is outside the sortable data, so both
			// sheets are reprotected before leaving.
			if (ActiveColumn > settings.ResourceSpreadFinishColumn)
			{
				MessageBox.Show(new Form() { TopMost = true }, @"Sort column greater than used column range");
				settings.ProtectSheet(settings.BCRSheet, true);
				settings.ProtectSheet(settings.BCRCopySheet, true);
				return;
			}

			// The tracking column sits just after the data (finish column 5 gives 6) and lies
			// inside both ranges, so its tags move with each row.
			var TrackingColumn = settings.ResourceSpreadFinishColumn + 1;
			Excel.Range workRange = settings.BCRSheet.Range[settings.BCRSheet.Cells[settings.StartDetailRow, 1]
				, settings.BCRSheet.Cells[settings.RowCount, TrackingColumn]];

			Excel.Range workRangeCopySheet = settings.BCRCopySheet.Range[settings.BCRCopySheet.Cells[settings.StartDetailRow, 1]
				, settings.BCRCopySheet.Cells[settings.RowCount, TrackingColumn]];

			// Formula arrays are 1-based, so adding RowOffset gives the sheet row: with
			// StartDetailRow 4, array row 1 is sheet row 4.
			var RowOffset = settings.StartDetailRow - 1;

			//Add row number column for tracking
			List<SortDetail> BeforeRowList = new List<SortDetail>();
			dynamic RowValues = workRange.Formula;
			for (int i = 1; i <= RowValues.GetUpperBound(0); i++)
			{
				RowValues[i, TrackingColumn] = i + RowOffset;
			}

			//Store before value for column 1
			BeforeRowList = new List<SortDetail>();
			dynamic WorkRangeCopyValues = workRangeCopySheet.Formula;
			// Each tracking cell is overwritten with its row number, and the value it held is kept
			// in BeforeRowList so it can be restored later.
			for (int i = 1; i <= WorkRangeCopyValues.GetUpperBound(0); i++)
			{
				object rowNumber = Convert.ToString(i + RowOffset);
				object priorValue = WorkRangeCopyValues[i, TrackingColumn];
				WorkRangeCopyValues[i, TrackingColumn] = i + RowOffset;
				BeforeRowList.Add(new SortDetail(i + RowOffset, null, priorValue, rowNumber));
			}

			workRangeCopySheet.Formula = WorkRangeCopyValues;

			workRange.Sort(workRange.Columns[ActiveColumn, Type.Missing], SortOrderType);
			workRangeCopySheet.Sort(workRangeCopySheet.Columns[ActiveColumn, Type.Missing], SortOrderType);
			List<SortDetail> AfterRowList = new List<SortDetail>();
			dynamic WorkRangeValues = workRangeCopySheet.Formula;
			for (int Irow = 1; Irow <= WorkRangeValues.GetUpperBound(0); Irow++)
			{
				List<object> RowDetail = new List<object>();
				object rowNumber = Convert.ToString(WorkRangeValues[Irow, TrackingColumn]);
				for (int iCol = 1; iCol <= WorkRangeValues.GetUpperBound(1); iCol++)
				{
					RowDetail.Add(WorkRangeValues[Irow, iCol]);
				}
				AfterRowList.Add(new SortDetail(Irow + RowOffset, RowDetail, "", rowNumber));
			}

			// Only entries whose RowNum matches in both lists survive the join, so Joined.Count
			// sets the height of the output.
			var Joined = AfterRowList.Join(BeforeRowList
				, after => after.RowNum
				, before => before.RowNum
				, (after, before) => new
				{
					after,
					before
				}).ToList();

			object[,] RowOutput = new object[Joined.Count, TrackingColumn];
			int iSortRow = 0;
			foreach (var itemPair in Joined)
			{
				// The loop copies RowDetail entries up to TrackingColumn - 1 only. With
				// TrackingColumn 6, columns 1–5 come from the sorted row and column 6 gets its
				// saved value back.
				RowOutput[iSortRow, TrackingColumn - 1] = itemPair.before.RowC1PriorValue;
				for (int i = 1; i < itemPair.after.RowDetail.Count(); i++)
				{
					RowOutput[iSortRow, i - 1] = itemPair.after.RowDetail[i - 1];
				}

				iSortRow += 1;
			}

			workRangeCopySheet.Formula = RowOutput;

			if (BCRFilterState)
			{
				// The filter is reapplied on the header row, which is the row just above
				// StartDetailRow.
				settings.BCRSheet.Rows[RowOffset.ToString() + ":" + RowOffset.ToString(), Type.Missing]
                   .AutoFilter(1, Type.Missing, Excel.XlAutoFilterOperator.xlAnd, Type.Missing, Type.Missing);
            }

			settings.ProtectSheet(settings.BCRSheet, true);
			settings.ProtectSheet(settings.BCRCopySheet, true);
		}
	}
}
