/*
 * Holds the Microsoft Project and Excel handles shared by every instance, plus a table that maps
 * named slots onto Project task fields. AppendArr turns a set of issue records into one 41-column
 * string block and writes it to a worksheet in a single range assignment, then adds a header row
 * above it. RP trims Start/Finish field labels, and the two Is helpers test whether a value parses
 * as a date or a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MSProject = Microsoft.Office.Interop.MSProject;
using Excel = Microsoft.Office.Interop.Excel;

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace TelreTix
{
    partial class EVASCommon
    {
       
        /// <summary>
        /// Static, so App, pj and xlApp are shared by all instances; they stay null until some
        /// caller assigns them.
        /// </summary>
        public static MSProject.Application App = null;
        public static MSProject.Project pj = null;
        public static Excel.Application xlApp = null;
        /// <summary>
        /// A single row of five header captions that AppendArr writes into A1:E1 once the data has
        /// been pushed down a row.
        /// </summary>
        private string[,] CheckHeadersExcel = new string[1, 5] { { "Cobra 1.0", "Cobra 2.0 - Optional", "Contractor Additions", "Computed Fields", "Tracker" } }; 
        public MSProject.PjFieldType TaskFieldType = MSProject.PjFieldType.pjTask;
        /// <summary>
        /// PF1 to PF20 map in order onto task Text1 to Text20.
        /// </summary>
        public MSProject.PjField PF1 = MSProject.PjField.pjTaskText1;
        public MSProject.PjField PF2 = MSProject.PjField.pjTaskText2;
        public MSProject.PjField PF3 = MSProject.PjField.pjTaskText3;
        public MSProject.PjField PF4 = MSProject.PjField.pjTaskText4;
        public MSProject.PjField PF5 = MSProject.PjField.pjTaskText5;
        public MSProject.PjField PF6 = MSProject.PjField.pjTaskText6;
        public MSProject.PjField PF7 = MSProject.PjField.pjTaskText7;
        public MSProject.PjField PF8 = MSProject.PjField.pjTaskText8;
        public MSProject.PjField PF9 = MSProject.PjField.pjTaskText9;
        public MSProject.PjField PF10 = MSProject.PjField.pjTaskText10;
        public MSProject.PjField PF11 = MSProject.PjField.pjTaskText11;
        public MSProject.PjField PF12 = MSProject.PjField.pjTaskText12;
        public MSProject.PjField PF13 = MSProject.PjField.pjTaskText13;
        public MSProject.PjField PF14 = MSProject.PjField.pjTaskText14;
        public MSProject.PjField PF15 = MSProject.PjField.pjTaskText15;
        public MSProject.PjField PF16 = MSProject.PjField.pjTaskText16;
        public MSProject.PjField PF17 = MSProject.PjField.pjTaskText17;
        public MSProject.PjField PF18 = MSProject.PjField.pjTaskText18;
        public MSProject.PjField PF19 = MSProject.PjField.pjTaskText19;
        public MSProject.PjField PF20 = MSProject.PjField.pjTaskText20;
        /// <summary>
        /// Cobra1 to Cobra15 continue the run, mapping onto task Text21 to Text35.
        /// </summary>
        public MSProject.PjField Cobra1 = MSProject.PjField.pjTaskText21;
        public MSProject.PjField Cobra2 = MSProject.PjField.pjTaskText22;
        public MSProject.PjField Cobra3 = MSProject.PjField.pjTaskText23;
        public MSProject.PjField Cobra4 = MSProject.PjField.pjTaskText24;
        public MSProject.PjField Cobra5 = MSProject.PjField.pjTaskText25;
        public MSProject.PjField Cobra6 = MSProject.PjField.pjTaskText26;
        public MSProject.PjField Cobra7 = MSProject.PjField.pjTaskText27;
        public MSProject.PjField Cobra8 = MSProject.PjField.pjTaskText28;
        public MSProject.PjField Cobra9 = MSProject.PjField.pjTaskText29;
        public MSProject.PjField Cobra10 = MSProject.PjField.pjTaskText30;
        public MSProject.PjField Cobra11 = MSProject.PjField.pjTaskText31;
        public MSProject.PjField Cobra12 = MSProject.PjField.pjTaskText32;
        public MSProject.PjField Cobra13 = MSProject.PjField.pjTaskText33;
        public MSProject.PjField Cobra14 = MSProject.PjField.pjTaskText34;
        public MSProject.PjField Cobra15 = MSProject.PjField.pjTaskText35;
        public MSProject.PjField EVASF1 = MSProject.PjField.pjTaskOutlineNumber;
        public MSProject.PjField EVASF2 = MSProject.PjField.pjTaskOutlineLevel;
        public MSProject.PjField EVASF3 = MSProject.PjField.pjTaskID;
        public MSProject.PjField EVASF4 = MSProject.PjField.pjTaskUniqueID;
        /// <summary>
        /// EVASF5 names the same field as EVASF2, and EVASF11 and EVASF12 below repeat EVASF9 and
        /// EVASF10.
        /// </summary>
        public MSProject.PjField EVASF5 = MSProject.PjField.pjTaskOutlineLevel;
        public MSProject.PjField EVASF6 = MSProject.PjField.pjTaskName;
        public MSProject.PjField EVASF7 = MSProject.PjField.pjTaskWork;
        public MSProject.PjField EVASF8 = MSProject.PjField.pjTaskCost;
        public MSProject.PjField EVASF9 = MSProject.PjField.pjTaskStart;
        public MSProject.PjField EVASF10 = MSProject.PjField.pjTaskFinish;
        public MSProject.PjField EVASF11 = MSProject.PjField.pjTaskStart;
        public MSProject.PjField EVASF12 = MSProject.PjField.pjTaskFinish;
        public MSProject.PjField PFExclude = MSProject.PjField.pjTaskDurationVariance;
        
        /// <summary>
        /// Width of the block AppendArr builds: 15 Cobra values, 20 PF values, UID and C1 to C5, so
        /// 15 + 20 + 1 + 5 = 41.
        /// </summary>
        private int NumColumns = 41;
       
        
        /// <summary>
        /// Fills row i-1 of a Count-by-41 array from each issue, then writes the whole array to the
        /// sheet in one Range.Value assignment rather than cell by cell.
        /// </summary>
        public void AppendArr(ref HashSet<IssueFields> Issues, Excel.Worksheet xlsheet)
            
        {
            string[,] StringIssues = new string[Issues.Count, NumColumns];
            // Rows follow the HashSet's enumeration order, which is not a sort order, so output
            // rows are not sorted by any field.
            List<IssueFields> IssuesOrdered= Issues.ToList();

            for (int i = 1; i <= IssuesOrdered.Count; i++)
            {
                // Columns 0 to 14 take Cobra1 to Cobra15; this order must match the header
                // captions and the NumColumns width.
                StringIssues[i - 1, 0] = IssuesOrdered[i - 1].Cobra1;
                StringIssues[i - 1, 1] = IssuesOrdered[i - 1].Cobra2;
                StringIssues[i - 1, 2] = IssuesOrdered[i - 1].Cobra3;
                StringIssues[i - 1, 3] = IssuesOrdered[i - 1].Cobra4;
                StringIssues[i - 1, 4] = IssuesOrdered[i - 1].Cobra5;
                StringIssues[i - 1, 5] = IssuesOrdered[i - 1].Cobra6;
                StringIssues[i - 1, 6] = IssuesOrdered[i - 1].Cobra7;
                StringIssues[i - 1, 7] = IssuesOrdered[i - 1].Cobra8;
                StringIssues[i - 1, 8] = IssuesOrdered[i - 1].Cobra9;
                StringIssues[i - 1, 9] = IssuesOrdered[i - 1].Cobra10;
                StringIssues[i - 1, 10] = IssuesOrdered[i - 1].Cobra11;
                StringIssues[i - 1, 11] = IssuesOrdered[i - 1].Cobra12;
                StringIssues[i - 1, 12] = IssuesOrdered[i - 1].Cobra13;
                StringIssues[i - 1, 13] = IssuesOrdered[i - 1].Cobra14;
                StringIssues[i - 1, 14] = IssuesOrdered[i - 1].Cobra15;

                // Columns 15 to 34 take PF1 to PF20.
                StringIssues[i - 1, 15] = IssuesOrdered[i - 1].PF1;
                StringIssues[i - 1, 16] = IssuesOrdered[i - 1].PF2;
                StringIssues[i - 1, 17] = IssuesOrdered[i - 1].PF3;
                StringIssues[i - 1, 18] = IssuesOrdered[i - 1].PF4;
                StringIssues[i - 1, 19] = IssuesOrdered[i - 1].PF5;
                StringIssues[i - 1, 20] = IssuesOrdered[i - 1].PF6;
                StringIssues[i - 1, 21] = IssuesOrdered[i - 1].PF7;
                StringIssues[i - 1, 22] = IssuesOrdered[i - 1].PF8;
                StringIssues[i - 1, 23] = IssuesOrdered[i - 1].PF9;
                StringIssues[i - 1, 24] = IssuesOrdered[i - 1].PF10;
                StringIssues[i - 1, 25] = IssuesOrdered[i - 1].PF11;
                StringIssues[i - 1, 26] = IssuesOrdered[i - 1].PF12;
                StringIssues[i - 1, 27] = IssuesOrdered[i - 1].PF13;
                StringIssues[i - 1, 28] = IssuesOrdered[i - 1].PF14;
                StringIssues[i - 1, 29] = IssuesOrdered[i - 1].PF15;
                StringIssues[i - 1, 30] = IssuesOrdered[i - 1].PF16;
                StringIssues[i - 1, 31] = IssuesOrdered[i - 1].PF17;
                StringIssues[i - 1, 32] = IssuesOrdered[i - 1].PF18;
                StringIssues[i - 1, 33] = IssuesOrdered[i - 1].PF19;
                StringIssues[i - 1, 34] = IssuesOrdered[i - 1].PF20;

                // Columns 35 to 40 take UID and then C1 to C5, filling the last index that
                // NumColumns = 41 allows.
                StringIssues[i - 1, 35] = IssuesOrdered[i - 1].UID;
                StringIssues[i - 1, 36] = IssuesOrdered[i - 1].C1;
                StringIssues[i - 1, 37] = IssuesOrdered[i - 1].C2;
                StringIssues[i - 1, 38] = IssuesOrdered[i - 1].C3;
                StringIssues[i - 1, 39] = IssuesOrdered[i - 1].C4;
                StringIssues[i - 1, 40] = IssuesOrdered[i - 1].C5;


               
            }
            // Sheet columns 1 to 4 (A to D) are set to the text format "@" before the data lands,
            // so Excel keeps those values as typed strings and does not turn them into numbers or
            // dates.
            List<int> NumberFormatCols = new List<int>();
            NumberFormatCols.Add(1);
            NumberFormatCols.Add(2);
            NumberFormatCols.Add(3);
            NumberFormatCols.Add(4);
            foreach (int Item in NumberFormatCols)
            {
                xlsheet.Columns[Item].NumberFormat = "@";
            }

            // The target range runs from A1 to row Count and column 41; for 10 issues that is
            // A1:AO10, sized to match the array's bounds.
            xlsheet.Range[xlsheet.Cells[1, 1], xlsheet.Cells[StringIssues.GetUpperBound(0) + 1, StringIssues.GetUpperBound(1) + 1]].Value = StringIssues;
            // Inserting a row at the top pushes the data down to start at row 2, which leaves row
            // 1 free for the headers.
            xlsheet.Rows[1].Insert();
            // A1 becomes a link to cell A13 of the sheet named Summary; the header value written
            // next replaces its display text, but the link stays.
            xlsheet.Hyperlinks.Add(xlsheet.Range["A1"], "", "'Summary'!A13");
            // The bound of CheckHeadersExcel's second dimension is 4, so the captions fill A1 to
            // E1.
            xlsheet.Range[xlsheet.Cells[1, 1], xlsheet.Cells[1, CheckHeadersExcel.GetUpperBound(1) + 1]].Value = CheckHeadersExcel;
            xlsheet.Columns.AutoFit();

        }
        /// <summary>
        /// Removes the space before " Start" or " Finish", then keeps only the text before the last
        /// "(" and drops one more character, which assumes a space sits before the bracket. For
        /// "Baseline Start (x)": the first step gives "BaselineStart (x)", where "(" is at index
        /// 14, so Substring(0, 13) returns "BaselineStart".
        /// </summary>
        public static string RP(string Field)
        {
            if (Field.Contains(" Start"))
            {
                Field = Field.Replace(" Start", "Start");
            }
            if (Field.Contains(" Finish"))
            {
                Field = Field.Replace(" Finish", "Finish");
            }
            // The input must contain "(" at index 1 or later; otherwise the length passed to
            // Substring is negative and it throws ArgumentOutOfRangeException.
            return Field.Substring(0, Field.LastIndexOf("(") - 1);
        }

        /// <summary>
        /// Check whether a value can be read as a date
        /// </summary>
        /// <param name="PassedValue">values to check if it is a date</param>
        /// <returns></returns>
        public bool IsDateTime(dynamic PassedValue)
        {
            DateTime Result;
            // The value is turned into a string and parsed with the current culture's date rules,
            // so the same text can pass on one machine and fail on another.
            if (DateTime.TryParse(Convert.ToString(PassedValue), out Result))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check whether a value can be read as a double
        /// </summary>
        /// <param name="PassedValue">values to check if it is a double</param>
        /// <returns></returns>
        public static bool IsDouble(dynamic PassedValue)
        {
            double Result;
            // Parsing uses the current culture, so the decimal and group separators that are
            // accepted depend on the machine's regional settings.
            if (double.TryParse(Convert.ToString(PassedValue), out Result))
                return true;
            else

                return false;
        }
    }
}
