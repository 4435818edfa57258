using System.Runtime.InteropServices;

namespace ET
{
	internal sealed partial class OLEObjectEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink still connected and releases the connection point. Calling it again,
		/// or before any add, does nothing, and a later add reconnects through Init.
		/// </summary>
		private void Cleanup()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					if (m_aEventSinkHelpers != null)
					{
						foreach (OLEObjectEvents_SinkHelper sink in m_aEventSinkHelpers)
						{
							m_ConnectionPoint.Unadvise(sink.m_dwCookie);
						}
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}
}
