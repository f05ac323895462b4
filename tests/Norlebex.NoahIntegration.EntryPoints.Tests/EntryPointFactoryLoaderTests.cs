using System.Collections.Specialized;
using System.Configuration;
using Xunit;

namespace Norlebex.NoahIntegration.EntryPoints.Tests
{
    public class EntryPointFactoryLoaderTests
    {
        [Fact]
        public void HostConfigurationNamesTheFactoryThatIsCreated()
        {
            var factory = ConfigurationBasedEntryPointFactoryLoader.LoadEntryPointFromConfiguration();

            Assert.IsType<TestFactory>(factory);
        }

        [Fact]
        public void MissingKeyIsReportedAsConfigurationError()
        {
            var error = Assert.Throws<ConfigurationErrorsException>(() => ConfigurationBasedEntryPointFactoryLoader.LoadEntryPointFromConfiguration(new NameValueCollection()));

            Assert.Equal("The required configuration value with key 'EntryPointFactoryType' is not set.", error.Message);
        }
    }

    public class TestFactory : IEntryPointFactory
    {
        public Noah.INoah3EntryPoint CreateNoah3EntryPoint() { return null; }
        public Standalone.IStandaloneEntryPoint CreateStandaloneEntryPoint() { return null; }
    }
}
