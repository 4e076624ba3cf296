using System;
using System.Windows.Forms;

namespace TelreTix {
    internal partial class CommonFunctions {
        #region General Functions
        public static object GetPropertyValue(object instance, string strPropertyName) {
            //Get the value of the passed property. If the property's value is empty and not convertible to double (for descriptive statistics) then return 0
            strPropertyName = strPropertyName.Replace(" ", String.Empty); //Remove any whitespace

            Type type = instance.GetType();
            dynamic dVal = 0;
            try {
                // This is a late-bound read. If it fails, dVal stays 0.
                dVal = type.InvokeMember(strPropertyName, System.Reflection.BindingFlags.GetProperty, null, instance, null);
            }
            catch {
                // FieldError is static, so only the first unreadable field shows a message until
                // the flag is cleared.
                if (FieldError == false) {
                    // A TopMost owner form keeps the message above the host window.
                    MessageBox.Show(new Form() { TopMost = true }, "Field " + strPropertyName + " couldn't be converted. Try another field or report a bug to add the column.");
                    FieldError = true;
                }
            }

            //Return 0 if it's an empty value that is not convertible to double
            try {
                // For non-string values the dynamic comparison with "" throws, and the catch
                // returns them unchanged.
                if (!IsDouble(dVal) && dVal == "") {
                    dVal = 0;
                }
            }
            catch { }

            return dVal;
        }

        public static DateTime StartOfDay(DateTime DateToChange) {
            //Midnight of the date selected
            DateToChange = new DateTime(DateToChange.Year, DateToChange.Month, DateToChange.Day, 0, 0, 0);
            return DateToChange;
        }
        public static DateTime EndOfDay(DateTime DateToChange) {
            //235959 of the date selected
            DateToChange = new DateTime(DateToChange.Year, DateToChange.Month, DateToChange.Day, 23, 59, 59);
            return DateToChange;
        }
        #endregion
    }
}
