namespace Norlebex.NoahIntegration.EntryPoints.Configuration
{
    /// <summary>
    /// Holds well-known key names to fill the app setting with.
    /// </summary>
    public static class AppSettingsKeys
    {
        /// <summary>
        /// The key (name) of the setting to hold the assembly qualified name of the type implementing the instance creation interface.
        /// </summary>
        public const string EntryPointFactoryType = "EntryPointFactoryType";
    }
}
