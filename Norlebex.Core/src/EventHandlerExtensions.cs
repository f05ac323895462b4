namespace Norlebex.Core
{
    using System;
    using System.Diagnostics;

    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Notifies all subscribers of an Event by invoking them synchronously.
        /// Eliminates the need to check against null to determine if any notification
        /// needs to be done at all; this expression is safe to use even when there are
        /// no subscribers.
        /// </summary>
        [DebuggerStepThrough]
        public static void Notify(this EventHandler handler, object sender, EventArgs args)
        {
            // Copying to a local keeps a concurrent unsubscribe from nulling the delegate between
            // the check and the call.
            EventHandler notifier = handler;
            if (notifier != null) {
                notifier(sender, args);
            }
        }

        /// <summary>
        /// Notifies all subscribers of an Event with empty event arguments.
        /// </summary>
        [DebuggerStepThrough]
        public static void Notify(this EventHandler handler, object sender)
        {
            Notify(handler, sender, EventArgs.Empty);
        }

        /// <summary>
        /// Notifies all subscribers of an Event by invoking them synchronously.
        /// Eliminates the need to check against null to determine if any notification
        /// needs to be done at all; this expression is safe to use even when there are
        /// no subscribers.
        /// </summary>
        [DebuggerStepThrough]
        public static void Notify<TArgument>(this EventHandler<TArgument> handler, object sender, TArgument args)
            where TArgument : EventArgs
        {
            EventHandler<TArgument> notifier = handler;
            if (notifier != null) {
                notifier(sender, args);
            }
        }

        /// <summary>
        /// Notifies all subscribers of an Event by invoking them synchronously and protects
        /// them against any exceptions thrown by the subscribers.
        /// Eliminates the need to check against null to determine if any notification
        /// needs to be done at all; this expression is safe to use even when there are
        /// no subscribers.
        /// </summary>
        [DebuggerStepThrough]
        public static void NotifyProtected<TArgument>(this EventHandler<TArgument> handler, object sender, TArgument args, Action<Exception> errorOccurred) 
            where TArgument : EventArgs
        {
            // Checked first, so a null callback throws even when there are no subscribers.
            Guard.ArgumentNotNull(errorOccurred, "errorOccurred");
            EventHandler<TArgument> notifier = handler;
            if (notifier != null) {
                try {
                    // The first throwing subscriber stops the invocation list; later subscribers
                    // are not called.
                    notifier(sender, args);
                } catch (Exception ex) {
                    errorOccurred(ex);
                }
            }
        }

        /// <summary>
        /// Prepares and notifies subscribers of a change in an event subject.
        /// </summary>
        /// <returns>
        /// false when there is no need to fire the event because the new state equals the old one.
        /// </returns>
        [DebuggerStepThrough]
        public static bool ChangeAndNotify<TField>(this EventHandler handler, ref TField field, TField fieldValue, object sender, EventArgs args)
        {
            // Object.Equals boxes value types and treats two nulls as equal, so assigning null
            // over null never fires.
            if (!Equals(field, fieldValue)) {
                // The field is updated before subscribers run so that handlers see the new value.
                field = fieldValue;
                Notify(handler, sender, args);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prepares and notifies subscribers of a change in an event subject, with empty event arguments.
        /// </summary>
        [DebuggerStepThrough]
        public static bool ChangeAndNotify<TField>(this EventHandler handler, ref TField field, TField fieldValue, object sender)
        {
            return ChangeAndNotify(handler, ref field, fieldValue, sender, EventArgs.Empty);
        }

        /// <summary>
        /// The same, called on the sender with the handler to notify.
        /// </summary>
        [DebuggerStepThrough]
        public static bool ChangeAndNotify<TField>(this object sender, EventHandler handler, ref TField field, TField fieldValue)
        {
            return ChangeAndNotify(handler, ref field, fieldValue, sender, EventArgs.Empty);
        }

        /// <summary>
        /// Prepares and notifies subscribers of a change in an event subject.
        /// </summary>
        /// <returns>
        /// false when there is no need to fire the event because the new state equals the old one.
        /// </returns>
        [DebuggerStepThrough]
        public static bool ChangeAndNotify<TField, TArgs>(this EventHandler<TArgs> handler, ref TField field, TField fieldValue, object sender, TArgs args) where TArgs : EventArgs
        {
            if (!Equals(field, fieldValue)) {
                field = fieldValue;
                Notify(handler, sender, args);
                return true;
            }
            return false;
        }
    }
}
