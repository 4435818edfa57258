using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Sink advised on the application's connection point, one per subscribed handler. Every advised sink
	/// receives every event, so methods whose delegate is unset do nothing.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ApplicationEvents_SinkHelper : _ApplicationEvents
	{
		public _ApplicationEvents_WorkbookOpenEventHandler m_WorkbookOpenDelegate;
		public _ApplicationEvents_WorkbookBeforeCloseEventHandler m_WorkbookBeforeCloseDelegate;
		public _ApplicationEvents_WorkbookBeforeSaveEventHandler m_WorkbookBeforeSaveDelegate;
		public _ApplicationEvents_WorkbookActivateEventHandler m_WorkbookActivateDelegate;
		public _ApplicationEvents_WorkbookDeactivateEventHandler m_WorkbookDeactivateDelegate;
		public _ApplicationEvents_SheetActivateEventHandler m_SheetActivateDelegate;
		public _ApplicationEvents_SheetDeactivateEventHandler m_SheetDeactivateDelegate;
		public _ApplicationEvents_SheetSelectionChangeEventHandler m_SheetSelectionChangeDelegate;
		public _ApplicationEvents_SheetChangeEventHandler m_SheetChangeDelegate;
		public _ApplicationEvents_SheetBeforeDoubleClickEventHandler m_SheetBeforeDoubleClickDelegate;
		public _ApplicationEvents_SheetBeforeRightClickEventHandler m_SheetBeforeRightClickDelegate;
		public _ApplicationEvents_WorkbookNewSheetEventHandler m_WorkbookNewSheetDelegate;
		public _ApplicationEvents_WindowActivateEventHandler m_WindowActivateDelegate;
		public _ApplicationEvents_WindowDeactivateEventHandler m_WindowDeactivateDelegate;
		public _ApplicationEvents_WindowResizeEventHandler m_WindowResizeDelegate;
		public _ApplicationEvents_NewWorkbookEventHandler m_NewWorkbookDelegate;
		public _ApplicationEvents_WorkbookBeforePrintEventHandler m_WorkbookBeforePrintDelegate;
		public _ApplicationEvents_WorkbookCancelPrintEventHandler m_WorkbookCancelPrintDelegate;
		public _ApplicationEvents_WorkbookExecutePrintEventHandler m_WorkbookExecutePrintDelegate;
		public int m_dwCookie;

		internal _ApplicationEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_WorkbookOpenDelegate = null;
			m_WorkbookBeforeCloseDelegate = null;
			m_WorkbookBeforeSaveDelegate = null;
			m_WorkbookActivateDelegate = null;
			m_WorkbookDeactivateDelegate = null;
			m_SheetActivateDelegate = null;
			m_SheetDeactivateDelegate = null;
			m_SheetSelectionChangeDelegate = null;
			m_SheetChangeDelegate = null;
			m_SheetBeforeDoubleClickDelegate = null;
			m_SheetBeforeRightClickDelegate = null;
			m_WorkbookNewSheetDelegate = null;
			m_WindowActivateDelegate = null;
			m_WindowDeactivateDelegate = null;
			m_WindowResizeDelegate = null;
			m_NewWorkbookDelegate = null;
			m_WorkbookBeforePrintDelegate = null;
			m_WorkbookCancelPrintDelegate = null;
			m_WorkbookExecutePrintDelegate = null;
		}

		public void WorkbookOpen(Workbook wb)
		{
			if (m_WorkbookOpenDelegate != null)
			{
				m_WorkbookOpenDelegate(wb);
			}
		}

		public void WorkbookBeforeClose(Workbook wb, ref bool cancel)
		{
			if (m_WorkbookBeforeCloseDelegate != null)
			{
				m_WorkbookBeforeCloseDelegate(wb, ref cancel);
			}
		}

		public void WorkbookBeforeSave(Workbook wb, ref bool cancel)
		{
			if (m_WorkbookBeforeSaveDelegate != null)
			{
				m_WorkbookBeforeSaveDelegate(wb, ref cancel);
			}
		}

		public void WorkbookActivate(Workbook wb)
		{
			if (m_WorkbookActivateDelegate != null)
			{
				m_WorkbookActivateDelegate(wb);
			}
		}

		public void WorkbookDeactivate(Workbook wb)
		{
			if (m_WorkbookDeactivateDelegate != null)
			{
				m_WorkbookDeactivateDelegate(wb);
			}
		}

		public void SheetActivate(object sh)
		{
			if (m_SheetActivateDelegate != null)
			{
				m_SheetActivateDelegate(sh);
			}
		}

		public void SheetDeactivate(object sh)
		{
			if (m_SheetDeactivateDelegate != null)
			{
				m_SheetDeactivateDelegate(sh);
			}
		}

		public void SheetSelectionChange(object sh, Range target)
		{
			if (m_SheetSelectionChangeDelegate != null)
			{
				m_SheetSelectionChangeDelegate(sh, target);
			}
		}

		public void SheetChange(object sh, Range target)
		{
			if (m_SheetChangeDelegate != null)
			{
				m_SheetChangeDelegate(sh, target);
			}
		}

		public void SheetBeforeDoubleClick(object sh, Range target, ref bool cancel)
		{
			if (m_SheetBeforeDoubleClickDelegate != null)
			{
				m_SheetBeforeDoubleClickDelegate(sh, target, ref cancel);
			}
		}

		public void SheetBeforeRightClick(object sh, Range target, ref bool cancel)
		{
			if (m_SheetBeforeRightClickDelegate != null)
			{
				m_SheetBeforeRightClickDelegate(sh, target, ref cancel);
			}
		}

		public void WorkbookNewSheet(Workbook wb, object sh)
		{
			if (m_WorkbookNewSheetDelegate != null)
			{
				m_WorkbookNewSheetDelegate(wb, sh);
			}
		}

		public void WindowActivate(Workbook wb, Window wn)
		{
			if (m_WindowActivateDelegate != null)
			{
				m_WindowActivateDelegate(wb, wn);
			}
		}

		public void WindowDeactivate(Workbook wb, Window wn)
		{
			if (m_WindowDeactivateDelegate != null)
			{
				m_WindowDeactivateDelegate(wb, wn);
			}
		}

		public void WindowResize(Workbook wb, Window wn)
		{
			if (m_WindowResizeDelegate != null)
			{
				m_WindowResizeDelegate(wb, wn);
			}
		}

		public void NewWorkbook(Workbook wb)
		{
			if (m_NewWorkbookDelegate != null)
			{
				m_NewWorkbookDelegate(wb);
			}
		}

		public void WorkbookBeforePrint(Workbook wb, ref bool cancel)
		{
			if (m_WorkbookBeforePrintDelegate != null)
			{
				m_WorkbookBeforePrintDelegate(wb, ref cancel);
			}
		}

		public void WorkbookCancelPrint(Workbook wb)
		{
			if (m_WorkbookCancelPrintDelegate != null)
			{
				m_WorkbookCancelPrintDelegate(wb);
			}
		}

		public void WorkbookExecutePrint(Workbook wb)
		{
			if (m_WorkbookExecutePrintDelegate != null)
			{
				m_WorkbookExecutePrintDelegate(wb);
			}
		}
	}
}
