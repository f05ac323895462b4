/*
 * Reads the product's identity once, at construction. The version and name come from the
 * infrastructure environment, and the installation variant is parsed from the "AppInstVariant" app
 * setting into the AppInstVariant enum. Only the constructor assigns these values, because the
 * setters are private.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.Infrastructure.Config;

namespace Norlebex.PhonemeTest.Infrastructure
{
    internal sealed class ProductEnvironment : IProductEnvironment
    {
        internal ProductEnvironment(IInfrastructureEnvironment infrastructureEnvironment)
        {
            ApplicationVersion = infrastructureEnvironment.GetApplicationVersion();
            ApplicationName = infrastructureEnvironment.GetApplicationName();
            AppInstVariant =
                EnumConversion<AppInstVariant>.StringToEnum(
                    infrastructureEnvironment.AppSettings.GetSetting("AppInstVariant"));
        }

        public string ApplicationName { get; private set; }
        public System.Version ApplicationVersion { get; private set; }
        public AppInstVariant AppInstVariant { get; private set; }
    }
}
