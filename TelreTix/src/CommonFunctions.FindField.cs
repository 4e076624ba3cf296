/*
 * Asks the user for a value, remembers it in the application settings, and searches the Project
 * tasks for it in the named field. UniqueID keeps its own remembered value, apart from all other
 * fields. An exact "equals" search runs first and falls back to "contains" when the active cell's
 * task field does not hold the entered text.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualBasic;
using Microsoft.Office.Interop.MSProject;



namespace TelreTix
{
    partial class CommonFunctions
    {

        public static void FindField(string FieldToFind)
        {

            // Field names are always resolved as task fields, which ties the check after the first
            // search to task views.
            PjFieldType ftype = PjFieldType.pjTask;
            string sFind = "";
            string sLastUserSearch = TelreTix.Properties.Settings.Default.LastSearch;
            string sLastUidSearch = TelreTix.Properties.Settings.Default.LastUIDSearch;
            try
            {
                if (FieldToFind == "UniqueID")
                {
                    sFind = Microsoft.VisualBasic.Interaction.InputBox("Enter " + FieldToFind, "Find " + FieldToFind, sLastUidSearch, -1, -1);
                }
                else
                {
                    sFind = Microsoft.VisualBasic.Interaction.InputBox("Enter " + FieldToFind, "Find " + FieldToFind, sLastUserSearch, -1, -1);
                }
            }
            catch
            {
            }

            // InputBox returns an empty string on Cancel, so cancelling or entering "0" ends the
            // method with no search and no settings change.
            if ((sFind == "" || sFind == "0"))
            {
                return;
            }

            try
            {
                if (FieldToFind == "UniqueID")
                {
                    TelreTix.Properties.Settings.Default.LastUIDSearch = sFind;
                }
                else
                {
                    TelreTix.Properties.Settings.Default.LastSearch = sFind;
                }

                TelreTix.Properties.Settings.Default.Save();
                App.WindowActivate(Type.Missing, Type.Missing, true);

                if (TelreTix.Properties.Settings.Default.ChbSA)
                {
                    CommonFunctions cf = new CommonFunctions();
                    cf.ShowAll(true, true, true, true, false);
                }

                App.Find(FieldToFind, "equals", sFind, true, false);
                try
                {
                    // IndexOf is case-sensitive: with a field value of "Abc" and "abc" entered it
                    // gives -1, and the contains search then runs.
                    if (Convert.ToString(App.ActiveCell.Task.GetField(App.FieldNameToFieldConstant(
                        FieldName: FieldToFind, FieldType: ftype))).IndexOf(sFind) == -1)
                    {
                        App.Find(FieldToFind, "contains", sFind, true, false);

                    }
                }
                catch
                {
                }
            }
            catch
            {
                // Any failure in saving, activating or the first search lands here; the topmost
                // owner form keeps the message in front and is disposed once it closes.
                using (Form owner = new Form() { TopMost = true })
                {
                    MessageBox.Show(owner, FieldToFind + " could not be found in the current view or you are in a non task view (Pane).");
                }
            }
        }
    }
}
