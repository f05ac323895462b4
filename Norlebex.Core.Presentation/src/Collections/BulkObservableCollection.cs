/*
 * An ObservableCollection that can add, remove or replace many items while raising a single Reset
 * notification instead of one event per item. A private flag turns OnCollectionChanged into a
 * no-op while a batch runs, and each bulk method clears the flag before raising the Reset itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Norlebex.Core.Presentation.Collections
{
    public class BulkObservableCollection<TItem> : ObservableCollection<TItem>, IReadOnlyObservableCollection<TItem>, IBulkObservableCollection<TItem>
    {
        /// <summary>
        /// True while a bulk method runs; while it is set, OnCollectionChanged drops every
        /// notification, including the per-item ones that Add, Remove and Clear raise.
        /// </summary>
        private bool _performingBulkUpdate;

        public BulkObservableCollection()
        {
        }

        public BulkObservableCollection(IEnumerable<TItem> items)
            : base(items)
        {
        }

        public void AddRange(IEnumerable<TItem> collection)
        {
            _performingBulkUpdate = true;
            foreach (TItem item in collection)
            {
                Add(item);
            }
            _performingBulkUpdate = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void NotifyCollectionChanged()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<TItem> collection)
        {
            _performingBulkUpdate = true;
            foreach (TItem item in collection)
            {
                Remove(item);
            }
            _performingBulkUpdate = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void ReplaceCollection(IEnumerable<TItem> collection)
        {
            _performingBulkUpdate = true;
            // The Clear notification is suppressed because the flag is already set; AddRange then
            // clears the flag and raises the one Reset that covers both the clear and the
            // additions.
            Clear();
            AddRange(collection);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_performingBulkUpdate)
            {
                base.OnCollectionChanged(e);
            }
        }
    }
}
