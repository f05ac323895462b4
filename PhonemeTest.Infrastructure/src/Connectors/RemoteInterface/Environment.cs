/*
 * Gives the RemoteInterface subsystem the location of its client archive by delegating to the
 * infrastructure environment.
 */
using System;
using IEnvironment = Norlebex.PhonemeTest.RemoteInterface.Infrastructure.IEnvironment;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.RemoteInterface
{
    /// <summary>
    /// Provides environment data to the RemoteInterface subsystem.
    /// </summary>
    public class Environment : IEnvironment
    {
        #region cTor
        public Environment(IInfrastructureEnvironment infrastructureEnvironment)
        {
            _infrastructureEnvironment = infrastructureEnvironment;
        }
        #endregion

        #region IEnvironment

        /// <inheritdoc/>
        public string RemoteInterfaceClientArchive
        {
            get
            {
                // Asked on every read, so the value is never cached here.
                return _infrastructureEnvironment.GetRemoteInterfaceClientArchive();
            }
        }

        #endregion

        #region Instance fields

        private readonly IInfrastructureEnvironment _infrastructureEnvironment;
        #endregion
    }
}
