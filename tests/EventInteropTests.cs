using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ET;
using Range = ET.Range;
using SpreadsheetHostStandIn;
using Xunit;

// The key tests share the library's static state and its poll timer.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The event providers over the spreadsheet host stand-in, joined as the runtime joins them:
	/// through the ComEventInterfaceAttribute of each _Event interface.
	/// </summary>
	public class EventInteropTests
	{
		private readonly SpreadsheetHost host = new SpreadsheetHost();
		private readonly HostObject sheet = new HostObject("Sheet1");
		private readonly HostObject cell = new HostObject("Sheet1!B2");

		private T Events<T>()
		{
			return (T)Activator.CreateInstance(typeof(T).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider, host);
		}

		[Fact]
		public void ApplicationHandlerReceivesSheetChange()
		{
			object received = null;
			Events<_ApplicationEvents_Event>().add_SheetChange((sh, target) => received = sh + " " + target);
			host.Fire(typeof(_ApplicationEvents).GUID, "SheetChange", sheet, cell);
			Assert.Equal("Sheet1 Sheet1!B2", received);
		}

		[Fact]
		public void WorkbookHandlerReceivesNewSheet()
		{
			object received = null;
			Events<_WorkbookEvents_Event>().add_NewSheet(sh => received = sh);
			host.Fire(typeof(_WorkbookEvents).GUID, "NewSheet", sheet);
			Assert.Same(sheet, received);
		}

		[Fact]
		public void WorksheetHandlerReceivesChange()
		{
			Range received = null;
			Events<_WorksheetEvents_Event>().Change += target => received = target;
			host.Fire(typeof(_WorksheetEvents).GUID, "Change", cell);
			Assert.Same(cell, received);
		}

		[Fact]
		public void OleObjectHandlerReceivesGotFocusOnly()
		{
			int gotFocus = 0;
			Events<OLEObjectEvents_Event>().GotFocus += () => gotFocus++;
			host.Fire(typeof(OLEObjectEvents).GUID, "LostFocus");
			host.Fire(typeof(OLEObjectEvents).GUID, "GotFocus");
			Assert.Equal(1, gotFocus);
		}

		[Fact]
		public void CancelSetByHandlerReachesHost()
		{
			Events<_ApplicationEvents_Event>().add_WorkbookBeforeClose((Workbook wb, ref bool cancel) => cancel = true);
			Events<_WorkbookEvents_Event>().add_SheetBeforeRightClick((object sh, Range target, ref bool cancel) => cancel = true);
			Events<_WorksheetEvents_Event>().BeforeDoubleClick += (Range target, ref bool cancel) => cancel = true;

			Assert.Equal(true, host.Fire(typeof(_ApplicationEvents).GUID, "WorkbookBeforeClose", new HostObject("Book1"), false)[1]);
			Assert.Equal(true, host.Fire(typeof(_WorkbookEvents).GUID, "SheetBeforeRightClick", sheet, cell, false)[2]);
			Assert.Equal(true, host.Fire(typeof(_WorksheetEvents).GUID, "BeforeDoubleClick", cell, false)[1]);
		}

		[Fact]
		public void RemovingOneOfTwoHandlersUnadvisesOnlyItsSink()
		{
			string calls = "";
			_ApplicationEvents_WindowResizeEventHandler first = (wb, wn) => calls += "a1 ";
			_ApplicationEvents_WindowResizeEventHandler second = (wb, wn) => calls += "a2 ";
			_ApplicationEvents_Event application = Events<_ApplicationEvents_Event>();
			application.add_WindowResize(first);
			application.add_WindowResize(second);
			_WorksheetEvents_NameChangedEventHandler third = () => calls += "w1 ";
			_WorksheetEvents_NameChangedEventHandler fourth = () => calls += "w2 ";
			_WorksheetEvents_Event worksheet = Events<_WorksheetEvents_Event>();
			worksheet.NameChanged += third;
			worksheet.NameChanged += fourth;

			application.remove_WindowResize(first);
			worksheet.NameChanged -= third;
			host.Fire(typeof(_ApplicationEvents).GUID, "WindowResize", new HostObject("Book1"), new HostObject("Book1:1"));
			host.Fire(typeof(_WorksheetEvents).GUID, "NameChanged");

			Assert.Equal("a2 w2 ", calls);
			Assert.Single(host.Sinks(typeof(_ApplicationEvents).GUID));
			Assert.Single(host.Sinks(typeof(_WorksheetEvents).GUID));
		}

		[Fact]
		public void RemovingUnknownHandlerChangesNothing()
		{
			_WorkbookEvents_OpenEventHandler added = () => { };
			_WorkbookEvents_Event workbook = Events<_WorkbookEvents_Event>();
			OLEObjectEvents_Event oleObject = Events<OLEObjectEvents_Event>();

			workbook.remove_Open(added);
			oleObject.LostFocus -= () => { };
			workbook.add_Open(added);
			workbook.remove_Open(() => { });
			workbook.remove_Activate(() => { });

			Assert.Single(host.Sinks(typeof(_WorkbookEvents).GUID));
			Assert.Empty(host.Sinks(typeof(OLEObjectEvents).GUID));
		}

		[Fact]
		public void DisposeUnadvisesEverySink()
		{
			_ApplicationEvents_Event application = Events<_ApplicationEvents_Event>();
			application.add_NewWorkbook(wb => { });
			application.add_SheetActivate(sh => { });
			_WorksheetEvents_Event worksheet = Events<_WorksheetEvents_Event>();
			worksheet.Activate += () => { };
			OLEObjectEvents_Event oleObject = Events<OLEObjectEvents_Event>();
			oleObject.GotFocus += () => { };
			oleObject.LostFocus += () => { };

			// Releasing the connection point is COM's work, which only Windows has: here it throws
			// once every sink is unadvised.
			Assert.Throws<PlatformNotSupportedException>(() => ((IDisposable)application).Dispose());
			Assert.Throws<PlatformNotSupportedException>(() => ((IDisposable)worksheet).Dispose());
			Assert.Throws<PlatformNotSupportedException>(() => ((IDisposable)oleObject).Dispose());
			Assert.Empty(host.Sinks(typeof(_ApplicationEvents).GUID));
			Assert.Empty(host.Sinks(typeof(_WorksheetEvents).GUID));
			Assert.Empty(host.Sinks(typeof(OLEObjectEvents).GUID));
		}
	}
}
