using System;
using System.Windows.Threading;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Settings;
using Norlebex.PhonemeTest.Infrastructure;
using Norlebex.PhonemeTest.Infrastructure.Hosting.Internal;
using Xunit;

namespace PhonemeTest.Infrastructure.Tests
{
    public class StartTests
    {
        [Fact]
        public void SecondStartIsRefusedWhileTheFirstRuns()
        {
            Assert.True(ApplicationSingletonCheck.TryRegisterSingleInstance(out var first));
            using (first)
            {
                Assert.False(ApplicationSingletonCheck.TryRegisterSingleInstance(out var second));
                Assert.Null(second);
            }

            Assert.True(ApplicationSingletonCheck.TryRegisterSingleInstance(out var afterExit));
            afterExit.Dispose();
        }

        [Fact]
        public void ShutdownSavesTheSettingsTheNextStartReads()
        {
            var exportPath = "/export/" + Guid.NewGuid();
            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            {
                core.AppSettingsControl.AppSettingsHandler.SetStringValues("GlobalConfiguration.ApplicationExportPath", exportPath);
                core.SaveAppSettings();
            }

            using (var core = Core.Create(new IntegrationContext(IntegrationMode.RunningStandalone)))
            {
                Assert.Equal(exportPath, core.AppSettingsControl.AppSettingsHandler.GetStringValue("GlobalConfiguration.ApplicationExportPath", null));
            }
        }
    }
}
