using System;

namespace Norlebex.ModelFramework.Infrastructure
{
    /// <summary>
    /// Definition of an interface that makes it possible to ask for the app version.
    /// </summary>
    public interface IAppIdentification
    {
        /// <summary>
        /// Gets the app's version
        /// </summary>
        Version AppVersion { get; }

        /// <summary>
        /// Gets the productfamily code that is in use.
        /// </summary>
        /// <remarks>
        /// The product family code (PFC) identifies the Model for a product during runtime
        /// </remarks>
        byte AppFamilyCode { get; }

        /// <summary>
        /// Gets the product family name that is in use.
        /// </summary>
        string AppFamilyName { get; }
    }
}
