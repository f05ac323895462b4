/*
 * Connects a COM event source to managed delegates through the standard connection-point protocol.
 * The constructor keeps only a weak reference to the object's IConnectionPointContainer. The first
 * add_ call runs Init, which looks up the connection point and creates the list of sink helpers.
 * Each add_ method creates one DOfficeServerEvents_SinkHelper, advises it on the connection point,
 * stores the returned cookie and the handler in that helper's field for its event, and appends it
 * to the list. Each remove_ method finds the first helper whose field for its event equals the
 * handler and unadvises it by cookie; when that helper was the last one, it also releases the
 * connection point and clears the list, so the next add_ starts over with Init. All add_ and
 * remove_ methods lock on the instance, so registrations made from different threads are
 * serialized.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Interop.Telvara.Office
{
    internal sealed partial class DOfficeServerEvents_EventProvider
        : DOfficeServerEvents_Event, IDisposable
    {
        /// <summary>
        /// Held weakly so this provider does not keep the event source alive. Only Init reads it,
        /// so the container must still be reachable whenever Init runs: on the first add_ call and
        /// on the first add_ call after a teardown.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one DOfficeServerEvents_SinkHelper per successful add_ call, in registration
        /// order. It is null before the first add_ call and again after the last helper is removed,
        /// and every remove_ method returns at once while it is null. This class sets only one
        /// delegate field on each helper, the field for the event the helper was added through.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Set in Init together with the list and cleared together with it when the last helper is
        /// removed. The add_ methods test this field to decide whether to connect, while the
        /// remove_ methods test the list. It is released with Marshal.ReleaseComObject on teardown.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point on the weakly held container and starts an empty helper
        /// list. Callers hold the instance lock and call it only while m_ConnectionPoint is null,
        /// so it runs once per connect cycle. If the lookup throws, m_ConnectionPoint stays null
        /// and the next add_ call tries again.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            // FindConnectionPoint takes this identifier by ref and returns the matching
            // IConnectionPoint through its out parameter. The container is cast the same way the
            // constructor cast it.
            Guid CLSID_ConnectionPoint = new Guid("{08DFAD01-1D2F-11D1-A468-00C04FC2A4C0}");
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref CLSID_ConnectionPoint, out tempConnectionPoint);
            // Assigned only after the lookup returns, so a failed lookup leaves the provider in
            // its unconnected state.
            m_ConnectionPoint = (IConnectionPoint)tempConnectionPoint;
            // A fresh list is created here. After a teardown the old list was already set to null,
            // so no helpers carry over between connect cycles.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Registers a handler by giving it its own sink. There is one Advise per call, so adding
        /// the same handler twice yields two helpers and two cookies, and each registration needs
        /// its own remove_ call.
        /// </summary>
        public void add_SessionFilterChanged(DOfficeServerEvents_SessionFilterChangedEventHandler handler)
        {
            // Every add_ and remove_ method here locks the same instance, so no two of them change
            // the list or the connection point at once.
            lock (this)
            {
                // Null on the first registration and after the last helper was removed. Init then
                // reconnects and resets the list.
                if (m_ConnectionPoint == null)
                    Init();

                // A new helper for each registration keeps each cookie paired with exactly one
                // handler.
                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                // The starting value does not matter, because Advise overwrites it through the out
                // parameter.
                Int32 cookie = new int();
                // Advise hands the sink to the connection point and returns the cookie that
                // identifies this subscription. If it throws, the helper is never stored and the
                // list is unchanged.
                m_ConnectionPoint.Advise(newSink, out cookie);
                // The cookie is kept on the helper because the matching remove_ method needs it
                // for Unadvise.
                newSink.m_dwCookie = cookie;
                // Only this event's field is set. The remove_ methods for other events see their
                // own field as unset and pass over this helper.
                newSink.m_SessionFilterChangedDelegate = handler;
                // Appended last, so the list stays in registration order and the remove_ methods
                // match the earliest equal handler first.
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Undoes one add_SessionFilterChanged. It removes only the first helper whose
        /// SessionFilterChanged field equals the handler, so a handler added twice needs two calls.
        /// An unknown handler leaves everything as it was.
        /// </summary>
        public void remove_SessionFilterChanged(DOfficeServerEvents_SessionFilterChangedEventHandler handler)
        {
            lock (this)
            {
                // Null before any add_ call or after the last helper was removed, so there is
                // nothing to unadvise.
                if (m_aEventSinkHelpers == null)
                    return;

                // Taken before any removal. The loop breaks right after its single removal, so
                // this value never indexes past the shrunk list. It also means count == 1 below
                // signals that the list has just become empty.
                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    // The cast holds because the add_ methods append only sink helpers to this
                    // list.
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    // Helpers added for other events leave this field null and are skipped before
                    // Equals runs. Delegate.Equals compares target and method, so a new delegate
                    // for the same method on the same object still matches. Example: with the list
                    // [A for ActionAdded, B for SessionFilterChanged h], count is 2, index 0 is
                    // skipped because A's field is null, and index 1 matches.
                    if (null != sinkHelper.m_SessionFilterChangedDelegate && true == sinkHelper.m_SessionFilterChangedDelegate.Equals(handler))
                    {
                        // The helper is removed from the list before Unadvise, so it is already
                        // out of the list if Unadvise throws.
                        m_aEventSinkHelpers.RemoveAt(index);
                        // Cancels this subscription with the cookie returned by its own Advise.
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // True when the removed helper was the only one, whatever event it served.
                        // The connection point is then dropped instead of being kept idle.
                        if (count == 1)
                        {
                            // Releases the runtime callable wrapper for the connection point. The
                            // old reference must not be used after this, which is why the field is
                            // cleared next.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            // With both fields null the provider is back in its unconnected state:
                            // remove_ calls return early and the next add_ call runs Init.
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Stops after one removal. Going on would use a stale count and cancel
                        // further registrations of the same handler.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionRemoved handler. It stores the handler in m_ActionRemovedDelegate,
        /// the only field that remove_ActionRemoved compares, so a handler added here can be
        /// removed only through that method.
        /// </summary>
        public void add_ActionRemoved(DOfficeServerEvents_ActionRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                // Advise runs before the helper is put in the list, so a failing Advise leaves no
                // half-registered entry that a later remove_ call could try to unadvise.
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionRemovedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionRemoved registration. Example: after adding h, h again, then g,
        /// removing h drops index 0 only. The second h and g stay advised, and the connection point
        /// stays because count was 3.
        /// </summary>
        public void remove_ActionRemoved(DOfficeServerEvents_ActionRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionRemovedDelegate && true == sinkHelper.m_ActionRemovedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // Because count was read before RemoveAt, the value 1 here means the list
                        // is now empty, not that one helper is left.
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionRestored handler. When this is the first registration of any event,
        /// Init runs under the lock before Advise, so the connection point and the list both exist
        /// when the helper is appended.
        /// </summary>
        public void add_ActionRestored(DOfficeServerEvents_ActionRestoredEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionRestoredDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes the earliest ActionRestored helper equal to the handler. A handler that was
        /// never added makes the loop walk the whole list, match nothing and change neither the
        /// list nor the connection point.
        /// </summary>
        public void remove_ActionRestored(DOfficeServerEvents_ActionRestoredEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    // A helper serving ActionRemoved or any other event has a null
                    // m_ActionRestoredDelegate, which the null test skips before Equals is called.
                    if (null != sinkHelper.m_ActionRestoredDelegate && true == sinkHelper.m_ActionRestoredDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionAdded handler. Each call costs one helper and one Advise, so n
        /// registrations across all events mean n cookies issued by the connection point and n
        /// entries in the list.
        /// </summary>
        public void add_ActionAdded(DOfficeServerEvents_ActionAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                // This field, and no other, is what remove_ActionAdded compares later.
                newSink.m_ActionAddedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionAdded registration. If the list was [ActionAdded h] only, count is 1,
        /// so the helper is unadvised, the connection point is released and both fields become
        /// null.
        /// </summary>
        public void remove_ActionAdded(DOfficeServerEvents_ActionAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionAddedDelegate && true == sinkHelper.m_ActionAddedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            // After this release, a later add_ call for any event runs Init and
                            // looks up the connection point on the container again.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a SessionAdded handler. The lock makes the null test, Init and Advise one
        /// step, so two threads adding their first handlers at the same time do not both run Init.
        /// </summary>
        public void add_SessionAdded(DOfficeServerEvents_SessionAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SessionAddedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one SessionAdded registration. A list that exists but is empty, as after Init
        /// followed by a failed Advise, gives count 0, so the loop body never runs and nothing is
        /// released.
        /// </summary>
        public void remove_SessionAdded(DOfficeServerEvents_SessionAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_SessionAddedDelegate && true == sinkHelper.m_SessionAddedDelegate.Equals(handler))
                    {
                        // The index is still valid here, because nothing has been removed yet in
                        // this call.
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ClientSelected handler. The cookie and the delegate go on the same new
        /// helper before it is appended, so the helper in the list carries the cookie needed to
        /// unadvise it.
        /// </summary>
        public void add_ClientSelected(DOfficeServerEvents_ClientSelectedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ClientSelectedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ClientSelected registration. Because of Delegate.Equals, a second delegate
        /// built from the same target and method matches the stored one, so the caller need not
        /// keep the original delegate instance.
        /// </summary>
        public void remove_ClientSelected(DOfficeServerEvents_ClientSelectedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ClientSelectedDelegate && true == sinkHelper.m_ClientSelectedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        // Unadvise gets the cookie recorded when this helper was advised. An
                        // exception from it leaves the lock with the helper already gone from the
                        // list.
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ClientDeselected handler in a new helper whose only field set here is
        /// m_ClientDeselectedDelegate. The helper joins the same list, and uses the same connection
        /// point, as helpers for every other event.
        /// </summary>
        public void add_ClientDeselected(DOfficeServerEvents_ClientDeselectedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ClientDeselectedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ClientDeselected registration. The connection point is kept while any helper
        /// for any event remains, since teardown depends only on the list size and not on the event
        /// type.
        /// </summary>
        public void remove_ClientDeselected(DOfficeServerEvents_ClientDeselectedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ClientDeselectedDelegate && true == sinkHelper.m_ClientDeselectedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // Any remove_ method can reach count 1 here; the last helper's event makes
                        // no difference.
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionPurged handler. Example: with helpers for ActionAdded and
        /// SessionAdded already listed, this call skips Init, advises a third sink and appends it
        /// at index 2.
        /// </summary>
        public void add_ActionPurged(DOfficeServerEvents_ActionPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionPurgedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionPurged registration. With the list [ActionAdded, SessionAdded,
        /// ActionPurged h], count is 3 and indexes 0 and 1 are skipped on their null fields. Index
        /// 2 matches, and the connection point stays because count is not 1.
        /// </summary>
        public void remove_ActionPurged(DOfficeServerEvents_ActionPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionPurgedDelegate && true == sinkHelper.m_ActionPurgedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a SessionPurged handler. The local cookie variable exists only because Advise
        /// returns the cookie through an out parameter; its starting value of zero is overwritten
        /// before use.
        /// </summary>
        public void add_SessionPurged(DOfficeServerEvents_SessionPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SessionPurgedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one SessionPurged registration. The lock is held through Unadvise and
        /// ReleaseComObject, so an add_ call on another thread waits, then finds either the live
        /// connection point or null and reconnects.
        /// </summary>
        public void remove_SessionPurged(DOfficeServerEvents_SessionPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_SessionPurgedDelegate && true == sinkHelper.m_SessionPurgedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ModuleFilterChanged handler. The helper is referenced by the list and,
        /// through Advise, by the connection point, so it stays reachable until it is unadvised and
        /// removed.
        /// </summary>
        public void add_ModuleFilterChanged(DOfficeServerEvents_ModuleFilterChangedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ModuleFilterChangedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ModuleFilterChanged registration by scanning from index 0, so the cost grows
        /// with the total number of registrations of all events, not only this event's.
        /// </summary>
        public void remove_ModuleFilterChanged(DOfficeServerEvents_ModuleFilterChangedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    // Example: if h was registered at indexes 1 and 4, this test first succeeds at
                    // index 1, and the helper at index 4 stays advised.
                    if (null != sinkHelper.m_ModuleFilterChangedDelegate && true == sinkHelper.m_ModuleFilterChangedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a UserSelected handler. If Init throws because the lookup fails, the exception
        /// leaves the lock with the provider still unconnected, so the next add_ call tries the
        /// lookup again.
        /// </summary>
        public void add_UserSelected(DOfficeServerEvents_UserSelectedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UserSelectedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UserSelected registration. Calling it before any add_ call for any event
        /// does nothing, because the list is still null and the method returns at once.
        /// </summary>
        public void remove_UserSelected(DOfficeServerEvents_UserSelectedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UserSelectedDelegate && true == sinkHelper.m_UserSelectedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a UserDeselected handler. All events use the same helper type; what ties this
        /// helper to UserDeselected is only which delegate field this method fills.
        /// </summary>
        public void add_UserDeselected(DOfficeServerEvents_UserDeselectedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UserDeselectedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UserDeselected registration. The handler is compared only against
        /// m_UserDeselectedDelegate, so a helper added through add_UserSelected is never removed
        /// here.
        /// </summary>
        public void remove_UserDeselected(DOfficeServerEvents_UserDeselectedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UserDeselectedDelegate && true == sinkHelper.m_UserDeselectedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionUpdated handler. While another thread is inside a remove_ call, this
        /// call waits on the lock, so it never advises on a connection point that is being
        /// released.
        /// </summary>
        public void add_ActionUpdated(DOfficeServerEvents_ActionUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionUpdated registration. On a match it takes three steps in order: it
        /// drops the helper from the list, unadvises it by cookie, and releases the connection
        /// point only if the list is now empty.
        /// </summary>
        public void remove_ActionUpdated(DOfficeServerEvents_ActionUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionUpdatedDelegate && true == sinkHelper.m_ActionUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            // ReleaseComObject runs after Unadvise, so the connection point is
                            // still live when the last subscription is cancelled.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a LanguageChanged handler. Registrations are counted, not merged: each call
        /// grows the list by one and makes one Advise on the connection point.
        /// </summary>
        public void add_LanguageChanged(DOfficeServerEvents_LanguageChangedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_LanguageChangedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one LanguageChanged registration. Example: with the list [LanguageChanged h],
        /// count is 1 and index 0 matches. RemoveAt empties the list, Unadvise cancels the cookie,
        /// and then the connection point is released and both fields are set to null.
        /// </summary>
        public void remove_LanguageChanged(DOfficeServerEvents_LanguageChangedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_LanguageChangedDelegate && true == sinkHelper.m_LanguageChangedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ModuleAdded handler. After a full teardown this call finds a null connection
        /// point and runs Init, which builds a new list, so the first helper of the new cycle sits
        /// at index 0.
        /// </summary>
        public void add_ModuleAdded(DOfficeServerEvents_ModuleAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ModuleAddedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ModuleAdded registration. A null handler never matches, because Equals on a
        /// stored delegate returns false for null and a helper with a null field is skipped by the
        /// null test.
        /// </summary>
        public void remove_ModuleAdded(DOfficeServerEvents_ModuleAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ModuleAddedDelegate && true == sinkHelper.m_ModuleAddedDelegate.Equals(handler))
                    {
                        // Removing by index needs no second search, and it removes exactly the
                        // helper that matched.
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ModuleRemoved handler. Appending to the list is the last step, so every
        /// helper in the list was accepted by Advise and carries both a cookie and its event's
        /// handler.
        /// </summary>
        public void add_ModuleRemoved(DOfficeServerEvents_ModuleRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ModuleRemovedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ModuleRemoved registration. Count is compared with 1 only inside the
        /// matching branch, so a call that matches nothing never releases the connection point,
        /// even when the list holds a single helper for another event.
        /// </summary>
        public void remove_ModuleRemoved(DOfficeServerEvents_ModuleRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ModuleRemovedDelegate && true == sinkHelper.m_ModuleRemovedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ModuleLaunched handler. Every add_ method creates its helper with new, so a
        /// helper is never reused after it has been unadvised.
        /// </summary>
        public void add_ModuleLaunched(DOfficeServerEvents_ModuleLaunchedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ModuleLaunchedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ModuleLaunched registration. After Unadvise the removed helper is no longer
        /// referenced by the list, and this class does not use its cookie again.
        /// </summary>
        public void remove_ModuleLaunched(DOfficeServerEvents_ModuleLaunchedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ModuleLaunchedDelegate && true == sinkHelper.m_ModuleLaunchedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ModuleUpdated handler. Example: after the list was emptied and torn down,
        /// three add_ calls for different events give one Init, three Advise calls and a list of
        /// size 3.
        /// </summary>
        public void add_ModuleUpdated(DOfficeServerEvents_ModuleUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ModuleUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ModuleUpdated registration. Each list element is cast to
        /// DOfficeServerEvents_SinkHelper, which holds because the add_ methods append only such
        /// helpers.
        /// </summary>
        public void remove_ModuleUpdated(DOfficeServerEvents_ModuleUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ModuleUpdatedDelegate && true == sinkHelper.m_ModuleUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionConverterInstalled handler. Holding the lock across Advise and the
        /// append means the cookie and the list entry become visible to the remove_ methods
        /// together.
        /// </summary>
        public void add_ActionConverterInstalled(DOfficeServerEvents_ActionConverterInstalledEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionConverterInstalledDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionConverterInstalled registration. If it removes the last helper, a
        /// handler registered on another thread afterwards goes through Init again instead of
        /// reusing the released connection point.
        /// </summary>
        public void remove_ActionConverterInstalled(DOfficeServerEvents_ActionConverterInstalledEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionConverterInstalledDelegate && true == sinkHelper.m_ActionConverterInstalledDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionConverterUpdated handler. The connection point is looked up once per
        /// connect cycle and shared by every helper, so all events go through the same connection
        /// point.
        /// </summary>
        public void add_ActionConverterUpdated(DOfficeServerEvents_ActionConverterUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionConverterUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionConverterUpdated registration. Handlers stored through
        /// add_ActionConverterInstalled or add_ActionConverterUninstalled live in other fields and
        /// are not seen here.
        /// </summary>
        public void remove_ActionConverterUpdated(DOfficeServerEvents_ActionConverterUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionConverterUpdatedDelegate && true == sinkHelper.m_ActionConverterUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionConverterUninstalled handler. The cookie is recorded on the helper
        /// before the helper can be reached from the list, so no remove_ call can find a helper
        /// without its cookie.
        /// </summary>
        public void add_ActionConverterUninstalled(DOfficeServerEvents_ActionConverterUninstalledEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionConverterUninstalledDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionConverterUninstalled registration. Example: with the list
        /// [ActionConverterUninstalled h, ClientAdded g], count is 2 and index 0 matches. That
        /// helper is removed and unadvised, g moves to index 0, and the connection point is kept.
        /// </summary>
        public void remove_ActionConverterUninstalled(DOfficeServerEvents_ActionConverterUninstalledEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionConverterUninstalledDelegate && true == sinkHelper.m_ActionConverterUninstalledDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ClientAdded handler. A second call with the same handler does not replace
        /// the first but adds a second subscription, so the connection point issues two cookies for
        /// it.
        /// </summary>
        public void add_ClientAdded(DOfficeServerEvents_ClientAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ClientAddedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ClientAdded registration. The loop runs up to the count taken at the start,
        /// which equals the live size until the single removal, after which the loop exits.
        /// </summary>
        public void remove_ClientAdded(DOfficeServerEvents_ClientAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ClientAddedDelegate && true == sinkHelper.m_ClientAddedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ManufacturersUpdated handler. Apart from which delegate field is filled,
        /// nothing on this path depends on the event: it connects if needed, advises, records the
        /// cookie and appends.
        /// </summary>
        public void add_ManufacturersUpdated(DOfficeServerEvents_ManufacturersUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ManufacturersUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ManufacturersUpdated registration. It compares only
        /// m_ManufacturersUpdatedDelegate and returns without error when nothing matches, so the
        /// caller is not told that the handler was unknown.
        /// </summary>
        public void remove_ManufacturersUpdated(DOfficeServerEvents_ManufacturersUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ManufacturersUpdatedDelegate && true == sinkHelper.m_ManufacturersUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionCategoriesUpdated handler. With m_ConnectionPoint already set, Init
        /// is skipped, and the new helper's cookie comes from the same connection point as every
        /// earlier one in the list.
        /// </summary>
        public void add_ActionCategoriesUpdated(DOfficeServerEvents_ActionCategoriesUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionCategoriesUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionCategoriesUpdated registration. Calling it twice for a single
        /// registration makes the second call a no-op: it either returns early on the null list or
        /// scans without a match.
        /// </summary>
        public void remove_ActionCategoriesUpdated(DOfficeServerEvents_ActionCategoriesUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionCategoriesUpdatedDelegate && true == sinkHelper.m_ActionCategoriesUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ProductFilterChanged handler. The new int passed for the cookie is a
        /// zero-initialized Int32 that Advise replaces.
        /// </summary>
        public void add_ProductFilterChanged(DOfficeServerEvents_ProductFilterChangedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ProductFilterChangedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ProductFilterChanged registration. Example: with three ProductFilterChanged
        /// helpers h, g, h at indexes 0 to 2, removing h takes index 0 and leaves g and h. A second
        /// removal of h then takes the helper now at index 1.
        /// </summary>
        public void remove_ProductFilterChanged(DOfficeServerEvents_ProductFilterChangedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ProductFilterChangedDelegate && true == sinkHelper.m_ProductFilterChangedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ProductAdded handler. The lock object is the provider itself, so one monitor
        /// serializes the add_ and remove_ calls of all events on this instance.
        /// </summary>
        public void add_ProductAdded(DOfficeServerEvents_ProductAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ProductAddedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ProductAdded registration. The early return on a null list also protects the
        /// later call to m_ConnectionPoint.Unadvise, because the two fields are cleared together.
        /// </summary>
        public void remove_ProductAdded(DOfficeServerEvents_ProductAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ProductAddedDelegate && true == sinkHelper.m_ProductAddedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ProductUpdated handler and leaves the helper's other delegate fields as
        /// created, so one helper never matches in two different remove_ methods.
        /// </summary>
        public void add_ProductUpdated(DOfficeServerEvents_ProductUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ProductUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ProductUpdated registration. The connection point is released and the list
        /// set to null only when this removal empties the list.
        /// </summary>
        public void remove_ProductUpdated(DOfficeServerEvents_ProductUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ProductUpdatedDelegate && true == sinkHelper.m_ProductUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ProductRestored handler. Example of the first registration ever:
        /// m_ConnectionPoint is null, Init finds the connection point and builds an empty list,
        /// Advise returns a cookie, and the list ends with one helper.
        /// </summary>
        public void add_ProductRestored(DOfficeServerEvents_ProductRestoredEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ProductRestoredDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ProductRestored registration. RemoveAt keeps the order of the rest of the
        /// list, so later registrations move down one index and stay in registration order.
        /// </summary>
        public void remove_ProductRestored(DOfficeServerEvents_ProductRestoredEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ProductRestoredDelegate && true == sinkHelper.m_ProductRestoredDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ProductRemoved handler. Nothing checks for duplicates, so within one connect
        /// cycle the list size equals the successful add_ calls minus the successful removals.
        /// </summary>
        public void add_ProductRemoved(DOfficeServerEvents_ProductRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ProductRemovedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ProductRemoved registration, matching by handler rather than by cookie,
        /// since callers never see cookies.
        /// </summary>
        public void remove_ProductRemoved(DOfficeServerEvents_ProductRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ProductRemovedDelegate && true == sinkHelper.m_ProductRemovedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a ProductPurged handler. The helper is created and advised inside the lock, so
        /// a teardown on another thread cannot clear the connection point between the null test and
        /// Advise.
        /// </summary>
        public void add_ProductPurged(DOfficeServerEvents_ProductPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ProductPurgedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ProductPurged registration. Each call affects only one helper, even when
        /// several registrations of the same handler exist.
        /// </summary>
        public void remove_ProductPurged(DOfficeServerEvents_ProductPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ProductPurgedDelegate && true == sinkHelper.m_ProductPurgedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a CloseModule handler in its own helper, stored in the shared list alongside
        /// helpers for all other events.
        /// </summary>
        public void add_CloseModule(DOfficeServerEvents_CloseModuleEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_CloseModuleDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one CloseModule registration. If this was the last helper, Unadvise and the
        /// release of the connection point both finish before the method returns.
        /// </summary>
        public void remove_CloseModule(DOfficeServerEvents_CloseModuleEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_CloseModuleDelegate && true == sinkHelper.m_CloseModuleDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionRemoved handler. Its field is separate from
        /// m_ActionRemovedDelegate, so this registration and one made with add_ActionRemoved are
        /// tracked and removed independently.
        /// </summary>
        public void add_UnBoundActionRemoved(DOfficeServerEvents_UnBoundActionRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionRemovedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionRemoved registration. A helper added through add_ActionRemoved
        /// has a null m_UnBoundActionRemovedDelegate and is passed over.
        /// </summary>
        public void remove_UnBoundActionRemoved(DOfficeServerEvents_UnBoundActionRemovedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionRemovedDelegate && true == sinkHelper.m_UnBoundActionRemovedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionRestored handler. If an earlier add_ call threw inside Init,
        /// m_ConnectionPoint is still null and this call repeats the lookup.
        /// </summary>
        public void add_UnBoundActionRestored(DOfficeServerEvents_UnBoundActionRestoredEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionRestoredDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionRestored registration. Taking count first and breaking after
        /// the removal keeps the indexes valid even though RemoveAt shifts the remaining helpers
        /// down.
        /// </summary>
        public void remove_UnBoundActionRestored(DOfficeServerEvents_UnBoundActionRestoredEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionRestoredDelegate && true == sinkHelper.m_UnBoundActionRestoredDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionPurged handler. Advise and the append run under the same lock
        /// as the teardown in the remove_ methods, so a helper is never appended to a list that is
        /// being set to null.
        /// </summary>
        public void add_UnBoundActionPurged(DOfficeServerEvents_UnBoundActionPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionPurgedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionPurged registration. Equality uses Delegate.Equals, so a
        /// delegate for a different method on the same object does not match.
        /// </summary>
        public void remove_UnBoundActionPurged(DOfficeServerEvents_UnBoundActionPurgedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionPurgedDelegate && true == sinkHelper.m_UnBoundActionPurgedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionAdded handler. The order of the list matters only for removal,
        /// where the earliest matching helper goes first.
        /// </summary>
        public void add_UnBoundActionAdded(DOfficeServerEvents_UnBoundActionAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionAddedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionAdded registration. Example: with the list [UnBoundActionAdded
        /// h], a call with g scans index 0, finds a different delegate, and returns with the helper
        /// and the connection point unchanged.
        /// </summary>
        public void remove_UnBoundActionAdded(DOfficeServerEvents_UnBoundActionAddedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionAddedDelegate && true == sinkHelper.m_UnBoundActionAddedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionUpdated handler. Callers never handle cookies; they stay
        /// inside the helpers this class owns.
        /// </summary>
        public void add_UnBoundActionUpdated(DOfficeServerEvents_UnBoundActionUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionUpdated registration. The connection point is released with
        /// Marshal.ReleaseComObject only when the list goes from one helper to none.
        /// </summary>
        public void remove_UnBoundActionUpdated(DOfficeServerEvents_UnBoundActionUpdatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionUpdatedDelegate && true == sinkHelper.m_UnBoundActionUpdatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionActivated handler. add_UnboundActionActivated fills a separate field,
        /// so the two events are registered and removed independently.
        /// </summary>
        public void add_ActionActivated(DOfficeServerEvents_ActionActivatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionActivatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionActivated registration. After the break the lock is released and no
        /// further helpers are examined.
        /// </summary>
        public void remove_ActionActivated(DOfficeServerEvents_ActionActivatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionActivatedDelegate && true == sinkHelper.m_ActionActivatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an EnableEtona handler in a new helper. Like every add_ method it returns
        /// nothing, so a caller learns of a failed registration only through an exception from Init
        /// or Advise.
        /// </summary>
        public void add_EnableEtona(DOfficeServerEvents_EnableEtonaEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_EnableEtonaDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one EnableEtona registration. Its field is separate from those for EtonaEnabled
        /// and EtonaDisabled, so removing here leaves those registrations in place.
        /// </summary>
        public void remove_EnableEtona(DOfficeServerEvents_EnableEtonaEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_EnableEtonaDelegate && true == sinkHelper.m_EnableEtonaDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an EtonaEnabled handler. Example: with 4 helpers listed, this call advises a
        /// fifth sink on the same connection point and appends it at index 4.
        /// </summary>
        public void add_EtonaEnabled(DOfficeServerEvents_EtonaEnabledEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_EtonaEnabledDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one EtonaEnabled registration. With 5 helpers listed and this one matching,
        /// count is 5, so the list drops to 4 and the connection point is kept.
        /// </summary>
        public void remove_EtonaEnabled(DOfficeServerEvents_EtonaEnabledEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_EtonaEnabledDelegate && true == sinkHelper.m_EtonaEnabledDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an EtonaDisabled handler. Whether to connect is decided by m_ConnectionPoint
        /// rather than by the list; Init makes both non-null together.
        /// </summary>
        public void add_EtonaDisabled(DOfficeServerEvents_EtonaDisabledEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_EtonaDisabledDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one EtonaDisabled registration. Whether there is anything to scan is decided by
        /// the list rather than by the connection point.
        /// </summary>
        public void remove_EtonaDisabled(DOfficeServerEvents_EtonaDisabledEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_EtonaDisabledDelegate && true == sinkHelper.m_EtonaDisabledDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a SessionAddedID handler in its own field, m_SessionAddedIDDelegate, apart
        /// from add_SessionAdded, so both events can be subscribed and dropped independently.
        /// </summary>
        public void add_SessionAddedID(DOfficeServerEvents_SessionAddedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SessionAddedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one SessionAddedID registration. A SessionAdded handler is stored in a different
        /// field and is never matched here.
        /// </summary>
        public void remove_SessionAddedID(DOfficeServerEvents_SessionAddedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_SessionAddedIDDelegate && true == sinkHelper.m_SessionAddedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionAddedID handler. When both ActionAdded and ActionAddedID are
        /// subscribed there are two helpers and two cookies, one for each event.
        /// </summary>
        public void add_ActionAddedID(DOfficeServerEvents_ActionAddedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionAddedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionAddedID registration. ActionAdded helpers are not affected, because
        /// their m_ActionAddedIDDelegate field is null.
        /// </summary>
        public void remove_ActionAddedID(DOfficeServerEvents_ActionAddedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionAddedIDDelegate && true == sinkHelper.m_ActionAddedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionRemovedID handler. The helper is appended only after Advise succeeds
        /// and both its cookie and its delegate are set.
        /// </summary>
        public void add_ActionRemovedID(DOfficeServerEvents_ActionRemovedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionRemovedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionRemovedID registration. Example: with the list [ActionRemoved h,
        /// ActionRemovedID g], a call with g skips index 0 on its null field and matches index 1.
        /// One helper is left, so nothing is released.
        /// </summary>
        public void remove_ActionRemovedID(DOfficeServerEvents_ActionRemovedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionRemovedIDDelegate && true == sinkHelper.m_ActionRemovedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionRestoredID handler. Init is called at most once per call here, and
        /// only before the helper is created.
        /// </summary>
        public void add_ActionRestoredID(DOfficeServerEvents_ActionRestoredIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionRestoredIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionRestoredID registration, scanning in list order so that the oldest
        /// equal registration is cancelled first.
        /// </summary>
        public void remove_ActionRestoredID(DOfficeServerEvents_ActionRestoredIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionRestoredIDDelegate && true == sinkHelper.m_ActionRestoredIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionUpdatedID handler. If Advise fails, the new helper is left
        /// unreferenced and the list is unchanged, although Init may already have run in this call.
        /// </summary>
        public void add_ActionUpdatedID(DOfficeServerEvents_ActionUpdatedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionUpdatedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionUpdatedID registration. If this call tears down the connection it sets
        /// the list to null, so a remove_ call that was waiting on the lock in another thread then
        /// returns at once.
        /// </summary>
        public void remove_ActionUpdatedID(DOfficeServerEvents_ActionUpdatedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionUpdatedIDDelegate && true == sinkHelper.m_ActionUpdatedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an ActionPurgedID handler. Example: after two ActionPurgedID registrations and
        /// one removal, one helper remains and its cookie is still advised on the connection point.
        /// </summary>
        public void add_ActionPurgedID(DOfficeServerEvents_ActionPurgedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_ActionPurgedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one ActionPurgedID registration. Unadvise is called on the same connection point
        /// that issued the cookie, because the field is replaced only after the list has been
        /// emptied.
        /// </summary>
        public void remove_ActionPurgedID(DOfficeServerEvents_ActionPurgedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_ActionPurgedIDDelegate && true == sinkHelper.m_ActionPurgedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionRemovedID handler. Its field is separate from both
        /// m_UnBoundActionRemovedDelegate and m_ActionRemovedIDDelegate.
        /// </summary>
        public void add_UnBoundActionRemovedID(DOfficeServerEvents_UnBoundActionRemovedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionRemovedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionRemovedID registration. The null test runs before Equals, so
        /// helpers for other events never reach Equals.
        /// </summary>
        public void remove_UnBoundActionRemovedID(DOfficeServerEvents_UnBoundActionRemovedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionRemovedIDDelegate && true == sinkHelper.m_UnBoundActionRemovedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionRestoredID handler. If Init has to run it reads the weak
        /// reference, so the container given to the constructor must still be alive at that point.
        /// </summary>
        public void add_UnBoundActionRestoredID(DOfficeServerEvents_UnBoundActionRestoredIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionRestoredIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionRestoredID registration. With the list [x, y,
        /// UnBoundActionRestoredID h], count is 3 and index 2 matches after two null-field skips.
        /// </summary>
        public void remove_UnBoundActionRestoredID(DOfficeServerEvents_UnBoundActionRestoredIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionRestoredIDDelegate && true == sinkHelper.m_UnBoundActionRestoredIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionPurgedID handler. Each call grows the list by one and adds one
        /// more cookie on the connection point.
        /// </summary>
        public void add_UnBoundActionPurgedID(DOfficeServerEvents_UnBoundActionPurgedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionPurgedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionPurgedID registration. On the last removal both fields are
        /// cleared, returning the instance to the state it had right after construction.
        /// </summary>
        public void remove_UnBoundActionPurgedID(DOfficeServerEvents_UnBoundActionPurgedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionPurgedIDDelegate && true == sinkHelper.m_UnBoundActionPurgedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionAddedID handler. Advise runs before the delegate is stored, so
        /// the subscription exists before the helper holds the handler.
        /// </summary>
        public void add_UnBoundActionAddedID(DOfficeServerEvents_UnBoundActionAddedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionAddedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionAddedID registration. The helper leaves the list before
        /// Unadvise, and the list itself is dropped only after both steps.
        /// </summary>
        public void remove_UnBoundActionAddedID(DOfficeServerEvents_UnBoundActionAddedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionAddedIDDelegate && true == sinkHelper.m_UnBoundActionAddedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnBoundActionUpdatedID handler. The list entry made here is what later lets
        /// remove_UnBoundActionUpdatedID find the cookie.
        /// </summary>
        public void add_UnBoundActionUpdatedID(DOfficeServerEvents_UnBoundActionUpdatedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnBoundActionUpdatedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnBoundActionUpdatedID registration. Example: with two helpers both holding
        /// h, the first call removes index 0 with count 2. The second call then sees count 1,
        /// removes the last helper and releases the connection point.
        /// </summary>
        public void remove_UnBoundActionUpdatedID(DOfficeServerEvents_UnBoundActionUpdatedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnBoundActionUpdatedIDDelegate && true == sinkHelper.m_UnBoundActionUpdatedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers a SessionPurgedID handler, separate from add_SessionPurged. Even handlers for
        /// the same method are stored in different fields and helpers for the two events.
        /// </summary>
        public void add_SessionPurgedID(DOfficeServerEvents_SessionPurgedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_SessionPurgedIDDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one SessionPurgedID registration. A SessionPurged registration for the same
        /// method stays advised.
        /// </summary>
        public void remove_SessionPurgedID(DOfficeServerEvents_SessionPurgedIDEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_SessionPurgedIDDelegate && true == sinkHelper.m_SessionPurgedIDDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers an UnboundActionActivated handler in m_UnboundActionActivatedDelegate,
        /// separate from m_ActionActivatedDelegate. Its helper shares the connection point with all
        /// the others.
        /// </summary>
        public void add_UnboundActionActivated(DOfficeServerEvents_UnboundActionActivatedEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                DOfficeServerEvents_SinkHelper newSink = new DOfficeServerEvents_SinkHelper();
                Int32 cookie = new int();
                m_ConnectionPoint.Advise(newSink, out cookie);
                newSink.m_dwCookie = cookie;
                newSink.m_UnboundActionActivatedDelegate = handler;
                m_aEventSinkHelpers.Add(newSink);
            }
        }
        /// <summary>
        /// Removes one UnboundActionActivated registration. If it removes the last helper the
        /// instance is left unconnected, and a later add_ call for any event reconnects through
        /// Init.
        /// </summary>
        public void remove_UnboundActionActivated(DOfficeServerEvents_UnboundActionActivatedEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;

                Int32 count = m_aEventSinkHelpers.Count;
                for (Int32 index = 0; index < count; index++)
                {
                    DOfficeServerEvents_SinkHelper sinkHelper = (DOfficeServerEvents_SinkHelper)m_aEventSinkHelpers[index];

                    if (null != sinkHelper.m_UnboundActionActivatedDelegate && true == sinkHelper.m_UnboundActionActivatedDelegate.Equals(handler))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the event source for later connection without looking up any connection point, so
        /// the first add_ call does that work. An object that does not implement
        /// IConnectionPointContainer fails the cast here with InvalidCastException.
        /// </summary>
        public DOfficeServerEvents_EventProvider(Object typedObjectForSinking)
        {
            // With trackResurrection false this is a short weak reference: Target stops returning
            // the object once the object becomes eligible for finalization.
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)typedObjectForSinking, false);
        }
        /// <summary>
        /// Ends the provider's use of the event source through ReleaseConnection, then tells the
        /// runtime it need not finalize this instance.
        /// </summary>
        public void Dispose()
        {
            ReleaseConnection();
            // Runs only after ReleaseConnection returns, so if ReleaseConnection throws,
            // finalization is not suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
