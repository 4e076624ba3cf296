// Stand-in for the ObjectListView library: a ListView column that shows one aspect (a property
// or field, by name) of each row's model object.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object ImageGetterDelegate(object rowObject);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public string AspectToStringFormat { get; set; }

        // Returns an image key (string) or index (int) in the list's SmallImageList; shown in the
        // first column only, as a ListView item has one image.
        public ImageGetterDelegate ImageGetter { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool ShowTextInHeader { get; set; } = true;

        // AspectName may be a dotted path ("Task.Name"); a name the object lacks gives null.
        public object GetValue(object rowObject)
        {
            if (string.IsNullOrEmpty(AspectName))
            {
                return null;
            }
            object value = rowObject;
            foreach (string name in AspectName.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                Type type = value.GetType();
                PropertyInfo property = type.GetProperty(name);
                FieldInfo field = property == null ? type.GetField(name) : null;
                if (property == null && field == null)
                {
                    return null;
                }
                value = property != null ? property.GetValue(value, null) : field.GetValue(value);
            }
            return value;
        }

        public string GetStringValue(object rowObject)
        {
            object value = GetValue(rowObject);
            if (value == null)
            {
                return "";
            }
            return string.IsNullOrEmpty(AspectToStringFormat) ? value.ToString() : string.Format(AspectToStringFormat, value);
        }
    }
}
