using System;
using System.IO;
using Xunit;

// The add-ins keep their state in statics, as in Office: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
