using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Xunit;

namespace PhonemeTest.RemoteInterface.Tests
{
    public class RemoteInterfaceTests
    {
        [Fact]
        public void ServesTheClientPageTheConnectionAndTheApplicationState()
        {
            using (var host = new Host())
            {
                using (var archive = ZipFile.OpenRead(host.Environment.RemoteInterfaceClientArchive))
                using (var page = new StreamReader(archive.GetEntry("index.html").Open()))
                {
                    Assert.Equal(page.ReadToEnd(), host.Get(""));
                }
                Assert.Equal("\"online\"", host.Get("api/ConnectionState?_=1"));
                Assert.Equal("\"Idle\"", host.Get("api/ApplicationState?info=Tablet%201"));
                Assert.Equal("Tablet 1", host.Get<IApplicationStateService>().ConnectedTabletInfo);
            }
        }
    }
}
