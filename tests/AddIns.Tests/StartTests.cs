using System.IO;
using System.Linq;
using OfficeHost;
using Xunit;

namespace AddIns.Tests
{
    public class StartTests
    {
        [Fact]
        public void TelreTixStartsOnTheSampleProject()
        {
            Host host = Host.Start("TelreTix", Path.Combine(Paths.Root, "stubs/data/sample.xml"));
            Assert.True(host.Controls.Count > 50);
            Assert.NotNull(host.Project.ActiveProject);
        }
    }
}
