/*
 * Guards an event delegate with a lock so listeners can be added and removed from several threads.
 * It comes in a plain EventHandler form and a matching generic form. Fire copies the delegate
 * under the lock and passes that copy to Notify outside it, so handlers run without the lock held.
 */
using System;

namespace Norlebex.Core.Threading
{
	public class ThreadSafeEvent
	{
		private readonly object _lockObject;

		private EventHandler _eventHandler;

		public ThreadSafeEvent()
			: this(null)
		{
		}

		public ThreadSafeEvent(object lockObject)
		{
			_lockObject = lockObject;
			if (_lockObject == null)
			{
				_lockObject = new object();
			}
		}

		public void Fire(object sender, EventArgs args)
		{
			EventHandler eventHandler;
			lock (_lockObject)
			{
				// Delegates are immutable, so this copy stays the same even if another thread
				// changes the listeners before Notify runs.
				eventHandler = _eventHandler;
			}

			eventHandler.Notify(sender, args);
		}

		public void AddListener(EventHandler handler)
		{
			Guard.ArgumentNotNull(handler, "handler");
			lock (_lockObject)
			{
				// Adding a handler twice makes it run twice. Removing takes off its last
				// occurrence, and removing a handler that is not there changes nothing.
				_eventHandler += handler;
			}
		}

		public void RemoveListener(EventHandler handler)
		{
			Guard.ArgumentNotNull(handler, "handler");
			lock (_lockObject)
			{
				_eventHandler -= handler;
			}
		}
	}

	public class ThreadSafeEvent<TEventArgs>
		where TEventArgs : EventArgs
	{
		private readonly object _lockObject;

		private EventHandler<TEventArgs> _eventHandler;

		public ThreadSafeEvent()
			: this(null)
		{
		}

		public ThreadSafeEvent(object lockObject)
		{
			_lockObject = lockObject;
			if (_lockObject == null)
			{
				_lockObject = new object();
			}
		}

		public void Fire(object sender, TEventArgs args)
		{
			EventHandler<TEventArgs> eventHandler;
			lock (_lockObject)
			{
				eventHandler = _eventHandler;
			}

			eventHandler.Notify(sender, args);
		}

		public void AddListener(EventHandler<TEventArgs> handler)
		{
			Guard.ArgumentNotNull(handler, "handler");
			lock (_lockObject)
			{
				_eventHandler += handler;
			}
		}

		public void RemoveListener(EventHandler<TEventArgs> handler)
		{
			Guard.ArgumentNotNull(handler, "handler");
			lock (_lockObject)
			{
				_eventHandler -= handler;
			}
		}
	}
}
