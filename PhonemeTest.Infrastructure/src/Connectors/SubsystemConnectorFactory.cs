using System.Collections.Generic;
using System.Configuration;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.Infrastructure.Connectors.ApplicationServices;
using Norlebex.PhonemeTest.Infrastructure.Connectors.Domain;
using Norlebex.PhonemeTest.Infrastructure.Connectors.RemoteInterface;
using Norlebex.PhonemeTest.Infrastructure.Connectors.UserInterface;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors
{
    /// <summary>
    /// Provides instances of the connector for the connecting the subsystems of PhonemeTest with its other subsystems.
    /// </summary>
    /// <remarks>
    /// This class belongs to the <i>Infrastructure</i> subsystem.
    /// </remarks>
    public class SubsystemConnectorFactory : ConfigurationSection, ISubsystemConnectorFactory
    {
        #region Member functions

        /// <summary>
        /// Returns connectors for all subsystems.
        /// </summary>
        /// <returns>
        /// A connector for each subsystem.
        /// </returns>
        public IEnumerable<ISubsystemConnector<IContainerRegistrationInternal>> CreateConnectors(IIntegrationContext integrationContext, IDispatcher dispatcher)
        {
            // Connectors are created lazily, in this order, and the container manager tries them
            // in this order. The first connector whose configurator type matches and that returns
            // true claims the configurator.
            yield return new UserInterface.SubsystemConnector(dispatcher, integrationContext);
            // The ApplicationServices connector also registers analytics, which reads the
            // application settings.
            yield return new ApplicationServices.SubsystemConnector(dispatcher, integrationContext);
            yield return new Domain.SubsystemConnector(dispatcher);
            yield return new RemoteInterface.SubsystemConnector(dispatcher);
        }
        #endregion
    }
}
