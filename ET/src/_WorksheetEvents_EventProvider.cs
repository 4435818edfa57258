/*
 * Connects .NET handlers for worksheet events to the matching COM connection point. Adding the
 * first handler looks up the connection point. Every add then creates and advises a new sink that
 * holds only that one handler. Removing a handler unadvises the first sink whose delegate for that
 * event equals it, and removing the last sink releases the connection point so that a later add
 * starts over. All adds and removes on one instance are serialized by a lock on the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ET
{
	internal sealed partial class _WorksheetEvents_EventProvider : _WorksheetEvents_Event, IDisposable
	{
		/// <summary>
		/// Cast from the object passed to the constructor; it is used only to look up the
		/// connection point.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null until the first add and again after the last remove; AddSink treats null as the
		/// signal to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		public _WorksheetEvents_EventProvider(object pointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)pointContainer;
		}

		/// <summary>
		/// Uses the worksheet events interface GUID to get the connection point; a failed lookup
		/// surfaces as an exception from FindConnectionPoint.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			Guid eventsId = new Guid("45542005-5750-5300-4B49-4E47534F4654");
			m_ConnectionPointContainer.FindConnectionPoint(ref eventsId, out connectionPoint);
			m_ConnectionPoint = connectionPoint;
			m_aEventSinkHelpers = new ArrayList();
		}

		private void AddSink(Action<_WorksheetEvents_SinkHelper> attach)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_WorksheetEvents_SinkHelper sink = new _WorksheetEvents_SinkHelper();
				int cookie = 0;
				// The returned cookie is kept on the sink because Unadvise needs it to end this
				// particular subscription.
				m_ConnectionPoint.Advise(sink, out cookie);
				sink.m_dwCookie = cookie;
				attach(sink);
				m_aEventSinkHelpers.Add(sink);
			}
		}

		/// <summary>
		/// Adding the same handler twice creates two sinks, and each remove takes away only one of
		/// them, starting from the earliest.
		/// </summary>
		private void RemoveSink(Func<_WorksheetEvents_SinkHelper, Delegate> selector, Delegate handler)
		{
			lock (this)
			{
				// A remove before any add, or after the last sink was released, does nothing.
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_WorksheetEvents_SinkHelper sink = (_WorksheetEvents_SinkHelper)m_aEventSinkHelpers[i];
					Delegate current = selector(sink);
					if (current != null && current.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sink.m_dwCookie);
						// Count is read before RemoveAt, so this runs when the list has just
						// become empty, such as when a single Change handler is removed.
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

		/// <summary>
		/// Each event below stores its handler in its own field of a fresh sink and finds it
		/// through the same field when removed.
		/// </summary>
		public event _WorksheetEvents_ActivateEventHandler Activate
		{
			add { AddSink(sink => sink.m_ActivateDelegate = value); }
			remove { RemoveSink(sink => sink.m_ActivateDelegate, value); }
		}

		public event _WorksheetEvents_DeactivateEventHandler Deactivate
		{
			add { AddSink(sink => sink.m_DeactivateDelegate = value); }
			remove { RemoveSink(sink => sink.m_DeactivateDelegate, value); }
		}

		public event _WorksheetEvents_SelectionChangeEventHandler SelectionChange
		{
			add { AddSink(sink => sink.m_SelectionChangeDelegate = value); }
			remove { RemoveSink(sink => sink.m_SelectionChangeDelegate, value); }
		}

		public event _WorksheetEvents_BeforeDoubleClickEventHandler BeforeDoubleClick
		{
			add { AddSink(sink => sink.m_BeforeDoubleClickDelegate = value); }
			remove { RemoveSink(sink => sink.m_BeforeDoubleClickDelegate, value); }
		}

		public event _WorksheetEvents_BeforeRightClickEventHandler BeforeRightClick
		{
			add { AddSink(sink => sink.m_BeforeRightClickDelegate = value); }
			remove { RemoveSink(sink => sink.m_BeforeRightClickDelegate, value); }
		}

		public event _WorksheetEvents_ChangeEventHandler Change
		{
			add { AddSink(sink => sink.m_ChangeDelegate = value); }
			remove { RemoveSink(sink => sink.m_ChangeDelegate, value); }
		}

		public event _WorksheetEvents_NameChangedEventHandler NameChanged
		{
			add { AddSink(sink => sink.m_NameChangedDelegate = value); }
			remove { RemoveSink(sink => sink.m_NameChangedDelegate, value); }
		}

		/// <summary>
		/// Cleanup runs first; finalization is then suppressed for this instance.
		/// </summary>
		public void Dispose()
		{
			Cleanup();
			GC.SuppressFinalize(this);
		}
	}
}
