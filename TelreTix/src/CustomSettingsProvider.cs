/*
 * Stores application settings in one XML file under the machine-wide common application data
 * folder, reading it once and caching it in memory. GetPropertyValues reads each setting's text
 * and falls back to its default when the setting is absent. SetPropertyValues updates or creates
 * nodes in the cached document, then writes the whole file. Settings with a manageability
 * attribute sit directly under the root element. All other settings sit under a child element
 * named after the current machine, so each machine keeps its own values in the shared file.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;

public class CustomSettingsProvider : System.Configuration.SettingsProvider
{
    /// <summary>
    /// This is the name of the root element, and it also serves as the XPath that selects the root
    /// from the document.
    /// </summary>
    private const string Settingsroot = "Settings";
    private XmlDocument settingsXml;
    public override void Initialize(string name, NameValueCollection col)
    {
        // The name passed in is ignored, and the fixed application name is used instead.
        base.Initialize(this.ApplicationName, col);
    }

    public override string ApplicationName
    {
        get
        {
            return "TelreTix";
        }
        // Assignments are discarded, so the name stays fixed, and so do the folder and file name
        // built from it.
        set
        {
           
        }
    }

    public override string Name
    {
        get
        {
            //Provider Name
            return "CustomSettingsProvider";
        }
    }
    // path for settings XMLsave- name: ApplicationName.settings
    public virtual string GetAppSettingsPath()
    { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SoltaBex"), ApplicationName); }

    //name of file
    public virtual string GetAppSettingsFilename()
    { return ApplicationName + ".settings"; }

    public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection propvals)
    {//Iterate through the settings to be stored
        // Every passed value is written into the cached document first, whether or not it changed.
        foreach (SettingsPropertyValue propVal in propvals)
        {
            SetValue(propVal);
        }

        // A save failure is shown to the user; the new values then live only in the cached
        // document.
        try
        {
            // The folder is made on first save; without it the save fails and nothing is kept.
            Directory.CreateDirectory(this.GetAppSettingsPath());
            SettingsXml.Save(Path.Combine(this.GetAppSettingsPath(), this.GetAppSettingsFilename()));
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show("Settings could not be saved to " + this.GetAppSettingsPath() + "\r\n" + ex.Message);
        }
        
    }
    // xml get Collection Based the setting & ref
    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection props)
    {
        //Create new collection of settings values
        SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

        //Iterate through the settings to be retrieved
        foreach (SettingsProperty setting in props)
        {
            // Values go back in serialized string form and marked clean; the settings framework
            // turns them into the property type.
            SettingsPropertyValue value = new SettingsPropertyValue(setting)
            {IsDirty = false,SerializedValue = GetValue(setting)
            };
            values.Add(value);
        }
        return values;
    }

    //Loads the XML from local file, if it does not exist create it and its root node.
    private XmlDocument SettingsXml
    {
        get
        {
            // The file is read at most once per provider instance, so later changes to it on disk
            // are not picked up.
            if (this.settingsXml == null)
            {
                this.settingsXml = new XmlDocument();
                // With no resolver, external resources that the file refers to are not fetched
                // while loading.
                this.settingsXml.XmlResolver = null;
                try
                {
                    settingsXml.Load(Path.Combine(this.GetAppSettingsPath(), this.GetAppSettingsFilename()));
                }
                catch
                {
                    // Any load failure, such as a missing or malformed file, ends up here. A
                    // declaration and an empty Settings root are added so later lookups and
                    // appends have a parent, and the next save writes this document over the old
                    // file.
                    XmlDeclaration dec = settingsXml.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
                    settingsXml.AppendChild(dec);
                    XmlNode rootNode = null;
                    rootNode = settingsXml.CreateNode(XmlNodeType.Element, CustomSettingsProvider.Settingsroot, "");
                    settingsXml.AppendChild(rootNode);
                }
            }
            return this.settingsXml;
        }
    }
    private string GetValue(SettingsProperty setting)
    {
        String ret = "";
        try
        {
            // When the node is missing, SelectSingleNode returns null and reading InnerText
            // throws, so the catch supplies the default. For example, an unset non-roaming setting
            // on machine X looks for Settings/X/Name, finds nothing and yields the default text.
            if (IsRoaming(setting))
                ret = SettingsXml.SelectSingleNode("Settings/" + setting.Name).InnerText;
            else
                ret = SettingsXml.SelectSingleNode("Settings/" + Environment.MachineName + "/" + setting.Name).InnerText;
        }
        catch
        {
            // A setting with no default gives an empty string.
            ret = setting.DefaultValue != null ? setting.DefaultValue.ToString() : "";
        }
        return ret;
    }
    /// <summary>
    /// Updates an existing node in place when found; otherwise creates it under the root or under
    /// the machine element, making that element on first use.
    /// </summary>
    private void SetValue(SettingsPropertyValue propVal)
    {
        XmlElement SettingXmlElement = null;
        try
        {
            if (IsRoaming(propVal.Property))
                SettingXmlElement = (XmlElement)SettingsXml.SelectSingleNode("Settings/" + propVal.Name);
            else
                SettingXmlElement = (XmlElement)SettingsXml.SelectSingleNode("Settings/" + Environment.MachineName + "/" + propVal.Name);
        }
        catch
        {
            SettingXmlElement = null;
        }
        if (SettingXmlElement != null)
            SettingXmlElement.InnerText = propVal.SerializedValue != null ? propVal.SerializedValue.ToString() : "";
        else
        {
            if (IsRoaming(propVal.Property))
            {
                SettingXmlElement = SettingsXml.CreateElement(propVal.Name);
                SettingXmlElement.InnerText = propVal.SerializedValue != null ? propVal.SerializedValue.ToString() : "";
                SettingsXml.SelectSingleNode(CustomSettingsProvider.Settingsroot).AppendChild(SettingXmlElement);
            }
            else
            {
                XmlElement MachineXmlElement = null;
                try
                {
                    // SelectSingleNode returns null rather than throwing when the machine element
                    // is absent, so the null check below is what creates it in that case.
                    MachineXmlElement = (XmlElement)SettingsXml.SelectSingleNode("Settings/" + Environment.MachineName);
                }
                catch
                {
                    MachineXmlElement = SettingsXml.CreateElement(Environment.MachineName);
                    SettingsXml.SelectSingleNode(CustomSettingsProvider.Settingsroot).AppendChild(MachineXmlElement);
                }
                if(MachineXmlElement == null)
                {
                    MachineXmlElement = SettingsXml.CreateElement(Environment.MachineName);
                    SettingsXml.SelectSingleNode(CustomSettingsProvider.Settingsroot).AppendChild(MachineXmlElement);
                }
                 SettingXmlElement = SettingsXml.CreateElement(propVal.Name);
                SettingXmlElement.InnerText = propVal.SerializedValue != null ? propVal.SerializedValue.ToString() : "";
                MachineXmlElement.AppendChild(SettingXmlElement);
            }
        }
    }
    /// <summary>
    /// Any SettingsManageabilityAttribute on the property counts as roaming; the attribute's value
    /// is not examined.
    /// </summary>
    private bool IsRoaming(SettingsProperty prop)
    {
        return (from DictionaryEntry d in prop.Attributes
                select (Attribute)d.Value).OfType<SettingsManageabilityAttribute>().Any();
    }
}
