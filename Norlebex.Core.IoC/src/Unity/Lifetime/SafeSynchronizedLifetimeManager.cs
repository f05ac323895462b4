using System.Threading;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;

namespace Norlebex.Core.IoC.Unity.Lifetime
{
    /// <summary>
    /// Base class used to factor out repetitive code that needs to be exceuted when an
    ///             object is created.  Uses the double-check lock pattern to only execute the code
    ///             the first time an object is constructed.
    /// </summary>
	/// <remarks>If the underlying object is disposed or synchronized set value is called, then 
	/// the method <see cref="TryExit" /> must also be called to ensure the lock is relinquished.</remarks>
    public abstract class SafeSynchronizedLifetimeManager : LifetimeManager, IRequiresRecovery
    {
        readonly object _lockObj = new object();
        private int _lockCount;

        /// <summary>
        /// Retrieve the value using thread-safe logic.
        /// </summary>
        /// <returns>Object that was previously persisted.</returns>
        protected abstract object SynchronizedGetValue();

        /// <summary>
        /// Persist the value using thread-safe logic.
        /// </summary>
        /// <param name="newValue">New value to be persisted.</param>
        protected abstract void SynchronizedSetValue(object newValue);
		
        public override object GetValue()
        {
            // The lock is taken before the read, and on a miss it stays held until SetValue or
            // Recover, so only one thread builds the object. The lock counter records that a hold
            // is open.
            Monitor.Enter(_lockObj);
            Interlocked.Increment(ref _lockCount);

			var obj = SynchronizedGetValue();

			// A null result keeps the monitor held on purpose; the caller is expected to build the
			// object and then call SetValue.
			if (obj != null)
			{
				Interlocked.Decrement(ref _lockCount);
				Monitor.Exit(_lockObj);
			}
			
			return obj;
        }
		
        public override void SetValue(object newValue)
        {
            // A value is stored while the lock from a missed GetValue is still held, so other
            // threads wait until it is published.
            SynchronizedSetValue(newValue);

			TryExit();
        }
		
        public override void RemoveValue()
        {
        }
		
		public void Recover()
		{
			// Unity calls Recover when a build fails, which releases a monitor left held by
			// GetValue.
			TryExit();
		}

		/// <summary>
		/// Exit the monitor if currently entered.
		/// </summary>
		/// <remarks>In some cases <see cref="GetValue" /> and <see cref="SetValue" /> can leave
		/// the monitor synchronized (e.g. if the underlying object had already been constructed or persisted before).  Therefore
		/// in those cases, the monitor must be manually relinquished.  Additionally, it is assumed that if "Recover()" is called,
		/// then the monitor is currently synchronized.</remarks>
		private void TryExit()
		{
			try
			{
				// The counter guards against calling Exit when SetValue runs without a preceding
				// miss; it drops only once Exit succeeds, so a thread that does not hold the lock
				// leaves it for the holder.
				if (_lockCount > 0)
				{
					Monitor.Exit(_lockObj);
					Interlocked.Decrement(ref _lockCount);
				}
			}
			catch (SynchronizationLockException)
			{
				// This can happen in following scenario:
				// - Multi-threaded scenario, where object is being resolved by one thread,
				// - A another thread with less priority enters the container, 
				// - Object is fully created and this time it's the thread with the 
				//   lower priority that called the SetValue() method.  TryExit is
				//   called by that thread and an execption is thrown because the thread 
				//   that locked the container is not the same as the current thread
			}
		}
    }
}
