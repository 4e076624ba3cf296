// The host example: does Office's part in starting an add-in and no more. It creates the stand-in
// Excel or MS Project, opens the document, starts the add-in's ThisAddIn, loads its ribbon XML and
// calls the ribbon callbacks by name, as Office does.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace OfficeHost
{
    public class Host
    {
        // The ProgID under which MS Project lists the TelreTix add-in; the Excel add-in looks it up.
        public const string ProgID = "DrateRia.MSProjectAddin";

        public string AddIn;
        public Excel.Application Excel;
        public MSProject.Application Project;
        public object Ribbon;
        public List<XElement> Controls;
        public RibbonUI RibbonUI = new RibbonUI();
        private static TelreTix.ThisAddIn telreTix;
        // The stand-in MS Project started in this process by either add-in (null when none was).
        public static MSProject.Application Started;

        public static Host Start(string addIn, string document)
        {
            // Windows always sets Temp; the MS Project add-in builds its temporary copy's path from it.
            if (Environment.GetEnvironmentVariable("Temp") == null)
            {
                Environment.SetEnvironmentVariable("Temp", Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar));
            }
            // Office loads MS Project's add-ins whenever MS Project starts, also when the Excel add-in starts it.
            MSProject.Application.Started = LoadTelreTix;
            Host host = new Host { AddIn = addIn };
            string path = document == null ? null : Path.GetFullPath(document);
            if (addIn == "WelviRix")
            {
                host.Excel = new Excel.Application();
                if (path != null)
                {
                    host.Excel.Workbooks.Open(path);
                }
                else
                {
                    host.Excel.Workbooks.Add();
                }
                WelviRix.ThisAddIn addin = new WelviRix.ThisAddIn(host.Excel);
                addin.ThisAddIn_Startup(addin, EventArgs.Empty);
                host.Ribbon = addin.CreateRibbonExtensibilityObject();
            }
            else if (addIn == "TelreTix")
            {
                host.Project = new MSProject.Application();
                if (path != null)
                {
                    host.Project.FileOpenEx(path);
                }
                host.Ribbon = telreTix.CreateRibbonExtensibilityObject();
            }
            else
            {
                throw new ArgumentException("Unknown add-in: " + addIn + " (WelviRix or TelreTix)");
            }
            XDocument ui = XDocument.Parse(((IRibbonExtensibility)host.Ribbon).GetCustomUI("Microsoft.Project.Project"));
            host.Controls = ui.Descendants().Where(e => e.Name.LocalName == "button" || e.Name.LocalName == "checkBox" || e.Name.LocalName == "toggleButton").ToList();
            string onLoad = (string)ui.Root.Attribute("onLoad");
            if (onLoad != null)
            {
                host.Call(onLoad, host.RibbonUI);
            }
            return host;
        }

        // MS Project loads an add-in once per process (a later start reuses it) and registers its
        // automation object under its ProgID.
        private static void LoadTelreTix(MSProject.Application app)
        {
            Started = app;
            if (telreTix == null)
            {
                telreTix = new TelreTix.ThisAddIn(app);
                telreTix.ThisAddIn_Startup(telreTix, EventArgs.Empty);
            }
            COMAddIns.Register(ProgID, telreTix.RequestComAddInAutomationService());
        }

        // Calls a ribbon callback by name; an exception inside it is passed on as it is.
        public object Call(string method, params object[] args)
        {
            MethodInfo m = Ribbon.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            try
            {
                return m.Invoke(Ribbon, args.Concat(m.GetParameters().Skip(args.Length).Select(p => p.DefaultValue)).ToArray());
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public XElement Control(string id)
        {
            XElement e = Controls.FirstOrDefault(c => (string)c.Attribute("id") == id);
            if (e == null)
            {
                throw new ArgumentException("No ribbon control " + id);
            }
            return e;
        }

        private static RibbonControl ControlFor(XElement e)
        {
            return new RibbonControl { Id = (string)e.Attribute("id"), Tag = (string)e.Attribute("tag") };
        }

        // A control's label, after the captions of the group, menus or galleries it sits in.
        public string Label(XElement e)
        {
            string getLabel = (string)e.Attribute("getLabel");
            string label = getLabel != null ? (string)Call(getLabel, ControlFor(e)) : null;
            label = string.IsNullOrEmpty(label) ? (string)e.Attribute("label") ?? (string)e.Attribute("id") : label;
            return new[] { "group", "menu", "gallery" }.Contains(e.Parent.Name.LocalName) ? Label(e.Parent) + " > " + label : label;
        }

        public Image Image(XElement e)
        {
            string getImage = (string)e.Attribute("getImage");
            return getImage != null ? Call(getImage, ControlFor(e)) as Image : null;
        }

        public bool Pressed(XElement e)
        {
            string getPressed = (string)e.Attribute("getPressed");
            return getPressed != null && (bool)Call(getPressed, ControlFor(e));
        }

        // Clicks a control: a button's onAction, or a checkbox's onAction with its new state.
        public void Click(string id)
        {
            XElement e = Control(id);
            string action = (string)e.Attribute("onAction");
            if (e.Name.LocalName == "button")
            {
                Call(action, ControlFor(e));
            }
            else
            {
                Call(action, ControlFor(e), !Pressed(e));
            }
        }

        // Selects rows of the active sheet (Excel) or tasks by ID (MS Project).
        public void Select(IList<int> rows)
        {
            if (Excel != null)
            {
                Select(string.Join(",", rows.Select(r => r + ":" + r)));
            }
            else
            {
                // The stand-in selects by row of the view: find each task's row.
                List<int> shown = Project.VisibleTasks.Cast<MSProject.Task>().Select(t => t == null ? 0 : t.ID).ToList();
                for (int i = 0; i < rows.Count; i++)
                {
                    Project.SelectTaskField(shown.IndexOf(rows[i]) + 1, "Name", false, Extend: i > 0);
                }
            }
        }

        // Selects cells of the active sheet by their address (Excel).
        public void Select(string address)
        {
            Excel.Worksheet ws = Excel.ActiveSheet;
            ws.Range[address].Select();
        }

        // Saves every workbook still open in any stand-in Excel, and every project open in MS Project, into dir.
        public void SaveAll(string dir)
        {
            Directory.CreateDirectory(dir);
            HashSet<string> saved = new HashSet<string>();
            // Each new Excel names its first workbook Book1: later ones (and projects of the same name) get a number.
            Func<string, string, string> free = (file, ext) =>
            {
                string name = Path.GetFileNameWithoutExtension(file);
                for (int i = 2; !saved.Add(name + ext); i++)
                {
                    name = Path.GetFileNameWithoutExtension(file) + "-" + i;
                }
                return Path.Combine(Path.GetFullPath(dir), name + ext);
            };
            foreach (Excel.Application app in Microsoft.Office.Interop.Excel.Application.Instances.ToList())
            {
                foreach (Excel.Workbook wb in app.Workbooks.Cast<Excel.Workbook>().ToList())
                {
                    wb.SaveAs(free(wb.Name, ".xlsx"));
                }
            }
            if (Started != null && Started.ActiveProject != null)
            {
                MSProject.Project active = Started.ActiveProject;
                foreach (MSProject.Project p in Started.Projects.Cast<MSProject.Project>().ToList())
                {
                    p.Activate();
                    Started.FileSaveAs(free(p.Name, ".xml"));
                }
                active.Activate();
            }
        }
    }
}
