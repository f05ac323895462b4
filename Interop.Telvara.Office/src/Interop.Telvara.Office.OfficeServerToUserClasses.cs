/*
 * Declares managed wrappers for creatable COM classes: a server control that raises events, a
 * print manager, collections and filters for products, protocols, sessions and unbound actions,
 * and a user object. Each class is marked ComImport with a Guid used as its CLSID, so `new` asks
 * COM to create the object, and every extern InternalCall member is forwarded by the runtime to
 * the matching method on the COM object. MarshalAs attributes set how each argument crosses the
 * boundary, for example as a VARIANT, a BSTR, an IDispatch or an IUnknown pointer. No managed
 * state is kept; all data lives in the COM objects, and the closing enum lists four connection
 * states as plain integers.
 */
namespace Interop.Telvara.Office
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// ComSourceInterfaces names DOfficeServerEvents as the outgoing event interface, and the
    /// runtime uses it with DOfficeServerEvents_Event to connect managed handlers to the object's
    /// connection points. The double null ends the name list the attribute expects. ClassInterface
    /// None means callers reach members only through the implemented interfaces.
    /// </summary>
    [ComImport, ComSourceInterfaces("Interop.Telvara.Office.DOfficeServerEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("83077BF7-1AE5-11D1-A467-00C04FC2A4C0"), ClassInterface(ClassInterfaceType.None)]
    public class OfficeServerCtrlClass : IOfficeServer, OfficeServerCtrl, DOfficeServerEvents_Event, IOfficeServerEvents, IeTONAHelpers
    {
        /// <summary>
        /// DispId values are the dispatch numbers late-bound IDispatch clients use, so they must
        /// match the type library or a call by number reaches a different member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void Initialize();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern bool SetCurrentUserID(int lUserID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern bool SetCurrentClientID(int lClientID, bool bAttachOrphan);
        /// <summary>
        /// The result is marshaled as an IDispatch pointer, so the caller gets a late-bound object
        /// to cast to a known interface or use dynamically.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object GetReportGenerator([In] int lReportGeneratorID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern void ReloadCurrentClient();
        /// <summary>
        /// vaPreference is marshaled as a VARIANT, so any value COM can convert is accepted.
        /// bAllowUpdate crosses as a 32-bit integer, not a bool, so the caller picks the exact
        /// value sent.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPreference([In] int dwid, [In, MarshalAs(UnmanagedType.Struct)] object vaPreference, [In] int bAllowUpdate);
        /// <summary>
        /// The preference comes back as a VARIANT that the marshaler converts to a managed object,
        /// so a VT_I4 result arrives as a boxed int and a BSTR arrives as a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern void GetPreference([In] int dwid, [MarshalAs(UnmanagedType.Struct)] out object pvaPreference);
        /// <summary>
        /// Only an Action interface pointer is passed in; nothing is copied back to the caller.
        /// </summary>
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActivateOfficeAction([MarshalAs(UnmanagedType.Interface), In] Action pAction);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        public virtual extern void ActivateOfficeUnBoundAction([MarshalAs(UnmanagedType.Interface)] UnBoundAction pUnBoundAction);
        /// <summary>
        /// Description is sent as a BSTR.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EnableEtonaDeclined([MarshalAs(UnmanagedType.BStr), In] string Description);
        /// <summary>
        /// The getter returns a COM interface pointer that the runtime wraps as a Modules object.
        /// </summary>
        public virtual extern Modules Modules { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Unlike the members above, this member and those after it declare no DispId on the class,
        /// so each call binds through the interface that declares the member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SessionFilterChanged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ModuleFilterChanged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActionRemoved(int SessionIndex, int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActionRestored(int SessionIndex, int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActionAdded(int SessionIndex, int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActionUpdated(int SessionIndex, int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SessionAdded(int SessionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClientSelected();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClientDeselected();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UserSelected();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UserDeselected();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActionPurged(int SessionIndex, int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SessionPurged(int SessionIndex);
        /// <summary>
        /// Module is passed as an IDispatch pointer. SuccessCode is In/Out by reference: the
        /// caller's value is sent, and any value the callee writes is copied back, so the caller
        /// should set it before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ModuleLaunched([MarshalAs(UnmanagedType.IDispatch)] object Module, [In, Out] ref int SuccessCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProductFilterChanged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProductAdded();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProductUpdated();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProductRestored();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProductRemoved();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProductPurged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloseModule([MarshalAs(UnmanagedType.IDispatch)] object Module);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnBoundActionRemoved(int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnBoundActionRestored(int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnBoundActionPurged(int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnBoundActionAdded(int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UnBoundActionUpdated(int ActionIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ActionActivated(int ActionID, bool bUnBound);
        /// <summary>
        /// The identifier is an unsigned 32-bit value, and the found object is returned through an
        /// out interface pointer rather than as a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindUnBoundAction([In] uint UnBoundActionID, [MarshalAs(UnmanagedType.Interface)] out UnBoundAction pUnBoundAction);
    }

    /// <summary>
    /// No member declares a DispId here, so every call binds through IPrintManager or PrintManager.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("27FA8C24-5933-11D3-80FF-0080C84DD1B1")]
    public class PrintManagerClass : IPrintManager, PrintManager
    {
        /// <summary>
        /// The device context and the four edges of the area come back as separate 32-bit out
        /// integers, so the caller gets the raw handle as an int with the left, top, right and
        /// bottom values beside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDCAndArea(out int pDC, out int pLeft, out int pTop, out int pRight, out int pBottom);
        /// <summary>
        /// Both results are returned as plain ints, not as managed structures.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDeviceInfo(out int pDevNames, out int pDevMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void NewPage();
        /// <summary>
        /// The action and callback are typed as IUnknown, so the compiler accepts any COM object,
        /// and a wrong kind is detected only by the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PrintAction([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkAction, [In] int lAliasModuleID, [In, MarshalAs(UnmanagedType.IUnknown)] object pUnkCallBack);
        /// <summary>
        /// The action list travels as one VARIANT by reference, and the method reports an int
        /// through pErrorIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CheckActions([In, MarshalAs(UnmanagedType.Struct)] ref object pvaActions, out int pErrorIndex);
        /// <summary>
        /// Mirrors PrintAction for unbound actions, with the same IUnknown parameters and module
        /// id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PrintUnBoundAction([MarshalAs(UnmanagedType.IUnknown), In] object pUnkUnBoundAction, [In] int lAliasModuleID, [In, MarshalAs(UnmanagedType.IUnknown)] object pUnkCallBack);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CheckUnBoundActions([MarshalAs(UnmanagedType.Struct), In] ref object pvaUnBoundActions, out int pErrorIndex);
    }

    /// <summary>
    /// Exposes only enumeration; the category members come from the implemented interfaces.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("1627096C-75EC-11D1-A4D8-00C04FC2A4C0")]
    public class ProductCategoriesClass : IProductCategories, ProductCategories, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard enumerator id. The custom marshaler wraps the COM IEnumVARIANT
        /// as an IEnumerator so foreach works, and each element arrives as a boxed object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("E203390D-656E-11D1-A4CD-00C04FC2A4C0"), ComImport]
    public class ProductClass : IProduct, Product
    {
        /// <summary>
        /// The copy is returned as a Product interface pointer, not through a parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Product Copy();
    }

    [Guid("E2033911-656E-11D1-A4CD-00C04FC2A4C0"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ProductFilterClass : IProductFilter, ProductFilter
    {
        /// <summary>
        /// Reset takes no arguments and returns nothing, so the filter's new state must be read
        /// back through its properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Reset();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ProductFilter Copy();
    }

    [Guid("E203390F-656E-11D1-A4CD-00C04FC2A4C0"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ProductsClass : IProducts, Products, IEnumerable
    {
        /// <summary>
        /// Remove, Restore and Purge each take an int index as their only argument, so each call
        /// names exactly one entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Remove(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Restore(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Purge(int lIndex);
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    [Guid("FEA51BE6-33E3-11D1-A48B-00C04FC2A4C0"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ProtocolClass : IProtocol, Protocol
    {
        /// <summary>
        /// Unlike the Copy methods that return a result, this one passes a Protocol by reference,
        /// so the caller supplies a variable that the callee can read and replace.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Copy([MarshalAs(UnmanagedType.Interface)] ref Protocol pVal);
    }

    [Guid("FEA51BE8-33E3-11D1-A48B-00C04FC2A4C0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class ProtocolsClass : IProtocols, Protocols, IEnumerable
    {
        /// <summary>
        /// Same by-reference pattern as ProtocolClass.Copy, applied to the whole collection.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Copy([MarshalAs(UnmanagedType.Interface)] ref Protocols pVal);
        /// <summary>
        /// The new protocol is passed as an interface pointer, so any Protocol implementation can
        /// be added.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] Protocol newVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void Remove(int lIndex);
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    [Guid("83077BF1-1AE5-11D1-A467-00C04FC2A4C0"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SessionFilterClass : ISessionFilter, SessionFilter
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Reset();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern SessionFilter Copy();
    }

    [Guid("83077BED-1AE5-11D1-A467-00C04FC2A4C0"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class SessionsClass : ISessions, Sessions, IEnumerable
    {
        /// <summary>
        /// FHidden hides the enumerator from type library browsers, but it stays callable and
        /// foreach still uses it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("1B117790-68ED-42BA-B3DC-D3425C1F34D0")]
    public class UnBoundActionClass : IUnBoundAction, UnBoundAction
    {
        /// <summary>
        /// Returns the copy as an UnBoundAction interface pointer.
        /// </summary>
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UnBoundAction Copy();
    }

    [ComImport, Guid("87075946-7301-4823-8C91-40DF2222DEB0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class UnBoundActionsClass : IUnBoundActions, UnBoundActions, IEnumerable
    {
        /// <summary>
        /// Index-based Remove, Restore and Purge match those on ProductsClass, under different
        /// dispatch ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void Remove(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void Restore(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void Purge(int lIndex);
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// Add is declared after GetEnumerator, but late binding uses its DispId, not its position
        /// in the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] UnBoundAction newVal);
    }

    [Guid("83077BE9-1AE5-11D1-A467-00C04FC2A4C0"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class UserClass : IUser, User
    {
        /// <summary>
        /// Refresh takes no arguments and returns nothing, so updated values must be read through
        /// the IUser or User members.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Refresh();
    }

    /// <summary>
    /// An int-backed enum, so integer codes from the COM side can be cast straight to these named
    /// values.
    /// </summary>
    public enum __MIDL___MIDL_itf_officeserver_0000_0001 : int
    {
        /// <summary>
        /// Values run from 0 to 3; any other integer cast to this type stays valid in C# but
        /// matches no named member.
        /// </summary>
        NOAH_CONNECTION_CONNECTED = 0,
        NOAH_CONNECTION_DISCONNECTED = 1,
        NOAH_CONNECTION_SERVERCONNECTIONLOST = 2,
        NOAH_CONNECTION_SERVERRECONNECTED = 3
    }
}
