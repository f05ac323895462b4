/*
 * Wraps a non-generic IEnumerator so it can be handed out as IEnumerator<T>. MoveNext and Reset
 * are forwarded to the wrapped enumerator, and each current item is cast to T.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Norlebex.Chinook.Installation.Drivers.Common
{
    internal sealed class GenericEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerator _enumerator;

        public GenericEnumerator(IEnumerator enumerator)
        {
            this._enumerator = enumerator;
        }

        public void Dispose()
        {
            // IEnumerator has no IDisposable base, so there is nothing to dispose
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        public T Current
        {
            // The cast throws InvalidCastException for an item that is not a T. The non-generic
            // Current below reuses this getter, so it casts as well.
            get { return (T)_enumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
