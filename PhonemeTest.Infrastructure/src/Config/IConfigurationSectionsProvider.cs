/*
 * Exposes the System.Configuration sections available to the application as an enumerable
 * sequence.
 */
using System.Collections.Generic;
using System.Configuration;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public interface IConfigurationSectionsProvider
    {
        IEnumerable<ConfigurationSection> ConfigurationSections { get; }
    }
}
