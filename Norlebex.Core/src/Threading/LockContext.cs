using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Norlebex.Core.Threading
{
	/// <summary>Provides a mechanism for synchronizing access to an object and related actions.</summary>
	public class LockContext
	{
		/// <summary>
		/// All state below is guarded by this monitor; _count is the re-entry depth of the owning
		/// thread.
		/// </summary>
		private readonly object _lockObject;
		private int _count;
		private bool _executingActionsBeforeReleasing;
		private List<Action> _scheduledAfterRelease;
		private List<Action> _scheduledBeforeRelease;
		private readonly Unlocker _unlocker;

		/// <summary>Initializes a new instance of the <see cref="LockContext"/> class.</summary>
		public LockContext()
			: this(new object())
		{ }
		
		/// <summary>Initializes a new instance of the <see cref="LockContext"/> class.</summary>
		/// <param name="lockObject">The lock object.</param>
		public LockContext(object lockObject)
		{
			_lockObject = lockObject;
			_unlocker = new Unlocker(this);
		}

		/// <summary>Acquires the lock.</summary>
		/// <returns>IDisposable interface with which the lock can be released.</returns>
		/// <exception cref="NotSupportedException">Attempted to lock while actions are being executed before the release.</exception>
		public IDisposable Lock()
		{
			Monitor.Enter(_lockObject);

			// Re-entry from a before-release action throws here, since only the releasing thread
			// can hold the monitor while that flag is set.
			EnsureNotReleasing();

			_count++;
			return _unlocker;
		}

		/// <summary>Attempts to acquires the lock.</summary>
		/// <param name="timeout">The timeout.</param>
		/// <param name="unLocker">The un locker.</param>
		/// <returns>True if succeed otherwise false.</returns>
		public bool TryLock(Int32 timeout, out IDisposable unLocker)
		{
			// Monitor is reentrant, so the owning thread always succeeds here and only deepens the
			// count.
			if (Monitor.TryEnter(_lockObject, timeout))
			{
				EnsureNotReleasing();

				_count++;
				unLocker = _unlocker;
				return true;
			}
			unLocker = null;
			return false;
		}
		
		/// <summary>Gets the lock depth.</summary>
		/// <returns>Depth of the current lock.</returns>
		public Int32 GetDepth()
		{
			// Read without the monitor; meaningful only to the thread that holds the lock.
			return _count;
		}

		/// <summary>Schedules the action before the lock is released.</summary>
		/// <param name="theAction">Action to be executed.</param>
		/// <exception cref="ArgumentNullException">The action is null.</exception>
		public void ExecuteBeforeLockReleased(Action theAction)
		{
			Guard.ArgumentNotNull(theAction, "theAction");

			// These lists are not synchronized; they are filled and drained by the thread inside
			// the lock.
			if (_scheduledBeforeRelease == null)
				_scheduledBeforeRelease = new List<Action>();

			_scheduledBeforeRelease.Add(theAction);
		}

		/// <summary>Schedules the action after the lock is released.</summary>
		/// <param name="theAction">Action to be executed.</param>
		/// <exception cref="ArgumentNullException">The action is null.</exception>
		public void ExecuteAfterLockReleased(Action theAction)
		{
			Guard.ArgumentNotNull(theAction, "theAction");

			if (_scheduledAfterRelease == null)
				_scheduledAfterRelease = new List<Action>();

			_scheduledAfterRelease.Add(theAction);
		}

		/// <summary>Gets a value indicating whether other thread is in lock.</summary>
		/// <value><c>true</c> if other thread in lock; otherwise, <c>false</c>.</value>
		public Boolean OtherThreadInLock
		{
			get
			{
				// TryEnter succeeds for the owning thread too, so holding the lock yourself
				// reports false.
				if (Monitor.TryEnter(_lockObject, 0))
				{
					Monitor.Exit(_lockObject);
					return false;
				}
				return true;
			}
		}

		/// <summary>Gets a value indicating whether in lock (in any thread).</summary>
		/// <value><c>true</c> if in lock; otherwise, <c>false</c>.</value>
		public Boolean AnyThreadInLock
		{
			get
			{
				if (Monitor.TryEnter(_lockObject, 0))
				{
					try
					{
						// On the owning thread this is true, because the re-entry succeeded while
						// _count is above zero.
						return _count > 0;
					}
					finally
					{
						Monitor.Exit(_lockObject);
					}
				}
				
				return true;
			}
		}

		private void EnsureNotReleasing()
		{
			if (_executingActionsBeforeReleasing)
			{
				// Undoes the re-entry just made, so the outer hold stays balanced before the
				// exception leaves.
				Monitor.Exit(_lockObject);

				throw new NotSupportedException("Locking during release phase is not supported");
			}
		}

		private class Unlocker : IDisposable
		{
			private readonly LockContext _context;

			public Unlocker(LockContext context)
			{
				_context = context;
			}

			/// <summary>
			/// Only the outermost release, at depth 1, runs the scheduled actions. Inner releases
			/// just decrement and exit.
			/// </summary>
			public void Dispose()
			{
				Action[] afterReleaseActions = null;

				try
				{
					if (_context._count == 1)
					{
						if (_context._scheduledBeforeRelease != null)
						{
							// Before-release actions run while the lock is still held; Lock and
							// TryLock throw if called from them.
							_context._executingActionsBeforeReleasing = true;
							try
							{
								foreach (Action action in _context._scheduledBeforeRelease)
								{
									action();
								}
							}
							finally
							{
								// The list is cleared even if an action throws. The after-release
								// list is then left queued for the next outermost release.
								_context._executingActionsBeforeReleasing = false;
								
								// They can be released now
								_context._scheduledBeforeRelease.Clear();
								_context._scheduledBeforeRelease = null;
							}
						}

						// Copied so the actions can run after the monitor is exited, while new
						// ones queue on a fresh list.
						if (_context._scheduledAfterRelease != null)
						{
							// make a copy of the collection
							afterReleaseActions = _context._scheduledAfterRelease.ToArray();

							// clear the collection
							_context._scheduledAfterRelease.Clear();
							_context._scheduledAfterRelease = null;
						}
					}
				}
				finally
				{
					// The decrement and exit always happen, so a failing action cannot leave the
					// monitor held.
					_context._count--;
					Monitor.Exit(_context._lockObject);
				}

				if (afterReleaseActions != null)
				{
					// execute the actions outside of the lock

					foreach (Action action in afterReleaseActions)
					{
						// These run outside the lock, so they may take this or other locks.
						// Nothing after a throwing action runs.
						action();
					}
				}
			}
		}
	}
}
