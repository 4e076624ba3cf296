/*
 * Defines a plain holder that keeps an integer order, a list of values and two untyped values
 * together, set through its constructor but left as public, writable fields.
 */
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;
using MSXLNS = Microsoft.Office.Interop.Excel.XlFileAccess;
using System.Windows.Forms;

namespace WelviRix
{
    internal partial class CommonFunctions
    {
        public partial class BCRSettings
        {
        }


        public class SortDetail
        {
            public int RowOrder;
            public List<object> RowDetail;
            public object RowC1PriorValue;
            public object RowNum;

            /// <summary>
            /// The list reference is stored as given, not copied, so later changes to the caller's
            /// list also show through RowDetail.
            /// </summary>
            public SortDetail(int oRowOrder, List<object> oRowDetail, object oRowC1PriorValue, object oRowNum)
            {
                RowOrder = oRowOrder;
                RowDetail = oRowDetail;
                RowC1PriorValue = oRowC1PriorValue;
                RowNum = oRowNum;
            }
        }
    }
}
