using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Norlebex.Core.Presentation.Composite
{
    /// <summary>
    /// Read-only, observable list of the views of a region's items that pass the filter. It follows
    /// additions and removals of items and changes of their active flag.
    /// </summary>
    public class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        readonly Predicate<ItemMetadata> _filter;

        /// <summary>
        /// The base wraps a private list that only this class changes through Items.
        /// </summary>
        public ViewsCollection(ObservableCollection<ItemMetadata> list, Predicate<ItemMetadata> filter)
            : base(new ObservableCollection<object>())
        {
            _filter = Guard.ArgumentNotNull(filter, "filter");
            Guard.ArgumentNotNull(list, "list").CollectionChanged += OnListChanged;
            foreach (var itemMetadata in list)
            {
                Track(itemMetadata);
            }
        }

        /// <summary>
        /// A Replace carries both lists: the old item is removed and unsubscribed before the new
        /// one is tracked.
        /// </summary>
        void OnListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Unsubscribing keeps a removed item from reappearing when its active flag changes
                // later.
                foreach (ItemMetadata itemMetadata in e.OldItems)
                {
                    itemMetadata.IsActiveChanged -= OnIsActiveChanged;
                    Items.Remove(itemMetadata.Item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (ItemMetadata itemMetadata in e.NewItems)
                {
                    Track(itemMetadata);
                }
            }
        }

        void Track(ItemMetadata itemMetadata)
        {
            itemMetadata.IsActiveChanged += OnIsActiveChanged;
            // The filter is applied at once, so an item that already matches is shown without
            // waiting for a change.
            Update(itemMetadata);
        }

        void OnIsActiveChanged(object sender, EventArgs e)
        {
            Update((ItemMetadata)sender);
        }

        void Update(ItemMetadata itemMetadata)
        {
            var isShown = _filter(itemMetadata);
            // The Contains check keeps a view from being added twice when the flag fires while it
            // is already shown.
            if (isShown && !Items.Contains(itemMetadata.Item))
            {
                Items.Add(itemMetadata.Item);
            }
            else if (!isShown)
            {
                Items.Remove(itemMetadata.Item);
            }
        }
    }
}
