using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Sink advised on a workbook's connection point, one per subscribed handler. Every advised sink
	/// receives every event, so methods whose delegate is unset do nothing.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _WorkbookEvents_SinkHelper : _WorkbookEvents
	{
		public _WorkbookEvents_BeforeCloseEventHandler m_BeforeCloseDelegate;
		public _WorkbookEvents_BeforeSaveEventHandler m_BeforeSaveDelegate;
		public _WorkbookEvents_OpenEventHandler m_OpenDelegate;
		public _WorkbookEvents_ActivateEventHandler m_ActivateDelegate;
		public _WorkbookEvents_DeactivateEventHandler m_DeactivateDelegate;
		public _WorkbookEvents_SheetActivateEventHandler m_SheetActivateDelegate;
		public _WorkbookEvents_SheetDeactivateEventHandler m_SheetDeactivateDelegate;
		public _WorkbookEvents_SheetBeforeDoubleClickEventHandler m_SheetBeforeDoubleClickDelegate;
		public _WorkbookEvents_SheetBeforeRightClickEventHandler m_SheetBeforeRightClickDelegate;
		public _WorkbookEvents_SheetSelectionChangeEventHandler m_SheetSelectionChangeDelegate;
		public _WorkbookEvents_SheetChangeEventHandler m_SheetChangeDelegate;
		public _WorkbookEvents_NewSheetEventHandler m_NewSheetDelegate;
		public _WorkbookEvents_WindowActivateEventHandler m_WindowActivateDelegate;
		public _WorkbookEvents_WindowDeactivateEventHandler m_WindowDeactivateDelegate;
		public _WorkbookEvents_WindowResizeEventHandler m_WindowResizeDelegate;
		public _WorkbookEvents_SheetNameChangedEventHandler m_SheetNameChangedDelegate;
		public _WorkbookEvents_BeforePrintEventHandler m_BeforePrintDelegate;
		public _WorkbookEvents_CancelPrintEventHandler m_CancelPrintDelegate;
		public _WorkbookEvents_ExecutePrintEventHandler m_ExecutePrintDelegate;
		public int m_dwCookie;

		internal _WorkbookEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_BeforeCloseDelegate = null;
			m_BeforeSaveDelegate = null;
			m_OpenDelegate = null;
			m_ActivateDelegate = null;
			m_DeactivateDelegate = null;
			m_SheetActivateDelegate = null;
			m_SheetDeactivateDelegate = null;
			m_SheetBeforeDoubleClickDelegate = null;
			m_SheetBeforeRightClickDelegate = null;
			m_SheetSelectionChangeDelegate = null;
			m_SheetChangeDelegate = null;
			m_NewSheetDelegate = null;
			m_WindowActivateDelegate = null;
			m_WindowDeactivateDelegate = null;
			m_WindowResizeDelegate = null;
			m_SheetNameChangedDelegate = null;
			m_BeforePrintDelegate = null;
			m_CancelPrintDelegate = null;
			m_ExecutePrintDelegate = null;
		}

		public void BeforeClose(ref bool cancel)
		{
			if (m_BeforeCloseDelegate != null)
			{
				m_BeforeCloseDelegate(ref cancel);
			}
		}

		public void BeforeSave(ref bool cancel)
		{
			if (m_BeforeSaveDelegate != null)
			{
				m_BeforeSaveDelegate(ref cancel);
			}
		}

		public void Open()
		{
			if (m_OpenDelegate != null)
			{
				m_OpenDelegate();
			}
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

		public void NewSheet(object sh)
		{
			if (m_NewSheetDelegate != null)
			{
				m_NewSheetDelegate(sh);
			}
		}

		public void WindowActivate(Window wn)
		{
			if (m_WindowActivateDelegate != null)
			{
				m_WindowActivateDelegate(wn);
			}
		}

		public void WindowDeactivate(Window wn)
		{
			if (m_WindowDeactivateDelegate != null)
			{
				m_WindowDeactivateDelegate(wn);
			}
		}

		public void WindowResize(Window wn)
		{
			if (m_WindowResizeDelegate != null)
			{
				m_WindowResizeDelegate(wn);
			}
		}

		public void SheetNameChanged(object sh)
		{
			if (m_SheetNameChangedDelegate != null)
			{
				m_SheetNameChangedDelegate(sh);
			}
		}

		public void BeforePrint(ref bool cancel)
		{
			if (m_BeforePrintDelegate != null)
			{
				m_BeforePrintDelegate(ref cancel);
			}
		}

		public void CancelPrint()
		{
			if (m_CancelPrintDelegate != null)
			{
				m_CancelPrintDelegate();
			}
		}

		public void ExecutePrint()
		{
			if (m_ExecutePrintDelegate != null)
			{
				m_ExecutePrintDelegate();
			}
		}
	}
}
