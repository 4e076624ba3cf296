/*
 * Supplies the callbacks an Office ribbon calls to draw and handle its controls in a Project
 * add-in. The selected-task and split-analysis checkboxes keep their state in user settings: the
 * getPressed callbacks read it, and the onAction callbacks write it and save it, so a choice
 * survives a restart. The indent checkbox works differently: it passes the clicked state straight
 * to the host through the static App, so App must be assigned before the first click. Images and
 * labels are chosen by matching the control id against fixed strings. Bookmark labels come from
 * stored settings and show new values only after the ribbon is invalidated.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.MSProject;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using System.Drawing;
using System.Threading;
using Timer = System.Windows.Forms.Timer;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace TelreTix
{
    [ComVisible(true)]
    public partial class MyRibbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// The ribbon handle the host hands to this instance. Invalidate is called through it (or
        /// through the static copy) to make the host call getPressed, getImage and getLabel again.
        /// </summary>
        private Office.IRibbonUI ribbon;
        /// <summary>
        /// Being static, this copy lets code that does not hold this instance still invalidate the
        /// ribbon. It is null until assigned, and calling Invalidate through it while it is null
        /// throws NullReferenceException.
        /// </summary>
        public static Office.IRibbonUI RibbonInterface;

        /// <summary>
        /// Host application shared by all callbacks. IndentToggle depends on it being assigned
        /// before the user clicks.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Application App;

        /// <summary>
        /// Static fields like this one are shared by every MyRibbon instance and last as long as
        /// the add-in's process. A value set through one instance is therefore what all the others
        /// read.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Project pj;
        /// <summary>
        /// Holds an Excel Application COM reference next to the Project one. While it is assigned,
        /// this static field keeps that reference reachable.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.Application xlApp;

        /// <summary>
        /// This is an instance field, so unlike the static members around it, its value is not
        /// shared between MyRibbon objects.
        /// </summary>
        public PjFieldType TaskFieldType;
        /// <summary>
        /// Both counters start at 0. Because they are static, they are not reset when a new
        /// MyRibbon is created.
        /// </summary>
        public static int iuid;
        public static int GlobalCounter;

        /// <summary>
        /// Each PjField starts at default(PjField), the enum's zero value, until something assigns
        /// it. These are instance fields, so each MyRibbon holds its own set: PF1 to PF20 plus
        /// CAPPF20, twenty-one in all.
        /// </summary>
        public PjField PF1, PF2, PF3, PF4, PF5, PF6, PF7, PF8, PF9, PF10, PF11, PF12, PF13, PF14, PF15, PF16, PF17, PF18, PF19, PF20, CAPPF20;
        /// <summary>
        /// This group holds fifteen fields, Cobra1 to Cobra15, and the next holds ten, EVASF1 to
        /// EVASF10. Like the PF group, they stay at the enum's zero value until assigned.
        /// </summary>
        public PjField Cobra1, Cobra2, Cobra3, Cobra4, Cobra5, Cobra6, Cobra7, Cobra8, Cobra9, Cobra10, Cobra11, Cobra12, Cobra13, Cobra14, Cobra15;
        public PjField EVASF1, EVASF2, EVASF3, EVASF4, EVASF5, EVASF6, EVASF7, EVASF8, EVASF9, EVASF10;
        public PjField PFExclude;

        public bool NewProj;

        /// <summary>
        /// The array has two entries: index 0 is "UniqueID" and index 1 is "ID".
        /// </summary>
        public string[] varCFLabels = new string[] { "UniqueID", "ID" };
        /// <summary>
        /// Both arrays hold twenty nulls when they are created. The constructor's loops then fill
        /// every slot, so no entry is null once construction finishes.
        /// </summary>
        public string[] varFlagLabels = new string[20];
        public string[] varNumLabels = new string[20];

        /// <summary>
        /// A static flag, false until assigned and shared by all instances.
        /// </summary>
        public static bool proceed;

        /// <summary>
        /// Fills the label arrays with the names Flag1..Flag20 and Number1..Number20.
        /// GetUpperBound(0) + 1 equals the array length, 20, so index i - 1 runs from 0 to 19.
        /// Changing the array size in the field initializers changes how many names are made.
        /// </summary>
        public MyRibbon()
        {
            // Field initializers run before the constructor body. So varFlagLabels already exists
            // with length 20 here, and GetUpperBound(0) returns 19.
            for (int i = 1; i <= varFlagLabels.GetUpperBound(0) + 1; i++)
            {
                // The loop counter is one-based and the index is zero-based: i = 1 writes "Flag1"
                // to index 0, and i = 20 writes "Flag20" to index 19.
                varFlagLabels[i - 1] = "Flag" + i;
            }

            // This loop bounds itself on varNumLabels' own length, so each array gets as many
            // names as it has slots, even if the two sizes were made to differ.
            for (int i = 1; i <= varNumLabels.GetUpperBound(0) + 1; i++)
            {
                // The same mapping applies to numbers: i = 7 writes "Number7" to varNumLabels[6].
                varNumLabels[i - 1] = "Number" + i; ;
            }
        }

        /// <summary>
        /// A non-generic ArrayList, so entries come out as object and need a cast. It stays null
        /// until some code assigns a list.
        /// </summary>
        public System.Collections.ArrayList TaskList;
        /// <summary>
        /// Null until assigned, like the other reference fields that have no initializer.
        /// </summary>
        public string UIDorID;




        #region Task Selection Settings

        /// <summary>
        /// Ribbon getPressed callback. It returns the stored setting unchanged; the if/else only
        /// copies the same boolean.
        /// </summary>
        public bool SelTaskChecked(Office.IRibbonControl control)
        {
            // Properties.Settings.Default is the generated settings singleton. The first read
            // loads the user's stored values, or the declared defaults when nothing has been
            // saved.
            bool returnValue = Properties.Settings.Default.ChbSelectedTasks;
            if (Properties.Settings.Default.ChbSelectedTasks == true)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            // The host draws the box ticked when this is true. It calls again only when the ribbon
            // is loaded or invalidated, not after every click.
            return returnValue;
        }

        /// <summary>
        /// Ribbon onAction callback for the "selected tasks only" checkbox. The value is saved
        /// right away, so the choice carries over to the next session. Other code reads
        /// ChbSelectedTasks, so the settings name must not change.
        /// </summary>
        public void SelTaskToggle(Office.IRibbonControl control, bool Checked)
        {
            // Checked is the state after the click, not before it, so it can be stored as it is.
            if (Checked)
            {
                // Setting the property changes only the in-memory value; the Save call below
                // writes it out.
                Properties.Settings.Default.ChbSelectedTasks = true;
            }
            else
            {
                // Unchecking stores an explicit false rather than clearing the setting, so
                // SelTaskChecked reads false after a restart instead of falling back to the
                // default.
                Properties.Settings.Default.ChbSelectedTasks = false;
            }
            // Save writes the user-scoped settings to disk. Without it the change would last only
            // until the host closes.
            Properties.Settings.Default.Save();
        }

        #endregion

        #region Chb Split analysis
        /// <summary>
        /// Ribbon getPressed callback for split analysis. It returns the stored ChbSA value, which
        /// is false until SAToggle first saves it, unless the settings default says otherwise.
        /// </summary>
        public bool SAChecked(Office.IRibbonControl control)
        {
            // Read on each getPressed call, so the value SAToggle saved is what the next draw or
            // invalidation shows.
            bool returnValue = Properties.Settings.Default.ChbSA;
            if (Properties.Settings.Default.ChbSA == true)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Ribbon onAction callback for the split-analysis checkbox. Like SelTaskToggle, it saves
        /// at once so that SAChecked returns the same value after a restart.
        /// </summary>
        public void SAToggle(Office.IRibbonControl control, bool Checked)
        {
            // As in SelTaskToggle, Checked is the state after the click.
            if (Checked)
            {
                Properties.Settings.Default.ChbSA = true;
            }
            else
            {
                Properties.Settings.Default.ChbSA = false;
            }
            // Save writes all changed user settings, not only ChbSA. Any other setting changed but
            // not yet saved, such as a bookmark label, is written out here too.
            Properties.Settings.Default.Save();
        }

        #endregion

        /// <summary>
        /// A static double, 0.0 until assigned and shared across instances.
        /// </summary>
        public static double TotalSlack;


        #region Indent Settings

        /// <summary>
        /// This always returns true, so the indent checkbox shows as checked each time the ribbon
        /// is drawn or invalidated, whatever indentation the host currently uses. The state is not
        /// read back from the host or kept in the settings.
        /// </summary>
        public bool IndentChecked(Office.IRibbonControl control)
        {
            // After any invalidation the box is drawn checked again, even right after the user
            // unchecked it and IndentToggle passed false to the host.
            return true;
        }

        /// <summary>
        /// Ribbon onAction callback for the indent checkbox. Checked says which state the user has
        /// just clicked to, and each branch passes only that state on to the host. It needs App to
        /// be set first; a null App raises inside the try and is silently ignored.
        /// </summary>
        public void IndentToggle(Office.IRibbonControl control, bool Checked)
        {
            // Example: the user unticks the box, the host passes Checked = false, and the else
            // branch sends false in the last argument position.
            if (Checked)
            {
                try
                {
                    // OptionsViewEx sets only the arguments that are passed; Type.Missing leaves
                    // the first twelve view options as they are, so only the thirteenth, the
                    // outline indentation switch, changes. Keep the count of Missing values
                    // exactly as it is, because moving the true by one position would switch a
                    // different view option.
                    App.OptionsViewEx(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
                }
                catch { }
            }
            else
            {
                // Any COM error from the host, for example when no project window is open, is
                // swallowed, so the ribbon checkbox can show a state the host did not take.
                try
                {
                    // Mirrors the call in the true branch argument for argument; the two calls
                    // differ only in the final boolean.
                    App.OptionsViewEx(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, false);
                }
                catch { }
            }
        }

        #endregion

        /// <summary>
        /// Ribbon getImage callback. It matches control.Id against fixed ids and loads the bitmap
        /// by resource name. An id not listed here returns null, and the ribbon then shows no image
        /// for it. The resource names are looked up as strings at runtime, so a renamed resource
        /// makes the cast return null here instead of failing the build. Each id must match the
        /// ribbon XML exactly, including case.
        /// </summary>
        public Bitmap GetImage(IRibbonControl control)
        {
            // Ids are tested top to bottom with ordinal, case-sensitive equality, and the first
            // match returns, so a second branch with an id already listed would never be reached.
            // A null control throws NullReferenceException here, and this method does not catch
            // it.
            if (control.Id == "ShowAll")
            {
                // GetObject returns null for an unknown resource name, and the cast then passes
                // null on. A resource of a type other than Bitmap would throw InvalidCastException
                // instead.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("find36");
            }
            else if (control.Id == "Health")
            {
                // health36 is also returned for Btn14ptGallery, HCImage, HCImageST and HCImagewCP,
                // so replacing that resource changes all five controls.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("health36");
            }
            else if (control.Id == "GrpCAP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "GrpVP")
            {
                // gantt40 serves GrpVP, BtnCP, BtnCPDM and BtnQuickCP.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt40");
            }
            else if (control.Id == "GrpCobra")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "AppSettings")
            {
                // Settings36 is shared by AppSettings, CBQuickSettings and BtnAppSettings.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("Settings36");
            }
            else if (control.Id == "Help")
            {
                // download40 is returned both here and for UAImage.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("download40");
            }
            else if (control.Id == "CBFilter")
            {
                // The clipboard bitmap is shared with FilterImage below.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("clipboard");
            }
            else if (control.Id == "CBQuickSettings")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("Settings36");
            }
            else if (control.Id == "FilterImage")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("clipboard");
            }
            else if (control.Id == "SAImage")
            {
                // Only SAImage uses the loop bitmap.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("loop");
            }
            else if (control.Id == "SetBookmarkGallery")
            {
                // The two gallery ids reuse the same bitmaps as the numbered set and go-to
                // bookmark buttons that follow.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "GotoBookmarkGallery")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "SetBookmark1")
            {
                // All ten SetBookmarkN ids map to setbookmark40, and all ten GotoBookmarkN ids map
                // to gotobookmark40. Numbers 1 to 5 come before 6 to 10 in the chain, which has no
                // effect because each test is an exact match.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark2")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark3")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark4")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark5")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "GotoBookmark1")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark2")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark3")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark4")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark5")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "SetBookmark6")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark7")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark8")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark9")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "SetBookmark10")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("setbookmark40");
            }
            else if (control.Id == "GotoBookmark6")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark7")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark8")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark9")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "GotoBookmark10")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gotobookmark40");
            }
            else if (control.Id == "BtnShowAllBookmarks")
            {
                // bookmarkall40 is returned only for this id.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("bookmarkall40");
            }
            else if (control.Id == "ScratchPad")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("paper40");
            }
            else if (control.Id == "Btn14ptGallery")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("health36");
            }
            else if (control.Id == "HCImage")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("health36");
            }
            else if (control.Id == "HCImageST")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("health36");
            }
            else if (control.Id == "HCImagewCP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("health36");
            }
            else if (control.Id == "BtnEVASGallery")
            {
                // EVAS40 serves the gallery id and both EVAS image ids.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("EVAS40");
            }
            else if (control.Id == "EVASImage")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("EVAS40");
            }
            else if (control.Id == "EVASImagewCP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("EVAS40");
            }
            else if (control.Id == "BtnCalendar")
            {
                // Both calendar ids get the same calendar bitmap.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("calendar");
            }
            else if (control.Id == "BtnViewCalendar")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("calendar");
            }
            else if (control.Id == "BtnCustomCAP")
            {
                // gantt36red is returned for five ids: this one, BtnTaskLevelFCR,
                // BtnCAPTaskCompareProjects, BtnCobraRF1 and BtnCobraRF1One. The other CAP and FCR
                // ids in the chain use ganttcallevel36.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt36red");
            }
            else if (control.Id == "BtnCustomCAPSelectedTasks")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCustomFCR")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnTaskLevelFCR")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt36red");
            }
            else if (control.Id == "BtnCAPTaskCompareProjects")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt36red");
            }
            else if (control.Id == "BtnProjectCAP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnProjectCAPSelectedTasks")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnBCR")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnFCR")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCAPAssignmentBToB")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCAPAssignmentCompareProjects")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnRates")
            {
                // rates40 is shared by the four rate ids.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("rates40");
            }
            else if (control.Id == "BtnRateBuildupsP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("rates40");
            }
            else if (control.Id == "BtnRateBuildupsS")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("rates40");
            }
            else if (control.Id == "BtnExportRates")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("rates40");
            }
            else if (control.Id == "BtnVP")
            {
                // BtnVP gets path36, while the GrpVP group above gets gantt40.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("path36");
            }
            else if (control.Id == "BtnCP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt40");
            }
            else if (control.Id == "BtnCPDM")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt40");
            }
            else if (control.Id == "BtnTemp")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("temp40");
            }
            else if (control.Id == "BtnMSPro")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("mspro40");
            }
            else if (control.Id == "BtnPaths")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("tasks40");
            }
            else if (control.Id == "BtnPathsNew")
            {
                // Each New id gets the black version of its plain counterpart's icon. For example,
                // BtnOnePred gets back40 and BtnOnePredNew gets backblack40, and BtnPaths and
                // BtnPathsNew follow the same pattern with tasks40 and tasksblack40.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("tasksblack40");
            }
            else if (control.Id == "BtnAllPred")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("doubleback40");
            }
            else if (control.Id == "BtnOnePred")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("back40");
            }
            else if (control.Id == "BtnCritPred")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("critback40");
            }
            else if (control.Id == "BtnAllSucc")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("doubleforward40");
            }
            else if (control.Id == "BtnOneSucc")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("forward40");
            }
            else if (control.Id == "BtnCritSucc")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("critforward40");
            }
            else if (control.Id == "BtnAllPredNew")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("doublebackblack40");
            }
            else if (control.Id == "BtnOnePredNew")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("backblack40");
            }
            else if (control.Id == "BtnCritPredNew")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("critbackblack40");
            }
            else if (control.Id == "BtnAllSuccNew")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("doubleforwardblack40");
            }
            else if (control.Id == "BtnOneSuccNew")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("forwardblack40");
            }
            else if (control.Id == "BtnCritSuccNew")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("critforwardblack40");
            }
            else if (control.Id == "BtnMoreInfo")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("trace40");
            }
            else if (control.Id == "BtnCobraAF")
            {
                // CobraA36 is returned for GrpCobra, BtnCobraAF, BtnCobraRF, BtnCobraRFOne and
                // BtnCobraSF. The numbered RF ids use gantt bitmaps instead.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "BtnCobraRF")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "BtnCobraRF1")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt36red");
            }
            else if (control.Id == "BtnCobraRF2")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRF3")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRF4")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRF5")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRF6")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRFOne")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "BtnCobraRF1One")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt36red");
            }
            else if (control.Id == "BtnCobraRF2One")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRF3One")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraRF4One")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "BtnCobraSF")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("CobraA36");
            }
            else if (control.Id == "SearchUID")
            {
                // find36 is shared by ShowAll, SearchUID and SearchOther.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("find36");
            }
            else if (control.Id == "SearchOther")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("find36");
            }
            else if (control.Id == "BtnAppSettings")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("Settings36");
            }
            else if (control.Id == "BtnCSIntegration")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("CSInt36");
            }
            else if (control.Id == "MenuCAP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("ganttcallevel36");
            }
            else if (control.Id == "GalleryHelp")
            {
                // GalleryHelp gets about40, while BtnAbout below gets help40. The id names and
                // resource names do not line up, so look up both when changing either one.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("about40");
            }
            else if (control.Id == "UAImage")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("download40");
            }
            else if (control.Id == "WebImage")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("internet");
            }
            else if (control.Id == "BugImage")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("bug40");
            }
            else if (control.Id == "BtnAbout")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("help40");
            }
            else if (control.Id == "BtnSort")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("sortnum40");
            }
            else if (control.Id == "BtnZoomIn")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("zoomin40");
            }
            else if (control.Id == "BtnQuickCP")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("gantt40");
            }
            else if (control.Id == "GalleryQBD")
            {
                // QBD40 serves the gallery and all three QBD buttons.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("QBD40");
            }
            else if (control.Id == "BtnQBD")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("QBD40");
            }
            else if (control.Id == "BtnImportQBD")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("QBD40");
            }
            else if (control.Id == "BtnExportQBD")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("QBD40");
            }
            else if (control.Id == "GalleryEV")
            {
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("tree40");
            }
            else if (control.Id == "BtnEV")
            {
                // This is the last id matched. A control added to the ribbon XML needs its own
                // branch above the final else, or it gets no image.
                return (Bitmap)Properties.Resources.ResourceManager.GetObject("tree40");
            }

            else
            {
                return null;
            }
        }

        /// <summary>
        /// Ribbon getLabel callback. Set-bookmark N and go-to-bookmark N share the stored label
        /// BookmarkN, so renaming a bookmark changes both buttons. The ribbon has to be invalidated
        /// before new labels show up.
        /// </summary>
        public string GetLabel(Office.IRibbonControl control)
        {
            // This text is used only for controls not listed below. A bookmark control always
            // shows its stored setting, even when that setting is empty.
            string theReturn = "No Label Set";

            // GotoBookmark1 and SetBookmark1 are compared exactly, so "GotoBookmark10" never
            // matches this branch. Each number has its own case through 10.
            if (control.Id == "GotoBookmark1" || control.Id == "SetBookmark1")
            {
                // Both ids read the same property, so if Bookmark1 holds "Design", SetBookmark1
                // and GotoBookmark1 both show "Design".
                return Properties.Settings.Default.Bookmark1;
            }
            else if (control.Id == "GotoBookmark2" || control.Id == "SetBookmark2")
            {
                return Properties.Settings.Default.Bookmark2;
            }
            else if (control.Id == "GotoBookmark3" || control.Id == "SetBookmark3")
            {
                return Properties.Settings.Default.Bookmark3;
            }
            else if (control.Id == "GotoBookmark4" || control.Id == "SetBookmark4")
            {
                return Properties.Settings.Default.Bookmark4;
            }
            else if (control.Id == "GotoBookmark5" || control.Id == "SetBookmark5")
            {
                return Properties.Settings.Default.Bookmark5;
            }
            else if (control.Id == "GotoBookmark6" || control.Id == "SetBookmark6")
            {
                return Properties.Settings.Default.Bookmark6;
            }
            else if (control.Id == "GotoBookmark7" || control.Id == "SetBookmark7")
            {
                return Properties.Settings.Default.Bookmark7;
            }
            else if (control.Id == "GotoBookmark8" || control.Id == "SetBookmark8")
            {
                return Properties.Settings.Default.Bookmark8;
            }
            else if (control.Id == "GotoBookmark9" || control.Id == "SetBookmark9")
            {
                return Properties.Settings.Default.Bookmark9;
            }
            else if (control.Id == "GotoBookmark10" || control.Id == "SetBookmark10")
            {
                // Ten is the highest number handled; "SetBookmark11" would fall through to the
                // default text.
                return Properties.Settings.Default.Bookmark10;
            }
            else
            {
                // Reached for any id that is not a bookmark control, such as "ShowAll", which then
                // shows "No Label Set".
                return theReturn;
            }
        }

    }
}
