/*
 * Declares managed bindings for COM objects: coclasses, a connection-state enum, and interfaces
 * for server events, printing, sessions, products, protocols, unbound actions and a helper lookup.
 * No member has a managed body; each method and getter is an internal runtime call, so the runtime
 * forwards it to the COM object and marshals arguments as the attributes say. A coclass marked
 * ComImport with a Guid is created with new, which asks COM for the object with that class id.
 * Collections expose dispatch id -4 with a custom marshaler, so foreach works on them. The Guids,
 * dispatch ids and member order tie these declarations to the native side and must match it
 * exactly.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
namespace Interop.Telvara.Office
{

	#region Coclasses

	// InteropServices Class NoahDataTypes
	// coclass:NoahDataTypes
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("45C74B55-FBBB-11D2-80AD-0080C84DD1B1")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]	
	public class NoahDataTypesClass : INoahDataTypes, NoahDataTypes, IEnumerable
	{
		/// <summary>
		/// Dispatch id -4 is the standard COM new-enum member; the custom marshaler wraps the
		/// returned COM enumerator as an IEnumerator, so foreach over this class walks the COM
		/// collection one item at a time.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual IEnumerator GetEnumerator();

	} 
	// InteropServices Class Manufacturers
	// coclass:ManufacturersClass
	[ClassInterface(ClassInterfaceType.None),Guid("1DBD02D2-67C9-11D1-A4D1-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]	
	public class ManufacturersClass : IManufacturers, Manufacturers, IEnumerable
	{
		/// <summary>
		/// Same new-enum binding as the data-types class: the COM enumerator is wrapped as an
		/// IEnumerator, and a failed HRESULT from the server surfaces as an exception when
		/// enumeration starts.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual IEnumerator GetEnumerator();

	} 
	// InteropServices Class ModuleCategories
	// coclass:ModuleCategoriesClass
	[ClassInterface(ClassInterfaceType.None),Guid("1627096A-75EC-11D1-A4D8-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]	
	public class ModuleCategoriesClass : IModuleCategories, ModuleCategories, IEnumerable
	{
		/// <summary>
		/// Enumerates module categories through the same -4 dispatch id and enumerator marshaler,
		/// so the class can be used directly in foreach.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual IEnumerator GetEnumerator();

	} 
	// InteropServices Class ModuleFilter
	// coclass:ModuleFilterClass
	[ClassInterface(ClassInterfaceType.None),Guid("5744C964-2DA3-11D1-A483-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]	
	public class ModuleFilterClass : IModuleFilter, ModuleFilter
	{
		/// <summary>
		/// Takes nothing and returns nothing, so the only sign of failure is the exception the
		/// runtime raises from a failed HRESULT.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void Reset();
		/// <summary>
		/// UnmanagedType.Interface makes the result arrive as the ModuleFilter interface pointer
		/// rather than a bare IDispatch, so the caller can use it without a cast.
		/// </summary>
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual ModuleFilter Copy();
	} 
	// InteropServices Class Modules
	// coclass:ModulesClass
	[ClassInterface(ClassInterfaceType.None),Guid("692607EF-2B78-11D1-A481-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]	
	public class ModulesClass : IModules, Modules, IEnumerable
	{
		/// <summary>
		/// Enumerates the module collection via dispatch id -4; the custom marshaler turns the COM
		/// enumerator into the IEnumerator that foreach needs.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual IEnumerator GetEnumerator();
		/// <summary>
		/// The index is marked [In], so it travels one way and nothing is copied back; the accepted
		/// range is decided by the COM collection, and an out-of-range value comes back as an
		/// exception.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void Remove([In] int lIndex);
	} 
	// InteropServices Class Module
	// coclass:ModuleClass
	[ClassInterface(ClassInterfaceType.None),Guid("692607ED-2B78-11D1-A481-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]	
	public class ModuleClass : IModule, Module
	{
		/// <summary>
		/// The action crosses as its own interface pointer, not as IDispatch; a null argument is
		/// sent as a null pointer and the COM object decides what happens.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void LaunchWithAction([In, MarshalAs(UnmanagedType.Interface)] Action Action);
		/// <summary>
		/// Has no arguments and no result; any failure reaches the caller only as an exception
		/// raised from the HRESULT.
		/// </summary>
		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void Revoke();
		/// <summary>
		/// Both flags are [In, Out] by ref, so the caller's starting values are sent and the
		/// callee's values are copied back; with no MarshalAs, each bool crosses as a COM
		/// VARIANT_BOOL.
		/// </summary>
		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void SafeToClose([In, Out] ref bool pResult, [In, Out] ref bool pUserInformed);
		/// <summary>
		/// Works like LaunchWithAction, but the argument is passed as the UnBoundAction interface
		/// pointer.
		/// </summary>
		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void LaunchWithUnBoundAction([In, MarshalAs(UnmanagedType.Interface)] UnBoundAction UnBoundAction);
		/// <summary>
		/// Matches SafeToClose, with an added SuccessCode sent by value ahead of the two in/out
		/// flags, so dispatch id 25 expects three arguments in this order.
		/// </summary>
		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		extern public virtual void SafeToCloseEx([In] int SuccessCode, [In, Out] ref bool pResult, [In, Out] ref bool pUserInformed);
		/// <summary>
		/// Read-only; every read is a fresh COM call that returns the Manufacturer interface
		/// pointer, so hold it in a local when using it several times.
		/// </summary>
		extern public virtual Manufacturer Manufacturer { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)] get; }
		/// <summary>
		/// Arrives as a 16-bit signed value; widening it to int is lossless, but any value written
		/// back into a short must stay within that range.
		/// </summary>
		extern public virtual short Code { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
		/// <summary>
		/// Each read calls into COM and returns a Modules interface pointer that can be enumerated
		/// with foreach like the top-level collection.
		/// </summary>
		extern public virtual Modules SubModules { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)] get; }
	} 

	#endregion

}
namespace Interop.Telvara.Office 
{
	#region Structures

	// InteropServices Enum NOAHConnectionState
	public enum NOAHConnectionState
	{
		
		/// <summary>
		/// Each member has an explicit value, so reordering or inserting members does not change
		/// the numbers the other states map to.
		/// </summary>
		NOAH_CONNECTION_CONNECTED = 0,
		
		/// <summary>
		/// Value 1; assigned explicitly like every state in this enum.
		/// </summary>
		NOAH_CONNECTION_DISCONNECTED = 1,
		
		/// <summary>
		/// Value 2; the explicit numbering keeps it stable even if members move.
		/// </summary>
		NOAH_CONNECTION_SERVERCONNECTIONLOST = 2,
		
		/// <summary>
		/// Value 3, the highest state in the enum.
		/// </summary>
		NOAH_CONNECTION_SERVERRECONNECTED = 3,
		
	} 
	#endregion

	#region Interfaces

	// InteropServices Interface IOfficeServerEvents
	[Guid("08DFAD00-1D2F-11D1-A468-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IOfficeServerEvents
	{
		/// <summary>
		/// Dispatch ids run in sequence from 0x60020000 across these members; calls arrive by id,
		/// so renaming a method is harmless but changing an id breaks the match.
		/// </summary>
		[DispId(0x60020000)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SessionFilterChanged();
		[DispId(0x60020001)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ModuleFilterChanged();
		/// <summary>
		/// Both positions arrive as plain ints by value; nothing the receiver does to them is sent
		/// back.
		/// </summary>
		[DispId(0x60020002)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ActionRemoved(int SessionIndex, int ActionIndex);
		[DispId(0x60020003)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ActionRestored(int SessionIndex, int ActionIndex);
		[DispId(0x60020004)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ActionAdded(int SessionIndex, int ActionIndex);
		[DispId(0x60020005)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ActionUpdated(int SessionIndex, int ActionIndex);
		/// <summary>
		/// Carries only a session position, unlike the action events, which also carry an action
		/// position.
		/// </summary>
		[DispId(0x60020006)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SessionAdded(int SessionIndex);
		[DispId(0x60020007)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ClientSelected();
		[DispId(0x60020008)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ClientDeselected();
		[DispId(0x60020009)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UserSelected();
		[DispId(0x6002000a)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UserDeselected();
		/// <summary>
		/// Same two-index shape as ActionRemoved, but bound to its own dispatch id 0x6002000b.
		/// </summary>
		[DispId(0x6002000b)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ActionPurged(int SessionIndex, int ActionIndex);
		[DispId(0x6002000c)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SessionPurged(int SessionIndex);
		/// <summary>
		/// The module crosses as IDispatch, so the receiver gets an object and must cast it;
		/// SuccessCode is passed by ref, so a value the receiver assigns goes back to the caller.
		/// </summary>
		[DispId(0x6002000d)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ModuleLaunched([In, MarshalAs(UnmanagedType.IDispatch)] object Module, [In, Out] ref int SuccessCode);
		[DispId(0x6002000e)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ProductFilterChanged();
		[DispId(0x6002000f)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ProductAdded();
		[DispId(0x60020010)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ProductUpdated();
		[DispId(0x60020011)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ProductRestored();
		[DispId(0x60020012)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ProductRemoved();
		[DispId(0x60020013)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ProductPurged();
		/// <summary>
		/// The module arrives as an IDispatch-typed object, like in ModuleLaunched, but nothing is
		/// returned to the caller.
		/// </summary>
		[DispId(0x60020014)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CloseModule([In, MarshalAs(UnmanagedType.IDispatch)] object Module);
		/// <summary>
		/// The unbound-action events carry a single action position because they have no session
		/// position.
		/// </summary>
		[DispId(0x60020015)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UnBoundActionRemoved(int ActionIndex);
		[DispId(0x60020016)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UnBoundActionRestored(int ActionIndex);
		[DispId(0x60020017)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UnBoundActionPurged(int ActionIndex);
		[DispId(0x60020018)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UnBoundActionAdded(int ActionIndex);
		[DispId(0x60020019)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UnBoundActionUpdated(int ActionIndex);
		/// <summary>
		/// The flag tells the receiver which kind of action the id refers to, so one handler serves
		/// both bound and unbound actions.
		/// </summary>
		[DispId(0x6002001a)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ActionActivated(int ActionID, bool bUnBound);
	} 

	// InteropServices Interface IPrintManager
	[Guid("27FA8C23-5933-11D3-80FF-0080C84DD1B1")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IPrintManager
	{
		/// <summary>
		/// No InterfaceType attribute is given, so a ComImport interface defaults to dual and
		/// managed calls go through vtable slots in declaration order; inserting or reordering
		/// methods here changes which native method runs. All five values are out ints that the
		/// callee fills.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void GetDCAndArea(out int pDC, out int pLeft, out int pTop, out int pRight, out int pBottom);
		/// <summary>
		/// Both results are out ints filled by the callee; the caller's variables are not read
		/// before the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void GetDeviceInfo(out int pDevNames, out int pDevMode);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void NewPage();
		/// <summary>
		/// Both object arguments cross as IUnknown pointers, so any COM object can be passed
		/// without a dispatch interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void PrintAction([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkAction, [In] int lAliasModuleID, [In, MarshalAs(UnmanagedType.IUnknown)] object pUnkCallBack);
		/// <summary>
		/// UnmanagedType.Struct on a ref object marshals it as a VARIANT in both directions;
		/// pErrorIndex is filled by the callee.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CheckActions([In, MarshalAs(UnmanagedType.Struct)] ref object pvaActions, out int pErrorIndex);
		/// <summary>
		/// Mirrors PrintAction for unbound actions: the action and callback go as IUnknown
		/// pointers, with the module id as a plain int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void PrintUnBoundAction([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkUnBoundAction, [In] int lAliasModuleID, [In, MarshalAs(UnmanagedType.IUnknown)] object pUnkCallBack);
		/// <summary>
		/// Same VARIANT-in, index-out pattern as CheckActions, applied to unbound actions.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void CheckUnBoundActions([In, MarshalAs(UnmanagedType.Struct)] ref object pvaUnBoundActions, out int pErrorIndex);
	} 

	// InteropServices Interface ISessions
	[Guid("83077BEC-1AE5-11D1-A467-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface ISessions : IEnumerable
	{
		/// <summary>
		/// The new modifier hides the inherited IEnumerable.GetEnumerator so calls bind to this COM
		/// member; FHidden only hides it from type browsers.
		/// </summary>
		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new IEnumerator GetEnumerator();
	} 

	// InteropServices Interface ISessionFilter
	[Guid("83077BF0-1AE5-11D1-A467-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface ISessionFilter
	{
		/// <summary>
		/// Reset sits at dispatch id 3 here, not 2 as on the product and module filters, because
		/// dispatch ids are set separately for each interface.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Reset();
		/// <summary>
		/// Returns the SessionFilter interface pointer directly, so the result needs no cast.
		/// </summary>
		[DispId(8)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		SessionFilter Copy();
	} 

	// InteropServices Interface IUser
	[Guid("83077BE8-1AE5-11D1-A467-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IUser
	{
		/// <summary>
		/// Takes no arguments; any failure surfaces as an exception raised from the HRESULT.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Refresh();
	} 

	// InteropServices Interface IProducts
	[Guid("E203390E-656E-11D1-A4CD-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IProducts : IEnumerable
	{
		/// <summary>
		/// Remove, Restore and Purge share one signature, so swapping their dispatch ids would
		/// compile yet silently run a different operation.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Remove(int lIndex);
		/// <summary>
		/// Dispatch id 2; takes the same int position as Remove.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Restore(int lIndex);
		/// <summary>
		/// Dispatch id 3; same signature as its two neighbours.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Purge(int lIndex);
		/// <summary>
		/// Standard -4 enumerator, wrapped by the custom marshaler for foreach.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new IEnumerator GetEnumerator();
	} 

	// InteropServices Interface IProduct
	[Guid("E203390C-656E-11D1-A4CD-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IProduct
	{
		/// <summary>
		/// Dispatch id 13; returns the Product interface pointer rather than IDispatch.
		/// </summary>
		[DispId(13)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		Product Copy();
	} 

	// InteropServices Interface IProductCategories
	[Guid("1627096B-75EC-11D1-A4D8-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IProductCategories : IEnumerable
	{
		/// <summary>
		/// Enumerates categories through the same -4 binding and custom marshaler.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new IEnumerator GetEnumerator();
	} 

	// InteropServices Interface IProductFilter
	[Guid("E2033910-656E-11D1-A4CD-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IProductFilter
	{
		/// <summary>
		/// Dispatch id 2 on this interface; takes nothing and returns nothing.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Reset();
		/// <summary>
		/// Returns a ProductFilter interface pointer that can be used without a cast.
		/// </summary>
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		ProductFilter Copy();
	} 

	// InteropServices Interface IProtocols
	[Guid("FEA51BE7-33E3-11D1-A48B-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IProtocols : IEnumerable
	{
		/// <summary>
		/// Unlike the other Copy methods, this one returns nothing; a plain ref parameter is
		/// in/out, so the caller's reference is sent and may be replaced by the callee.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Copy([MarshalAs(UnmanagedType.Interface)] ref Protocols pVal);
		/// <summary>
		/// The protocol is sent as its interface pointer, by value.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Add([MarshalAs(UnmanagedType.Interface)] Protocol newVal);
		/// <summary>
		/// Dispatch id 4 on this interface; the index travels one way as an int.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Remove(int lIndex);
		/// <summary>
		/// Standard -4 enumerator over the protocols.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new IEnumerator GetEnumerator();
	} 

	// InteropServices Interface IProtocol
	[Guid("FEA51BE5-33E3-11D1-A48B-00C04FC2A4C0")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IProtocol
	{
		/// <summary>
		/// Explicit [In, Out] on the ref makes the two-way copy plain: the reference passed in can
		/// be overwritten on return.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Copy([In, Out, MarshalAs(UnmanagedType.Interface)] ref Protocol pVal);
	} 

	// InteropServices Interface IUnBoundActions
	[Guid("ED408234-F4B6-468B-8C7C-AE51367BCFD6")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IUnBoundActions : IEnumerable
	{
		/// <summary>
		/// Same Remove, Restore and Purge trio as on products, but at dispatch ids 3 to 5, so ids
		/// cannot be copied from that interface.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Remove(int lIndex);
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Restore(int lIndex);
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Purge(int lIndex);
		/// <summary>
		/// Standard -4 enumerator, wrapped for foreach like the other collections.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		new IEnumerator GetEnumerator();
		/// <summary>
		/// Declared after GetEnumerator, so its place in the vtable follows that member; moving it
		/// changes which native method the call reaches.
		/// </summary>
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Add([MarshalAs(UnmanagedType.Interface)] UnBoundAction newVal);
	} 

	// InteropServices Interface IUnBoundAction
	[Guid("0DC481CC-4E25-4937-BC2E-7E386E26A1CC")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport()]
	public interface IUnBoundAction
	{
		/// <summary>
		/// Dispatch id 26; returns the UnBoundAction interface pointer.
		/// </summary>
		[DispId(26)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		UnBoundAction Copy();
	} 

	// InteropServices Interface IeTONAHelpers
	[Guid("05F16D51-6355-4B81-8017-9882A25D65B1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport()]
	public interface IeTONAHelpers
	{
		/// <summary>
		/// This interface is IUnknown-only, so it has no dispatch ids and the call binds purely by
		/// vtable slot; the id is an unsigned 32-bit value, and the found action comes back through
		/// the out parameter.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void FindUnBoundAction([In] uint UnBoundActionID, [Out, MarshalAs(UnmanagedType.Interface)] out UnBoundAction pUnBoundAction);
	} 
	#endregion
}
