/*
 * Receives worksheet event callbacks from the COM source and forwards each one, with its
 * arguments, to the matching delegate field. A sink made by the provider has only one field set,
 * so every other callback on it does nothing. For the double-click and right-click callbacks, the
 * cancel flag is passed by reference, so a handler that sets it to true sends that value back to
 * the COM caller.
 */
using System.Runtime.InteropServices;

namespace ET
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _WorksheetEvents_SinkHelper : _WorksheetEvents
	{
		public _WorksheetEvents_ActivateEventHandler m_ActivateDelegate;
		public _WorksheetEvents_DeactivateEventHandler m_DeactivateDelegate;
		public _WorksheetEvents_SelectionChangeEventHandler m_SelectionChangeDelegate;
		public _WorksheetEvents_BeforeDoubleClickEventHandler m_BeforeDoubleClickDelegate;
		public _WorksheetEvents_BeforeRightClickEventHandler m_BeforeRightClickDelegate;
		public _WorksheetEvents_ChangeEventHandler m_ChangeDelegate;
		public _WorksheetEvents_NameChangedEventHandler m_NameChangedDelegate;
		/// <summary>
		/// Cookie from Advise, used by the provider to unadvise this sink.
		/// </summary>
		public int m_dwCookie;

		internal _WorksheetEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ActivateDelegate = null;
			m_DeactivateDelegate = null;
			m_SelectionChangeDelegate = null;
			m_BeforeDoubleClickDelegate = null;
			m_BeforeRightClickDelegate = null;
			m_ChangeDelegate = null;
			m_NameChangedDelegate = null;
		}

		public void Activate()
		{
			if (m_ActivateDelegate != null)
			{
				m_ActivateDelegate();
			}
		}

		public void Deactivate()
		{
			if (m_DeactivateDelegate != null)
			{
				m_DeactivateDelegate();
			}
		}

		/// <summary>
		/// Passes the Range the event reports unchanged to the handler.
		/// </summary>
		public void SelectionChange(Range target)
		{
			if (m_SelectionChangeDelegate != null)
			{
				m_SelectionChangeDelegate(target);
			}
		}

		/// <summary>
		/// Because cancel is passed by ref, a value assigned inside the handler goes back to the
		/// COM caller; with no handler attached, the caller's value stays as it was.
		/// </summary>
		public void BeforeDoubleClick(Range target, ref bool cancel)
		{
			if (m_BeforeDoubleClickDelegate != null)
			{
				m_BeforeDoubleClickDelegate(target, ref cancel);
			}
		}

		public void BeforeRightClick(Range target, ref bool cancel)
		{
			if (m_BeforeRightClickDelegate != null)
			{
				m_BeforeRightClickDelegate(target, ref cancel);
			}
		}

		public void Change(Range target)
		{
			if (m_ChangeDelegate != null)
			{
				m_ChangeDelegate(target);
			}
		}

		public void NameChanged()
		{
			if (m_NameChangedDelegate != null)
			{
				m_NameChangedDelegate();
			}
		}
	}
}
