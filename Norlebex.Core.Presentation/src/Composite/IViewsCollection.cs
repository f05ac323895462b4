namespace Norlebex.Core.Presentation.Composite {
    using System.Collections.Generic;
    using System.Collections.Specialized;

    /// <summary>
    /// A collection of views, used to present the active and all views by the <see cref="IRegion"/>.
    /// This collection is read-only, and it should be correctly implement a read-only collection.
    /// For example, trying to remove an item it must throw a <see cref="NotSupportedException"/>.
    /// This collection must also be observable with the <see cref="INotifyCollectionChanged"/> to notify any changes in the collection.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged {
        /// <summary>
        /// Returns if a specific view is contained by this collection.
        /// </summary>
        /// <param name="value">The value to find.</param>
        /// <returns>True if the value is contained.</returns>
        bool Contains(object value);
    }
}
