using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Outgoing interface of a workbook. The host calls these methods on every advised sink.
	/// </summary>
	[Guid("45542003-5750-5300-4B49-4E47534F4654")]
	public interface _WorkbookEvents
	{
		void BeforeClose(ref bool cancel);
		void BeforeSave(ref bool cancel);
		void Open();
		void Activate();
		void Deactivate();
		void SheetActivate(object sh);
		void SheetDeactivate(object sh);
		void SheetBeforeDoubleClick(object sh, Range target, ref bool cancel);
		void SheetBeforeRightClick(object sh, Range target, ref bool cancel);
		void SheetSelectionChange(object sh, Range target);
		void SheetChange(object sh, Range target);
		void NewSheet(object sh);
		void WindowActivate(Window wn);
		void WindowDeactivate(Window wn);
		void WindowResize(Window wn);
		void SheetNameChanged(object sh);
		void BeforePrint(ref bool cancel);
		void CancelPrint();
		void ExecutePrint();
	}

	public delegate void _WorkbookEvents_BeforeCloseEventHandler(ref bool cancel);
	public delegate void _WorkbookEvents_BeforeSaveEventHandler(ref bool cancel);
	public delegate void _WorkbookEvents_OpenEventHandler();
	public delegate void _WorkbookEvents_ActivateEventHandler();
	public delegate void _WorkbookEvents_DeactivateEventHandler();
	public delegate void _WorkbookEvents_SheetActivateEventHandler(object sh);
	public delegate void _WorkbookEvents_SheetDeactivateEventHandler(object sh);
	public delegate void _WorkbookEvents_SheetBeforeDoubleClickEventHandler(object sh, Range target, ref bool cancel);
	public delegate void _WorkbookEvents_SheetBeforeRightClickEventHandler(object sh, Range target, ref bool cancel);
	public delegate void _WorkbookEvents_SheetSelectionChangeEventHandler(object sh, Range target);
	public delegate void _WorkbookEvents_SheetChangeEventHandler(object sh, Range target);
	public delegate void _WorkbookEvents_NewSheetEventHandler(object sh);
	public delegate void _WorkbookEvents_WindowActivateEventHandler(Window wn);
	public delegate void _WorkbookEvents_WindowDeactivateEventHandler(Window wn);
	public delegate void _WorkbookEvents_WindowResizeEventHandler(Window wn);
	public delegate void _WorkbookEvents_SheetNameChangedEventHandler(object sh);
	public delegate void _WorkbookEvents_BeforePrintEventHandler(ref bool cancel);
	public delegate void _WorkbookEvents_CancelPrintEventHandler();
	public delegate void _WorkbookEvents_ExecutePrintEventHandler();

	/// <summary>
	/// What a subscriber sees of a workbook's events. Its provider implements the add and remove
	/// methods directly; the runtime creates the provider named here.
	/// </summary>
	[ComEventInterface(typeof(_WorkbookEvents), typeof(_WorkbookEvents_EventProvider))]
	public interface _WorkbookEvents_Event
	{
		void add_BeforeClose(_WorkbookEvents_BeforeCloseEventHandler handler);
		void remove_BeforeClose(_WorkbookEvents_BeforeCloseEventHandler handler);
		void add_BeforeSave(_WorkbookEvents_BeforeSaveEventHandler handler);
		void remove_BeforeSave(_WorkbookEvents_BeforeSaveEventHandler handler);
		void add_Open(_WorkbookEvents_OpenEventHandler handler);
		void remove_Open(_WorkbookEvents_OpenEventHandler handler);
		void add_Activate(_WorkbookEvents_ActivateEventHandler handler);
		void remove_Activate(_WorkbookEvents_ActivateEventHandler handler);
		void add_Deactivate(_WorkbookEvents_DeactivateEventHandler handler);
		void remove_Deactivate(_WorkbookEvents_DeactivateEventHandler handler);
		void add_SheetActivate(_WorkbookEvents_SheetActivateEventHandler handler);
		void remove_SheetActivate(_WorkbookEvents_SheetActivateEventHandler handler);
		void add_SheetDeactivate(_WorkbookEvents_SheetDeactivateEventHandler handler);
		void remove_SheetDeactivate(_WorkbookEvents_SheetDeactivateEventHandler handler);
		void add_SheetBeforeDoubleClick(_WorkbookEvents_SheetBeforeDoubleClickEventHandler handler);
		void remove_SheetBeforeDoubleClick(_WorkbookEvents_SheetBeforeDoubleClickEventHandler handler);
		void add_SheetBeforeRightClick(_WorkbookEvents_SheetBeforeRightClickEventHandler handler);
		void remove_SheetBeforeRightClick(_WorkbookEvents_SheetBeforeRightClickEventHandler handler);
		void add_SheetSelectionChange(_WorkbookEvents_SheetSelectionChangeEventHandler handler);
		void remove_SheetSelectionChange(_WorkbookEvents_SheetSelectionChangeEventHandler handler);
		void add_SheetChange(_WorkbookEvents_SheetChangeEventHandler handler);
		void remove_SheetChange(_WorkbookEvents_SheetChangeEventHandler handler);
		void add_NewSheet(_WorkbookEvents_NewSheetEventHandler handler);
		void remove_NewSheet(_WorkbookEvents_NewSheetEventHandler handler);
		void add_WindowActivate(_WorkbookEvents_WindowActivateEventHandler handler);
		void remove_WindowActivate(_WorkbookEvents_WindowActivateEventHandler handler);
		void add_WindowDeactivate(_WorkbookEvents_WindowDeactivateEventHandler handler);
		void remove_WindowDeactivate(_WorkbookEvents_WindowDeactivateEventHandler handler);
		void add_WindowResize(_WorkbookEvents_WindowResizeEventHandler handler);
		void remove_WindowResize(_WorkbookEvents_WindowResizeEventHandler handler);
		void add_SheetNameChanged(_WorkbookEvents_SheetNameChangedEventHandler handler);
		void remove_SheetNameChanged(_WorkbookEvents_SheetNameChangedEventHandler handler);
		void add_BeforePrint(_WorkbookEvents_BeforePrintEventHandler handler);
		void remove_BeforePrint(_WorkbookEvents_BeforePrintEventHandler handler);
		void add_CancelPrint(_WorkbookEvents_CancelPrintEventHandler handler);
		void remove_CancelPrint(_WorkbookEvents_CancelPrintEventHandler handler);
		void add_ExecutePrint(_WorkbookEvents_ExecutePrintEventHandler handler);
		void remove_ExecutePrint(_WorkbookEvents_ExecutePrintEventHandler handler);
	}
}
