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

        public static Host Start(string addIn, string document)
        {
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
                // MS Project loads an add-in once per process; a later start reuses it.
                if (telreTix == null)
                {
                    telreTix = new TelreTix.ThisAddIn(host.Project);
                    telreTix.ThisAddIn_Startup(telreTix, EventArgs.Empty);
                    COMAddIns.Register(ProgID, telreTix.RequestComAddInAutomationService());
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

        public string Label(XElement e)
        {
            string getLabel = (string)e.Attribute("getLabel");
            string label = getLabel != null ? (string)Call(getLabel, ControlFor(e)) : null;
            return string.IsNullOrEmpty(label) ? (string)e.Attribute("label") ?? (string)e.Attribute("id") : label;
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
                Excel.Worksheet ws = Excel.ActiveSheet;
                ws.Range[string.Join(",", rows.Select(r => r + ":" + r))].Select();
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

        // Saves every workbook still open in any stand-in Excel, and the project, into dir.
        public void SaveAll(string dir)
        {
            Directory.CreateDirectory(dir);
            HashSet<string> saved = new HashSet<string>();
            foreach (Excel.Application app in Microsoft.Office.Interop.Excel.Application.Instances.ToList())
            {
                foreach (Excel.Workbook wb in app.Workbooks.Cast<Excel.Workbook>().ToList())
                {
                    // Each new Excel names its first workbook Book1: later ones get a number.
                    string name = Path.GetFileNameWithoutExtension(wb.Name);
                    for (int i = 2; !saved.Add(name); i++)
                    {
                        name = Path.GetFileNameWithoutExtension(wb.Name) + "-" + i;
                    }
                    wb.SaveAs(Path.Combine(Path.GetFullPath(dir), name + ".xlsx"));
                }
            }
            if (Project != null && Project.ActiveProject != null)
            {
                Project.FileSaveAs(Path.Combine(Path.GetFullPath(dir), Path.GetFileNameWithoutExtension(Project.ActiveProject.Name) + ".xml"));
            }
        }
    }
}
