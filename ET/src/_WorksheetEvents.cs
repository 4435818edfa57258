using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Outgoing interface of a worksheet. The host calls these methods on every advised sink.
	/// </summary>
	[Guid("45542005-5750-5300-4B49-4E47534F4654")]
	public interface _WorksheetEvents
	{
		void Activate();
		void Deactivate();
		void SelectionChange(Range target);
		void BeforeDoubleClick(Range target, ref bool cancel);
		void BeforeRightClick(Range target, ref bool cancel);
		void Change(Range target);
		void NameChanged();
	}

	public delegate void _WorksheetEvents_ActivateEventHandler();
	public delegate void _WorksheetEvents_DeactivateEventHandler();
	public delegate void _WorksheetEvents_SelectionChangeEventHandler(Range target);
	public delegate void _WorksheetEvents_BeforeDoubleClickEventHandler(Range target, ref bool cancel);
	public delegate void _WorksheetEvents_BeforeRightClickEventHandler(Range target, ref bool cancel);
	public delegate void _WorksheetEvents_ChangeEventHandler(Range target);
	public delegate void _WorksheetEvents_NameChangedEventHandler();

	/// <summary>
	/// What a subscriber sees of a worksheet's events; the runtime creates the provider named here.
	/// </summary>
	[ComEventInterface(typeof(_WorksheetEvents), typeof(_WorksheetEvents_EventProvider))]
	public interface _WorksheetEvents_Event
	{
		event _WorksheetEvents_ActivateEventHandler Activate;
		event _WorksheetEvents_DeactivateEventHandler Deactivate;
		event _WorksheetEvents_SelectionChangeEventHandler SelectionChange;
		event _WorksheetEvents_BeforeDoubleClickEventHandler BeforeDoubleClick;
		event _WorksheetEvents_BeforeRightClickEventHandler BeforeRightClick;
		event _WorksheetEvents_ChangeEventHandler Change;
		event _WorksheetEvents_NameChangedEventHandler NameChanged;
	}
}
