// Stand-in for the MS Project host: the Application. MS Project runs once per machine, so every
// `new Application()` shares the open projects, the active project and the options.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.MSProject
{
    public class Application
    {
        static readonly List<Project> Open = new List<Project>();
        internal static Project Active;
        static PjCalculation calculation = PjCalculation.pjAutomatic;
        static bool visible;
        static object statusBar = false;

        // For the host: told of each new Application, as Office loads MS Project's add-ins when it starts.
        public static Action<Application> Started;

        public Application()
        {
            Started?.Invoke(this);
        }

        public Project ActiveProject => Active;
        public Projects Projects => new Projects(Open);
        public COMAddIns COMAddIns => new COMAddIns();
        /// <summary>
        /// Stored only; no dates are scheduled here, so switching to pjAutomatic recalculates
        /// nothing, unlike MS Project.
        /// </summary>
        public PjCalculation Calculation { get { return calculation; } set { calculation = value; } }
        public bool Visible { get { return visible; } set { visible = value; } }
        public dynamic StatusBar { get { return statusBar; } set { statusBar = value; } }

        public Selection ActiveSelection
        {
            get
            {
                Project p = Need();
                return new Selection(p.TaskView && p.Selected.Count > 0 ? new Tasks(p.Selected) : null);
            }
        }

        public Cell ActiveCell
        {
            get
            {
                Project p = Need();
                // As in MS Project, a view of resources has no task under the cursor: asking fails.
                if (!p.TaskView)
                {
                    throw Fields.Fail("The active cell is not on a task.");
                }
                return new Cell(p.ActiveTask, p.ActiveField);
            }
        }

        // For the host: the rows of the active window in the order shown.
        public Tasks VisibleTasks => new Tasks(Need().Rows());

        static Project Need()
        {
            if (Active == null)
            {
                throw Fields.Fail("No project is open.");
            }
            return Active;
        }

        public bool FileOpenEx(object Name = null, object ReadOnly = null, object Merge = null, object TaskInformation = null, object Table = null,
            object Sheet = null, object NoAuto = null, object UserID = null, object DatabasePassWord = null, object FormatID = null, object Map = null,
            PjPoolOpen openPool = PjPoolOpen.pjPromptPool, object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null)
        {
            // Only Name is used; ReadOnly, Merge, the passwords and the other options MS Project
            // honours are ignored here.
            string file = System.IO.Path.GetFullPath(Convert.ToString(Name));
            Project p = Open.FirstOrDefault(x => string.Equals(x.File, file, StringComparison.OrdinalIgnoreCase));
            if (p == null)
            {
                if (!System.IO.File.Exists(file))
                {
                    throw Fields.Fail("The file was not found: " + file);
                }
                p = ProjectFile.Load(file);
                Open.Add(p);
            }
            Active = p;
            return true;
        }

        public bool FileSaveAs(object Name = null)
        {
            Project p = Need();
            if (Fields.Given(Name))
            {
                p.File = System.IO.Path.GetFullPath(Convert.ToString(Name));
            }
            ProjectFile.Save(p, p.File);
            return true;
        }

        public bool FileCloseEx(PjSaveType Save = PjSaveType.pjPromptSave, object NoAuto = null, object CheckIn = null)
        {
            Project p = Need();
            // Unlike MS Project, pjPromptSave (the default) never asks the user: the project is
            // closed without saving, and only pjSave writes the file.
            if (Save == PjSaveType.pjSave)
            {
                ProjectFile.Save(p, p.File);
            }
            Open.Remove(p);
            Active = Open.LastOrDefault();
            return true;
        }

        public PjField FieldNameToFieldConstant(string FieldName, PjFieldType FieldType = PjFieldType.pjTask)
        {
            // Resource and project fields are refused here, while MS Project converts their names
            // too.
            if (FieldType != PjFieldType.pjTask)
            {
                throw Fields.Fail("Only task fields are available.");
            }
            return Fields.Find(FieldName).Id;
        }

        public string FieldConstantToFieldName(PjField Field)
        {
            return Fields.Get(Field).Name;
        }

        // The name given to a custom field in the project ("" when none); other fields are refused.
        public string CustomFieldGetName(PjCustomField FieldID)
        {
            FieldDef f = Fields.Get((PjField)(int)FieldID);
            if (!f.Custom)
            {
                throw Fields.Fail("Not a custom field: " + f.Name);
            }
            string alias;
            return Need().Aliases.TryGetValue(f.Key, out alias) ? alias : "";
        }

        public bool SelectAll()
        {
            Project p = Need();
            p.Selected.Clear();
            p.Selected.AddRange(p.Rows());
            p.ActiveTask = p.Selected.FirstOrDefault();
            return true;
        }

        // Row counts in the window's rows (relative to the active row unless RowRelative is false);
        // Height adds rows below it, Extend keeps what was selected.
        public bool SelectTaskField(object Row, object Column, object RowRelative = null, object Width = null, object Height = null, object Extend = null)
        {
            // Width is ignored, so only the one column is selected, where MS Project extends the
            // selection over Width more columns.
            Project p = Need();
            List<Task> rows = p.Rows();
            int first = Convert.ToInt32(Row) + (Fields.Given(RowRelative) && !Convert.ToBoolean(RowRelative) ? -1 : rows.IndexOf(p.ActiveTask));
            int last = first + (Fields.Given(Height) ? Convert.ToInt32(Height) : 0);
            if (first < 0 || last >= rows.Count)
            {
                throw Fields.Fail("The row is outside the view.");
            }
            if (!Fields.Given(Extend) || !Convert.ToBoolean(Extend))
            {
                p.Selected.Clear();
            }
            p.Selected.AddRange(rows.GetRange(first, last - first + 1).Where(t => !p.Selected.Contains(t)));
            p.ActiveTask = rows[first];
            p.ActiveField = Fields.Given(Column) ? Fields.Find(Convert.ToString(Column)).Name : p.ActiveField;
            return true;
        }


        // Moves to the next row (down, or up when Next is false, wrapping round) whose field passes the test;
        // fails when no row does.
        public bool Find(object Field = null, object Test = null, object Value = null, object Next = null, object MatchCase = null)
        {
            Project p = Need();
            FieldDef f = Fields.Find(Convert.ToString(Field));
            bool matchCase = Fields.Given(MatchCase) && Convert.ToBoolean(MatchCase);
            List<Task> rows = p.Rows();
            int n = rows.Count, at = rows.IndexOf(p.ActiveTask), step = !Fields.Given(Next) || Convert.ToBoolean(Next) ? 1 : -1;
            if (at < 0 && step < 0)
            {
                at = n;
            }
            for (int k = 1; k <= n; k++)
            {
                Task t = rows[((at + k * step) % n + n) % n];
                if (Fields.Test(t, f, Test, Value, matchCase))
                {
                    p.Selected.Clear();
                    p.Selected.Add(t);
                    p.ActiveTask = t;
                    p.ActiveField = f.Name;
                    return true;
                }
            }
            throw Fields.Fail("No row matches " + Field + " " + Test + " " + Value + ".");
        }

        public bool Sort(object Key1 = null, object Ascending1 = null, object Key2 = null, object Ascending2 = null, object Key3 = null,
            object Ascending3 = null, object Renumber = null, object Outline = null)
        {
            // Renumber is ignored and task IDs never change, whereas MS Project renumbers the
            // tasks permanently when it is true.
            Project p = Need();
            p.SortKeys.Clear();
            object[] keys = { Key1, Ascending1, Key2, Ascending2, Key3, Ascending3 };
            for (int i = 0; i < keys.Length; i += 2)
            {
                if (Fields.Given(keys[i]))
                {
                    p.SortKeys.Add(new KeyValuePair<FieldDef, bool>(Fields.Find(Convert.ToString(keys[i])), !Fields.Given(keys[i + 1]) || Convert.ToBoolean(keys[i + 1])));
                }
            }
            p.SortOutline = !Fields.Given(Outline) || Convert.ToBoolean(Outline);
            p.Refresh();
            return true;
        }

        // "All Tasks" shows every task again and clears the AutoFilter criteria; a view of resources has no
        // task filters.
        public bool FilterApply(object Name, object Highlight = null, object Value1 = null, object Value2 = null)
        {
            // Every other filter name raises an error here, MS Project's built-in filters
            // included, and Highlight is ignored.
            Project p = Need();
            if (!p.TaskView || !string.Equals(Convert.ToString(Name), "All Tasks", StringComparison.OrdinalIgnoreCase))
            {
                throw Fields.Fail("The filter was not found: " + Name);
            }
            p.Filter = null;
            p.AutoFilters.Clear();
            p.Refresh();
            return true;
        }

        // Turns the AutoFilter off (dropping its criteria) or on.
        public bool AutoFilter()
        {
            Project p = Need();
            p.AutoFilterOn = !p.AutoFilterOn;
            if (!p.AutoFilterOn)
            {
                p.AutoFilters.Clear();
                p.Refresh();
            }
            return true;
        }

        public bool SetAutoFilter(object FieldName, PjAutoFilterType FilterType = PjAutoFilterType.pjAutoFilterClear, object Test1 = null, object Criteria1 = null)
        {
            Project p = Need();
            FieldDef f = Fields.Find(Convert.ToString(FieldName));
            if (FilterType == PjAutoFilterType.pjAutoFilterClear)
            {
                p.AutoFilters.Remove(f);
            }
            else
            {
                p.AutoFilters[f] = t => Fields.Test(t, f, Test1, Criteria1, false);
                p.AutoFilterOn = true;
            }
            p.Refresh();
            return true;
        }

        public bool OutlineShowAllTasks()
        {
            Project p = Need();
            foreach (Task t in p.AllTasks)
            {
                t.Values.Remove("Collapsed");
            }
            p.Refresh();
            return true;
        }

        // Without an argument the display of summary tasks is switched over.
        public bool SummaryTasksShow(object Show = null)
        {
            Project p = Need();
            p.ShowSummaries = Fields.Given(Show) ? Convert.ToBoolean(Show) : !p.ShowSummaries;
            p.Refresh();
            return true;
        }

        // Groups are not shown by this stand-in; only "No Group" is known.
        public bool GroupApply(object Name)
        {
            Need();
            if (!string.Equals(Convert.ToString(Name), "No Group", StringComparison.OrdinalIgnoreCase))
            {
                throw Fields.Fail("The group was not found: " + Name);
            }
            return true;
        }

        // Display options are not kept by this stand-in.
        public bool OptionsViewEx(object DefaultView = null, object DateFormat = null, object ProjectSummary = null, object DisplayStatusBar = null,
            object DisplayEntryBar = null, object DisplayScrollBars = null, object CurrencySymbol = null, object SymbolPlacement = null,
            object CurrencyDigits = null, object ProjectCurrency = null, object DisplayOutlineNumber = null, object DisplayOutlineSymbols = null,
            object DisplayNameIndent = null)
        {
            return true;
        }

        public bool ViewApply(object Name, object SinglePane = null, object Toggle = null)
        {
            Project p = Need();
            View v = p.ViewList.FirstOrDefault(x => string.Equals(x.Name, Convert.ToString(Name), StringComparison.OrdinalIgnoreCase));
            if (v == null)
            {
                throw Fields.Fail("The view was not found: " + Name);
            }
            p.CurrentView = v.Name;
            p.Refresh();
            return true;
        }

        public bool ViewApplyEx(object Name = null, object SinglePane = null, object Toggle = null, object ApplyTo = null, object BuiltInView = null)
        {
            if (Fields.Given(Name))
            {
                return ViewApply(Name);
            }
            if (!(BuiltInView is PjViewType))
            {
                throw Fields.Fail("No view given.");
            }
            Need().CurrentView = "Gantt Chart";
            return true;
        }

        public bool WindowActivate(object WindowName = null, object DialogID = null, object TopPane = null)
        {
            // DialogID and TopPane are ignored, so no pane is chosen as MS Project would choose
            // one.
            if (Fields.Given(WindowName))
            {
                Projects[WindowName].Activate();
            }
            Need();
            return true;
        }

        public bool ZoomTimescale(object Duration = null, object Entire = null, object Selection = null, object Reset = null)
        {
            // Does nothing but require an open project; MS Project changes the timescale of the
            // view.
            Need();
            return true;
        }

        // Bar formats are not kept by this stand-in.
        public bool GanttBarFormatEx(object TaskID = null, object GanttStyle = null, object StartShape = null, object StartType = null,
            object StartColor = null, object MiddleShape = null, object MiddlePattern = null, object MiddleColor = null, object EndShape = null,
            object EndType = null, object EndColor = null, object LeftText = null, object RightText = null, object TopText = null,
            object BottomText = null, object InsideText = null, object Reset = null, object ProjectName = null)
        {
            Need();
            return true;
        }

        // Adds a field (NewFieldName) to a table.
        public bool TableEditEx(object Name, object TaskTable, object Create = null, object OverwriteExisting = null, object NewName = null,
            object FieldName = null, object NewFieldName = null, object Title = null, object Width = null, object Align = null, object ShowInMenu = null,
            object LockFirstColumn = null, object DateFormat = null, object RowHeight = null, object ColumnPosition = null, object AlignTitle = null,
            object HeaderAutoRowHeightAdjustment = null, object HeaderTextWrap = null, object WrapText = null, object ShowAddNewColumn = null)
        {
            // Create, NewName, Title, Width and the other formatting options are ignored: a table
            // that does not exist raises an error instead of being created as MS Project does with
            // Create, and no column is ever renamed or removed.
            Project p = Need();
            string table = Convert.ToString(Name);
            if (!p.Tables.ContainsKey(table))
            {
                throw Fields.Fail("The table was not found: " + table);
            }
            if (Fields.Given(NewFieldName))
            {
                p.Tables[table].Add(Fields.Find(Convert.ToString(NewFieldName)).Name);
            }
            return true;
        }

        public bool TableApply(object Name)
        {
            Project p = Need();
            if (!p.Tables.ContainsKey(Convert.ToString(Name)))
            {
                throw Fields.Fail("The table was not found: " + Name);
            }
            p.CurrentTable = Convert.ToString(Name);
            return true;
        }

        // Dates are not scheduled by this stand-in: the project keeps the values it was given.
        public bool CalculateAll()
        {
            Need();
            return true;
        }
    }
}
