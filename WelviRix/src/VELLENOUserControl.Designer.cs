using System;

namespace WelviRix
{
    public partial class VELLENOUserControl : System.Windows.Forms.UserControl
    {
        void BtnStartColor_Click(object sender, System.EventArgs e)
        {
            string strMessage = "";
            if (!DTPStart.Enabled)
                strMessage += "Cannot update task dates from this row. You will need to update row " + Convert.ToString(TaskFirstInstanceRowNumber) + " and this row will be updated as well. Click the top right button (Red X) to navigate to the first instance of the task.\r\n\r\n";
            if (Convert.ToString(PercentCompleteT100) != "0" && Start > StatusDateBOD)
                strMessage += "Start Date ("+ Start.ToString("MM/dd/yyyy") + ") is greater than Status Date ("+ StatusDateBOD.ToString("MM/dd/yyyy") + ") and Task is open (Percent Complete not Zero). Update the start of the task "+
                                                "to make it before the Status Date; or make Percent Complete zero (Warning: this could result in negative earned value)\r\n\r\n";
            else if (Convert.ToString(PercentCompleteT100) == "0" && Start <= StatusDateBOD)
                strMessage += "Start Date ("+ Start.ToString("MM/dd/yyyy") + ") is less or equal to Status Date ("+ StatusDateBOD.ToString("MM/dd/yyyy") + ") and Task is not open (Percent Complete is Zero). Update Percent Complete or push out the "+
                                                "start of the task\r\n\r\n";
            if (Start > Finish)
                strMessage += "Start Date ("+ Start.ToString("MM/dd/yyyy") + ") is greater than Finish Date ("+ Finish.ToString("MM/dd/yyyy") + ")\r\n\r\n";
            if (strMessage == "")
                strMessage = "No Issues Found. Yellow color indicates that there is a change. No action required";
            System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, strMessage);
        }
    }
}
