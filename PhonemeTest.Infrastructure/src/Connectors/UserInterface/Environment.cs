/*
 * Adapts the integration context, product environment and infrastructure environment to the
 * UserInterface subsystem's IEnvironment. All three sources are required at construction; every
 * property reads its source again on each access, so nothing is cached, and both version strings
 * are built from the product's Version object.
 */
using Norlebex.Core;
using Norlebex.Core.Collections;
using IEnvironment = Norlebex.PhonemeTest.UserInterface.Infrastructure.IEnvironment;
using Norlebex.PhonemeTest.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.UserInterface
{
    /// <summary>
    /// Provides environment data to the UserInterface subsystem.
    /// </summary>
    public class Environment : IEnvironment
    {
        #region cTor
        public Environment(IIntegrationContext integrationContext, IProductEnvironment productEnvironment,
            IInfrastructureEnvironment infrastructureEnvironment)
        {
            // Each dependency is checked for null here, so the getters below use them without
            // further checks.
            _integrationContext = Guard.ArgumentNotNull(integrationContext, "integrationContext");
            _productEnvironment = Guard.ArgumentNotNull(productEnvironment, "productEnvironment");
            _infrastructureEnvironment = Guard.ArgumentNotNull(infrastructureEnvironment, "infrastructureEnvironment");
        }
        #endregion

        #region IEnvironment

        /// <inheritdoc/>
        public bool IsRunningInNoah
        {
            get
            {
                return _integrationContext.IsRunningInNoah;
            }
        }

        /// <inheritdoc/>
        public bool IsInternalInstallation
        {
            get
            {
                // True only for the Internal installation variant; any other variant gives false.
                return _productEnvironment.AppInstVariant == AppInstVariant.Internal;
            }
        }

        /// <inheritdoc/>
        public string ApplicationName
        {
            get
            {
                return this._productEnvironment.ApplicationName;
            }
        }

        /// <inheritdoc/>
        public string ApplicationVersionShort
        {
            get
            {
                var version = this._productEnvironment.ApplicationVersion.Major.ToInvariantString() + "." + this._productEnvironment.ApplicationVersion.Minor.ToInvariantString();
                if (!string.IsNullOrEmpty(this._productEnvironment.ApplicationVersion.Build.ToInvariantString()) && this._productEnvironment.ApplicationVersion.Build.ToInvariantString() != "0")
                {
                    version += "." + this._productEnvironment.ApplicationVersion.Build.ToInvariantString();
                }

                return version;
            }
        }

        /// <inheritdoc/>
        public string ApplicationVersion
        {
            get
            {
                return this._productEnvironment.ApplicationVersion.ToString();
            }
        }

        /// <inheritdoc/>
        public string ApplicationHelpDirectory
        {
            get
            {
                // The help directory comes from the infrastructure environment on each read.
                return this._infrastructureEnvironment.GetHelpDirectory();
            }
        }
        #endregion

        #region Instance fields

        private readonly IIntegrationContext _integrationContext;

        private readonly IProductEnvironment _productEnvironment;

        private readonly IInfrastructureEnvironment _infrastructureEnvironment;
        #endregion
    }
}
