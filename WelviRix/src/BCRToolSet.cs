/*
 * Declares the BCRToolSet class in the WelviRix namespace, with no members.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32 ;

namespace WelviRix
{
    class BCRToolSet
    {
    }
}
