using System.Runtime.InteropServices;

namespace ET
{
	internal sealed partial class _ApplicationEvents_EventProvider
	{
		/// <summary>
		/// The finalization logic that Dispose runs: unadvises every helper still connected and
		/// releases the connection point. Calling it again, or before any add, does nothing.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					if (m_aEventSinkHelpers != null)
					{
						foreach (_ApplicationEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
						{
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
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
