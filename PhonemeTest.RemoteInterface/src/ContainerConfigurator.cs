using Norlebex.PhonemeTest.RemoteInterface.Hosting;
using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;
using System.Configuration;

namespace Norlebex.PhonemeTest.RemoteInterface
{
    /// <summary>
    /// The container configurator that registers the types of the RemoteInterface 
    /// to the IOC container with their interface.
    /// </summary>
    public class ContainerConfigurator : ConfigurationSection, IContainerConfigurator
    {
        /// <summary>
        /// Configures the specified IOC container.
        /// </summary>
        /// <param name="container">The container to configure.</param>
        public void Configure(IContainerRegistration container)
        {
            // The host is registered as a singleton, so every resolve returns the same instance
            // and the web server behind it is never started twice.
            container.RegisterSingleton<IRemoteInterfaceHost, RemoteInterfaceHost>();
        }
    }
}
