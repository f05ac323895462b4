/*
 * Gives the base, config, database and brand data directories, two separate setting lookups, and
 * the time app settings were last saved.
 */
using System;
using Norlebex.PhonemeTest.Infrastructure.Config;

namespace Norlebex.PhonemeTest.Infrastructure
{
    public interface IInfrastructureEnvironment
    {
        string BaseDirectory { get; }

        string ConfigDirectory { get; }

        string DatabasesDirectory { get; }

        string BrandApplicationDataDirectory { get; }

        IConfigSettingsAccess AppSettings { get; }

        IConfigSettingsAccess ConfigSettings { get; }

        DateTime LastAppSettingsSaveTime { get; }
    }
}
