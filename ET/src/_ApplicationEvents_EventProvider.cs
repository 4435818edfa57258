/*
 * Bridges COM connection-point events to .NET delegates. The constructor stores the event source
 * as an IConnectionPointContainer, and the first add_ call looks up one connection point by a
 * fixed GUID. Each add_ method creates a new sink helper and advises it on that connection point.
 * It stores the returned cookie and the caller's delegate in one event-specific field, then
 * appends the helper to a single list shared by every event kind. Each remove_ method finds the
 * first helper whose matching field equals the delegate and unadvises it by its cookie; if that
 * was the last helper, it releases the connection point and clears both fields so the next add_
 * starts over. Every add_ and remove_ call locks on the provider instance itself.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
namespace ET
{

    // Event Provider class for ApplicationEvents
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    internal sealed partial class _ApplicationEvents_EventProvider : _ApplicationEvents_Event, IDisposable
    {

        /// <summary>
        /// Event source viewed as a connection-point container. The constructor sets it, and Init
        /// reads it each time the connection point has to be looked up again.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds every advised sink helper for all event kinds, in registration order, with one
        /// entry per successful Advise. It is null before the first add_ and again after the last
        /// helper is removed, and Init creates it anew.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point shared by all event kinds. Null means it has not been looked up yet, or
        /// was released after the last removal. The add_ methods test this field, not the list, to
        /// decide whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface named by the fixed GUID and starts
        /// an empty helper list. Callers run it under the instance lock and only while
        /// m_ConnectionPoint is null, so it never replaces a list that still holds advised helpers.
        /// </summary>
        private void Init()
        {
            // The lookup result goes to this local first, so if FindConnectionPoint throws,
            // m_ConnectionPoint stays null and the next add_ call retries the lookup.
            IConnectionPoint tmpConnectionPoint = null;
            // Interface ID of the outgoing event interface, built from a byte array. The
            // Guid(byte[]) constructor requires exactly 16 bytes and throws otherwise.
            Guid CPGuid = new Guid(new byte[] { 0x01, 0x20, 0x54, 0x45, 0x50, 0x57, 0x00, 0x53, 0x4B, 0x49, 0x4E, 0x47, 0x53, 0x4F, 0x46, 0x54 });

            // The GUID goes by ref because the interop signature of FindConnectionPoint declares
            // it that way. The container returns the point that will accept Advise and Unadvise
            // calls.
            m_ConnectionPointContainer.FindConnectionPoint(ref CPGuid, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            // The list is built here rather than in the constructor because a remove_ method nulls
            // it together with the connection point, and Init must restore both.
            m_aEventSinkHelpers = new ArrayList();
        }

        // Event WorkbookOpen Member

        public void add_WorkbookOpen(_ApplicationEvents_WorkbookOpenEventHandler handler)
        {
            // One helper per registration: subscribing the same delegate twice makes two helpers
            // with two cookies, and remove_WorkbookOpen must then be called twice.
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // The lock object is the provider itself, shared by every add_ and remove_ method.
                // List changes and connection-point teardown therefore run one at a time across
                // threads.
                System.Threading.Monitor.Enter(this);

                // Null here means either the first subscription, or that an earlier removal took
                // out the last helper. In both cases the list is null as well, and Init restores
                // both.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                // Only m_WorkbookOpenDelegate is assigned on this helper here, and
                // remove_WorkbookOpen matches helpers by that field alone.
                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Advise registers the helper as a sink and returns a cookie for this one
                // connection. If Advise throws, the helper is never added to the list, so the list
                // holds only advised helpers.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                // The cookie is kept on the helper because Unadvise needs it at removal time, and
                // the list keeps no separate record of cookies.
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WorkbookOpenDelegate = handler;

                // Appended only after Advise has succeeded and both helper fields are set. A
                // helper's position in the list matters only as search order during removal.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                // Runs on every path, so a failed Init or Advise still releases the lock before
                // the exception reaches the caller.
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Detaches the earliest registration of handler for WorkbookOpen, scanning in insertion
        /// order and stopping after one match. Example: after adding A, B, A, one call removes
        /// index 0 and leaves B and the second A. A handler that was never added, or a call made
        /// before any add_, changes nothing.
        /// </summary>
        public void remove_WorkbookOpen(_ApplicationEvents_WorkbookOpenEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                // Null before the first add_ and after the last removal. Then nothing is advised,
                // and the method returns without touching m_ConnectionPoint.
                if (m_aEventSinkHelpers != null)
                {
                    // Read once before the loop. This stays valid because the loop breaks right
                    // after its only RemoveAt, so the shrunken list is never indexed again.
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // The null check skips helpers registered for other events.
                        // Delegate.Equals compares target and method, so a newly built delegate
                        // for the same instance method also matches.
                        if (sinkHelper.m_WorkbookOpenDelegate != null
                         && sinkHelper.m_WorkbookOpenDelegate.Equals(handler))
                        {
                            // The helper leaves the list before Unadvise runs. If Unadvise throws,
                            // the helper is already gone from the list, and the finally still
                            // releases the lock.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // count is the size before RemoveAt, so 1 means this was the last
                            // helper of any event kind. Example: with one WorkbookOpen and one
                            // SheetChange helper, count is 2 and the connection point stays; a
                            // later removal of the other one sees 1 and tears it down.
                            if (count == 1)
                            {
                                // Drops the runtime callable wrapper's reference to the connection
                                // point. The field is nulled right after, so no later call goes
                                // through the released wrapper.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                // Clearing the list as well keeps both fields in step. remove_
                                // calls now see null and do nothing, and the next add_ sees a null
                                // connection point and calls Init, which rebuilds both.
                                m_aEventSinkHelpers = null;
                            }

                            // One call removes exactly one registration, matching the one helper
                            // that each add_ call creates.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookBeforeClose Member

        public void add_WorkbookBeforeClose(_ApplicationEvents_WorkbookBeforeCloseEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Same instance lock as every other accessor, so a WorkbookBeforeClose
                // subscription cannot overlap a removal that is tearing down the shared connection
                // point.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // All event kinds share this one connection point, and each registration gets its
                // own Advise. Example: two WorkbookBeforeClose handlers plus one SheetChange
                // handler give three helpers and three cookies.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // The cookie and the delegate are both set before the helper reaches
                // m_aEventSinkHelpers, so any helper the list holds can be matched and unadvised.
                sinkHelper.m_WorkbookBeforeCloseDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes one WorkbookBeforeClose handler. It returns without effect when the list is
        /// null or holds no equal WorkbookBeforeClose delegate.
        /// </summary>
        public void remove_WorkbookBeforeClose(_ApplicationEvents_WorkbookBeforeCloseEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Matches only on m_WorkbookBeforeCloseDelegate; helpers added through
                        // other add_ methods are passed over here.
                        if (sinkHelper.m_WorkbookBeforeCloseDelegate != null
                         && sinkHelper.m_WorkbookBeforeCloseDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // True only when no helper for any event remains after this removal.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookBeforeSave Member

        public void add_WorkbookBeforeSave(_ApplicationEvents_WorkbookBeforeSaveEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                System.Threading.Monitor.Enter(this);

                // Example: the first WorkbookBeforeSave subscription on a new provider runs Init,
                // and the list goes from null to one entry. A second subscription skips Init, and
                // the list holds two.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // A non-null m_ConnectionPoint here is the one an earlier Init found. The lookup
                // is not repeated while any helper remains.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_WorkbookBeforeSaveDelegate = handler;

                // The ArrayList is untyped. The add_ methods append only sink helpers, which is
                // what the cast in every remove_ method expects.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Looks for the earliest WorkbookBeforeSave registration equal to handler. A null handler
        /// matches nothing, because Equals is called on the stored non-null delegate and returns
        /// false for null.
        /// </summary>
        public void remove_WorkbookBeforeSave(_ApplicationEvents_WorkbookBeforeSaveEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if (sinkHelper.m_WorkbookBeforeSaveDelegate != null
                         && sinkHelper.m_WorkbookBeforeSaveDelegate.Equals(handler))
                        {
                            // RemoveAt shifts later helpers down by one index. The break that
                            // follows means no shifted index is visited.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                // After this, m_aEventSinkHelpers and m_ConnectionPoint are both
                                // null, the same state as a freshly constructed provider.
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookActivate Member

        public void add_WorkbookActivate(_ApplicationEvents_WorkbookActivateEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                System.Threading.Monitor.Enter(this);

                // Init runs inside the lock, so two threads making their first subscriptions at
                // once cannot both look up the connection point.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // This field is the one remove_WorkbookActivate compares. A helper made here is
                // never matched by another event's remove_ method.
                sinkHelper.m_WorkbookActivateDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Reverses one add_WorkbookActivate. With a single WorkbookActivate helper and nothing
        /// else in the list, count is 1, so after Unadvise the connection point is released and
        /// both shared fields become null.
        /// </summary>
        public void remove_WorkbookActivate(_ApplicationEvents_WorkbookActivateEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    // The list is shared by all events, so count includes helpers of every kind,
                    // not just WorkbookActivate ones.
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if (sinkHelper.m_WorkbookActivateDelegate != null
                         && sinkHelper.m_WorkbookActivateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie saved at Advise time identifies exactly this sink, so
                            // other registrations of the same handler keep receiving events.
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                // Runs after Unadvise of the last cookie, so no advised sink
                                // remains on the connection point being released.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookDeactivate Member

        public void add_WorkbookDeactivate(_ApplicationEvents_WorkbookDeactivateEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Taken before the null check on m_ConnectionPoint, so that test and the Init it
                // may trigger are seen consistently by other threads.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // The helper itself is passed as the sink object, so callbacks for this connection
                // go to this helper.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // The helper carries this WorkbookDeactivate delegate for as long as it stays in
                // the list.
                sinkHelper.m_WorkbookDeactivateDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes a WorkbookDeactivate handler. If the list holds only helpers for other
        /// events, no match is found and nothing changes, including the connection point.
        /// </summary>
        public void remove_WorkbookDeactivate(_ApplicationEvents_WorkbookDeactivateEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if (sinkHelper.m_WorkbookDeactivateDelegate != null
                         && sinkHelper.m_WorkbookDeactivateDelegate.Equals(handler))
                        {
                            // The list shrinks by one. The connection point stays in place as long
                            // as other helpers remain.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event SheetActivate Member

        public void add_SheetActivate(_ApplicationEvents_SheetActivateEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Every subscription path takes this lock before touching m_ConnectionPoint or
                // m_aEventSinkHelpers.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Adds one more connection on the shared point. Example: with three helpers
                // already listed, this becomes the fourth cookie and the fourth list entry.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Assigned after the cookie. remove_SheetActivate later finds the helper through
                // this field and unadvises it through the cookie.
                sinkHelper.m_SheetActivateDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes one SheetActivate registration per call. Two additions of the same handler need
        /// two calls to this method before neither helper remains.
        /// </summary>
        public void remove_SheetActivate(_ApplicationEvents_SheetActivateEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // The first comparison guards Equals against a helper whose SheetActivate
                        // field was never set by this add_ method.
                        if (sinkHelper.m_SheetActivateDelegate != null
                         && sinkHelper.m_SheetActivateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                // Reached only on the last removal overall, so a SheetActivate
                                // removal can tear down the connection that other event kinds used
                                // earlier.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event SheetDeactivate Member

        public void add_SheetDeactivate(_ApplicationEvents_SheetDeactivateEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // The finally below always releases this lock, whatever Init or Advise do.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Called once per registration. The cookie it returns is what
                // remove_SheetDeactivate later passes to Unadvise.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Stored so that remove_SheetDeactivate can match by Equals against the delegate
                // the caller passes in.
                sinkHelper.m_SheetDeactivateDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes the earliest matching SheetDeactivate handler. Handlers registered later
        /// stay in the list in their original order.
        /// </summary>
        public void remove_SheetDeactivate(_ApplicationEvents_SheetDeactivateEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    // Example: with helpers [SheetActivate X, SheetDeactivate Y], count is 2.
                    // Removing Y removes index 1 and keeps the connection point, because count is
                    // not 1.
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if (sinkHelper.m_SheetDeactivateDelegate != null
                         && sinkHelper.m_SheetDeactivateDelegate.Equals(handler))
                        {
                            // Unadvise follows with the cookie this helper got from Advise in
                            // add_SheetDeactivate.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            // Ends the scan so the stale count is never used against the shorter
                            // list.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event SheetSelectionChange Member

        public void add_SheetSelectionChange(_ApplicationEvents_SheetSelectionChangeEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // The same lock orders this subscription against any concurrent remove_ that might
                // null the shared fields.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    // Rebuilds the connection point and list if every earlier helper has since
                    // been removed.
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // The shared connection point gets a new sink for this SheetSelectionChange
                // registration.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // The SheetSelectionChange handler lives only on this helper; the list holds no
                // other reference to it.
                sinkHelper.m_SheetSelectionChangeDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes the first helper whose SheetSelectionChange delegate equals handler, then stops.
        /// </summary>
        public void remove_SheetSelectionChange(_ApplicationEvents_SheetSelectionChangeEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    // Counting stays under the lock, so no add_ can append between this read and
                    // the removal.
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        if (sinkHelper.m_SheetSelectionChangeDelegate != null
                         && sinkHelper.m_SheetSelectionChangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // Example: if this helper was the only entry, count is 1, the list is
                            // empty after RemoveAt, and both shared fields are cleared below.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event SheetChange Member

        public void add_SheetChange(_ApplicationEvents_SheetChangeEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Acquired before anything else in the method, so the two shared fields are only
                // read or written while the lock is held.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // If this throws, the exception propagates after the finally, and the list is left
                // exactly as it was.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Distinguishes this helper as a SheetChange registration for the matching remove_
                // method.
                sinkHelper.m_SheetChangeDelegate = handler;

                // The list grows by one for each successful subscription of any event kind.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes one SheetChange handler; nothing happens when none is registered.
        /// </summary>
        public void remove_SheetChange(_ApplicationEvents_SheetChangeEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // A helper is selected only if its SheetChange field is set and equal to
                        // handler.
                        if (sinkHelper.m_SheetChangeDelegate != null
                         && sinkHelper.m_SheetChangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // Teardown is tied to the shared list's size before removal, not to
                            // how many SheetChange helpers there were.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event SheetBeforeDoubleClick Member

        public void add_SheetBeforeDoubleClick(_ApplicationEvents_SheetBeforeDoubleClickEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Locking on the instance means outside code that locks this provider also blocks
                // subscriptions.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // One Advise per SheetBeforeDoubleClick registration, so each handler has its own
                // sink and its own cookie.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // remove_SheetBeforeDoubleClick compares against this field and no other.
                sinkHelper.m_SheetBeforeDoubleClickDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Detaches one SheetBeforeDoubleClick handler, found by the first Equals match in list
        /// order.
        /// </summary>
        public void remove_SheetBeforeDoubleClick(_ApplicationEvents_SheetBeforeDoubleClickEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Helpers for other events fail the null test, so they are skipped without
                        // an Equals call.
                        if (sinkHelper.m_SheetBeforeDoubleClickDelegate != null
                         && sinkHelper.m_SheetBeforeDoubleClickDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // The connection point is released only when the list, counted before
                            // removal, held this single helper.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event SheetBeforeRightClick Member

        public void add_SheetBeforeRightClick(_ApplicationEvents_SheetBeforeRightClickEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Serializes this subscription with all other add_ and remove_ calls on the same
                // provider.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Reuses the shared connection point found by Init and adds one sink for this
                // SheetBeforeRightClick handler.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // This field marks the helper as a SheetBeforeRightClick registration.
                sinkHelper.m_SheetBeforeRightClickDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes one SheetBeforeRightClick registration. The return is silent whether or not a
        /// match was found.
        /// </summary>
        public void remove_SheetBeforeRightClick(_ApplicationEvents_SheetBeforeRightClickEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Delegate equality applies here, so handler need not be the same delegate
                        // object that was added, only equal to it.
                        if (sinkHelper.m_SheetBeforeRightClickDelegate != null
                         && sinkHelper.m_SheetBeforeRightClickDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // With other helpers still listed, count exceeds 1, and the connection
                            // point stays advised for them.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookNewSheet Member

        public void add_WorkbookNewSheet(_ApplicationEvents_WorkbookNewSheetEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Taken before Init can run, so m_ConnectionPoint and m_aEventSinkHelpers are
                // assigned together under the lock.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Each call yields a distinct cookie for the WorkbookNewSheet sink just created.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Assigned after Advise succeeds, so a helper whose Advise failed is never in the
                // list.
                sinkHelper.m_WorkbookNewSheetDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes the earliest matching WorkbookNewSheet handler, if any, and leaves later
        /// duplicates listed.
        /// </summary>
        public void remove_WorkbookNewSheet(_ApplicationEvents_WorkbookNewSheetEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // The null check keeps helpers for other events from being compared with
                        // this handler.
                        if (sinkHelper.m_WorkbookNewSheetDelegate != null
                         && sinkHelper.m_WorkbookNewSheetDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            // Exactly one helper is removed, even when several helpers hold equal
                            // WorkbookNewSheet delegates.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WindowActivate Member

        public void add_WindowActivate(_ApplicationEvents_WindowActivateEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Held for the whole subscription, including any Init call, and released in the
                // finally.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // The sink added here stays advised until a matching remove_WindowActivate call
                // unadvises it by cookie.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Ties the WindowActivate handler to this helper so it can be found for removal.
                sinkHelper.m_WindowActivateDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes one WindowActivate registration. Calling it again after the last helper is gone
        /// does nothing, because the list is then null.
        /// </summary>
        public void remove_WindowActivate(_ApplicationEvents_WindowActivateEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // The first helper with a set, equal WindowActivate field is the one
                        // removed.
                        if (sinkHelper.m_WindowActivateDelegate != null
                         && sinkHelper.m_WindowActivateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // The last removal of any kind clears the provider back to its
                            // unsubscribed state.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WindowDeactivate Member

        public void add_WindowDeactivate(_ApplicationEvents_WindowDeactivateEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // The shared instance lock also covers the lazy Init call on the following lines.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Every WindowDeactivate subscription adds its own sink connection, whether or not
                // the same handler is already registered.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Read later by remove_WindowDeactivate when it searches the list.
                sinkHelper.m_WindowDeactivateDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes one WindowDeactivate handler in list order. Handlers that are not equal to
        /// it stay advised.
        /// </summary>
        public void remove_WindowDeactivate(_ApplicationEvents_WindowDeactivateEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Only helpers created by add_WindowDeactivate carry a delegate in this
                        // field.
                        if (sinkHelper.m_WindowDeactivateDelegate != null
                         && sinkHelper.m_WindowDeactivateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            // The scan stops after one removal, so at most one cookie is unadvised
                            // per call.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WindowResize Member

        public void add_WindowResize(_ApplicationEvents_WindowResizeEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Subscription under the same lock that remove_ methods use when they clear the
                // shared fields.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // A new WindowResize sink on the shared point. Example: after two removals leave
                // one helper, this add makes the list size 2 again without calling Init.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // remove_WindowResize uses this field to recognise the helper.
                sinkHelper.m_WindowResizeDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes the first WindowResize helper whose delegate equals handler and unadvises its
        /// cookie.
        /// </summary>
        public void remove_WindowResize(_ApplicationEvents_WindowResizeEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Skips helpers with no WindowResize delegate before comparing.
                        if (sinkHelper.m_WindowResizeDelegate != null
                         && sinkHelper.m_WindowResizeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // The teardown test uses the pre-removal count: 1 here means an empty
                            // list now.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event NewWorkbook Member

        public void add_NewWorkbook(_ApplicationEvents_NewWorkbookEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Same lock as all other accessors, so NewWorkbook subscriptions are serialized
                // with everything else.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // One sink and one cookie per NewWorkbook registration on the shared connection
                // point.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // The field through which remove_NewWorkbook identifies this registration.
                sinkHelper.m_NewWorkbookDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes one NewWorkbook handler; other registrations of the same handler remain.
        /// </summary>
        public void remove_NewWorkbook(_ApplicationEvents_NewWorkbookEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Equals runs only against a stored non-null NewWorkbook delegate.
                        if (sinkHelper.m_NewWorkbookDelegate != null
                         && sinkHelper.m_NewWorkbookDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // If other helpers remain, only this cookie is unadvised and the
                            // connection point stays.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookBeforePrint Member

        public void add_WorkbookBeforePrint(_ApplicationEvents_WorkbookBeforePrintEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Lock is held through Advise, so the list and the connection point never disagree
                // while another thread reads them.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Adds a WorkbookBeforePrint sink. Its cookie is needed later to stop exactly this
                // connection.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // remove_WorkbookBeforePrint matches against this delegate field.
                sinkHelper.m_WorkbookBeforePrintDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes the earliest WorkbookBeforePrint registration equal to handler and nothing more.
        /// </summary>
        public void remove_WorkbookBeforePrint(_ApplicationEvents_WorkbookBeforePrintEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Helpers for other events are skipped by the null test on this field.
                        if (sinkHelper.m_WorkbookBeforePrintDelegate != null
                         && sinkHelper.m_WorkbookBeforePrintDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // Example: with the list [WorkbookBeforePrint P], count is 1, so
                            // removing P releases the connection point and nulls both fields.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookCancelPrint Member

        public void add_WorkbookCancelPrint(_ApplicationEvents_WorkbookCancelPrintEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Serializes this add with every other add_ and remove_ call.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Each WorkbookCancelPrint registration is advised on its own, even if the same
                // handler is added again.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // Marks the helper for remove_WorkbookCancelPrint to find.
                sinkHelper.m_WorkbookCancelPrintDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes one WorkbookCancelPrint handler. Without a match, the list and the
        /// connection point are left unchanged.
        /// </summary>
        public void remove_WorkbookCancelPrint(_ApplicationEvents_WorkbookCancelPrintEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // Compares only the WorkbookCancelPrint field of each helper.
                        if (sinkHelper.m_WorkbookCancelPrintDelegate != null
                         && sinkHelper.m_WorkbookCancelPrintDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // Release happens only for the final helper in the shared list.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        // Event WorkbookExecutePrint Member

        public void add_WorkbookExecutePrint(_ApplicationEvents_WorkbookExecutePrintEventHandler handler)
        {
            _ApplicationEvents_SinkHelper sinkHelper;
            int cookie;

            try
            {
                // Lock on the provider instance, shared with all the other accessors.
                System.Threading.Monitor.Enter(this);

                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                sinkHelper = new _ApplicationEvents_SinkHelper();
                cookie = 0;

                // Advises a new sink for this WorkbookExecutePrint handler and returns its cookie.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                sinkHelper.m_dwCookie = cookie;
                // This field links the helper to remove_WorkbookExecutePrint.
                sinkHelper.m_WorkbookExecutePrintDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes one WorkbookExecutePrint registration, the earliest equal one in list order.
        /// </summary>
        public void remove_WorkbookExecutePrint(_ApplicationEvents_WorkbookExecutePrintEventHandler handler)
        {
            try
            {
                System.Threading.Monitor.Enter(this);

                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        _ApplicationEvents_SinkHelper sinkHelper = (_ApplicationEvents_SinkHelper)m_aEventSinkHelpers[i];

                        // A helper matches only if its WorkbookExecutePrint delegate is set and
                        // equals handler.
                        if (sinkHelper.m_WorkbookExecutePrintDelegate != null
                         && sinkHelper.m_WorkbookExecutePrintDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // Pre-removal count of 1 means the list is now empty, so shared state
                            // is torn down below.
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint             = null;
                                m_aEventSinkHelpers = null;
                            }

                            // Stops after one removal, as in every remove_ method.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the container without looking anything up; the connection point is found only on
        /// the first add_ call. The cast throws InvalidCastException if container does not expose
        /// IConnectionPointContainer.
        /// </summary>
        public _ApplicationEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Calls Finalize directly, then tells the runtime not to finalize this instance, so that
        /// logic does not run a second time on the finalizer thread.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            // Comes after Finalize, so if Finalize throws, finalization is not suppressed.
            GC.SuppressFinalize(this);
        }
    }

}
