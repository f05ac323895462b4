/*
 * Caches the result of a lookup function for each key. The first request for a key calls the
 * function and stores what it returns; later requests return the stored value. Every read runs
 * between an enter action and a leave action. The public constructor passes no-op actions, while
 * CreateSynchronized passes actions that take and release a private monitor, so that instance can
 * be shared between threads.
 */
namespace Norlebex.Core.Collections
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public sealed class LazyDictionary<TKey, TValue>
    {
        private readonly Func<TKey, TValue> _lookup;

        private readonly Action _enterTransaction;

        private readonly Action _leaveTransaction;

        private readonly Dictionary<TKey, TValue> _dict = new Dictionary<TKey, TValue>();

        public LazyDictionary(Func<TKey, TValue> lookup)
            : this(lookup, () => { }, () => { })
        {
        }

        public static LazyDictionary<TKey, TValue> CreateSynchronized(Func<TKey, TValue> lookup)
        {
            // Each synchronized instance gets its own lock object, captured by both lambdas, so
            // two dictionaries never block each other.
            object syncRoot = new object();
            return new LazyDictionary<TKey, TValue>(lookup, () => Monitor.Enter(syncRoot), () => Monitor.Exit(syncRoot));
        }

        private LazyDictionary(Func<TKey, TValue> lookup, Action enterTransaction, Action leaveTransaction)
        {
            _lookup = Guard.ArgumentNotNull(lookup, "lookup");
            _enterTransaction = Guard.ArgumentNotNull(enterTransaction, "enterTransaction");
            _leaveTransaction = Guard.ArgumentNotNull(leaveTransaction, "leaveTransaction");
        }

        public TValue this[TKey key]
        {
            get { return GetValue(key); }
        }

        public TValue GetValue(TKey key)
        {
            // The leave action is in the finally block, so a lookup that throws still releases the
            // monitor.
            _enterTransaction();
            try
            {
                TValue mapped;
                // The lookup runs while the transaction is held, so in the synchronized form a
                // slow lookup blocks every other reader. If the lookup throws, nothing is added
                // and the next request for that key calls it again.
                if (!_dict.TryGetValue(key, out mapped))
                {
                    _dict.Add(key, mapped = _lookup(key));
                }

                return mapped;
            }
            finally
            {
                _leaveTransaction();
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            _enterTransaction();
            try
            {
                // Reports only keys that are already cached and never calls the lookup.
                return _dict.TryGetValue(key, out value);
            }
            finally
            {
                _leaveTransaction();
            }
        }

        public Dictionary<TKey, TValue> WrappedInstance
        {
            get { return _dict; }
        }
    }
}
