using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Outgoing interface of an embedded OLE object.
	/// </summary>
	[Guid("00024410-0000-0000-C000-000000000046")]
	public interface OLEObjectEvents
	{
		void GotFocus();
		void LostFocus();
	}

	public delegate void OLEObjectEvents_GotFocusEventHandler();
	public delegate void OLEObjectEvents_LostFocusEventHandler();

	[ComEventInterface(typeof(OLEObjectEvents), typeof(OLEObjectEvents_EventProvider))]
	public interface OLEObjectEvents_Event
	{
		event OLEObjectEvents_GotFocusEventHandler GotFocus;
		event OLEObjectEvents_LostFocusEventHandler LostFocus;
	}
}
