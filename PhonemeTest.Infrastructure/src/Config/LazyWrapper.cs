/*
 * Wraps Lazy<T> so callers can ask whether the value has been requested yet, and owners can skip
 * disposing something that was never created.
 */
using System;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Infrastructure.Config
{
    public class LazyWrapper<T> where T : class
    {
        private volatile bool _valueCreationStarted;
        private readonly Lazy<T> _lazy;

        public LazyWrapper(Func<T> creationCallback)
        {
            Guard.ArgumentNotNull(creationCallback, "creationCallback");
            _lazy = new Lazy<T>(creationCallback);
        }

        public T Value
        {
            get
            {
                // The flag is set before the value is built, so it reports true while creation is
                // still running and also after the factory has thrown.
                _valueCreationStarted = true;
                return _lazy.Value;
            }
        }

        public bool IsValueCreationStarted
        {
            get { return _valueCreationStarted; }
        }

        /// <summary>
        /// Reading Value here builds the value if it has not been built yet. Any failure from
        /// creation or from Dispose is swallowed, and a value that is not IDisposable is left
        /// alone.
        /// </summary>
        public void TryDisposeValue()
        {
            try
            {
                var value = Value as IDisposable;
                if (value != null)
                {
                    value.Dispose();
                }
            }
            catch
            {
                //swallow all exceptions
            }
        }
    }
}
