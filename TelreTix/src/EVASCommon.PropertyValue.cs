/*
 * Reads a named property from any object through reflection, with spaces stripped from the name
 * first. A failed lookup returns 0 and shows a warning only while the shared FieldError flag is
 * unset. Empty non-numeric results also become 0.
 */
using System;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;
using System.Reflection;
using MathNet.Numerics;

namespace TelreTix
{
    partial class EVASCommon
    {
        public object GetPropertyValue(object instance, string strPropertyName)
        {
            //clear spaces in case they are manually added.
            strPropertyName = strPropertyName.Replace(" ", string.Empty);

            Type type = instance.GetType();
            // Starting at 0 means a failed lookup returns 0.
            object value = 0;
            
            //Assigning Value
            try
            {
                value = type.InvokeMember(strPropertyName,
                    BindingFlags.GetProperty, null, instance, null);
            }
            catch
            {
                if (!FieldError)
                {
                    MessageBox.Show(new Form { TopMost = true }, "Field " + strPropertyName + " couldn't be converted. Try another field or report a bug to add the column.");
                    FieldError = true;
                }
            }

            //empty values that are not numbers become zero
            try
            {
                // The dynamic casts pick IsDouble and == by runtime type, so "" becomes 0; if a
                // comparison throws, the catch keeps the value unchanged.
                if (!IsDouble((dynamic)value) && (dynamic)value == "")
                {
                        value = 0;
                }
            }
            catch
            {
            }
            return value;
        }
    }
}
