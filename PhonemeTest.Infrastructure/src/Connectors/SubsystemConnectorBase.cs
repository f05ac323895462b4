using System.Configuration;
using Norlebex.Core;
using Norlebex.Core.IoC;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors
{
    /// <summary>
    /// Connects a subsystem to the application within the PhonemeTest's Dependency Injection container.
    /// </summary>
    /// <typeparam name="TContainer">
    /// The type of the Dependency Injection container of the subsystem.
    /// </typeparam>
    /// <typeparam name="TSubsystemConfigurator">
    /// The type of the configuration section that contains data to inject into the subsystem as configuration element.
    /// </typeparam>
    /// <remarks>
    /// Connecting a subsystem to the application requires the subsystem to prepare its DI container for acting as a
    /// subsystem DI container within the app's DI container. As soon as a subsystem configures are found within the app's
    /// DI container the subsystem must be configured to each of it's adapting purpose.
    /// <para>
    /// For doing so this interface offers methods to prepare a container for the subsystem and to configure the
    /// subsystem as defined by the container configurator. The subsystem configurator is intended to influence
    /// how a subsystem is being adapted.
    /// </para>
    /// </remarks>
    public abstract class SubsystemConnectorBase<TContainer, TSubsystemConfigurator> : ISubsystemConnector<TContainer>
        where TContainer : class
        where TSubsystemConfigurator: class
    {
        #region ISubsystemConnector

        /// <inheritdoc/>
        public bool TryPrepareContainerForSubsystem(TContainer container, ConfigurationSection subsystemConfigurator)
        {
            // Both arguments are checked before anything else, so a null argument throws even when
            // the configurator type would not match.
            Guard.ArgumentNotNull(container, "container");
            Guard.ArgumentNotNull(subsystemConfigurator, "subsystemConfigurator");

            // Preparation happens at most once per connector instance, however many matching
            // configurators are passed in. A second matching configurator returns false here and
            // registers nothing more.
            if (this.IsSubsystemConfiguratorSupported(subsystemConfigurator) && !this._containerPrepared)
            {
                this.PrepareContainerForSubsystem(container);

                // Set only after preparation finishes, so if PrepareContainerForSubsystem throws,
                // a later call will try again.
                _containerPrepared = true;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public bool TryConnectSubsystem(TContainer container, ConfigurationSection subsystemConfigurator)
        {
            Guard.ArgumentNotNull(container, "container");
            Guard.ArgumentNotNull(subsystemConfigurator, "subsystemConfigurator");

            // The cast cannot yield null, because the type check on the left runs first and the &&
            // skips the cast when it fails. No check is made that the container was prepared
            // first; callers must call TryPrepareContainerForSubsystem before this.
            return this.IsSubsystemConfiguratorSupported(subsystemConfigurator) && this.ConfigureSubsystem(container, subsystemConfigurator as TSubsystemConfigurator);
        }

        #endregion

        #region Overrideable

        /// <summary>
        /// Prepares a dependency injection container for connecting a subsystem container with it.
        /// </summary>
        /// <param name="container">
        /// The dependency injection container that shall be used for connecting a subsystem container with.
        /// </param>
        protected internal abstract void PrepareContainerForSubsystem(TContainer container);

        /// <summary>
        /// Configures a subsystem as defined by a subsystem configurator within a preparaed dependency injection container.
        /// </summary>
        /// <param name="container">
        /// The dependency injection container that shall be used for connecting a subsystem container with.
        /// </param>
        /// <param name="subsystemConfigurator">
        /// The configurator that shall be used for configuring the subsystem.
        /// </param>
        /// <remarks>
        /// This procedure will configure a subsystem such that it functions as defined.
        /// </remarks>
        protected internal virtual bool ConfigureSubsystem(TContainer container, TSubsystemConfigurator subsystemConfigurator)
        {
            // The default reports the configurator as not handled, so a subclass that does not
            // override this never stops the search for a connector.
            return false;
        }

        /// <summary>
        /// Returns a value whether the <paramref name="subsystemConfigurator"/> is a subtype of requested subsystem configurator.
        /// </summary>
        /// <param name="subsystemConfigurator">
        /// A subsystem configurator.
        /// </param>
        protected virtual bool IsSubsystemConfiguratorSupported(ConfigurationSection subsystemConfigurator)
        {
            // Matches on the runtime type, so subclasses of TSubsystemConfigurator are accepted as
            // well.
            return subsystemConfigurator is TSubsystemConfigurator;
        }

        #endregion Overrideable

        #region Fields

        private bool _containerPrepared = false;

        #endregion Fields
    }
}
