/*
 * Checks that the configuration-based loader creates the factory type named in the test host's
 * configuration, and that a lookup without the required key fails with a configuration error that
 * names the key.
 */
using System.Collections.Specialized;
using System.Configuration;
using Norlebex.NoahIntegration.EntryPoints;
using Norlebex.PhonemeTest.Infrastructure.Hosting;
using Xunit;

namespace PhonemeTest.Infrastructure.Tests
{
    public class EntryPointFactoryLoaderTests
    {
        [Fact]
        public void HostConfigurationNamesTheFactoryThatIsCreated()
        {
            var factory = ConfigurationBasedEntryPointFactoryLoader.LoadEntryPointFromConfiguration();

            Assert.IsType<EntryPointFactory>(factory);
        }

        [Fact]
        public void MissingKeyIsReportedAsConfigurationError()
        {
            // An empty collection stands for settings that lack the key altogether.
            var error = Assert.Throws<ConfigurationErrorsException>(() => ConfigurationBasedEntryPointFactoryLoader.LoadEntryPointFromConfiguration(new NameValueCollection()));

            Assert.Equal("The required configuration value with key 'EntryPointFactoryType' is not set.", error.Message);
        }
    }
}
