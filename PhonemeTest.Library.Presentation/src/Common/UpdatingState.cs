/*
 * Tracks whether an update is in progress, either as one flag or per key, and returns a token
 * whose action clears the flag, so callers can wrap work in a using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Common
{
    public class UpdatingState
    {
        public bool IsUpdating { get; private set; }

        /// <summary>
        /// The flag is a plain bool, not a count: after nested calls, disposing any one token sets
        /// it back to false.
        /// </summary>
        public IDisposable MarkAsUpdating()
        {
            IsUpdating = true;
            return new DelegateDisposable(() => IsUpdating = false);
        }
    }

    public class UpdatingState<T>
    {
        /// <summary>
        /// Entries are set to false when their token is disposed but are never removed.
        /// </summary>
        private readonly Dictionary<T, bool> _updatingStates = new Dictionary<T, bool>();

        public bool GetIsUpdating(T parameter)
        {
            return (_updatingStates.ContainsKey(parameter)) && _updatingStates[parameter];
        }

        public IEnumerable<T> ActiveUpdatingStates
        {
            get
            {
                IEnumerable<T> updatingStates;
                // The result is a deferred query over the live dictionary, so it reflects changes
                // made before it is enumerated.
                var activeUpdatingStates = _updatingStates.Where(t => t.Value);

                if ( activeUpdatingStates.Any() )
                    updatingStates = activeUpdatingStates.Select(t => t.Key);
                else
                    updatingStates = new List<T>();

                return updatingStates;
            }
        }

        public IDisposable MarkAsUpdating(T parameter)
        {
            // A null parameter throws from ContainsKey, because Dictionary rejects null keys.
            if (_updatingStates.ContainsKey(parameter))
            {
                _updatingStates[parameter] = true;
            }
            else
            {
                _updatingStates.Add(parameter, true);
            }

            return new DelegateDisposable(() => _updatingStates[parameter] = false);
        }
    }
}
