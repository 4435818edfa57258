// Stand-in for the spreadsheet host program, which is not part of this checkout and is not rebuilt.
// It stands where the host's COM objects stand: an object with one connection point per outgoing
// interface id, which keeps the advised sinks by cookie and fires an event by calling that method
// on every advised sink, handing back what a handler wrote to a ref argument.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace SpreadsheetHostStandIn
{
	public sealed class SpreadsheetHost : IConnectionPointContainer
	{
		private readonly Dictionary<Guid, ConnectionPoint> points = new Dictionary<Guid, ConnectionPoint>();

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			if (!points.TryGetValue(riid, out ConnectionPoint point))
			{
				points[riid] = point = new ConnectionPoint();
			}
			ppCP = point;
		}

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Calls the event on every sink advised for the interface and returns the arguments, with
		/// the values that handlers wrote to ref arguments.
		/// </summary>
		public object[] Fire(Guid riid, string method, params object[] args)
		{
			foreach (object sink in Sinks(riid))
			{
				Type events = sink.GetType().GetInterfaces().First(type => type.GUID == riid);
				events.GetMethod(method).Invoke(sink, args);
			}
			return args;
		}

		public object[] Sinks(Guid riid)
		{
			return points.TryGetValue(riid, out ConnectionPoint point) ? point.Sinks.Values.ToArray() : new object[0];
		}

		private sealed class ConnectionPoint : IConnectionPoint
		{
			private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
			private int nextCookie;
			internal readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();

			public void Advise(object pUnkSink, out int pdwCookie)
			{
				pdwCookie = ++nextCookie;
				Sinks.Add(pdwCookie, pUnkSink);
			}

			public void Unadvise(int dwCookie)
			{
				if (!Sinks.Remove(dwCookie))
				{
					throw new COMException("No connection for this cookie.", CONNECT_E_NOCONNECTION);
				}
			}

			public void GetConnectionInterface(out Guid pIID)
			{
				throw new NotImplementedException();
			}

			public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
			{
				throw new NotImplementedException();
			}

			public void EnumConnections(out IEnumConnections ppEnum)
			{
				throw new NotImplementedException();
			}
		}
	}

	/// <summary>
	/// A workbook, window or cell range of the host, known by its name.
	/// </summary>
	public sealed class HostObject : ET.Workbook, ET.Window, ET.Range
	{
		private readonly string name;

		public HostObject(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
