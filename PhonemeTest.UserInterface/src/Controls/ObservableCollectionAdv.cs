/*
 * Adds range insert and remove to ObservableCollection and chooses between per-item notifications
 * and a single Reset. Ranges of 50 or more items are changed directly on the backing List<T> and
 * announced by one Reset plus Count and Item[] change notices. Smaller ranges go through the
 * normal per-item methods, each raising its own event.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Implements an ObservableCollection with supports for adding and removing ranges.
    /// </summary>
    public class ObservableCollectionAdv<T> : ObservableCollection<T>
    {
        #region Methods

        private const int ResetItemCount = 50;

        public void RemoveRange(int index, int count)
        {
            CheckReentrancy();

            if (count >= ResetItemCount)
            {
                var list = Items as List<T>;
                if (list != null)
                {
                    list.RemoveRange(index, count);
                }

                OnReset();
            }
            else
            {
                // Removes from the highest index down so the lower indices stay valid; index 3
                // with count 2 removes 4, then 3.
                while (count > 0)
                {
                    RemoveAt(index + count - 1);
                    count--;
                }
            }
        }

        public void InsertRange(int index, IEnumerable<T> collection)
        {
            CheckReentrancy();

            // Count() enumerates the collection once here, and it is enumerated again when the
            // items are inserted.
            if (collection.Count() >= ResetItemCount)
            {
                var list = Items as List<T>;
                if (list != null)
                {
                    list.InsertRange(index, collection);
                    OnReset();
                }
            }
            else
            {
                foreach (T item in collection)
                {
                    // index++ places the items one after another in their given order.
                    InsertItem(index++, item);
                }
            }
        }

        private void OnReset()
        {
            // These are the same property names ObservableCollection raises itself, so bindings on
            // Count and on indexers refresh together with the Reset.
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
            
            const NotifyCollectionChangedAction resetAction = NotifyCollectionChangedAction.Reset;
            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(resetAction);
            OnCollectionChanged(args);
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
