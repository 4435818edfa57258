/*
 * Bridges .NET event subscriptions to a COM connection point on the object passed to the
 * constructor. Each add_ method looks up the connection point through Init when none is active,
 * creates a new _WorkbookEvents_SinkHelper holding only that one delegate, registers it with
 * Advise, and keeps it, along with its cookie, in a shared list. Each remove_ method searches that
 * list for the first helper whose delegate for the same event equals the handler, drops it and
 * calls Unadvise with its cookie. When the last helper of any event goes, the connection point is
 * released and both fields return to null, so the next add_ starts over with Init. Dispose
 * unadvises all remaining helpers and releases the connection point. Every method locks on the
 * instance, so adds, removals and disposal do not interleave.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using IConnectionPointContainer = System.Runtime.InteropServices.ComTypes.IConnectionPointContainer;
using IConnectionPoint = System.Runtime.InteropServices.ComTypes.IConnectionPoint;

namespace ET
{
    /// <summary>
    /// Implements _WorkbookEvents_Event with an add_/remove_ pair per event, all sharing one
    /// connection point and one helper list. One subscription means one Advise registration, so
    /// adding the same handler twice makes two registrations, and each one needs its own remove
    /// call.
    /// </summary>
    internal sealed class _WorkbookEvents_EventProvider : _WorkbookEvents_Event, IDisposable
    {
        /// <summary>
        /// Set only by the constructor and read only by Init to look up the connection point; no
        /// code here releases it.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one helper per active subscription in the order the subscriptions were made. It is
        /// null before the first add, again after the last removal or Dispose, and Init recreates
        /// it.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means there is no active connection. Each add_ checks it to decide whether Init
        /// must run, and Dispose checks it to decide whether anything needs tearing down.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for a fixed interface identifier and starts an empty
        /// helper list. It runs only while m_ConnectionPoint is null, so helpers from an earlier
        /// cycle have already been unadvised and dropped. If the lookup throws, the exception
        /// reaches the add_ caller and no helper is created.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = null;
            // The sixteen bytes form the identifier of the outgoing interface being requested;
            // changing any byte asks the container for a different interface.
            Guid guid = new Guid(new byte[] { 3, 32, 84, 69, 80, 87, 0, 83, 75, 73, 78, 71, 83, 79, 70, 84 });
            // FindConnectionPoint takes the identifier by reference and returns the result through
            // tmp, which is stored in the field only afterwards.
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out tmp);
            m_ConnectionPoint = tmp;
            // A new list on each Init replaces whatever the field held. Reaching this line
            // requires m_ConnectionPoint to be null, and the removal and Dispose paths null it
            // only together with the old list.
            m_aEventSinkHelpers = new ArrayList();
        }

		/// <summary>
		/// Subscribes a BeforeClose handler by giving it its own sink helper and Advise cookie.
		/// Example: calls with handlers A and B leave the list as [helper(A, cookie a), helper(B,
		/// cookie b)], which is two live registrations on one connection point.
		/// </summary>
		public void add_BeforeClose(_WorkbookEvents_BeforeCloseEventHandler handler)
		{
            // The lock keeps the null check, Init, Advise and the list update together, so two
            // threads adding at once cannot both run Init and have one replace the other's list.
            lock(this)
			{
                // The first subscription, or the first after the last removal or Dispose, needs
                // Init to look the connection point up again.
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				// Only the BeforeClose field of this helper is set, which is what lets the remove_
				// methods of other events skip it.
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                // Advise registers the helper as the sink object the connection point calls back,
                // and returns a cookie that identifies this one registration.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				// The cookie stays on the helper because Unadvise, in the remove_ methods and in
				// Dispose, needs it to end exactly this registration.
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_BeforeCloseDelegate = handler;
                // The helper is added only after Advise has returned, so if Advise throws, the
                // list gains no helper that lacks a cookie.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Ends the first BeforeClose subscription whose delegate equals handler. Delegate equality
		/// compares target and method, so a new delegate instance for the same method still
		/// matches. A null or unknown handler, or a call with nothing subscribed, changes nothing.
		/// </summary>
		public void remove_BeforeClose(_WorkbookEvents_BeforeCloseEventHandler handler)
		{
			lock(this)
			{
				// Null here means nothing is subscribed, either before the first add or after the
				// last removal or Dispose.
				if (m_aEventSinkHelpers != null)
				{
					// count is read once before the loop; the break after RemoveAt keeps the loop
					// from indexing past the shortened list.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Helpers made by other add_ methods have this field null and are skipped.
						// With duplicate subscriptions, only the earliest is removed per call: for
						// the list [A, B, A], removing A takes index 0 and leaves [B, A].
						if (sinkHelper.m_BeforeCloseDelegate != null && sinkHelper.m_BeforeCloseDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise uses the cookie stored at Advise time, so only this
							// registration ends and the other helpers keep theirs.
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// count still holds the size before RemoveAt, so 1 means the list is
							// now empty. Example: removing A from [A, B] sees count 2 and keeps
							// the connection point; removing B next sees count 1 and tears it
							// down.
							if (count == 1)
							{
								// Releasing the connection point and nulling both fields returns
								// the object to its starting state, so the next add_ runs Init
								// again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							// Leaving at once is required because i and count no longer match the
							// list after RemoveAt.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows the add_BeforeClose steps but fills only the BeforeSave delegate. A handler
		/// subscribed to both BeforeClose and BeforeSave occupies two helpers and two cookies.
		/// </summary>
		public void add_BeforeSave(_WorkbookEvents_BeforeSaveEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_BeforeSaveDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Only helpers carrying a BeforeSave delegate can match. Removing the last BeforeSave
		/// subscription keeps the connection point open while helpers of any other event remain,
		/// because the teardown test counts all helpers.
		/// </summary>
		public void remove_BeforeSave(_WorkbookEvents_BeforeSaveEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_BeforeSaveDelegate != null && sinkHelper.m_BeforeSaveDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Registers an Open handler through a new helper. When this is the first helper, the lock
		/// around Init and Advise makes later callers see the list that Init created.
		/// </summary>
		public void add_Open(_WorkbookEvents_OpenEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OpenDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Example: for the list [BeforeSave(X), Open(Y)], remove_Open(Y) reads count 2, skips
		/// index 0 because its Open delegate is null, removes index 1 and unadvises its cookie,
		/// leaving the connection point in place for X.
		/// </summary>
		public void remove_Open(_WorkbookEvents_OpenEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_OpenDelegate != null && sinkHelper.m_OpenDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Each Activate subscription costs one Advise call on the shared connection point;
		/// handlers are never merged into one helper.
		/// </summary>
		public void add_Activate(_WorkbookEvents_ActivateEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_ActivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Removing an Activate handler that was never added walks the whole list without a match
		/// and leaves it unchanged.
		/// </summary>
		public void remove_Activate(_WorkbookEvents_ActivateEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_ActivateDelegate != null && sinkHelper.m_ActivateDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a Deactivate handler. Adding after Dispose works, because Dispose leaves
		/// m_ConnectionPoint null and this path calls Init again through the container kept from
		/// construction.
		/// </summary>
		public void add_Deactivate(_WorkbookEvents_DeactivateEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_DeactivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// After Dispose the list is null, so this returns without touching the connection point.
		/// </summary>
		public void remove_Deactivate(_WorkbookEvents_DeactivateEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_DeactivateDelegate != null && sinkHelper.m_DeactivateDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a SheetActivate handler with its own helper; the list keeps subscriptions in
		/// the order they were made, whatever their event.
		/// </summary>
		public void add_SheetActivate(_WorkbookEvents_SheetActivateEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SheetActivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// The search runs from index 0, so among equal SheetActivate handlers the oldest
		/// subscription is the one ended.
		/// </summary>
		public void remove_SheetActivate(_WorkbookEvents_SheetActivateEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_SheetActivateDelegate != null && sinkHelper.m_SheetActivateDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a SheetDeactivate handler. A null handler is still advised and stored, but no
		/// remove_ call can match it because the search requires a non-null delegate, so only
		/// Dispose ends that registration.
		/// </summary>
		public void add_SheetDeactivate(_WorkbookEvents_SheetDeactivateEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SheetDeactivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Runs under the same lock as every add_, so a removal never sees a list that Init is in
		/// the middle of replacing.
		/// </summary>
		public void remove_SheetDeactivate(_WorkbookEvents_SheetDeactivateEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_SheetDeactivateDelegate != null && sinkHelper.m_SheetDeactivateDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a SheetBeforeDoubleClick handler; the cookie from Advise is written to the
		/// helper before the helper is put in the list.
		/// </summary>
		public void add_SheetBeforeDoubleClick(_WorkbookEvents_SheetBeforeDoubleClickEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SheetBeforeDoubleClickDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Compares only the SheetBeforeDoubleClick field, so a helper carrying the same method for
		/// SheetBeforeRightClick is a separate subscription and stays.
		/// </summary>
		public void remove_SheetBeforeDoubleClick(_WorkbookEvents_SheetBeforeDoubleClickEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_SheetBeforeDoubleClickDelegate != null && sinkHelper.m_SheetBeforeDoubleClickDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a SheetBeforeRightClick handler through a new helper and registration.
		/// </summary>
		public void add_SheetBeforeRightClick(_WorkbookEvents_SheetBeforeRightClickEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SheetBeforeRightClickDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Example: when a single SheetBeforeRightClick subscription is the only helper, count is
		/// 1, so removing it also releases the connection point and clears the list.
		/// </summary>
		public void remove_SheetBeforeRightClick(_WorkbookEvents_SheetBeforeRightClickEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_SheetBeforeRightClickDelegate != null && sinkHelper.m_SheetBeforeRightClickDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a SheetSelectionChange handler. If Advise throws, no helper is added and the
		/// exception reaches the caller, while a connection point that Init looked up just before
		/// stays stored.
		/// </summary>
		public void add_SheetSelectionChange(_WorkbookEvents_SheetSelectionChangeEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SheetSelectionChangeDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Removes one SheetSelectionChange subscription per call, so removing two identical
		/// subscriptions takes two calls.
		/// </summary>
		public void remove_SheetSelectionChange(_WorkbookEvents_SheetSelectionChangeEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_SheetSelectionChangeDelegate != null && sinkHelper.m_SheetSelectionChangeDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

        /// <summary>
        /// Subscribes a SheetChange handler through a new helper with its own Advise cookie.
        /// </summary>
        public void add_SheetChange(_WorkbookEvents_SheetChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int cookie = 0;
                _WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SheetChangeDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Ends the earliest SheetChange subscription equal to handler and unadvises its cookie,
        /// tearing the connection down when no helper of any event remains.
        /// </summary>
        public void remove_SheetChange(_WorkbookEvents_SheetChangeEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_SheetChangeDelegate != null && sinkHelper.m_SheetChangeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
        }

        /// <summary>
        /// Subscribes a NewSheet handler; each add_ method creates its helper with the same
        /// parameterless constructor and differs only in the delegate field it sets.
        /// </summary>
        public void add_NewSheet(_WorkbookEvents_NewSheetEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_NewSheetDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Example: for the list [NewSheet(A), NewSheet(A)], one remove_NewSheet(A) removes index 0
		/// and unadvises its cookie; the second stays connected until another call.
		/// </summary>
		public void remove_NewSheet(_WorkbookEvents_NewSheetEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_NewSheetDelegate != null && sinkHelper.m_NewSheetDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a WindowActivate handler; the shared instance lock also orders this call
		/// against Dispose.
		/// </summary>
		public void add_WindowActivate(_WorkbookEvents_WindowActivateEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_WindowActivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// A matching WindowActivate helper unadvises only its own cookie; other window and sheet
		/// subscriptions keep theirs.
		/// </summary>
		public void remove_WindowActivate(_WorkbookEvents_WindowActivateEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_WindowActivateDelegate != null && sinkHelper.m_WindowActivateDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a WindowDeactivate handler with a separate helper and cookie.
		/// </summary>
		public void add_WindowDeactivate(_WorkbookEvents_WindowDeactivateEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_WindowDeactivateDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Returns without effect when the list is null or no helper holds an equal
		/// WindowDeactivate delegate.
		/// </summary>
		public void remove_WindowDeactivate(_WorkbookEvents_WindowDeactivateEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_WindowDeactivateDelegate != null && sinkHelper.m_WindowDeactivateDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a WindowResize handler; repeated subscriptions of one handler each add a
		/// helper and an Advise registration.
		/// </summary>
		public void add_WindowResize(_WorkbookEvents_WindowResizeEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_WindowResizeDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Ends one WindowResize subscription; the connection point is released only when the count
		/// read before removal was 1.
		/// </summary>
		public void remove_WindowResize(_WorkbookEvents_WindowResizeEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_WindowResizeDelegate != null && sinkHelper.m_WindowResizeDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a SheetNameChanged handler, creating the connection through Init when none is
		/// active.
		/// </summary>
		public void add_SheetNameChanged(_WorkbookEvents_SheetNameChangedEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SheetNameChangedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Follows the same search, Unadvise and teardown order as the other remove_ methods,
		/// matching on the SheetNameChanged field.
		/// </summary>
		public void remove_SheetNameChanged(_WorkbookEvents_SheetNameChangedEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_SheetNameChangedDelegate != null && sinkHelper.m_SheetNameChangedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a BeforePrint handler, storing the cookie that later identifies this
		/// registration to Unadvise.
		/// </summary>
		public void add_BeforePrint(_WorkbookEvents_BeforePrintEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_BeforePrintDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Ends the earliest equal BeforePrint subscription; other print subscriptions are
		/// untouched because their BeforePrint field is null.
		/// </summary>
		public void remove_BeforePrint(_WorkbookEvents_BeforePrintEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_BeforePrintDelegate != null && sinkHelper.m_BeforePrintDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes a CancelPrint handler through its own helper and Advise registration.
		/// </summary>
		public void add_CancelPrint(_WorkbookEvents_CancelPrintEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_CancelPrintDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Ends one matching CancelPrint subscription and, when it was the only helper left,
		/// releases the connection point.
		/// </summary>
		public void remove_CancelPrint(_WorkbookEvents_CancelPrintEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_CancelPrintDelegate != null && sinkHelper.m_CancelPrintDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Subscribes an ExecutePrint handler in the same lock, Init, Advise, store order as the
		/// other add_ methods.
		/// </summary>
		public void add_ExecutePrint(_WorkbookEvents_ExecutePrintEventHandler handler)
		{
            lock(this)
			{
                if (m_ConnectionPoint == null)
				{
                    Init();
                }
				int cookie = 0;
				_WorkbookEvents_SinkHelper sinkHelper = new _WorkbookEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_ExecutePrintDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
		}

		/// <summary>
		/// Ends one matching ExecutePrint subscription under the instance lock; with no
		/// subscriptions at all it does nothing.
		/// </summary>
		public void remove_ExecutePrint(_WorkbookEvents_ExecutePrintEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_WorkbookEvents_SinkHelper sinkHelper = (_WorkbookEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (sinkHelper.m_ExecutePrintDelegate != null && sinkHelper.m_ExecutePrintDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
		}

		/// <summary>
		/// Stores pObj as a connection point container without looking anything up, so no COM call
		/// happens until the first add_. The cast throws InvalidCastException if pObj does not
		/// support that interface.
		/// </summary>
		public _WorkbookEvents_EventProvider(object pObj)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pObj;
		}

		/// <summary>
		/// Ends all remaining subscriptions and releases the connection point, leaving the same
		/// state as after the last removal. Example: helpers with cookies 1, 2 and 3 get three
		/// Unadvise calls in list order, then one release. A second call finds m_ConnectionPoint
		/// null and only repeats GC.SuppressFinalize.
		/// </summary>
		public void Dispose()
		{
			lock(this)
			{
				if (m_ConnectionPoint != null)
				{
					// The inner check only guards the loop; the connection point is released
					// whether or not a list is present.
					if (m_aEventSinkHelpers != null)
					{
						// Helpers are unadvised here but not removed one by one; the whole list is
						// dropped after the loop.
						foreach (_WorkbookEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
						{
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						}
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			// Runs outside the lock and on every call, whether or not anything was still
			// connected.
			GC.SuppressFinalize(this);
		}
    }
}
