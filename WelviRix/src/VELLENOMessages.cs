using System;

namespace WelviRix
{
    /// <summary>
    /// The short instructions that the Edit Row Wizard's message button shows for the active row of
    /// the Changes sheet: whether task details are entered on this row or on the task's first row.
    /// </summary>
    public static class VELLENOMessages
    {
        /// <summary>
        /// The messages for the active row, or "" when the active sheet is not a BCR sheet.
        /// </summary>
        public static string TaskMessages()
        {
            CommonFunctions.BCRSettings settings = new CommonFunctions.BCRSettings(false, false);
            if (settings.StopProcessing)
            {
                return "";
            }
            int row = CommonFunctions.App.ActiveCell.Row;
            string firstInstance = Convert.ToString(settings.BCRSheet.Cells[row, settings.TaskFirstInstanceColumnNumber].Value);
            settings.ProtectSheet(settings.BCRSheet, true);
            settings.ProtectSheet(settings.BCRCopySheet, true);
            // The first-instance cell holds True on a task's first row and that row's number on
            // the task's other rows; added rows hold neither.
            if (firstInstance != "True" && int.TryParse(firstInstance, out int taskRow) && taskRow != 0)
            {
                return "Row " + row + " is not the first row instance of the task. Start, Finish and Percent Complete are updated on row " + taskRow + " and this row will be updated as well.";
            }
            return "Row " + row + " is a task level row or an added row, you can enter task level details here.";
        }
    }
}
