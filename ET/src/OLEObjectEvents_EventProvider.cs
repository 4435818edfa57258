/*
 * Bridges .NET events to a COM connection point for OLE object focus events. The connection point
 * is looked up only when the first handler is added. Each added handler gets its own sink object,
 * advised separately, with its cookie kept so that removal can unadvise exactly that sink. When
 * the last sink is removed, the connection point is released and the list is cleared, so a later
 * add starts again from lookup.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ET
{
	internal sealed partial class OLEObjectEvents_EventProvider : OLEObjectEvents_Event, IDisposable
	{
		/// <summary>
		/// Source object given to the constructor; the constructor's cast throws
		/// InvalidCastException if it is not a connection point container.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Live sinks in the order they were added; it is null both before the first add and after
		/// the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;

		public OLEObjectEvents_EventProvider(object pointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pointContainer;
		}

		/// <summary>
		/// Finds the connection point for the events interface named by the GUID and starts an
		/// empty sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			Guid eventsId = new Guid("00024410-0000-0000-C000-000000000046");
			m_ConnectionPointContainer.FindConnectionPoint(ref eventsId, out connectionPoint);
			m_ConnectionPoint = connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Runs under a lock on this instance, so concurrent adds and removes cannot interleave
		/// Advise, Unadvise or the list changes.
		/// </summary>
		private void AddSink(Action<OLEObjectEvents_SinkHelper> attach)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				OLEObjectEvents_SinkHelper sink = new OLEObjectEvents_SinkHelper();
				int cookie = 0;
				// The sink is advised before the handler is attached, so a callback that arrives
				// in between finds a null delegate and does nothing.
				m_ConnectionPoint.Advise(sink, out cookie);
				sink.m_dwCookie = cookie;
				attach(sink);
				m_aEventSinkHelpers.Add(sink);
			}
		}

		/// <summary>
		/// Removes only the first sink whose delegate for the chosen event equals the handler;
		/// sinks created for other events hold null there and are skipped.
		/// </summary>
		private void RemoveSink(Func<OLEObjectEvents_SinkHelper, Delegate> selector, Delegate handler)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					OLEObjectEvents_SinkHelper sink = (OLEObjectEvents_SinkHelper)m_aEventSinkHelpers[i];
					Delegate current = selector(sink);
					if (current != null && current.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sink.m_dwCookie);
						// The count was read before RemoveAt, so a value of 1 means the list is
						// now empty: for example, with two handlers the first removal leaves the
						// connection open and the second releases it.
						if (count <= 1)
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

		public event OLEObjectEvents_GotFocusEventHandler GotFocus
		{
			add { AddSink(sink => sink.m_GotFocusDelegate = value); }
			remove { RemoveSink(sink => sink.m_GotFocusDelegate, value); }
		}

		public event OLEObjectEvents_LostFocusEventHandler LostFocus
		{
			add { AddSink(sink => sink.m_LostFocusDelegate = value); }
			remove { RemoveSink(sink => sink.m_LostFocusDelegate, value); }
		}

		/// <summary>
		/// Runs Cleanup, then tells the runtime not to call a finalizer for this object.
		/// </summary>
		public void Dispose()
		{
			Cleanup();
			GC.SuppressFinalize(this);
		}
	}
}
