using System;
using System.Configuration;
using System.Collections.Specialized;
using System.Globalization;
using Norlebex.NoahIntegration.EntryPoints.Configuration;
namespace Norlebex.NoahIntegration.EntryPoints
{
    /// <summary>
    /// A class to assist in creating instances that
    /// implement IEntryPointFactory from the
    /// application configuration file.
    /// </summary>
    public static class ConfigurationBasedEntryPointFactoryLoader
    {
        /// <summary>
        /// Creates an instance from the type name specified in the
        /// host's configuration file.
        /// </summary>
        /// <returns>An IEntryPointFactory instance with which
        /// to create entry points instances.</returns>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">Throws ConfigurationErrorsException</exception>
        /// <remarks>The entry factory type name is setup as app settings key
        /// with the name EntryPointFactoryType.
        /// <example>
        /// <configuration>
        ///  <appSettings>
        ///        <add key="EntryPointFactoryType" value="Acme.Company.MyEntryPointFactory"/>
        ///   </appSettings>
        /// </configuration>
        /// </example></remarks>
        public static IEntryPointFactory LoadEntryPointFromConfiguration()
        {
            var appSettings = ConfigurationManager.AppSettings;

            // Forwards to the overload taking the collection, so the lookup and error handling can
            // be run against any settings collection, not only the application's own file.
            return LoadEntryPointFromConfiguration(appSettings);
        }

        /// <summary>
        /// Each failure throws ConfigurationErrorsException with its own message: a missing or
        /// empty key, a type that cannot be resolved, or a type that is not an IEntryPointFactory.
        /// </summary>
        internal static IEntryPointFactory LoadEntryPointFromConfiguration(
            NameValueCollection appSettings)
        {
            var typeName = appSettings[AppSettingsKeys.EntryPointFactoryType];
            if (string.IsNullOrEmpty(typeName))
            {
                throw new
                    ConfigurationErrorsException(GetMissingConfigurationEntryErrorText());
            }
            // Type.GetType with a plain type name only searches the calling assembly and mscorlib,
            // so a factory in another assembly needs its assembly-qualified name or this returns
            // null.
            var factoryType = Type.GetType(typeName);
            if (factoryType == null)
            {
                throw new
                    ConfigurationErrorsException(GetTypeNotFoundErrorText(typeName));
            }
            // Needs a public parameterless constructor; errors from CreateInstance itself are not
            // turned into configuration errors. The "as" cast yields null for a type of the wrong
            // kind, which is caught below.
            var factory = Activator.CreateInstance(factoryType) as IEntryPointFactory;
            if (factory == null)
            {
                throw new
                    ConfigurationErrorsException(GetTypeNotImplementingCorrectInterfaceErrorText(typeName));
            }
            return factory;
        }

        internal static string GetMissingConfigurationEntryErrorText()
        {
            // Invariant culture keeps the message text the same on every machine locale.
            return string.Format(CultureInfo.InvariantCulture, 
                "The required configuration value with key '{0}' is not set.", AppSettingsKeys.EntryPointFactoryType);
        }

        internal static string GetTypeNotFoundErrorText(string missingType)
        {
            return string.Format(CultureInfo.InvariantCulture, 
                "The type '{0}' was not found. Ensure that the type is defined as assembly-qualified name.", missingType);
        }

        internal static string GetTypeNotImplementingCorrectInterfaceErrorText(string typeName)
        {
            return string.Format(CultureInfo.InvariantCulture,
                "The type '{0}' does not support the IEntryPointFactory interface", typeName);
        }
    }
}
