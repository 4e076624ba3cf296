// Stand-in for the MS Project host: reads and writes a project in this stand-in's own XML format.
//   <Project Title StatusDate CurrentView CurrentTable>
//     <Field Name="Text1" Alias="..."/>           custom field names
//     <View Name Type="Task|Resource"/>  <Table Name Fields="ID,Name,..."/>  <Subproject Path/>
//     <Resource UniqueID Name Type="Work|Material|Cost" ...> <Rate Table="A" EffectiveDate StandardRate .../>   (<Resource/> is a blank row)
//     <Task UniqueID Name OutlineLevel Start Finish Duration ... Text1 Number1 Flag1 ...>   (<Task/> is a blank row)
//       <Predecessor UniqueID Type="FS|SS|FF|SF" Lag/>  <Assignment ResourceUniqueID Units Work Cost .../>
//     <SummaryTask .../>                           stored fields of the project summary task
// Attributes are task properties by name: dates as yyyy-MM-ddTHH:mm:ss, durations, work and lags in minutes.
// Any other element (calendars) is kept and written back as it was.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    internal static class ProjectFile
    {
        internal static Project Load(string file)
        {
            XElement root = XDocument.Load(file).Root;
            if (root.Name.LocalName != "Project")
            {
                throw Fields.Fail("The file is not a project: " + file);
            }
            var p = new Project(System.IO.Path.GetFullPath(file));
            p.Title = (string)root.Attribute("Title") ?? System.IO.Path.GetFileNameWithoutExtension(file);
            p.StatusDateValue = root.Attribute("StatusDate") == null ? null : Fields.FromXml('D', (string)root.Attribute("StatusDate"));
            p.CurrentView = (string)root.Attribute("CurrentView");
            p.CurrentTable = (string)root.Attribute("CurrentTable");
            foreach (XElement e in root.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "Field":
                        p.Aliases[(string)e.Attribute("Name")] = (string)e.Attribute("Alias");
                        break;
                    case "View":
                        p.ViewList.Add(new View { Name = (string)e.Attribute("Name"), Type = (string)e.Attribute("Type") == "Resource" ? PjItemType.pjResourceItem : PjItemType.pjTaskItem });
                        break;
                    case "Table":
                        p.Tables[(string)e.Attribute("Name")] = ((string)e.Attribute("Fields") ?? "").Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
                        break;
                    case "Subproject":
                        p.SubList.Add(new Subproject { Master = p, File = (string)e.Attribute("Path") });
                        break;
                    case "Resource":
                        var r = new Resource();
                        r.Values.Read(e);
                        foreach (XElement x in e.Elements("Rate"))
                        {
                            var rate = new PayRate();
                            rate.Values.Read(x);
                            r.Rates.Add(rate);
                        }
                        p.ResourceList.Add(e.HasAttributes ? r : null);
                        break;
                    case "Task":
                        Task t = null;
                        if (e.HasAttributes)
                        {
                            t = new Task(p);
                            t.Values.Read(e);
                        }
                        p.TaskList.Add(t);
                        if (t != null)
                        {
                            t.Row = p.TaskList.Count;
                        }
                        break;
                    case "SummaryTask":
                        p.SummaryTask.Values.Read(e);
                        break;
                    default:
                        p.Other.Add(e);
                        break;
                }
            }
            // Links and assignments refer to tasks and resources by UniqueID, so they are read last.
            var tasks = root.Elements("Task").ToList();
            for (int i = 0; i < tasks.Count; i++)
            {
                Task t = p.TaskList[i];
                foreach (XElement x in tasks[i].Elements("Predecessor"))
                {
                    p.Links.Add(new TaskDependency
                    {
                        From = p.AllTasks.First(o => o.UniqueID == (int)x.Attribute("UniqueID")),
                        To = t,
                        Type = TaskDependency.Parse((string)x.Attribute("Type")),
                        Lag = (double?)x.Attribute("Lag") ?? 0.0
                    });
                }
                foreach (XElement x in tasks[i].Elements("Assignment"))
                {
                    var a = new Assignment { OwnerTask = t, Res = p.ResourceList.FirstOrDefault(r => r != null && r.UniqueID == (int?)x.Attribute("ResourceUniqueID")) };
                    a.Values.Read(x);
                    p.AssignmentList.Add(a);
                }
            }
            p.Refresh();
            return p;
        }

        internal static void Save(Project p, string file)
        {
            var root = new XElement("Project", new XAttribute("Title", p.Title ?? ""));
            if (p.StatusDateValue != null)
            {
                root.SetAttributeValue("StatusDate", Fields.ToXml(p.StatusDateValue));
            }
            root.SetAttributeValue("CurrentView", p.CurrentView);
            root.SetAttributeValue("CurrentTable", p.CurrentTable);
            foreach (var kv in p.Aliases)
            {
                root.Add(new XElement("Field", new XAttribute("Name", kv.Key), new XAttribute("Alias", kv.Value ?? "")));
            }
            root.Add(p.Other);
            root.Add(p.ViewList.Select(v => new XElement("View", new XAttribute("Name", v.Name), new XAttribute("Type", v.Type == PjItemType.pjResourceItem ? "Resource" : "Task"))));
            root.Add(p.Tables.Select(kv => new XElement("Table", new XAttribute("Name", kv.Key), new XAttribute("Fields", string.Join(",", kv.Value)))));
            root.Add(p.SubList.Select(s => new XElement("Subproject", new XAttribute("Path", s.File))));
            foreach (Resource r in p.ResourceList.Select(x => x ?? new Resource()))
            {
                var e = new XElement("Resource");
                r.Values.Write(e);
                foreach (PayRate rate in r.Rates)
                {
                    var x = new XElement("Rate");
                    rate.Values.Write(x);
                    e.Add(x);
                }
                root.Add(e);
            }
            if (p.SummaryTask.Values.Count > 0)
            {
                var e = new XElement("SummaryTask");
                p.SummaryTask.Values.Write(e);
                root.Add(e);
            }
            foreach (Task t in p.TaskList)
            {
                var e = new XElement("Task");
                if (t != null)
                {
                    // ID and Summary are written for the reader; they are computed again on loading.
                    e.SetAttributeValue("ID", t.ID);
                    t.Values.Write(e);
                    if (p.IsSummary(t))
                    {
                        e.SetAttributeValue("Summary", "true");
                    }
                    e.Add(p.Links.Where(l => l.To == t).Select(l => new XElement("Predecessor", new XAttribute("UniqueID", l.From.UniqueID),
                        new XAttribute("Type", l.Code), new XAttribute("Lag", Fields.ToXml(Convert.ToDouble(l.Lag))))));
                    foreach (Assignment a in p.AssignmentList.Where(a => a.OwnerTask == t))
                    {
                        var x = new XElement("Assignment");
                        a.Values.Write(x);
                        e.Add(x);
                    }
                }
                root.Add(e);
            }
            new XDocument(root).Save(file);
        }
    }
}
