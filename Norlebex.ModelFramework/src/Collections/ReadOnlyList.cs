#pragma warning disable 419 // Ignore ambiguous reference to summary documentation

using System;
using System.Collections;
using System.Collections.Generic;

namespace Norlebex.ModelFramework.Collections
{
    /// <summary>
    /// A reentrant read-only list.
    /// <para>
    /// This class wraps an <see cref="IList{TItem}"/> and forbids all modifying methods,
    /// exposed by that interface.
    /// </para>
    /// </summary>
    /// <typeparam name="TItem">Element type of the list.</typeparam>
    public sealed class ReadOnlyList<TItem> : IReadOnlyList<TItem>, IList<TItem>
    {
        /// <summary>
        /// Every read goes to this list, so the wrapper is read-only only toward its callers and
        /// the owner can still change the list.
        /// </summary>
        private readonly IList<TItem> _wrappedList;   

        /// <summary>
        /// Creates a new read-only list wrapping the given <see cref="IList{TItem}"/>. 
        /// </summary>
        /// <param name="wrappedList">List to be wrapped.</param>
        public ReadOnlyList(IList<TItem> wrappedList)
        {
            // No null check is done here; a null list fails on first use instead.
            _wrappedList = wrappedList;
        }

        #region IEnumerable<TItem> Members

        public IEnumerator<TItem> GetEnumerator()
        {
            // Each enumeration gets its own iterator, so several enumerations can run at once
            // without sharing a position.
            return new ReadOnlyListIterator(_wrappedList);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IList<TItem> Members

        /// <summary>
        /// Every mutating member throws NotSupportedException, which matches IsReadOnly returning
        /// true for ICollection callers.
        /// </summary>
        public void Add(TItem item)
        {
            throw new NotSupportedException("This is a read-only list.");
        }

        public void Clear()
        {
            throw new NotSupportedException("This is a read-only list.");
        }

        public bool Contains(TItem item)
        {
            return _wrappedList.Contains(item);
        }

        public void CopyTo(TItem[] array, int arrayIndex)
        {
            // Copying only reads the list, so it is passed through to it unchanged.
            _wrappedList.CopyTo(array, arrayIndex);
        }

        public bool Remove(TItem item)
        {
            throw new NotSupportedException("This is a read-only list.");
        }

        #endregion

        #region ICollection<T> Members

        public int Count
        {
            get { return _wrappedList.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        #endregion

        #region IList<T> Members

        public int IndexOf(TItem item)
        {
            return _wrappedList.IndexOf(item);
        }

        public void Insert(int index, TItem item)
        {
            throw new NotSupportedException("This is a read-only list.");
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException("This is a read-only list.");
        }

        public TItem this[int index]
        {
            get { return _wrappedList[index]; }
            set { throw new NotSupportedException("This is a read-only list."); }
        }

        #endregion

        /// <summary>
        /// Iterates over the wrapped list.
        /// </summary>
        private class ReadOnlyListIterator : IEnumerator<TItem>
        {
            /// <summary>
            /// List which is iterated over.
            /// </summary>
            IList<TItem> _iteratedList;

            /// <summary>
            /// Current index of the list iteration.
            /// </summary>
            private int _index = -1;

            /// <summary>
            /// The count is captured when the iterator is created. Items added later are skipped,
            /// and removals make Current index past the end.
            /// </summary>
            private readonly int _collectionCount;

            // Flag: Has Dispose already been called?
            private bool _disposed = false;


            /// <summary>
            /// Initializes a new instance of the <see cref="ReadOnlyListIterator" /> class.
            /// </summary>
            /// <param name="iteratedList">List of arbitrary MF classes on which the iterator works.</param>
            public ReadOnlyListIterator(IList<TItem> iteratedList)
            {
                _iteratedList = iteratedList;
                // Reading Count here means a null list throws as soon as enumeration starts.
                _collectionCount = iteratedList.Count;
            }


            #region IEnumerator<> Members

            /// <summary>
            /// Move to the next state in the list.
            /// </summary>
            /// <returns><c>true</c> if the current state is valid; <c>false</c> at the end of the list.</returns>
            public bool MoveNext()
            {
                // The index keeps growing after the end, so Current after a false MoveNext indexes
                // out of range.
                _index++;

                if (_index >= _collectionCount)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Reset the movement to the first element in the list.
            /// </summary>
            public void Reset()
            {
                _index = -1;
            }

            /// <summary>
            /// Gets the current object.
            /// </summary>
            /// <returns> Retrieves the current element of type T of the enumeration.</returns>
            public TItem Current
            {
                get
                {
                    // This is not checked against the captured count, so reading it before
                    // MoveNext uses index -1 and is left to the list's indexer.
                    return _iteratedList[_index];
                }
            }

            /// <summary>
            /// Gets the current object.
            /// </summary>
            /// <returns> Retrieves the current element of type T of the enumeration.</returns>
            object IEnumerator.Current
            {
                get { return Current; }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                // GC.SuppressFinalize skips the finalizer once Dispose has run.
                GC.SuppressFinalize(this);           
            }

            private void Dispose(bool disposing)
            {
                // Check to see if Dispose has already been called.
                if(!_disposed)
                {
                    // If disposing equals true, dispose all managed
                    // and unmanaged resources.
                    if(disposing)
                    {
                        // After Dispose, Current throws because the list reference has been
                        // cleared.
                        _iteratedList = null;
                        _index = -1;
                    }
                    // Note disposing has been done.
                    _disposed = true;
                }
            }

            // Use c# destructor syntax for finalization code.
            // This destructor will run only if the Dispose method
            // does not get called.
            ~ReadOnlyListIterator()      
            {
                // Do not re-create Dispose clean-up code here.
                // Calling Dispose(false) is optimal in terms of
                // readability and maintainability.
                Dispose(false);
            }

            #endregion
        }
    }
}
