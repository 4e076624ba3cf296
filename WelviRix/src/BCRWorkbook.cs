using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelviRix
{
    /// <summary>
    /// Writes the change-request (BCR) workbook that the BCR tools and BCRSettings work on, from CAP
    /// pivot rows (one per task, resource and period). The Cobra CAP import and the MS Project BCR,
    /// FCR and EV reports both use it. Their pivot, earned-value and rate buildup classes share
    /// member names, so the rows are read by name.
    /// </summary>
    public static class BCRWorkbook
    {
        // The Changes and Copy sheets: rows 1-2 are the header (row 1 also holds the row count,
        // status date, usage type and period ends, row 2 the column names and available hours);
        // tasks start at row 3; periods start at column 51. These match BCRSettings.
        public const int DetailRow = 3, CodeCol = 8, CobraCol = 28, TypeCol = 39, CountCol = 40, FirstInstanceCol = 41,
            ResourceCol = 43, PCCol = 44, StartCol = 45, FinishCol = 46, StatusDateCol = 47, UsageCol = 48, SpreadCol = 51;
        // Column A of the first footer row holds this hidden text; the row count cell looks for it.
        public const string Marker = "SoltaBex";
        static readonly string[] Headers = { "Change", "UID", "Control Account", "Work Package", "Task Name", "ID (Resource File Link)", "EVT" };
        static readonly string[] CobraHeaders = { "CA1", "CA2", "CA3", "MS_NO", "MS Weight", "Baseline Start", "Baseline Finish", "Actual Start", "Actual Finish", "Start", "Finish",
            "Resource Type", "Task GUID", "First Instance", "Resource GUID", "Resource", "% Complete", "Task Start", "Task Finish", "Notes", "Usage", "Calculated Start", "Calculated Finish" };

        /// <summary>
        /// Builds the workbook in app and returns it, with the Changes sheet active. primaryRates
        /// and secondaryRates are rate buildups (BuildupName, BuildupDate, WrapRate) and may be null; the EV and TP sheets and
        /// the CA/WP lists (CAWP, row, CPI, TCPI, Delta) may be null too. activeCF adds the status
        /// conditional formatting.
        /// </summary>
        public static Excel.Workbook Write(Excel.Application app, IEnumerable<object> pivots, object[,] periodEnds, double[,] availableHours, DateTime statusDate,
            bool activeCF, IEnumerable<object> primaryRates, IEnumerable<object> secondaryRates,
            Excel.Worksheet evSheet, Excel.Worksheet tpSheet, IEnumerable<object> caList, IEnumerable<object> wpList)
        {
            List<object> all = (pivots ?? Enumerable.Empty<object>()).Where(p => p != null).ToList();
            // Period ends come from the CAP data; without them, from the dates the pivot rows hold.
            List<DateTime> ends = periodEnds == null ? new List<DateTime>() : periodEnds.Cast<object>().Where(IsDate).Select(d => Convert.ToDateTime(d).Date).ToList();
            if (ends.Count == 0)
            {
                ends = all.Select(p => Convert.ToDateTime(Get(p, "AcctME")).Date).Distinct().OrderBy(d => d).ToList();
            }
            List<double> hours = availableHours == null ? new List<double>() : availableHours.Cast<double>().Take(ends.Count).ToList();
            while (hours.Count < ends.Count)
            {
                hours.Add(0);
            }
            int nPeriods = ends.Count, lastCol = SpreadCol + nPeriods - 1;

            // One row per task and resource; the rows of one task stay together, in CAP order.
            var rows = all.GroupBy(p => Text(Get(p, "RecordID")) != "" ? Text(Get(p, "RecordID")) : TaskKey(p) + "|" + Text(Get(p, "Resource")))
                .GroupBy(g => TaskKey(g.First())).SelectMany(t => t).ToList();
            List<string> resources = rows.Select(g => Text(Get(g.First(), "Resource"))).Where(r => r != "").Distinct().ToList();
            int footer = DetailRow + rows.Count;
            int lastRow = footer + resources.Count + 1;
            string endCol = Letter(Math.Max(lastCol, SpreadCol));
            object[,] data = new object[lastRow, Math.Max(lastCol, SpreadCol - 1)];

            // Header rows.
            data[0, TypeCol - 1] = nPeriods == 0 ? "NA" : "CURRENCY";
            data[0, CountCol - 1] = "=MATCH(\"" + Marker + "\",A:A,0)";
            data[0, StatusDateCol - 2] = "Status Date";
            data[0, StatusDateCol - 1] = statusDate.Date;
            for (int c = 0; c < 50; c++)
            {
                data[1, c] = c < 7 ? Headers[c] : c < CobraCol - 1 ? "Code " + (c - 6) : CobraHeaders[c - CobraCol + 1];
            }
            for (int k = 0; k < nPeriods; k++)
            {
                data[0, SpreadCol - 1 + k] = ends[k];
                data[1, SpreadCol - 1 + k] = hours[k];
            }

            // Detail rows: a task's first row holds its % complete and dates, its later rows refer
            // to them.
            var firstRow = new Dictionary<string, int>();
            for (int i = 0; i < rows.Count; i++)
            {
                object pivot = rows[i].First();
                int r = DetailRow + i;
                string task = TaskKey(pivot);
                bool first = !firstRow.ContainsKey(task);
                if (first)
                {
                    firstRow[task] = r;
                }
                string[] ca = { Text(Get(pivot, "tCobra1")), Text(Get(pivot, "tCobra2")), Text(Get(pivot, "tCobra3")) };
                data[r - 1, 1] = Get(pivot, "tUID");
                data[r - 1, 2] = string.Join("-", ca.Where(x => x != ""));
                data[r - 1, 3] = Text(Get(pivot, "tCobra4"));
                data[r - 1, 4] = Text(Get(pivot, "tName"));
                data[r - 1, 5] = Text(Get(pivot, "ID"));
                data[r - 1, 6] = Text(Get(pivot, "tCobra5"));
                for (int f = 0; f < 20; f++)
                {
                    data[r - 1, CodeCol - 1 + f] = Cell(Get(pivot, "tPF" + (f + 1)));
                }
                for (int f = 0; f < 3; f++)
                {
                    data[r - 1, CobraCol - 1 + f] = ca[f];
                }
                for (int f = 6; f <= 14; f++)
                {
                    if (f != 8)
                    {
                        data[r - 1, CobraCol + f - (f > 8 ? 5 : 4)] = Cell(Get(pivot, "tCobra" + f));
                    }
                }
                data[r - 1, TypeCol - 1] = Text(Get(pivot, "ResourceType"));
                data[r - 1, CountCol - 1] = Text(Get(pivot, "tGUID"));
                data[r - 1, FirstInstanceCol - 1] = first ? "True" : (object)firstRow[task];
                data[r - 1, FirstInstanceCol] = Text(Get(pivot, "RGuid"));
                data[r - 1, ResourceCol - 1] = Text(Get(pivot, "Resource"));
                if (first)
                {
                    data[r - 1, PCCol - 1] = Percent(Get(pivot, "tCobra8"));
                    data[r - 1, StartCol - 1] = Cell(Get(pivot, "ProjectStart")) ?? Cell(Get(pivot, "tCobra13"));
                    data[r - 1, FinishCol - 1] = Cell(Get(pivot, "ProjectFinish")) ?? Cell(Get(pivot, "tCobra14"));
                }
                else
                {
                    for (int c = PCCol; c <= FinishCol; c++)
                    {
                        data[r - 1, c - 1] = "=" + Letter(c) + firstRow[task];
                    }
                }
                double usage = 0;
                foreach (object periodPivot in rows[i])
                {
                    int period = Period(ends, Convert.ToDateTime(Get(periodPivot, "AcctME")));
                    double periodUsage = Convert.ToDouble(Get(periodPivot, "Usage"));
                    if (period < 0)
                    {
                        continue;
                    }
                    data[r - 1, SpreadCol - 1 + period] = Convert.ToDouble(data[r - 1, SpreadCol - 1 + period]) + periodUsage;
                    usage += periodUsage;
                }
                data[r - 1, UsageCol - 1] = usage;
                string spread = Letter(SpreadCol) + r + ":" + endCol + r, dates = "$" + Letter(SpreadCol) + "$1:$" + endCol + "$1";
                // The calculated dates are the ends of the first and last periods holding a value.
                string ifNoSpread = "=IF(SUMPRODUCT((" + spread + "<>0)*1)=0,\"\",SUMPRODUCT(";
                data[r - 1, UsageCol] = ifNoSpread + "MIN((" + spread + "=0)*1E+9+" + dates + ")))";
                data[r - 1, UsageCol + 1] = ifNoSpread + "MAX((" + spread + "<>0)*" + dates + ")))";
            }

            // Footer: the marker row with the Grand Total, one row per resource in the chosen units
            // (CURRENCY at primary rates, HOURS or HEADS), then the change against the Copy sheet.
            int past = ends.Count(d => d <= statusDate.Date);
            data[footer - 1, 0] = Marker;
            data[footer - 1, 1] = past > 0 ? (object)(past - 1) : null;
            data[footer - 1, ResourceCol - 1] = "Grand Total";
            data[lastRow - 1, ResourceCol - 1] = "Change Total";
            for (int j = 0; j < resources.Count; j++)
            {
                data[footer + j, ResourceCol - 1] = resources[j];
            }
            // The ranges start at the header row, so a row moved or inserted at the first detail
            // row stays inside them. As in the Cobra import, a "Cost" row holds currency and any
            // other row holds hours.
            for (int c = SpreadCol; c <= lastCol; c++)
            {
                string col = Letter(c), body = col + "$2:" + col + "$" + (footer - 1);
                data[footer - 1, c - 1] = resources.Count == 0 ? (object)0 : "=SUM(" + col + (footer + 1) + ":" + col + (footer + resources.Count) + ")";
                for (int j = 0; j < resources.Count; j++)
                {
                    int r = footer + 1 + j;
                    string rate = "IFERROR(INDEX('Resources at Primary Rates'!" + Letter(c - SpreadCol + 2) + ":" + Letter(c - SpreadCol + 2) + ",MATCH($AQ" + r + ",'Resources at Primary Rates'!$A:$A,0)),1)";
                    string sum = "SUMIFS(" + body + ",$AQ$2:$AQ$" + (footer - 1) + ",$AQ" + r + ",$AM$2:$AM$" + (footer - 1) + ",";
                    string work = sum + "\"<>Cost\")", cost = sum + "\"Cost\")";
                    data[r - 1, c - 1] = rows.Count == 0 ? (object)0 : "=IF(OR($AM$1=\"HOURS\",$AM$1=\"HEADS\"),(" + work + "+IFERROR(" + cost + "/" + rate + ",0))*IF($AM$1=\"HEADS\",IF(" + col + "$2=0,0,1/" + col + "$2),1)," + work + "*" + rate + "+" + cost + ")";
                }
                data[lastRow - 1, c - 1] = "=" + col + footer + "-Copy!" + col + footer;
            }
            for (int r = footer; r <= lastRow && nPeriods > 0; r++)
            {
                data[r - 1, UsageCol - 1] = "=SUM(" + Letter(SpreadCol) + r + ":" + endCol + r + ")";
            }

            Excel.Workbook wb = app.Workbooks.Add();
            Excel.Worksheet changes = wb.Worksheets[1];
            changes.Name = "Changes";
            foreach (int c in new[] { 3, 4, 5, CobraCol, CobraCol + 1, CobraCol + 2, ResourceCol })
            {
                changes.Columns[c].NumberFormat = "@";
            }
            foreach (int c in new[] { 33, 34, 35, 36, 37, 38, StartCol, FinishCol, UsageCol + 1, UsageCol + 2 })
            {
                changes.Columns[c].NumberFormat = "mm/dd/yyyy";
            }
            changes.Columns[PCCol].NumberFormat = "0%";
            changes.Range[changes.Cells[1, StatusDateCol], changes.Cells[1, Math.Max(lastCol, SpreadCol)]].NumberFormat = "mm/dd/yyyy";
            changes.Range[changes.Cells[1, 1], changes.Cells[lastRow, data.GetLength(1)]].Value = data;
            // The marker is hidden by a format that shows nothing.
            changes.Cells[footer, 1].NumberFormat = ";;;";
            changes.Copy(After: changes);
            Excel.Worksheet copy = wb.Worksheets[2];
            copy.Name = "Copy";

            // Changed cells show against the Copy sheet; the status formatting marks late starts and
            // finishes, spreads that differ from the usage and resources without a rate.
            if (rows.Count > 0)
            {
                string last = (footer - 1).ToString();
                AddRule(changes.Range["C3:" + endCol + last], "=C3<>Copy!C3", 65535);
                if (activeCF)
                {
                    AddRule(changes.Range["AQ3:AQ" + last], "=COUNTIF('Resources at Primary Rates'!$A:$A,AQ3)=0", 49407);
                    AddRule(changes.Range["AR3:AS" + last], "=AND($AS3<=$AU$1,$AR3=0)", 10086143);
                    AddRule(changes.Range["AT3:AT" + last], "=AND($AT3<=$AU$1,$AR3<1)", 255);
                    AddRule(changes.Range["AV3:AV" + last], "=ROUND(SUM(" + Letter(SpreadCol) + "3:" + endCol + "3),2)<>ROUND(AV3,2)", 13408767);
                }
            }
            Excel.Worksheet after = RateSheet(wb, copy, "Resources at Primary Rates", resources, ends, primaryRates);
            after = RateSheet(wb, after, "Resources at Secondary Rates", resources, ends, secondaryRates);
            Excel.Worksheet ev = CopyReport(wb, after, evSheet);
            CopyReport(wb, ev ?? after, tpSheet);
            // A work package (column D) or control account (column C) found in the Project Data
            // report links to its row there, red when CPI is below TCPI.
            if (ev != null)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    int r = DetailRow + i;
                    var hit = (wpList ?? Enumerable.Empty<object>()).Select(e => Tuple.Create(e, 4)).Concat((caList ?? Enumerable.Empty<object>()).Select(e => Tuple.Create(e, 3)))
                        .FirstOrDefault(x => Text(Get(x.Item1, "CAWP")) != "" && Text(Get(x.Item1, "CAWP")) == Text(data[r - 1, x.Item2 - 1]));
                    if (hit == null)
                    {
                        continue;
                    }
                    Excel.Range cell = changes.Cells[r, hit.Item2];
                    changes.Hyperlinks.Add(cell, "", "'" + ev.Name + "'!A" + Get(hit.Item1, "row"), "CPI " + Get(hit.Item1, "CPI") + " TCPI " + Get(hit.Item1, "TCPI"), Text(data[r - 1, hit.Item2 - 1]));
                    if (Convert.ToDouble(Get(hit.Item1, "Delta")) < 0)
                    {
                        cell.Interior.Color = 13421823;
                    }
                }
            }

            // Only the task details, notes, usage and future periods can be edited.
            foreach (Excel.Worksheet ws in new[] { changes, copy })
            {
                if (rows.Count > 0)
                {
                    int last = footer - 1;
                    ws.Range[ws.Cells[DetailRow, 3], ws.Cells[last, 38]].Locked = false;
                    ws.Range[ws.Cells[DetailRow, StatusDateCol], ws.Cells[last, UsageCol]].Locked = false;
                    if (past < nPeriods)
                    {
                        ws.Range[ws.Cells[DetailRow, SpreadCol + past], ws.Cells[last, lastCol]].Locked = false;
                    }
                    foreach (int r in firstRow.Values)
                    {
                        ws.Range[ws.Cells[r, PCCol], ws.Cells[r, FinishCol]].Locked = false;
                    }
                }
                ws.Range[ws.Cells[1, CodeCol], ws.Cells[1, 42]].EntireColumn.Hidden = true;
                ws.Protect(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, true, Type.Missing);
            }
            changes.Activate();
            changes.Cells[DetailRow, 1].Select();
            app.Visible = true;
            return wb;
        }

        // One sheet of rates: a row per resource with the wrap rate in force at each period end
        // (the latest buildup dated on or before it; 1 when the resource has none).
        static Excel.Worksheet RateSheet(Excel.Workbook wb, Excel.Worksheet after, string name, List<string> resources, List<DateTime> ends, IEnumerable<object> rates)
        {
            var list = (rates ?? Enumerable.Empty<object>()).Where(x => IsDate(Get(x, "BuildupDate")))
                .Select(x => new { Name = Text(Get(x, "BuildupName")).Trim(), Date = Convert.ToDateTime(Get(x, "BuildupDate")).Date, Rate = Get(x, "WrapRate") }).ToList();
            List<string> names = resources.Concat(list.Select(x => x.Name)).Where(x => x != "").Distinct().OrderBy(x => x).ToList();
            object[,] sheet = new object[names.Count + 1, ends.Count + 1];
            sheet[0, 0] = "Resource";
            for (int k = 0; k < ends.Count; k++)
            {
                sheet[0, k + 1] = ends[k];
            }
            for (int i = 0; i < names.Count; i++)
            {
                sheet[i + 1, 0] = names[i];
                for (int k = 0; k < ends.Count; k++)
                {
                    var resourceRates = list.Where(x => x.Name == names[i]).OrderBy(x => x.Date).ToList();
                    var rate = resourceRates.LastOrDefault(x => x.Date <= ends[k]) ?? resourceRates.FirstOrDefault();
                    double v;
                    sheet[i + 1, k + 1] = rate != null && double.TryParse(Convert.ToString(rate.Rate), out v) ? v : 1;
                }
            }
            Excel.Worksheet ws = wb.Worksheets.Add(Type.Missing, after);
            ws.Name = name;
            ws.Columns[1].NumberFormat = "@";
            ws.Range[ws.Cells[1, 2], ws.Cells[1, ends.Count + 1]].NumberFormat = "mm/dd/yyyy";
            ws.Range[ws.Cells[1, 1], ws.Cells[names.Count + 1, ends.Count + 1]].Value = sheet;
            return ws;
        }

        // The Cobra report's cells go into a sheet of the same name ("EV" or "TP") at the same
        // addresses, so the report rows keep their numbers; the report's own workbook is closed
        // by the caller.
        static Excel.Worksheet CopyReport(Excel.Workbook wb, Excel.Worksheet after, Excel.Worksheet report)
        {
            if (report == null)
            {
                return null;
            }
            Excel.Range used = report.UsedRange;
            Excel.Worksheet ws = wb.Worksheets.Add(Type.Missing, after);
            ws.Name = report.Name;
            ws.Range[used.Address].Value = used.Value;
            return ws;
        }

        static void AddRule(Excel.Range range, string formula, int color)
        {
            Excel.FormatCondition fc = range.FormatConditions.Add(Excel.XlFormatConditionType.xlExpression, Type.Missing, formula);
            fc.Interior.Color = color;
        }

        // The period a date falls in: the first whose end is on or after it; -1 past the last.
        static int Period(List<DateTime> ends, DateTime d)
        {
            return ends.FindIndex(e => e >= d.Date);
        }

        static string TaskKey(object p)
        {
            string key = Text(Get(p, "tGUID"));
            return key != "" ? key : Text(Get(p, "tUID")) + "|" + Text(Get(p, "tCobra4"));
        }

        // A public field or property of a pivot, earned-value or rate row; null when it has none.
        static object Get(object o, string name)
        {
            Type t = o.GetType();
            return t.GetField(name) != null ? t.GetField(name).GetValue(o) : t.GetProperty(name)?.GetValue(o);
        }

        static string Text(object v)
        {
            return Convert.ToString(v) ?? "";
        }

        static bool IsDate(object v)
        {
            DateTime d;
            return v is DateTime || (v != null && !(v is double) && DateTime.TryParse(Convert.ToString(v), out d));
        }

        // Dates as dates, "NA", blanks and the least date (a blank read as a date) as empty cells,
        // anything else as it is.
        static object Cell(object v)
        {
            string s = Text(v);
            if (s == "" || s == "NA" || DateTime.MinValue.Equals(v))
            {
                return null;
            }
            return v is DateTime || IsDate(v) && s.IndexOfAny(new[] { '/', '-', ':' }) > 0 ? Convert.ToDateTime(v) : v;
        }

        // "50%", 50 or 0.5 all give 0.5.
        static double Percent(object v)
        {
            string s = Text(v);
            double d;
            if (!double.TryParse(s.Replace("%", "").Trim(), out d))
            {
                return 0;
            }
            return s.Contains("%") || d > 1 ? d / 100 : d;
        }

        static string Letter(int c)
        {
            string s = "";
            for (; c > 0; c = (c - 1) / 26)
            {
                s = (char)('A' + (c - 1) % 26) + s;
            }
            return s;
        }
    }
}
