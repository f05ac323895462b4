using Norlebex.NoahIntegration.EntryPoints.Noah;
using Norlebex.NoahIntegration.EntryPoints.Standalone;

namespace Norlebex.NoahIntegration.EntryPoints
{
    /// <summary>
    /// Interface of the entry point provider.
    /// </summary>
    /// <remarks>Use your IEntryPointFactory implementation
    /// to create and provide entry point instances.</remarks>
    public interface IEntryPointFactory
    {
        /// <summary>
        /// Creates the entry point instance which is a proxy to Noah 3.
        /// </summary>
        /// <returns>An instance of INoah3EntryPoint to work with native code.</returns>
        /// <remarks>It is released by the native code.</remarks>      
        INoah3EntryPoint CreateNoah3EntryPoint();

        /// <summary>
        /// Creates the entry point instance which is being the starting point of the standalone Noah 4 app.
        /// </summary>
        /// <returns>An instance of IStandaloneEntryPoint to work with native code.</returns>
        IStandaloneEntryPoint CreateStandaloneEntryPoint();
    }
}
