namespace Norlebex.Core.Presentation.Composite {
    using System.Collections;
    using System.Collections.Specialized;

    /// <summary>
    /// Used to provide the contents of a UI item collection.
    /// </summary>
    public interface IItemsProvider {
        /// <summary>
        /// Gets the items to use as the contents of the UI item collection.
        /// </summary>
        /// <param name="item">The UI item collection for which to get the contents.</param>
        /// <returns>The contents of the item collection.</returns>
        IEnumerable GetItems(object item);

        /// <summary>
        /// Gets the items collection as an observable collection.
        /// </summary>
        /// <param name="item">The UI item collection.</param>
        /// <returns>The observable collection for the original items collection.</returns>
        INotifyCollectionChanged GetAsNotifyCollection(object item);
    }
}
