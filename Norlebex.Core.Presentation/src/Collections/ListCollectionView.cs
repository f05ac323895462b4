/*
 * A typed wrapper over the WPF ListCollectionView that exposes the current item as T and raises
 * extra events for collection and currency changes. During a refresh it remembers the current item
 * and suppresses the current-changed notifications if the refresh leaves the same item current, so
 * listeners hear only real moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Collections
{
    public class ListCollectionView<T> : ListCollectionView, ICollectionView<T>
    {
        private static readonly PropertyChangedEventArgs CurrentArgs = new PropertyChangedEventArgs("Current");

        private bool _isRefreshing;

        private T _currentItemBeforeRefresh;

        public event EventHandler<EventArgs<T>> CurrentItemChanged;

        public ListCollectionView(IList collection)
            : base(collection)
        {
        }

        #region ICollectionView<T> Members

        T ICollectionView<T>.CurrentItem
        {
            get
            {
                return Current;
            }
            set
            {
                Current = value;
            }
        }

        public T Current
        {
            get
            {
                // A CurrentItem that is null or not a T, such as a placeholder, yields default(T).
                return CurrentItem is T ? (T)CurrentItem : default(T);
            }
            set
            {
                MoveCurrentTo(value);
            }
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionViewChanged;

        protected override void RefreshOverride()
        {
            _isRefreshing = true;
            // Captured before the base refresh so that OnCurrentChanged can compare it with the
            // item that is current afterwards.
            _currentItemBeforeRefresh = Current;
            try
            {
                base.RefreshOverride();
            }
            finally
            {
                _currentItemBeforeRefresh = default(T);
                _isRefreshing = false;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            base.OnCollectionChanged(args);
            CollectionViewChanged.Notify(this, args);
        }

        protected override void OnCurrentChanged()
        {
            // Outside a refresh every change is forwarded. Inside one, for example with item A
            // current both before and after, the base event, CurrentItemChanged and the Current
            // property change are all skipped.
            if (!_isRefreshing || !Equals(_currentItemBeforeRefresh, Current))
            {
                base.OnCurrentChanged();
                CurrentItemChanged.Notify(this, new EventArgs<T>(((ICollectionView<T>)this).CurrentItem));
                OnPropertyChanged(CurrentArgs);
            }
        }

        #endregion

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            foreach (var item in (IEnumerable)this)
            {
                // Items that are not T are yielded as default(T), so the typed enumeration has as
                // many elements as the untyped view.
                yield return item is T ? (T)item : default(T);
            }
        }

        #endregion
    }
}
