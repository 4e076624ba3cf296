// Stand-in for the MS Project host: tasks, links, assignments, resources and pay rates.
// Values come from the loaded project file; a Variant property returns the stored value, "NA" for a date
// that is not set, and durations and work in minutes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    public class Task
    {
        internal readonly Project Owner;
        internal readonly Bag Values = new Bag();
        internal int Row;

        internal Task(Project owner)
        {
            Owner = owner;
        }

        public int ID => Row;
        public int UniqueID => Convert.ToInt32(Var("UniqueID"));
        public string Name => Convert.ToString(Var("Name"));
        public string Guid => Convert.ToString(Var("Guid"));
        public short OutlineLevel => Convert.ToInt16(Var("OutlineLevel"));
        public dynamic Summary => Raw("Summary");
        public dynamic ExternalTask => Var("ExternalTask");
        public dynamic Start => Var("Start");
        public dynamic Finish => Var("Finish");
        public dynamic Duration => Var("Duration");
        public dynamic PercentComplete => Var("PercentComplete");
        public dynamic PhysicalPercentComplete => Var("PhysicalPercentComplete");
        public dynamic ActualStart => Var("ActualStart");
        public dynamic ActualFinish => Var("ActualFinish");
        public dynamic BaselineStart => Var("BaselineStart");
        public dynamic BaselineFinish => Var("BaselineFinish");
        public dynamic BaselineDuration => Var("BaselineDuration");
        public dynamic BaselineWork => Var("BaselineWork");
        public dynamic BaselineCost => Var("BaselineCost");
        public dynamic FinishVariance => Raw("FinishVariance");
        public dynamic TotalSlack => Var("TotalSlack");
        public dynamic Milestone => Var("Milestone");
        public dynamic ConstraintType => Var("ConstraintType");
        public string Predecessors => (string)Raw("Predecessors");
        public string Successors => (string)Raw("Successors");
        public string ResourceNames => (string)Raw("ResourceNames");
        public Tasks PredecessorTasks => new Tasks(Owner.Links.Where(l => l.To == this).Select(l => l.From));
        public Tasks SuccessorTasks => new Tasks(Owner.Links.Where(l => l.From == this).Select(l => l.To));
        public TaskDependencies TaskDependencies => new TaskDependencies(Owner.Links.Where(l => l.To == this || l.From == this));
        public Assignments Assignments => new Assignments(Owner.AssignmentList.Where(a => a.OwnerTask == this));

        public string GetField(PjField FieldID)
        {
            FieldDef f = Fields.Get(FieldID);
            return Fields.Text(f.Kind, Raw(f.Key));
        }

        public void SetField(PjField FieldID, string Value)
        {
            FieldDef f = Fields.Get(FieldID);
            if (f.Computed || f.Key == "UniqueID" || f.Key == "Guid")
            {
                throw Fields.Fail("The field cannot be changed: " + f.Name);
            }
            Values.Put(f.Key, Value);
        }


        internal object Var(string key)
        {
            return Raw(key) ?? Fields.Empty(Fields.KindOf(key));
        }

        // Stored value, or the computed one for fields MS Project derives itself.
        internal object Raw(string key)
        {
            switch (key)
            {
                case "ID": return ID;
                case "Summary": return Row == 0 || Owner.IsSummary(this);
                case "OutlineNumber": return Owner.OutlineNumber(this);
                case "Predecessors": return LinkText(true);
                case "Successors": return LinkText(false);
                case "ResourceNames":
                    return string.Join(",", Owner.AssignmentList.Where(a => a.OwnerTask == this && a.Res != null)
                        .Select(a => a.Res.Name + (a.Units == 1 ? "" : "[" + Math.Round(a.Units * 100) + "%]")));
                case "DurationVariance": return Convert.ToDouble(Var("Duration")) - Convert.ToDouble(Var("BaselineDuration"));
                case "FinishVariance": return Fields.Variance(Raw("BaselineFinish"), Raw("Finish"));
            }
            object v = Values.Raw(key);
            return v == null && Row == 0 ? Owner.Rollup(key) : v;
        }

        string LinkText(bool predecessors)
        {
            return string.Join(",", Owner.Links.Where(l => (predecessors ? l.To : l.From) == this)
                .Select(l => (predecessors ? l.From : l.To).ID + l.Suffix()));
        }

        /// <summary>
        /// Critical, like TotalSlack, Start and Finish, is the value stored in the file; nothing
        /// here derives it from the links and durations, as MS Project's scheduling does.
        /// </summary>
        public dynamic Critical => Var("Critical");

        // Cost and work (minutes) as stored, with the actuals to date.
        public dynamic Cost => Var("Cost");
        /// <summary>
        /// Task work and cost are not summed from the task's assignments here, while MS Project
        /// keeps a task's work as the total of its assignments' work.
        /// </summary>
        public dynamic Work => Var("Work");
        public dynamic ActualCost => Var("ActualCost");
        public dynamic ActualWork => Var("ActualWork");
    }

    public class TaskDependency
    {
        static readonly string[] Codes = { "FF", "FS", "SF", "SS" };

        public Task From { get; internal set; }
        public Task To { get; internal set; }
        public PjTaskLinkType Type { get; internal set; }
        public dynamic Lag { get; internal set; }

        internal static PjTaskLinkType Parse(string code)
        {
            int i = Array.IndexOf(Codes, (code ?? "FS").ToUpperInvariant());
            return i < 0 ? PjTaskLinkType.pjFinishToStart : (PjTaskLinkType)i;
        }

        internal string Code => Codes[(int)Type];

        // "SS+2 days" as in the Predecessors column; nothing for a plain finish-to-start link.
        internal string Suffix()
        {
            double lag = Convert.ToDouble(Lag);
            if (Type == PjTaskLinkType.pjFinishToStart && lag == 0)
            {
                return "";
            }
            return Code + (lag == 0 ? "" : (lag > 0 ? "+" : "") + Fields.Text('U', lag));
        }
    }

    public class Assignment
    {
        internal readonly Bag Values = new Bag();
        internal Task OwnerTask;
        internal Resource Res;

        public Task Task => OwnerTask;
        public string ResourceName => Res != null ? Res.Name : "";
        public PjResourceTypes ResourceType => Res != null ? Res.Type : PjResourceTypes.pjResourceTypeWork;

        internal double Units => Convert.ToDouble(Values.Raw("Units") ?? 1.0, CultureInfo.InvariantCulture);

        public int ResourceUniqueID => Res != null ? Res.UniqueID : -65535;

        // The stored total (Work in minutes, Cost...) spread evenly over the working days (Mon-Fri) from the
        // assignment's start to its finish (baseline dates for baseline data; the task's when it has none), one
        // value per unit from StartDate to EndDate; "" where nothing falls, as MS Project shows it.
        public TimeScaleValues TimeScaleData(object StartDate, object EndDate, PjAssignmentTimescaledData Type = PjAssignmentTimescaledData.pjAssignmentTimescaledWork,
            PjTimescaleUnit TimeScaleUnit = PjTimescaleUnit.pjTimescaleWeeks, int Count = 1)
        {
            string key = Type.ToString().Substring("pjAssignmentTimescaled".Length);
            string dates = key.StartsWith("Baseline") ? "Baseline" : "";
            object s = Values.Raw(dates + "Start") ?? OwnerTask.Raw(dates + "Start"), f = Values.Raw(dates + "Finish") ?? OwnerTask.Raw(dates + "Finish");
            double total = Convert.ToDouble(Values.Raw(key) ?? 0.0, CultureInfo.InvariantCulture);
            int days = s is DateTime && f is DateTime ? Fields.WorkDays((DateTime)s, (DateTime)f) : 0;
            var list = new List<TimeScaleValue>();
            for (DateTime d = Convert.ToDateTime(StartDate).Date; d <= Convert.ToDateTime(EndDate); )
            {
                DateTime next = TimeScaleUnit == PjTimescaleUnit.pjTimescaleDays ? d.AddDays(Count) : TimeScaleUnit == PjTimescaleUnit.pjTimescaleWeeks
                    ? d.AddDays(7 * Count) : new DateTime(d.Year, d.Month, 1).AddMonths(Count);
                int n = days == 0 ? 0 : Fields.WorkDays(d > (DateTime)s ? d : (DateTime)s, next.AddDays(-1) < (DateTime)f ? next.AddDays(-1) : (DateTime)f);
                list.Add(new TimeScaleValue { StartDate = d, EndDate = next, Value = n == 0 ? (object)"" : total * n / days });
                d = next;
            }
            return new TimeScaleValues(list);
        }

        // The assignment's own cost and work (minutes), baseline and actual; 0 when not stored.
        public dynamic Cost => Values.Raw("Cost") ?? 0.0;
        public dynamic Work => Values.Raw("Work") ?? 0.0;
        public dynamic BaselineCost => Values.Raw("BaselineCost") ?? 0.0;
        public dynamic BaselineWork => Values.Raw("BaselineWork") ?? 0.0;
        public dynamic ActualCost => Values.Raw("ActualCost") ?? 0.0;
        public dynamic ActualWork => Values.Raw("ActualWork") ?? 0.0;
    }

    public class Resource
    {
        internal readonly Bag Values = new Bag();
        internal readonly List<PayRate> Rates = new List<PayRate>();

        public int UniqueID => Convert.ToInt32(Values.Raw("UniqueID") ?? 0, CultureInfo.InvariantCulture);
        public string Name => Convert.ToString(Values.Raw("Name") ?? "");

        public PjResourceTypes Type
        {
            get
            {
                string t = Convert.ToString(Values.Raw("Type") ?? "Work");
                return t == "Material" ? PjResourceTypes.pjResourceTypeMaterial : t == "Cost" ? PjResourceTypes.pjResourceTypeCost : PjResourceTypes.pjResourceTypeWork;
            }
        }

        // Rate tables A to E (or 1 to 5).
        public CostRateTables CostRateTables
        {
            get { return new CostRateTables("ABCDE".Select(c => new CostRateTable(c.ToString(), Rates.Where(r => r.Table == c.ToString())))); }
        }
    }

    public class CostRateTable
    {
        internal CostRateTable(string name, IEnumerable<PayRate> rates)
        {
            Name = name;
            PayRates = new PayRates(rates);
        }

        public string Name { get; private set; }
        public PayRates PayRates { get; private set; }
    }

    // A rate in a resource's table; the file gives the rate per hour.
    public class PayRate
    {
        internal readonly Bag Values = new Bag();

        internal string Table => Convert.ToString(Values.Raw("Table") ?? "A");

        public dynamic EffectiveDate
        {
            get { object d = Values.Raw("EffectiveDate"); return d == null ? "NA" : (object)DateTime.Parse((string)d, CultureInfo.InvariantCulture); }
        }

        public dynamic StandardRate
        {
            get { return Fields.Text('C', Convert.ToDouble(Values.Raw("StandardRate") ?? 0.0, CultureInfo.InvariantCulture)) + "/h"; }
        }
    }


    // The COM collections: 1-based, counted, enumerable. A project's Tasks and Resources hold null for blank rows.
    public abstract class StandInList<T> : IEnumerable where T : class
    {
        internal readonly List<T> Items;

        internal StandInList(IEnumerable<T> items)
        {
            Items = items.ToList();
        }

        public int Count => Items.Count;

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        internal T At(object index, Func<T, string> name)
        {
            string s = index as string;
            if (s != null && name != null)
            {
                T hit = Items.FirstOrDefault(x => x != null && string.Equals(name(x), s, StringComparison.OrdinalIgnoreCase));
                if (hit != null)
                {
                    return hit;
                }
            }
            int i;
            if (index == null || !int.TryParse(Convert.ToString(index, CultureInfo.InvariantCulture), out i) || i < 1 || i > Items.Count)
            {
                throw Fields.Fail("The argument value is not valid: " + index);
            }
            return Items[i - 1];
        }
    }

    public class Tasks : StandInList<Task>
    {
        internal Tasks(IEnumerable<Task> items) : base(items) { }
        public Task this[object Index] => At(Index, t => t.Name);
        // Tasks.UniqueID[n]: the task with that unique ID.
        public Dictionary<int, Task> UniqueID => Items.Where(t => t != null).ToDictionary(t => t.UniqueID);
    }

    public class TaskDependencies : StandInList<TaskDependency>
    {
        internal TaskDependencies(IEnumerable<TaskDependency> items) : base(items) { }
        public TaskDependency this[object Index] => At(Index, null);
    }

    public class Assignments : StandInList<Assignment>
    {
        internal Assignments(IEnumerable<Assignment> items) : base(items) { }
        public Assignment this[object Index] => At(Index, null);
    }

    public class Resources : StandInList<Resource>
    {
        internal Resources(IEnumerable<Resource> items) : base(items) { }
        public Resource this[object Index] => At(Index, r => r.Name);
    }

    public class CostRateTables : StandInList<CostRateTable>
    {
        internal CostRateTables(IEnumerable<CostRateTable> items) : base(items) { }
        public CostRateTable this[object Index] => At(Index, c => c.Name);
    }

    public class PayRates : StandInList<PayRate>
    {
        internal PayRates(IEnumerable<PayRate> items) : base(items) { }
        public PayRate this[object Index] => At(Index, null);
    }

    public class TimeScaleValue
    {
        public DateTime StartDate { get; internal set; }
        public DateTime EndDate { get; internal set; }
        public dynamic Value { get; internal set; }
    }

    public class TimeScaleValues : StandInList<TimeScaleValue>
    {
        internal TimeScaleValues(IEnumerable<TimeScaleValue> items) : base(items) { }
        public TimeScaleValue this[object Index] => At(Index, null);
    }
}
