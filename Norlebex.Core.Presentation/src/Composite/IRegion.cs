namespace Norlebex.Core.Presentation.Composite {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 	<para>
    /// Represents an area in the UI where content can be placed. A region has collections for
    /// all of its views or contents and another for the active ones.
    /// </para>
    /// </summary>
    public interface IRegion {
        /// <summary>
        /// Raised when the set of active views changes.
        /// </summary>
        event EventHandler<RegionActiveViewsChangedEventArgs> ActiveViewsChanged;

        IViewsCollection Views { get; }
        IViewsCollection ActiveViews { get; }

        IRegionManager Add(object view);

        /// <summary>
        /// The name lets the view be retrieved later with GetView.
        /// </summary>
        IRegionManager Add(object view, string viewName);

        /// <summary>
        /// When createRegionManagerScope is true, the view gets its own scope; the returned manager
        /// is the one the view is attached to.
        /// </summary>
        IRegionManager Add(object view, string viewName, bool createRegionManagerScope);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        /// <summary>
        /// Deactivates and activates views as one update.
        /// </summary>
        void UpdateActiveViews(IEnumerable<object> deactivatedViews, IEnumerable<object> activatedViews);

        /// <summary>
        /// Gets the view registered with a specified name.
        /// </summary>
        /// <param name="viewName">The name of the view to retrieve.</param>
        /// <returns>The view that matches the specified name.</returns>
        object GetView(string viewName);

        /// <summary>
        /// Gets or sets the <see cref="IRegionManager"/> that is the parent for this region instance.
        /// </summary>
        IRegionManager RegionManager { get; set; }
    }
}
