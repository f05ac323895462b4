/*
 * Reads the application version and name from the product environment once, at construction, and
 * exposes them with a fixed family code as IAppIdentification.
 */
using System;
using Norlebex.Core;
using Norlebex.ModelFramework.Infrastructure;

namespace Norlebex.PhonemeTest.Infrastructure.Connectors.Domain
{
    /// <summary>
    /// Provides the identification of the application.
    /// </summary>
    public class AppIdentification : IAppIdentification
    {
        public AppIdentification(IProductEnvironment productEnvironment)
        {
            Guard.ArgumentNotNull(productEnvironment, "ProductEnvironment");

            AppVersion = productEnvironment.ApplicationVersion;
            // The family code is always 1, whatever the product environment holds; all three
            // properties have private setters and are set only here.
            AppFamilyCode = 1;

            AppFamilyName = productEnvironment.ApplicationName;
        }

        #region IAppIdentification

        /// <inheritdoc/>
        public Version AppVersion { get; private set; }

        /// <inheritdoc/>
        public byte AppFamilyCode { get; private set; }

        /// <inheritdoc/>
        public string AppFamilyName { get; private set; }

        #endregion
    }
}
