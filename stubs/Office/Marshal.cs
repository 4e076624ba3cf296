// Stand-in for the host's COM release: the add-ins call Marshal unqualified, and C# finds these
// classes in their own namespaces before System.Runtime.InteropServices.Marshal. A stand-in
// object is no COM object and has nothing to release; a real COM object is still released.
using Interop = System.Runtime.InteropServices;

namespace WelviRix
{
    public static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return o != null && Interop.Marshal.IsComObject(o) ? Interop.Marshal.ReleaseComObject(o) : 0;
        }

        public static int FinalReleaseComObject(object o)
        {
            return o != null && Interop.Marshal.IsComObject(o) ? Interop.Marshal.FinalReleaseComObject(o) : 0;
        }
    }
}

namespace TelreTix
{
    public static class Marshal
    {
        public static int ReleaseComObject(object o) => WelviRix.Marshal.ReleaseComObject(o);

        public static int FinalReleaseComObject(object o) => WelviRix.Marshal.FinalReleaseComObject(o);
    }
}
