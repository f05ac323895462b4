/*
 * Declares managed COM interop definitions for an office server: handler delegates hidden from
 * COM, two creatable coclass wrappers, and dual interfaces whose calls the runtime forwards to the
 * COM object. No member here has a managed body; every extern or interface member is dispatched by
 * the runtime, so the order of members in each ComImport interface fixes which vtable slot a call
 * reaches. Collections expose a DispId -4 (DISPID_NEWENUM) enumerator that the
 * EnumeratorToEnumVariantMarshaler turns from IEnumVARIANT into IEnumerator, so foreach can walk
 * them. No member uses PreserveSig, so a failing HRESULT surfaces as a managed exception instead
 * of a return code.
 */
namespace Interop.Telvara.Office
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComVisible(false) keeps these delegates out of the type library; they only give managed
    /// handlers a signature, and each one with an ID suffix takes the same index plus an extra ID
    /// argument.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_SessionAddedIDEventHandler(int SessionIndex, int SessionID);

    /// <summary>
    /// Carries no arguments, so a handler learns nothing from the call itself about what changed.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_SessionFilterChangedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_SessionPurgedEventHandler(int SessionIndex);

    /// <summary>
    /// Same index as SessionPurgedEventHandler plus the session ID, so a handler can tell purged
    /// sessions apart by ID rather than by position alone.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_SessionPurgedIDEventHandler(int SessionIndex, int SessionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionAddedEventHandler(int ActionIndex);

    /// <summary>
    /// The ID-suffixed action delegates all follow this shape: the index first, then the ID, both
    /// as 32-bit ints.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionAddedIDEventHandler(int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionPurgedEventHandler(int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionPurgedIDEventHandler(int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionRemovedEventHandler(int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionRemovedIDEventHandler(int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionRestoredEventHandler(int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionRestoredIDEventHandler(int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionUpdatedEventHandler(int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnBoundActionUpdatedIDEventHandler(int ActionIndex, int ActionID);

    /// <summary>
    /// This name spells Unbound with a lower-case b, unlike the UnBound delegates around it, so it
    /// must be matched exactly when wiring handlers.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UnboundActionActivatedEventHandler(int ActionIndex);

    /// <summary>
    /// Neither user-selection delegate carries arguments.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UserDeselectedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_UserSelectedEventHandler();

    /// <summary>
    /// Creating this class with new makes the runtime instantiate the COM object under this CLSID
    /// (FCanCreate allows it); ClassInterfaceType.None means no class interface is generated, so
    /// callers reach it only through the interfaces it implements.
    /// </summary>
    [ComImport, Guid("A5CCDA92-666A-11D1-A4D0-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class DataTypeClass : IDataType, DataType
    {
        /// <summary>
        /// DispId 3 matches IDataType.Copy, so a call through the class or through the interface
        /// reaches the same COM member; the result comes back as an interface pointer wrapped as
        /// DataType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern DataType Copy();
    }

    /// <summary>
    /// Implementing IEnumerable lets foreach run over the COM collection via the marshaled
    /// GetEnumerator below.
    /// </summary>
    [ComImport, Guid("A5CCDA94-666A-11D1-A4D0-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class DataTypesClass : IDataTypes, DataTypes, IEnumerable
    {
        /// <summary>
        /// The marshaler is named by its full assembly name, so that assembly must load at runtime
        /// or the first enumeration throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// newVal is passed to the COM object as an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] DataType newVal);
        /// <summary>
        /// What an out-of-range index does is decided by the COM object; any failing HRESULT it
        /// returns is thrown as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Remove(int lIndex);
        /// <summary>
        /// Returns whatever collection reference the COM object hands back; nothing here copies
        /// data on the managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern DataTypes Copy();
    }

    /// <summary>
    /// Dual interface: callable through its vtable or late-bound through IDispatch using the
    /// DispIds shown.
    /// </summary>
    [ComImport, Guid("83077BF4-1AE5-11D1-A467-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAction
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(26)][return: MarshalAs(UnmanagedType.Interface)]
        Action Copy();
        /// <summary>
        /// Declared void, so the converted action comes back only through pVal; ToFormat is a
        /// 16-bit short.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(27)]
        void ConvertData([In] short ToFormat, [MarshalAs(UnmanagedType.Interface)] out Action pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(28)]
        void ValidateData();
    }

    /// <summary>
    /// new re-declares GetEnumerator so this COM slot carries DispId -4 and the marshaler while
    /// still satisfying IEnumerable.
    /// </summary>
    [ComImport, Guid("1627096D-75EC-11D1-A4D8-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IActionCategories : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// DefaultMember("get_Item") together with DispId 0 (DISPID_VALUE) makes get_Item the default
    /// member for late-bound callers.
    /// </summary>
    [ComImport, Guid("5E5CB596-6A6E-11D3-A741-0080C84DE8B9"), DefaultMember("get_Item"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IActionConverters : IEnumerable
    {
        /// <summary>
        /// get_Item and get_Count are declared as plain methods rather than properties, so C# calls
        /// them as get_Item(i) and get_Count().
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)][return: MarshalAs(UnmanagedType.Interface)]
        ActionConverter get_Item([In] int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        int get_Count();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Remove, Restore, Purge and Add are called through the vtable in declaration order, so their
    /// DispIds being out of sequence does not matter, but moving a member would.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("83077BF2-1AE5-11D1-A467-00C04FC2A4C0")]
    public interface IActions : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Remove(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void Restore(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void Purge(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Add sits after GetEnumerator in the vtable even though its DispId is higher than the
        /// others; inserting a member before it would shift its slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void Add([MarshalAs(UnmanagedType.Interface)] Action newVal);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("A1FF2BC3-80A3-11D4-A8A1-0080C84DE8B9")]
    public interface ICanReplaceModules : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Single member with DispId 0x16 (22).
    /// </summary>
    [ComImport, Guid("83077BEA-1AE5-11D1-A467-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IClient
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        void Refresh();
    }

    /// <summary>
    /// Copy has DispId 3, the same as on DataTypeClass, which implements this interface.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("A5CCDA91-666A-11D1-A4D0-00C04FC2A4C0")]
    public interface IDataType
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)][return: MarshalAs(UnmanagedType.Interface)]
        DataType Copy();
    }

    /// <summary>
    /// DispIds 2, 3 and 4 here match DataTypesClass, so the class and this interface route Add,
    /// Remove and Copy to the same COM members.
    /// </summary>
    [ComImport, Guid("A5CCDA93-666A-11D1-A4D0-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDataTypes : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void Add([MarshalAs(UnmanagedType.Interface)] DataType newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Remove(int lIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)][return: MarshalAs(UnmanagedType.Interface)]
        DataTypes Copy();
    }

    [ComImport, Guid("1DBD02D1-67C9-11D1-A4D1-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IManufacturers : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Action and UnBoundAction parameters are passed as interface pointers.
    /// </summary>
    [ComImport, Guid("692607EC-2B78-11D1-A481-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IModule
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        void LaunchWithAction([MarshalAs(UnmanagedType.Interface)] Action Action);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)]
        void Revoke();
        /// <summary>
        /// Both flags are sent with the caller's values and may be overwritten by the COM object;
        /// by default bool marshals as VARIANT_BOOL in COM interop.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        void SafeToClose([In, Out] ref bool pResult, [In, Out] ref bool pUserInformed);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        void LaunchWithUnBoundAction([In, MarshalAs(UnmanagedType.Interface)] UnBoundAction UnBoundAction);
        /// <summary>
        /// Same in/out flags as SafeToClose, with an extra SuccessCode input passed ahead of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        void SafeToCloseEx([In] int SuccessCode, [In, Out] ref bool pResult, [In, Out] ref bool pUserInformed);
        /// <summary>
        /// A module is identified by its manufacturer's code and its own (local) code; a super
        /// module lists its submodules. The DispIds are not in the decompiled source.
        /// </summary>
        Manufacturer Manufacturer { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Code is a 16-bit short and, like Manufacturer and SubModules, has only a getter.
        /// </summary>
        short Code { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        Modules SubModules { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("16270969-75EC-11D1-A4D8-00C04FC2A4C0")]
    public interface IModuleCategories : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Copy returns a new ModuleFilter reference from the COM object; Reset has DispId 2.
    /// </summary>
    [ComImport, Guid("5744C963-2DA3-11D1-A483-00C04FC2A4C0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IModuleFilter
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void Reset();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)][return: MarshalAs(UnmanagedType.Interface)]
        ModuleFilter Copy();
    }

    /// <summary>
    /// Remove takes an index into the COM collection, as in the other collections here.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("692607EE-2B78-11D1-A481-00C04FC2A4C0")]
    public interface IModules : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void Remove(int lIndex);
    }

    [ComImport, Guid("45C74B54-FBBB-11D2-80AD-0080C84DD1B1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface INoahDataTypes : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The methods are bound by the DispIds shown; Modules, declared last, is reached through the
    /// slot after EnableEtonaDeclined.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("83077BF6-1AE5-11D1-A467-00C04FC2A4C0")]
    public interface IOfficeServer
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void Initialize();
        /// <summary>
        /// The bool result is the COM method's retval; because PreserveSig is off, the interop
        /// layer unwraps it and throws on a failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        bool SetCurrentUserID(int lUserID);
        /// <summary>
        /// bAttachOrphan is a second VARIANT_BOOL input next to the client ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        bool SetCurrentClientID(int lClientID, bool bAttachOrphan);
        /// <summary>
        /// Returned as a bare IDispatch object, so callers must bind to it late, for example
        /// through reflection or dynamic.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x11)][return: MarshalAs(UnmanagedType.IDispatch)]
        object GetReportGenerator([In] int lReportGeneratorID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        void ReloadCurrentClient();
        /// <summary>
        /// vaPreference is marshaled as a VARIANT, so any VARIANT-compatible boxed value can be
        /// passed; bAllowUpdate is a raw int, not a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        void SetPreference([In] int dwid, [In, MarshalAs(UnmanagedType.Struct)] object vaPreference, [In] int bAllowUpdate);
        /// <summary>
        /// Reads back a VARIANT for the same dwid keys that SetPreference takes; the value arrives
        /// boxed in pvaPreference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        void GetPreference([In] int dwid, [MarshalAs(UnmanagedType.Struct)] out object pvaPreference);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        void ActivateOfficeAction([In, MarshalAs(UnmanagedType.Interface)] Action pAction);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        void ActivateOfficeUnBoundAction([MarshalAs(UnmanagedType.Interface)] UnBoundAction pUnBoundAction);
        /// <summary>
        /// Description is marshaled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        void EnableEtonaDeclined([In, MarshalAs(UnmanagedType.BStr)] string Description);
        /// <summary>
        /// The modules installed in the office system. Its DispId is not in the decompiled source.
        /// </summary>
        Modules Modules { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
