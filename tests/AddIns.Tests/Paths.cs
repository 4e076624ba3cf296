using System;
using System.Configuration;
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

        // A new empty folder for a test's files.
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "addins" + Guid.NewGuid().ToString("N"))).FullName;
        }
    }

    // Each test starts from both add-ins' default settings (in memory: what earlier runs saved is ignored).
    public abstract class AddInTest
    {
        protected AddInTest()
        {
            Reset(TelreTix.Properties.Settings.Default);
            Reset(WelviRix.Properties.Settings.Default);
        }

        private static void Reset(ApplicationSettingsBase settings)
        {
            foreach (SettingsProperty p in settings.Properties)
            {
                settings[p.Name] = Convert.ChangeType(p.DefaultValue, p.PropertyType);
            }
        }
    }
}
