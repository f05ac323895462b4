namespace Norlebex.Core.Presentation.Composite {
    /// <summary>
    /// Defines the interface for region adapters. The RegionAdapterBase class defines a base implementation of this 
    /// interface.
    /// </summary>
    public interface IRegionAdapter {
        /// <summary>
        /// Initializes a new instance of <see cref="IRegion"/> for a particular control.
        /// </summary>
        /// <param name="regionTarget">The object to adapt.</param>
        IRegion Initialize(object regionTarget);
    }
}
