/*
 * Creates subsystem connectors that work against IContainerRegistrationInternal, based on the
 * integration context and a dispatcher.
 */
using System.Collections.Generic;
using Norlebex.Core.Presentation.Threading;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors
{
    public interface ISubsystemConnectorFactory
    {
        IEnumerable<ISubsystemConnector<IContainerRegistrationInternal>> CreateConnectors(
            IIntegrationContext integrationContext,
            IDispatcher dispatcher);
    }
}
