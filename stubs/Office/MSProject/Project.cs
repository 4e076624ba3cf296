// Stand-in for the MS Project host: an open project with its tasks, resources, views and tables, and the
// state of its window (filter, sort, outline, selection, active cell) that the Application calls change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    public class Project
    {
        internal readonly List<Task> TaskList = new List<Task>();
        internal readonly List<TaskDependency> Links = new List<TaskDependency>();
        internal readonly List<Assignment> AssignmentList = new List<Assignment>();
        internal readonly List<Resource> ResourceList = new List<Resource>();
        internal readonly List<Subproject> SubList = new List<Subproject>();
        internal readonly List<View> ViewList = new List<View>();
        internal readonly Dictionary<string, List<string>> Tables = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<XElement> Other = new List<XElement>();
        internal readonly Task SummaryTask;
        internal string File;
        internal string Title;
        internal object StatusDateValue;

        // Window state.
        internal Func<Task, bool> Filter;
        internal readonly Dictionary<FieldDef, Func<Task, bool>> AutoFilters = new Dictionary<FieldDef, Func<Task, bool>>();
        internal readonly List<KeyValuePair<FieldDef, bool>> SortKeys = new List<KeyValuePair<FieldDef, bool>>();
        internal bool AutoFilterOn;
        internal bool SortOutline = true;
        internal bool ShowSummaries = true;
        internal readonly List<Task> Selected = new List<Task>();
        internal Task ActiveTask;
        internal string ActiveField = "Name";

        internal Project(string file)
        {
            File = file;
            SummaryTask = new Task(this);
        }

        public string Name => System.IO.Path.GetFileName(File);
        public string Path => System.IO.Path.GetDirectoryName(File);
        public string FullName => File;
        public Application Application => new Application();
        public Tasks Tasks => new Tasks(TaskList);
        public Resources Resources => new Resources(ResourceList);
        public Subprojects Subprojects => new Subprojects(SubList);
        public Views Views => new Views(ViewList);
        public Task ProjectSummaryTask => SummaryTask;
        public string CurrentTable { get; internal set; }
        public string CurrentView { get; internal set; }
        /// <summary>
        /// Both dates come from the tasks' stored dates, so a project with no dated task gives null
        /// here, while MS Project always has a project start and finish date.
        /// </summary>
        public dynamic ProjectStart => Rollup("Start");
        public dynamic ProjectFinish => Rollup("Finish");
        public dynamic StatusDate { get { return StatusDateValue ?? "NA"; } set { StatusDateValue = Fields.Coerce('D', value); } }

        public void Activate()
        {
            Application.Active = this;
        }

        internal IEnumerable<Task> AllTasks => TaskList.Where(t => t != null);

        // The project summary task: its name is the title, dates span the tasks, work and cost add up the top level.
        internal object Rollup(string key)
        {
            switch (Fields.KindOf(key))
            {
                case 'D':
                    var dates = AllTasks.Select(t => t.Values.Raw(key)).OfType<DateTime>().ToList();
                    return dates.Count == 0 ? null : (object)(key.EndsWith("Start") ? dates.Min() : dates.Max());
                case 'W':
                case 'C':
                    return AllTasks.Where(t => t.OutlineLevel <= 1).Sum(t => Convert.ToDouble(t.Var(key)));
            }
            return key == "Name" ? Title : key == "OutlineLevel" ? (object)0 : null;
        }

        internal bool IsSummary(Task t)
        {
            for (int i = t.Row; i < TaskList.Count; i++)
            {
                if (TaskList[i] != null)
                {
                    return TaskList[i].OutlineLevel > t.OutlineLevel;
                }
            }
            return false;
        }

        internal Task Parent(Task t)
        {
            for (int i = t.Row - 2; i >= 0; i--)
            {
                if (TaskList[i] != null && TaskList[i].OutlineLevel < t.OutlineLevel)
                {
                    return TaskList[i];
                }
            }
            return null;
        }

        internal string OutlineNumber(Task t)
        {
            var n = new List<int>();
            foreach (Task x in AllTasks)
            {
                int level = Math.Max(1, (int)x.OutlineLevel);
                while (n.Count > level)
                {
                    n.RemoveAt(n.Count - 1);
                }
                while (n.Count < level)
                {
                    n.Add(0);
                }
                n[level - 1]++;
                if (x == t)
                {
                    return string.Join(".", n);
                }
            }
            return "0";
        }

        // The rows of the window: sorted (within each summary when the sort keeps the outline), without
        // tasks hidden by the filter, the AutoFilter, a collapsed summary or the summary display option.
        internal List<Task> Rows()
        {
            List<Task> all = AllTasks.ToList();
            if (SortKeys.Count > 0)
            {
                if (SortOutline)
                {
                    all = SortBlock(all, 0, all.Count);
                }
                else
                {
                    all.Sort(CompareRows);
                }
            }
            return all.Where(Shown).ToList();
        }

        bool Shown(Task t)
        {
            if (!ShowSummaries && IsSummary(t) || Filter != null && !Filter(t) || AutoFilters.Values.Any(f => !f(t)))
            {
                return false;
            }
            for (Task p = Parent(t); p != null; p = Parent(p))
            {
                if (Convert.ToString(p.Values.Raw("Collapsed")) == "true")
                {
                    return false;
                }
            }
            return true;
        }

        int CompareRows(Task a, Task b)
        {
            foreach (KeyValuePair<FieldDef, bool> k in SortKeys)
            {
                int c = Fields.SortValue(a, k.Key).CompareTo(Fields.SortValue(b, k.Key));
                if (c != 0)
                {
                    return k.Value ? c : -c;
                }
            }
            return a.Row.CompareTo(b.Row);
        }

        List<Task> SortBlock(List<Task> list, int from, int to)
        {
            var blocks = new List<KeyValuePair<int, int>>();
            for (int i = from; i < to;)
            {
                int start = i++;
                while (i < to && list[i].OutlineLevel > list[start].OutlineLevel)
                {
                    i++;
                }
                blocks.Add(new KeyValuePair<int, int>(start, i));
            }
            blocks.Sort((x, y) => CompareRows(list[x.Key], list[y.Key]));
            var result = new List<Task>();
            foreach (KeyValuePair<int, int> b in blocks)
            {
                result.Add(list[b.Key]);
                result.AddRange(SortBlock(list, b.Key + 1, b.Value));
            }
            return result;
        }

        // After the rows change, as MS Project does: hidden tasks leave the selection, and the active
        // cell moves to the first row when its task is hidden.
        internal void Refresh()
        {
            var rows = new HashSet<Task>(Rows());
            Selected.RemoveAll(t => !rows.Contains(t));
            if (ActiveTask == null || !rows.Contains(ActiveTask))
            {
                ActiveTask = Rows().FirstOrDefault();
            }
            if (Selected.Count == 0 && ActiveTask != null)
            {
                Selected.Add(ActiveTask);
            }
        }

        internal bool TaskView
        {
            get
            {
                View v = ViewList.FirstOrDefault(x => string.Equals(x.Name, CurrentView, StringComparison.OrdinalIgnoreCase));
                return v == null || v.Type == PjItemType.pjTaskItem;
            }
        }
    }

    public class Projects : StandInList<Project>
    {
        internal Projects(IEnumerable<Project> items) : base(items) { }

        // By position, full path or file name; the extension does not matter (the files here are .xml, not .mpp).
        public Project this[object Index]
        {
            get
            {
                string s = Index as string;
                Project p = s == null ? null : Items.FirstOrDefault(x => string.Equals(x.FullName, s, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(System.IO.Path.GetFileNameWithoutExtension(x.Name), System.IO.Path.GetFileNameWithoutExtension(s), StringComparison.OrdinalIgnoreCase));
                return p ?? At(Index, null);
            }
        }
    }

    public class Subproject
    {
        internal Project Master;
        internal string File;
        internal Project Source;

        public string Path => System.IO.Path.Combine(Master.Path, File);
        public bool IsLoaded => Source != null;
        public Application Application => new Application();

        // Read from its file the first time it is asked for.
        public Project SourceProject
        {
            get
            {
                if (Source == null)
                {
                    if (!System.IO.File.Exists(Path))
                    {
                        throw Fields.Fail("The subproject is not available: " + Path);
                    }
                    Source = ProjectFile.Load(Path);
                }
                return Source;
            }
        }
    }

    public class Subprojects : StandInList<Subproject>
    {
        internal Subprojects(IEnumerable<Subproject> items) : base(items) { }
        public Subproject this[object Index] => At(Index, null);
    }

    public class View
    {
        public string Name { get; internal set; }
        public PjItemType Type { get; internal set; }
    }

    public class Views : StandInList<View>
    {
        internal Views(IEnumerable<View> items) : base(items) { }
        public View this[object Index] => At(Index, v => v.Name);
    }

    public class Selection
    {
        internal Selection(Tasks tasks)
        {
            Tasks = tasks;
        }

        // Null when no task is selected or the view is not a task view.
        public Tasks Tasks { get; private set; }
    }

    public class Cell
    {
        internal Cell(Task task, string field)
        {
            Task = task;
            FieldName = field;
        }

        public Task Task { get; private set; }
        public string FieldName { get; private set; }
        public PjField FieldID => Fields.Find(FieldName).Id;
        public string Text => Task == null ? "" : Task.GetField(FieldID);
    }
}
