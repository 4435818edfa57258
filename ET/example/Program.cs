using System;
using System.Reflection;
using System.Runtime.InteropServices;
using SpreadsheetHostStandIn;

namespace ET.Example
{
	/// <summary>
	/// The host's side of event interop over the spreadsheet host stand-in: subscribe, fire, read
	/// back cancel, remove one handler, fire again.
	/// </summary>
	internal static class Program
	{
		private static readonly SpreadsheetHost host = new SpreadsheetHost();

		/// <summary>
		/// What the runtime does when a COM object is used through an _Event interface: it reads
		/// ComEventInterfaceAttribute and creates the provider named there over the object.
		/// </summary>
		private static T Events<T>()
		{
			ComEventInterfaceAttribute events = typeof(T).GetCustomAttribute<ComEventInterfaceAttribute>();
			return (T)Activator.CreateInstance(events.EventProvider, host);
		}

		private static object[] Fire(Type events, string method, params object[] args)
		{
			Console.WriteLine("host fires " + events.Name + "." + method);
			return host.Fire(events.GUID, method, args);
		}

		private static void Main()
		{
			HostObject book = new HostObject("Book1");
			HostObject sheet = new HostObject("Sheet1");
			HostObject cell = new HostObject("Sheet1!B2");
			HostObject window = new HostObject("Book1:1");

			_ApplicationEvents_Event application = Events<_ApplicationEvents_Event>();
			_ApplicationEvents_SheetChangeEventHandler applicationFirst = (sh, target) => Console.WriteLine("  application handler 1: SheetChange " + sh + " " + target);
			_ApplicationEvents_SheetChangeEventHandler applicationSecond = (sh, target) => Console.WriteLine("  application handler 2: SheetChange " + sh + " " + target);
			application.add_SheetChange(applicationFirst);
			application.add_SheetChange(applicationSecond);
			application.add_WorkbookBeforeClose((Workbook wb, ref bool cancel) => { Console.WriteLine("  application handler: WorkbookBeforeClose " + wb + ", sets cancel"); cancel = true; });

			_WorkbookEvents_Event workbook = Events<_WorkbookEvents_Event>();
			_WorkbookEvents_WindowResizeEventHandler workbookFirst = wn => Console.WriteLine("  workbook handler 1: WindowResize " + wn);
			_WorkbookEvents_WindowResizeEventHandler workbookSecond = wn => Console.WriteLine("  workbook handler 2: WindowResize " + wn);
			workbook.add_WindowResize(workbookFirst);
			workbook.add_WindowResize(workbookSecond);
			workbook.add_BeforeSave((ref bool cancel) => Console.WriteLine("  workbook handler: BeforeSave, leaves cancel " + cancel));

			_WorksheetEvents_Event worksheet = Events<_WorksheetEvents_Event>();
			_WorksheetEvents_ChangeEventHandler worksheetFirst = target => Console.WriteLine("  worksheet handler 1: Change " + target);
			_WorksheetEvents_ChangeEventHandler worksheetSecond = target => Console.WriteLine("  worksheet handler 2: Change " + target);
			worksheet.Change += worksheetFirst;
			worksheet.Change += worksheetSecond;
			worksheet.BeforeDoubleClick += (Range target, ref bool cancel) => { Console.WriteLine("  worksheet handler: BeforeDoubleClick " + target + ", sets cancel"); cancel = true; };

			OLEObjectEvents_Event oleObject = Events<OLEObjectEvents_Event>();
			OLEObjectEvents_GotFocusEventHandler oleFirst = () => Console.WriteLine("  OLE object handler 1: GotFocus");
			OLEObjectEvents_GotFocusEventHandler oleSecond = () => Console.WriteLine("  OLE object handler 2: GotFocus");
			oleObject.GotFocus += oleFirst;
			oleObject.GotFocus += oleSecond;

			for (int round = 1; round <= 2; round++)
			{
				Console.WriteLine("round " + round);
				Fire(typeof(_ApplicationEvents), "SheetChange", sheet, cell);
				Console.WriteLine("  host got cancel = " + Fire(typeof(_ApplicationEvents), "WorkbookBeforeClose", book, false)[1]);
				Fire(typeof(_WorkbookEvents), "WindowResize", window);
				Console.WriteLine("  host got cancel = " + Fire(typeof(_WorkbookEvents), "BeforeSave", false)[0]);
				Fire(typeof(_WorksheetEvents), "Change", cell);
				Console.WriteLine("  host got cancel = " + Fire(typeof(_WorksheetEvents), "BeforeDoubleClick", cell, false)[1]);
				Fire(typeof(OLEObjectEvents), "GotFocus");
				if (round == 1)
				{
					Console.WriteLine("removing handler 1 of each pair");
					application.remove_SheetChange(applicationFirst);
					workbook.remove_WindowResize(workbookFirst);
					worksheet.Change -= worksheetFirst;
					oleObject.GotFocus -= oleFirst;
				}
			}
		}
	}
}
