/*
 * Declares the COM interface through which managed code reads an add-in object's properties and
 * sets whether it is installed. The interface is imported, not implemented, so every member is a
 * runtime call into the COM object, routed by the DispId on each accessor. Strings come back as
 * BSTRs that interop turns into managed strings. The interface extends _IKsoDispObj, whose members
 * come before these in the native layout, so the declaration order here must not change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ET
{
	/// <summary>
	/// Imported COM interface; the order of its members, reserved ones included, decides which
	/// native slot each call reaches, so reordering or deleting any member sends calls to the wrong
	/// entry.
	/// </summary>
	[TypeLibType(4160)]
	[Guid("45541057-5750-5300-4B49-4E47534F4654")]

	[ComImport]


	public interface AddIn : _IKsoDispObj
	{
		/// <summary>
		/// Returns the owning application as a COM interface pointer wrapped by interop.
		/// </summary>
		[DispId(1000)]
		Application Application
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1000)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1001)]
		int Creator
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1001)]
			get;
		}

		/// <summary>
		/// Marshaled as IDispatch, so callers get a late-bound object and must cast or use dynamic
		/// dispatch to use it.
		/// </summary>
		[DispId(1002)]
		object Parent
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1002)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// These five reserved entries take no arguments and return nothing; they stay declared so
		/// that the members after them keep their slot positions.
		/// </summary>
		[TypeLibFunc(64)]
		[DispId(268435201)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void zimp_DispObj_Reserved1();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[TypeLibFunc(64)]
		[DispId(268435202)]
		void zimp_DispObj_Reserved2();

		[DispId(268435203)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[TypeLibFunc(64)]
		void zimp_DispObj_Reserved3();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(268435204)]
		[TypeLibFunc(64)]
		void zimp_DispObj_Reserved4();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[TypeLibFunc(64)]
		[DispId(268435205)]
		void zimp_DispObj_Reserved5();

		/// <summary>
		/// Its DispId sits right after the reserved entries, unlike the 16106xxxxx range used by
		/// the members below it.
		/// </summary>
		[DispId(268435206)]
		string Description
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(268435206)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610809344)]
		string Author
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809344)]
			[TypeLibFunc(64)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610809345)]
		string Comments
		{
			[TypeLibFunc(64)]
			[DispId(1610809345)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610809346)]
		string FullName
		{
			[DispId(1610809346)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Getter and setter share one DispId; COM tells them apart as property get and property
		/// put, and a set here changes the add-in's installed state in the host.
		/// </summary>
		[DispId(1610809347)]
		bool Installed
		{
			[DispId(1610809347)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			// The In attribute marshals the new value only into the call, never back out.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[DispId(1610809347)]
			set;
		}

		[DispId(1610809349)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809349)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610809350)]
		string Path
		{
			[DispId(1610809350)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610809351)]
		string Title
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809351)]
			[TypeLibFunc(64)]
			get;
		}

		[DispId(1610809352)]
		string ProgID
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1610809352)]
			get;
		}

		[DispId(1610809353)]
		string CLSID
		{
			[DispId(1610809353)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
