using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Norlebex.Core.Presentation.Threading;

namespace Norlebex.Core.Presentation {
	/// <summary>
	/// Offers the capability to monitor changes of a certain property of a <see cref="DependencyObject"/>.
	/// </summary>
	/// <remarks>This monitor supports weak references to the observed objects hence it will not create memory leaks.</remarks>
	public class PropertyChangeNotifiersMonitor {
		private readonly Dispatcher _dispatcher;
		/// <summary>
		/// This holds the state that tells whether a cleanup is already queued, so repeated calls
		/// queue at most one pending dispatch.
		/// </summary>
		private readonly DispatchRecord _dispatchRecord = new DispatchRecord();
		/// <summary>
		/// The list is touched without locks, so registration, removal and cleanup are expected to
		/// run on the dispatcher thread.
		/// </summary>
		private readonly List<PropertyChangeNotifier> _notifiers = new List<PropertyChangeNotifier>();

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyChangeNotifiersMonitor"/> class.
		/// </summary>
		/// <param name="dispatcher">The dispatcher.</param>
		public PropertyChangeNotifiersMonitor(Dispatcher dispatcher) {
			_dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
		}

		/// <summary>
		/// Dispatches a message to the dispatcher in order to do a clean up of elements from which the monitored parameters are
		/// no longer alive.
		/// </summary>
		public void DispatchCleanup() {
			// The flag check collapses bursts of requests into one cleanup. SystemIdle runs it
			// only when the dispatcher has nothing else to do.
			if (_dispatchRecord.RegisterRequiredDispatch()) {
				_dispatcher.BeginInvoke(new Action(PerformCleanup), DispatcherPriority.SystemIdle);
			}
		}

		/// <summary>
		/// Registers to get a notification when a certain property is changed.
		/// </summary>
		/// <param name="control">The dependency object.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="valueChangedHandler">Handler to call when the property has been changed.</param>
		/// <remarks>The <paramref name="control"/> is stored as <see cref="WeakReference"/>.</remarks>
		public void RegisterNotification(DependencyObject control, string propertyName, EventHandler valueChangedHandler) {
			PropertyChangeNotifier notifier = new PropertyChangeNotifier(control, propertyName, valueChangedHandler);
			// Duplicate registrations are not rejected; the same control and handler can be added
			// twice and will then fire twice.
			_notifiers.Add(notifier);
		}

		/// <summary>
		/// Registers to get a notification when a certain property is changed.
		/// </summary>
		/// <param name="control">The target object.</param>
		/// <param name="propertyPath">The property path.</param>
		/// <param name="valueChangedHandler">Handler to call when the property has been changed.</param>
		public void RegisterNotification(DependencyObject control, PropertyPath propertyPath, EventHandler valueChangedHandler) {
			PropertyChangeNotifier notifier = new PropertyChangeNotifier(control, propertyPath, valueChangedHandler);
			_notifiers.Add(notifier);
		}

		/// <summary>
		/// Removes a property change registration for an object and a specific callback delegate.
		/// </summary>
		/// <param name="control">The observed object.</param>
		/// <param name="valueChangedHandler">Handler to call when the property has been changed.</param>
		public void RemoveRegistration(DependencyObject control, EventHandler valueChangedHandler) {
			// The loop works on a snapshot so removing entries does not break the enumeration.
			// Every matching notifier is removed, including duplicates.
			foreach (PropertyChangeNotifier notifier in _notifiers.ToArray()) {
				if (notifier.MatchesRegistration(control, valueChangedHandler)) {
					notifier.Dispose();
					_notifiers.Remove(notifier);
				}
			}
		}

		private void PerformCleanup() {
			// Resetting the flag first lets a new DispatchCleanup during this pass queue another
			// run instead of being lost.
			if (_dispatchRecord.ResetDispatchRequiredFlag()) {
				foreach (PropertyChangeNotifier notifier in _notifiers.ToArray()) {
					if (!notifier.IsAlive) {
						notifier.Dispose();
						_notifiers.Remove(notifier);
					}
				}
			}
		}
	}
}
