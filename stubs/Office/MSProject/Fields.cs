// Stand-in for the MS Project host: the one table of task fields (PjField, name, kind) behind GetField,
// SetField, the field-name lookups, Find, the filters and the sort, with the text forms MS Project shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    // Kind: T text, N number, B yes/no, D date, U duration and W work (in minutes), C cost, P percent,
    // I whole number, K constraint type. Computed fields come from the outline, links or assignments.
    internal sealed class FieldDef
    {
        public PjField Id;
        public string Key;
        public string Name;
        public char Kind;
        public bool Custom;
        public bool Computed;
    }

    internal static class Fields
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<PjField, FieldDef> ById = new Dictionary<PjField, FieldDef>();
        static readonly Dictionary<string, FieldDef> ByName = new Dictionary<string, FieldDef>();
        static readonly string[] Families = { "Text", "Number", "Flag", "Date" };

        // Property name : name MS Project shows (when different) : kind, '*' = computed.
        static readonly string[] Standard =
        {
            "ID::I*", "UniqueID:Unique ID:I", "Name::T", "Guid:GUID:T", "OutlineLevel:Outline Level:I",
            "OutlineNumber:Outline Number:T*", "Summary::B*", "Start::D", "Finish::D", "Duration::U", "Work::W", "Cost::C",
            "PercentComplete:% Complete:P", "PhysicalPercentComplete:Physical % Complete:P",
            "ActualStart:Actual Start:D", "ActualFinish:Actual Finish:D", "ActualDuration:Actual Duration:U",
            "ActualWork:Actual Work:W", "ActualCost:Actual Cost:C", "BaselineStart:Baseline Start:D",
            "BaselineFinish:Baseline Finish:D", "BaselineDuration:Baseline Duration:U", "BaselineWork:Baseline Work:W",
            "BaselineCost:Baseline Cost:C", "DurationVariance:Duration Variance:U*", "FinishVariance:Finish Variance:U*",
            "TotalSlack:Total Slack:U", "Critical::B", "Milestone::B", "ExternalTask:External Task:B",
            "ConstraintType:Constraint Type:K", "ConstraintDate:Constraint Date:D", "Predecessors::T*",
            "Successors::T*", "ResourceNames:Resource Names:T*"
        };

        static readonly string[] Constraints =
        {
            "As Soon As Possible", "As Late As Possible", "Must Start On", "Must Finish On",
            "Start No Earlier Than", "Start No Later Than", "Finish No Earlier Than", "Finish No Later Than"
        };

        static Fields()
        {
            foreach (string s in Standard)
            {
                string[] p = s.Split(':');
                // TotalSlack and Critical are stored as given rather than computed, so they never
                // follow the schedule as MS Project's do.
                Add(new FieldDef { Key = p[0], Name = p[1] == "" ? p[0] : p[1], Kind = p[2][0], Computed = p[2].EndsWith("*") });
            }
            foreach (PjField f in Enum.GetValues(typeof(PjField)))
            {
                Match m = Regex.Match(f.ToString(), "^pjTask(" + string.Join("|", Families) + @")\d+$");
                if (m.Success)
                {
                    string key = f.ToString().Substring(6);
                    Add(new FieldDef { Key = key, Name = key, Kind = "TNBD"[Array.IndexOf(Families, m.Groups[1].Value)], Custom = true });
                }
            }
        }

        static void Add(FieldDef d)
        {
            d.Id = (PjField)Enum.Parse(typeof(PjField), "pjTask" + d.Key);
            ById[d.Id] = d;
            ByName[Norm(d.Key)] = d;
            ByName[Norm(d.Name)] = d;
        }

        static string Norm(string name)
        {
            return (name ?? "").Replace(" ", "").ToLowerInvariant();
        }

        internal static COMException Fail(string message)
        {
            return new COMException(message, unchecked((int)0x800A03EC));
        }

        internal static bool Given(object o)
        {
            return o != null && !(o is System.Reflection.Missing);
        }

        internal static FieldDef Get(PjField id)
        {
            FieldDef d;
            if (!ById.TryGetValue(id, out d))
            {
                throw Fail("The field is not available: " + id);
            }
            return d;
        }

        // Accepts the shown name ("Unique ID") and the property name ("UniqueID"), in any case.
        internal static FieldDef Lookup(string name)
        {
            FieldDef d;
            ByName.TryGetValue(Norm(name), out d);
            return d;
        }

        internal static FieldDef Find(string name)
        {
            FieldDef d = Lookup(name);
            if (d == null)
            {
                throw Fail("The field name is not valid: " + name);
            }
            return d;
        }

        internal static char KindOf(string key)
        {
            FieldDef d = Lookup(key);
            return d != null ? d.Kind : 'T';
        }

        internal static object Empty(char kind)
        {
            switch (kind)
            {
                case 'D': return "NA";
                case 'N': case 'C': case 'U': case 'W': return 0.0;
                case 'P': case 'I': case 'K': return 0;
                case 'B': return false;
            }
            return "";
        }

        // The text MS Project shows for a value (GetField).
        internal static string Text(char kind, object v)
        {
            CultureInfo cur = CultureInfo.CurrentCulture;
            if (v == null || v is string && kind != 'T')
            {
                v = Empty(kind);
                if (kind == 'D')
                {
                    return "NA";
                }
            }
            switch (kind)
            {
                case 'D': return Convert.ToDateTime(v).ToString("g", cur);
                // A duration is always shown in days and work in hours, with fixed 8-hour days; MS
                // Project follows its options for the units and the hours per day.
                case 'U': return Unit(Convert.ToDouble(v) / 480, "day", cur);
                case 'W': return Unit(Convert.ToDouble(v) / 60, "hr", cur);
                // The dollar sign is fixed here, whatever currency symbol and placement the
                // project uses, which MS Project follows.
                case 'C': return Convert.ToDouble(v).ToString("$#,##0.00;-$#,##0.00", cur);
                case 'P': return Convert.ToString(v, cur) + "%";
                case 'B': return Convert.ToBoolean(v) ? "Yes" : "No";
                case 'K': return Constraints[Convert.ToInt32(v)];
            }
            return Convert.ToString(v, cur);
        }

        static string Unit(double n, string unit, CultureInfo cur)
        {
            return n.ToString("0.##", cur) + " " + unit + (n == 1 ? "" : "s");
        }

        // A value typed by the user or the code (SetField, criteria): "5d", "40h", "$1,200", "50%", "Yes".
        internal static object FromText(char kind, string s)
        {
            CultureInfo cur = CultureInfo.CurrentCulture;
            s = (s ?? "").Trim();
            switch (kind)
            {
                case 'T': return s;
                case 'D': return s == "" || s == "NA" ? null : (object)DateTime.Parse(s, cur);
                case 'B': return s.Equals("Yes", StringComparison.OrdinalIgnoreCase) || s == "1" || s.Equals("True", StringComparison.OrdinalIgnoreCase);
                case 'K':
                    int k = Array.FindIndex(Constraints, c => c.Equals(s, StringComparison.OrdinalIgnoreCase));
                    return k >= 0 ? k : int.Parse(s, cur);
                case 'U':
                case 'W':
                    Match m = Regex.Match(s.ToLowerInvariant(), @"^([-+]?[\d.,]+)\s*([a-z]*)");
                    if (!m.Success)
                    {
                        throw new FormatException("Not a duration: " + s);
                    }
                    string u = m.Groups[2].Value;
                    // Months, weeks and days are fixed at 20 days, 5 days and 8 hours, defaults
                    // that MS Project lets a project change; an elapsed unit such as "ed" falls
                    // through to the default unit, so "5ed" as a duration gives 5 × 480 = 2400
                    // working minutes.
                    double f = u.StartsWith("mo") ? 9600 : u.StartsWith("m") ? 1 : u.StartsWith("h") ? 60 : u.StartsWith("d") ? 480
                        : u.StartsWith("w") ? 2400 : kind == 'U' ? 480 : 60;
                    return double.Parse(m.Groups[1].Value, NumberStyles.Any, cur) * f;
            }
            double n = s == "" ? 0 : double.Parse(s.Replace("$", "").Replace("%", ""), NumberStyles.Any, cur);
            return kind == 'P' || kind == 'I' ? (object)(int)Math.Round(n) : n;
        }

        // A value set through a property: typed values are converted, strings are read as typed text.
        internal static object Coerce(char kind, object v)
        {
            if (v == null || v is System.Reflection.Missing)
            {
                return null;
            }
            if (v is string)
            {
                return FromText(kind, (string)v);
            }
            switch (kind)
            {
                case 'D': return Convert.ToDateTime(v);
                case 'N': case 'C': case 'U': case 'W': return Convert.ToDouble(v);
                case 'P': case 'I': case 'K': return Convert.ToInt32(v);
                case 'B': return Convert.ToBoolean(v);
            }
            return Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        internal static object FromXml(char kind, string s)
        {
            switch (kind)
            {
                case 'D': return DateTime.Parse(s, Inv);
                case 'N': case 'C': case 'U': case 'W': return double.Parse(s, Inv);
                case 'P': case 'I': case 'K': return int.Parse(s, Inv);
                case 'B': return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("Yes", StringComparison.OrdinalIgnoreCase);
            }
            return s;
        }

        internal static string ToXml(object v)
        {
            if (v is DateTime)
            {
                return ((DateTime)v).ToString("s", Inv);
            }
            if (v is bool)
            {
                return (bool)v ? "true" : "false";
            }
            return Convert.ToString(v, Inv);
        }

        // Find, AutoFilter: the tests MS Project offers, on the field's value (numbers, dates) or its text.
        internal static bool Test(Task t, FieldDef f, object test, object value, bool matchCase)
        {
            string op = Given(test) ? Convert.ToString(test).Trim().ToLowerInvariant() : "equals";
            string text = t.GetField(f.Id);
            string crit = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            StringComparison sc = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            if (op == "contains" || op == "does not contain")
            {
                return text.IndexOf(crit, sc) >= 0 == (op == "contains");
            }
            int c = -2;
            if (f.Kind != 'T')
            {
                try
                {
                    object a = t.Raw(f.Key), b = FromText(f.Kind, crit);
                    c = f.Kind == 'D' ? Comparer.Default.Compare(a as DateTime? ?? DateTime.MaxValue, b ?? DateTime.MaxValue)
                        : Convert.ToDouble(a ?? 0).CompareTo(Convert.ToDouble(b));
                }
                catch (FormatException)
                {
                }
            }
            if (c == -2)
            {
                c = string.Compare(text, crit, sc);
            }
            switch (op)
            {
                case "equals": return c == 0;
                case "does not equal": return c != 0;
                case "is greater than": return c > 0;
                case "is greater than or equal to": return c >= 0;
                case "is less than": return c < 0;
                case "is less than or equal to": return c <= 0;
            }
            // Any test other than those listed above, such as MS Project's "is within", raises an
            // error here.
            throw Fail("The test is not supported: " + test);
        }


        internal static IComparable SortValue(Task t, FieldDef f)
        {
            object v = t.Raw(f.Key);
            if (v == null || v is string && f.Kind != 'T')
            {
                v = f.Kind == 'D' ? DateTime.MaxValue : Empty(f.Kind);
            }
            return (IComparable)v;
        }

        // Weekdays (Mon-Fri) from one date to another, both included.
        internal static int WorkDays(DateTime from, DateTime to)
        {
            // Only Saturdays and Sundays are skipped: holidays and the project calendar, which MS
            // Project counts by, play no part.
            int n = 0;
            for (DateTime d = from.Date; d <= to.Date; d = d.AddDays(1))
            {
                if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)
                {
                    n++;
                }
            }
            return n;
        }

        // Working minutes by which a date lies after its baseline (negative when before it).
        internal static double Variance(object baseline, object actual)
        {
            // Each working day counts a fixed 480 minutes and only whole dates count, so times of
            // day are dropped, where MS Project measures working time on the project calendar.
            if (!(baseline is DateTime) || !(actual is DateTime))
            {
                return 0.0;
            }
            DateTime b = (DateTime)baseline, a = (DateTime)actual;
            return a.Date >= b.Date ? WorkDays(b.AddDays(1), a) * 480.0 : -WorkDays(a.AddDays(1), b) * 480.0;
        }

    }

    // The stored values of a task, assignment or resource, by field name, typed by the field table.
    internal sealed class Bag : Dictionary<string, object>
    {
        public object Raw(string key)
        {
            object v;
            TryGetValue(key, out v);
            return v;
        }

        public void Put(string key, object value)
        {
            object v = Fields.Coerce(Fields.KindOf(key), value);
            if (v == null)
            {
                Remove(key);
            }
            else
            {
                this[key] = v;
            }
        }

        public void Read(XElement e)
        {
            foreach (XAttribute a in e.Attributes())
            {
                string key = a.Name.LocalName;
                FieldDef d = Fields.Lookup(key);
                if (d == null || !d.Computed)
                {
                    this[key] = Fields.FromXml(d != null ? d.Kind : 'T', a.Value);
                }
            }
        }

        public void Write(XElement e)
        {
            foreach (KeyValuePair<string, object> kv in this)
            {
                e.SetAttributeValue(kv.Key, Fields.ToXml(kv.Value));
            }
        }
    }
}
