/*
 * Shows an editable list of period end dates in an ObjectListView. The load handler wires the edit
 * handlers, shows a warning image on date cells that fail CommonFunctions.IsDateTime, and
 * registers a DateTimePicker as the editor for DateTime cells. It then fills the rows from
 * MyRibbon.LoadCalendar and styles the header. Between CellEditStarting and CellEditFinishing,
 * hot-item tracking and the tooltip handler are switched on, and they are switched off again when
 * editing ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TelreTix
{
    public partial class AcctCalendar : Form
    {
        public static Microsoft.Office.Interop.Excel.Application xlApp;
        public List<clsPEDate> cal;

        public class clsPEDate
        {
            public DateTime PEDate;
        }
        public AcctCalendar()
        {
            InitializeComponent();
        }
        public object PEDateWarningImageGetter(object rowObject)
        {
            // The cast expects every row to be a clsPEDate. "Warning" must match the image key
            // added at load, and an empty string shows no image.
            if (!CommonFunctions.IsDateTime(((clsPEDate)rowObject).PEDate))
            {
                return "Warning";
            }

            return "";
        }

        private void HandleCellEditStarting(object sender, BrightIdeasSoftware.CellEditEventArgs e)
        {
            objectListView1.UseHotItem = true;
            // This pairs with the removal in HandleCellEditFinishing. A new delegate for the same
            // method and target compares equal, so the removal detaches this subscription.
            objectListView1.CellToolTipShowing += new EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(objectListView1_CellToolTipShowing);
        }

        private void HandleCellEditFinishing(object sender, BrightIdeasSoftware.CellEditEventArgs e)
        {
            objectListView1.UseHotItem = false;
            objectListView1.CellToolTipShowing -= new EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(objectListView1_CellToolTipShowing);
        }

        private void objectListView1_CellToolTipShowing(object sender, BrightIdeasSoftware.ToolTipShowingEventArgs e)
        {
        }

        private void AcctCalendar_Load(object sender, EventArgs e)
        {
            CenterToScreen();
            objectListView1.AlternateRowBackColor = Color.WhiteSmoke;
               objectListView1.CellEditStarting += new BrightIdeasSoftware.CellEditEventHandler(HandleCellEditStarting);

            objectListView1.CellEditFinishing += new BrightIdeasSoftware.CellEditEventHandler(HandleCellEditFinishing);

            System.Windows.Forms.ImageList imgs = new System.Windows.Forms.ImageList();
            // The image is stored under the key that PEDateWarningImageGetter returns.
            System.Drawing.Image x16 = ((System.Drawing.Image)(Properties.Resources.ResourceManager.GetObject("x16")));
            imgs.Images.Add("Warning", x16);
            objectListView1.SmallImageList = imgs;
            PEDateColumn.ImageGetter = new BrightIdeasSoftware.ImageGetterDelegate(this.PEDateWarningImageGetter);

            // EditorRegistry is static, so this DateTime editor applies to every ObjectListView in
            // the process, not only this one.
            BrightIdeasSoftware.ObjectListView.EditorRegistry.Register(typeof(DateTime), new BrightIdeasSoftware.EditorCreatorDelegate(delegate (object model, BrightIdeasSoftware.OLVColumn column, object value)
            {
                DateTimePicker calendar = new DateTimePicker();
                calendar.Format = DateTimePickerFormat.Short;
                calendar.MinDate = DateTimePicker.MinimumDateTime;
                calendar.MaxDate = DateTimePicker.MaximumDateTime;
                calendar.MaximumSize = new Size(110, 20);
                calendar.MinimumSize = new Size(110, 20);
                calendar.Size = new Size(110, 20);
                // A null value converts to DateTime.MinValue, which is below
                // DateTimePicker.MinimumDateTime. Setting it throws, so the catch falls back to
                // the current date.
                DateTime currDate = Convert.ToDateTime(value);
                try
                {
                    calendar.Value = currDate;
                }
                catch (Exception)
                {
                    calendar.Value = DateTime.Now;
                }

                return calendar;
            }));

            cal = new List<clsPEDate>();
            // A null result from LoadCalendar is treated as an empty list. Each item is converted
            // with Convert.ToDateTime, so an item that can't be converted throws out of this
            // handler.
            foreach (var dateItem in MyRibbon.LoadCalendar() ?? new List<object>())
            {
                clsPEDate d = new clsPEDate();
                d.PEDate = Convert.ToDateTime(dateItem);
                cal.Add(d);
            }

            if (cal != null && cal.Count > 0)
            {
                objectListView1.SetObjects(cal);
            }
            else
            {
                // The TopMost owner keeps the message above other windows.
                Form form = new Form() { TopMost = true };
                System.Windows.Forms.MessageBox.Show(form, "Calendar not loaded or no records found.  Please load a calendar in the Resources menu.");
            }
            // Columns are sized to fit their header text even when no rows were loaded.
            objectListView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

            BrightIdeasSoftware.HeaderFormatStyle hfs = new BrightIdeasSoftware.HeaderFormatStyle();
            hfs.SetBackColor(Color.SteelBlue);
            hfs.SetFont(new Font("Tahoma", 8.0F, FontStyle.Bold | FontStyle.Underline));
            hfs.SetForeColor(Color.Ivory);
            objectListView1.HeaderFormatStyle = hfs;
        }
    }
}
