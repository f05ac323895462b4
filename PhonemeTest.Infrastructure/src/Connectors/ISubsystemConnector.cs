/*
 * Contract with two attempts, one preparing the container and one connecting the subsystem. Each
 * receives the container and a configuration section and reports success as a bool.
 */
using System.Configuration;
using Norlebex.Core.Presentation.Threading;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors
{
    public interface ISubsystemConnector<in TContainer> where TContainer : class 
    {
        bool TryPrepareContainerForSubsystem(TContainer container, ConfigurationSection subsystemConfigurator);

        bool TryConnectSubsystem(TContainer container, ConfigurationSection subsystemConfigurator);
    }
}
