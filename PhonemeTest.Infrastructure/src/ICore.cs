/*
 * Central access point that bundles the environment, product data, integration context, app
 * settings, logging, translations and configuration sections. It also saves app settings and
 * creates new dependency injection containers.
 */
using Norlebex.Core.IoC;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Settings;
using Norlebex.PhonemeTest.Infrastructure.Config;
using Norlebex.PhonemeTest.Infrastructure.Log;

namespace Norlebex.PhonemeTest.Infrastructure
{
    public interface ICore
    {
        IInfrastructureEnvironment Environment { get; }

        IProductEnvironment ProductEnvironment { get; }

        IIntegrationContext IntegrationContext { get; }

        IAppSettingsControl AppSettingsControl { get; }

        ILogManager LogManager { get; }

        ITranslationManager TranslationManager { get; }

        IConfigurationSectionsProvider ConfigurationSectionsProvider { get; }

        void SaveAppSettings();

        IDependencyInjectionContainer CreateContainer();
    }
}
