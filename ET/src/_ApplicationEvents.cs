using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Outgoing interface of the application. The host calls these methods on every advised sink.
	/// </summary>
	[Guid("45542001-5750-5300-4B49-4E47534F4654")]
	public interface _ApplicationEvents
	{
		void WorkbookOpen(Workbook wb);
		void WorkbookBeforeClose(Workbook wb, ref bool cancel);
		void WorkbookBeforeSave(Workbook wb, ref bool cancel);
		void WorkbookActivate(Workbook wb);
		void WorkbookDeactivate(Workbook wb);
		void SheetActivate(object sh);
		void SheetDeactivate(object sh);
		void SheetSelectionChange(object sh, Range target);
		void SheetChange(object sh, Range target);
		void SheetBeforeDoubleClick(object sh, Range target, ref bool cancel);
		void SheetBeforeRightClick(object sh, Range target, ref bool cancel);
		void WorkbookNewSheet(Workbook wb, object sh);
		void WindowActivate(Workbook wb, Window wn);
		void WindowDeactivate(Workbook wb, Window wn);
		void WindowResize(Workbook wb, Window wn);
		void NewWorkbook(Workbook wb);
		void WorkbookBeforePrint(Workbook wb, ref bool cancel);
		void WorkbookCancelPrint(Workbook wb);
		void WorkbookExecutePrint(Workbook wb);
	}

	public delegate void _ApplicationEvents_WorkbookOpenEventHandler(Workbook wb);
	public delegate void _ApplicationEvents_WorkbookBeforeCloseEventHandler(Workbook wb, ref bool cancel);
	public delegate void _ApplicationEvents_WorkbookBeforeSaveEventHandler(Workbook wb, ref bool cancel);
	public delegate void _ApplicationEvents_WorkbookActivateEventHandler(Workbook wb);
	public delegate void _ApplicationEvents_WorkbookDeactivateEventHandler(Workbook wb);
	public delegate void _ApplicationEvents_SheetActivateEventHandler(object sh);
	public delegate void _ApplicationEvents_SheetDeactivateEventHandler(object sh);
	public delegate void _ApplicationEvents_SheetSelectionChangeEventHandler(object sh, Range target);
	public delegate void _ApplicationEvents_SheetChangeEventHandler(object sh, Range target);
	public delegate void _ApplicationEvents_SheetBeforeDoubleClickEventHandler(object sh, Range target, ref bool cancel);
	public delegate void _ApplicationEvents_SheetBeforeRightClickEventHandler(object sh, Range target, ref bool cancel);
	public delegate void _ApplicationEvents_WorkbookNewSheetEventHandler(Workbook wb, object sh);
	public delegate void _ApplicationEvents_WindowActivateEventHandler(Workbook wb, Window wn);
	public delegate void _ApplicationEvents_WindowDeactivateEventHandler(Workbook wb, Window wn);
	public delegate void _ApplicationEvents_WindowResizeEventHandler(Workbook wb, Window wn);
	public delegate void _ApplicationEvents_NewWorkbookEventHandler(Workbook wb);
	public delegate void _ApplicationEvents_WorkbookBeforePrintEventHandler(Workbook wb, ref bool cancel);
	public delegate void _ApplicationEvents_WorkbookCancelPrintEventHandler(Workbook wb);
	public delegate void _ApplicationEvents_WorkbookExecutePrintEventHandler(Workbook wb);

	/// <summary>
	/// What a subscriber sees of the application's events. Its provider implements the add and remove
	/// methods directly; the runtime creates the provider named here.
	/// </summary>
	[ComEventInterface(typeof(_ApplicationEvents), typeof(_ApplicationEvents_EventProvider))]
	public interface _ApplicationEvents_Event
	{
		void add_WorkbookOpen(_ApplicationEvents_WorkbookOpenEventHandler handler);
		void remove_WorkbookOpen(_ApplicationEvents_WorkbookOpenEventHandler handler);
		void add_WorkbookBeforeClose(_ApplicationEvents_WorkbookBeforeCloseEventHandler handler);
		void remove_WorkbookBeforeClose(_ApplicationEvents_WorkbookBeforeCloseEventHandler handler);
		void add_WorkbookBeforeSave(_ApplicationEvents_WorkbookBeforeSaveEventHandler handler);
		void remove_WorkbookBeforeSave(_ApplicationEvents_WorkbookBeforeSaveEventHandler handler);
		void add_WorkbookActivate(_ApplicationEvents_WorkbookActivateEventHandler handler);
		void remove_WorkbookActivate(_ApplicationEvents_WorkbookActivateEventHandler handler);
		void add_WorkbookDeactivate(_ApplicationEvents_WorkbookDeactivateEventHandler handler);
		void remove_WorkbookDeactivate(_ApplicationEvents_WorkbookDeactivateEventHandler handler);
		void add_SheetActivate(_ApplicationEvents_SheetActivateEventHandler handler);
		void remove_SheetActivate(_ApplicationEvents_SheetActivateEventHandler handler);
		void add_SheetDeactivate(_ApplicationEvents_SheetDeactivateEventHandler handler);
		void remove_SheetDeactivate(_ApplicationEvents_SheetDeactivateEventHandler handler);
		void add_SheetSelectionChange(_ApplicationEvents_SheetSelectionChangeEventHandler handler);
		void remove_SheetSelectionChange(_ApplicationEvents_SheetSelectionChangeEventHandler handler);
		void add_SheetChange(_ApplicationEvents_SheetChangeEventHandler handler);
		void remove_SheetChange(_ApplicationEvents_SheetChangeEventHandler handler);
		void add_SheetBeforeDoubleClick(_ApplicationEvents_SheetBeforeDoubleClickEventHandler handler);
		void remove_SheetBeforeDoubleClick(_ApplicationEvents_SheetBeforeDoubleClickEventHandler handler);
		void add_SheetBeforeRightClick(_ApplicationEvents_SheetBeforeRightClickEventHandler handler);
		void remove_SheetBeforeRightClick(_ApplicationEvents_SheetBeforeRightClickEventHandler handler);
		void add_WorkbookNewSheet(_ApplicationEvents_WorkbookNewSheetEventHandler handler);
		void remove_WorkbookNewSheet(_ApplicationEvents_WorkbookNewSheetEventHandler handler);
		void add_WindowActivate(_ApplicationEvents_WindowActivateEventHandler handler);
		void remove_WindowActivate(_ApplicationEvents_WindowActivateEventHandler handler);
		void add_WindowDeactivate(_ApplicationEvents_WindowDeactivateEventHandler handler);
		void remove_WindowDeactivate(_ApplicationEvents_WindowDeactivateEventHandler handler);
		void add_WindowResize(_ApplicationEvents_WindowResizeEventHandler handler);
		void remove_WindowResize(_ApplicationEvents_WindowResizeEventHandler handler);
		void add_NewWorkbook(_ApplicationEvents_NewWorkbookEventHandler handler);
		void remove_NewWorkbook(_ApplicationEvents_NewWorkbookEventHandler handler);
		void add_WorkbookBeforePrint(_ApplicationEvents_WorkbookBeforePrintEventHandler handler);
		void remove_WorkbookBeforePrint(_ApplicationEvents_WorkbookBeforePrintEventHandler handler);
		void add_WorkbookCancelPrint(_ApplicationEvents_WorkbookCancelPrintEventHandler handler);
		void remove_WorkbookCancelPrint(_ApplicationEvents_WorkbookCancelPrintEventHandler handler);
		void add_WorkbookExecutePrint(_ApplicationEvents_WorkbookExecutePrintEventHandler handler);
		void remove_WorkbookExecutePrint(_ApplicationEvents_WorkbookExecutePrintEventHandler handler);
	}
}
