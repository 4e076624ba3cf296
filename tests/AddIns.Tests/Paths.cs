using System;
using System.IO;

namespace AddIns.Tests
{
    public static class Paths
    {
        // The checkout's root, found from the test assembly's folder.
        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "AddIns.sln")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return dir;
            }
        }
    }
}
