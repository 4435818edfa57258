/*
 * Receives focus callbacks from the COM source and forwards each one to the single delegate the
 * provider attached, or does nothing when that slot is null. The cookie records the Advise
 * registration so the provider can unadvise this sink.
 */
using System.Runtime.InteropServices;

namespace ET
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class OLEObjectEvents_SinkHelper : OLEObjectEvents
	{
		public OLEObjectEvents_GotFocusEventHandler m_GotFocusDelegate;
		public OLEObjectEvents_LostFocusEventHandler m_LostFocusDelegate;
		public int m_dwCookie;

		/// <summary>
		/// A new sink has no delegates attached and a zero cookie until the provider advises it.
		/// </summary>
		internal OLEObjectEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_GotFocusDelegate = null;
			m_LostFocusDelegate = null;
		}

		public void GotFocus()
		{
			if (m_GotFocusDelegate != null)
			{
				m_GotFocusDelegate();
			}
		}

		public void LostFocus()
		{
			if (m_LostFocusDelegate != null)
			{
				m_LostFocusDelegate();
			}
		}
	}
}
