using System;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    /// <summary>
    /// A sections provider that its owner disposes with the sections it loaded.
    /// </summary>
    public interface IConfigurationSectionsProviderControl : IConfigurationSectionsProvider, IDisposable
    {
    }
}
