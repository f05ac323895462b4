using IEnvironment = Norlebex.PhonemeTest.Domain.Infrastructure.IEnvironment;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.Domain
{
    /// <summary>
    /// Provides environment data to the Domain subsystem.
    /// </summary>
    public class Environment : IEnvironment
    {
        #region IEnvironment
        #endregion
    }
}
