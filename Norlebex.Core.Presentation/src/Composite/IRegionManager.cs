namespace Norlebex.Core.Presentation.Composite {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the interface for a service that will keep track of all the <see cref="IRegion"/>s and the views registered
    /// with those regions. Views can be registered either declaratively in the UI or through code.
    /// </summary>
    public interface IRegionManager {
        /// <summary>
        /// Registered regions, keyed by region name.
        /// </summary>
        IDictionary<string, IRegion> Regions { get; }

        /// <summary>
        /// Registers a <see cref="IRegion"/> instance with the specified name.
        /// </summary>
        /// <param name="regionTarget">The object to attach the region to.</param>
        /// <param name="regionName">The name to register the <see cref="IRegion"/> with.</param>
        /// <remarks>
        /// This method also checks if there are pending views that should be added to the region and adds them.
        /// </remarks>
        void AttachNewRegion(object regionTarget, string regionName);

        /// <summary>
        /// Creates a new <see cref="IRegionManager"/>.
        /// </summary>
        /// <returns>The new <see cref="IRegionManager"/>.</returns>
        IRegionManager CreateRegionManager();

        /// <summary>
        /// Raised after a region has been attached under a name.
        /// </summary>
        event EventHandler<RegionNameEventArgs> RegionAttached;
    }
}
