/*
 * Declares managed bindings for the COM types of an office server. The coclass wrappers have
 * extern methods that the runtime forwards to the underlying COM object. A dispatch-only interface
 * describes the server's outgoing events, and delegate types mirror the signatures of a set of
 * those events. No wrapper method has a managed body, so each method's DispId and marshaling
 * attributes form its whole contract with the server. Collection wrappers expose their contents
 * through an enumerator marshaled from the COM side, and events reach a sink by DispId through
 * IDispatch.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Telvara.Office
{
    /// <summary>
    /// Collection coclass wrapper. ClassInterfaceType.None means the runtime generates no class
    /// interface, so callers reach members through the implemented interfaces. Enumeration is the
    /// only member declared here.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1627096E-75EC-11D1-A4D8-00C04FC2A4C0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ActionCategoriesClass : IActionCategories, ActionCategories, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the IEnumVARIANT
        /// that the server returns as a managed IEnumerator, which is what makes foreach work over
        /// this collection. The same pattern repeats on every collection wrapper in this file.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public extern virtual IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Wrapper for a single action object. Each extern method below is forwarded by the runtime to
    /// the COM object under its listed DispId.
    /// </summary>
    [ComImport]
    [Guid("83077BF5-1AE5-11D1-A467-00C04FC2A4C0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ActionClass : IAction, Action
    {
        /// <summary>
        /// The result is marshaled as a COM interface pointer, so the caller receives an Action
        /// interface reference rather than an ActionClass instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual Action Copy();

        /// <summary>
        /// The converted action comes back through the out parameter, not the return value.
        /// ToFormat crosses as a 16-bit short, so a caller holding an int must narrow it before
        /// calling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern void ConvertData([In] short ToFormat,
            [MarshalAs(UnmanagedType.Interface)] [Out] out Action pVal);

        /// <summary>
        /// Nothing is passed or returned, so a validation failure can only surface as a failing
        /// HRESULT. Because PreserveSig is not set, the interop layer raises that as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern void ValidateData();
    }

    /// <summary>
    /// DefaultMember names get_Item as the type's default member, matching DispId 0 on that method.
    /// Late-bound callers can therefore index the collection directly.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("get_Item")]
    [Guid("5E5CB597-6A6E-11D3-A741-0080C84DE8B9")]
    public class ActionConvertersClass : IActionConverters, ActionConverters, IEnumerable
    {
        /// <summary>
        /// DispId 0 is DISPID_VALUE, the dispatch default member. lIndex goes straight to the
        /// server, which alone decides range checking and whether indexes start at 0 or 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual ActionConverter get_Item([In] int lIndex);

        /// <summary>
        /// Count is exposed as a plain method rather than a property. Together with get_Item it
        /// lets a caller walk the collection by index instead of through the enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public extern virtual int get_Count();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public extern virtual IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Mutable action collection. Remove, Restore and Purge each address an entry by index, while
    /// Add takes an action object and returns nothing. A caller who adds and later removes an entry
    /// must find its index some other way.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("83077BF3-1AE5-11D1-A467-00C04FC2A4C0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ActionsClass : IActions, Actions, IEnumerable
    {
        /// <summary>
        /// The index is passed by value with no managed check. An out-of-range value is reported
        /// only by the COM server, and it reaches the caller as an exception from the interop
        /// layer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public extern virtual void Remove(int lIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public extern virtual void Restore(int lIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public extern virtual void Purge(int lIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public extern virtual IEnumerator GetEnumerator();

        /// <summary>
        /// newVal crosses as a COM interface pointer, so any object implementing Action can be
        /// supplied, including one returned by ActionClass.Copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Add([MarshalAs(UnmanagedType.Interface)] Action newVal);
    }

    /// <summary>
    /// Another enumeration-only collection wrapper, using the same DISPID_NEWENUM marshaling as the
    /// others.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A1FF2BC4-80A3-11D4-A8A1-0080C84DE8B9")]
    public class CanReplaceModulesClass : ICanReplaceModules, CanReplaceModules, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public extern virtual IEnumerator GetEnumerator();
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("83077BEB-1AE5-11D1-A467-00C04FC2A4C0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ClientClass : IClient, Client
    {
        /// <summary>
        /// Refresh takes no arguments and returns nothing. Any failure surfaces as an exception
        /// from the interop layer, since PreserveSig is not set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        public extern virtual void Refresh();
    }

    /// <summary>
    /// The server's outgoing event interface. InterfaceIsIDispatch means events arrive through
    /// IDispatch::Invoke, so each event is matched to a sink by DispId, not by declaration order.
    /// The DispIds have gaps and are out of order; for example, ProductFilterChanged is 11 but is
    /// declared after 32. Reordering declarations is harmless, but changing any DispId stops that
    /// event from being delivered.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("08DFAD01-1D2F-11D1-A468-00C04FC2A4C0")]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface DOfficeServerEvents
    {
        /// <summary>
        /// Every event here uses the same PreserveSig and InternalCall flags and returns void. A
        /// sink can therefore hand nothing back to the server except through a by-reference
        /// parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void SessionFilterChanged();

        /// <summary>
        /// The index-pair events (removed, restored, added, updated, purged, activated) identify an
        /// action by session index and action index. The later ID variants carry the same two
        /// indexes plus SessionID and ActionID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void ActionRemoved(int SessionIndex, int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void ActionRestored(int SessionIndex, int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void ActionAdded(int SessionIndex, int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SessionAdded(int SessionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        void ClientSelected();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        void ClientDeselected();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        void ActionPurged(int SessionIndex, int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        void SessionPurged(int SessionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        void ModuleFilterChanged();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        void UserSelected();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        void UserDeselected();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        void ActionUpdated(int SessionIndex, int ActionIndex);

        /// <summary>
        /// lID arrives as a plain 32-bit integer; nothing here interprets it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(16)]
        void LanguageChanged(int lID);

        /// <summary>
        /// ManufacturerCode and ModuleCode arrive as 16-bit shorts. ModuleAdded, ModuleRemoved and
        /// ModuleUpdated all carry this same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(17)]
        void ModuleAdded(short ManufacturerCode, short ModuleCode);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(18)]
        void ModuleRemoved(short ManufacturerCode, short ModuleCode);

        /// <summary>
        /// Module arrives as a raw IDispatch object, so a handler must late-bind or cast it.
        /// SuccessCode is by reference and in/out, which makes this the only event whose sink can
        /// write a value back to the server. For example, a handler that assigns SuccessCode = 5
        /// leaves 5 in the caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(19)]
        void ModuleLaunched([MarshalAs(UnmanagedType.IDispatch)] [In] object Module,
            [In] [Out] ref int SuccessCode);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        void ModuleUpdated(short ManufacturerCode, short ModuleCode);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(27)]
        void ActionConverterInstalled();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(28)]
        void ActionConverterUpdated();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(29)]
        void ActionConverterUninstalled();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(30)]
        void ClientAdded(int lID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(31)]
        void ManufacturersUpdated();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(32)]
        void ActionCategoriesUpdated();

        /// <summary>
        /// This event is declared out of numeric order. DispId 11 falls between ModuleFilterChanged
        /// at 10 and UserSelected at 12, and dispatch matches on that number alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        void ProductFilterChanged();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(40)]
        void ProductAdded();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(41)]
        void ProductUpdated();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(42)]
        void ProductRestored();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(43)]
        void ProductRemoved();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(44)]
        void ProductPurged();

        /// <summary>
        /// Unlike ModuleLaunched, SuccessHandle is passed by value, so a handler's change to it is
        /// not returned to the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(45)]
        void CloseModule([In] [MarshalAs(UnmanagedType.IDispatch)] object Module, int SuccessHandle);

        /// <summary>
        /// The UnBound events carry only an action index, with no session index. Their ID variants,
        /// starting at DispId 61, add just ActionID.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        void UnBoundActionRemoved(int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        void UnBoundActionRestored(int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        void UnBoundActionPurged(int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(49)]
        void UnBoundActionAdded(int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(50)]
        void UnBoundActionUpdated(int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(51)]
        void ActionActivated(int SessionIndex, int ActionIndex);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(52)]
        void EnableEtona();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(53)]
        void EtonaEnabled();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(54)]
        void EtonaDisabled();

        /// <summary>
        /// Extends SessionAdded (DispId 5) by adding SessionID after the same session index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(55)]
        void SessionAddedID(int SessionIndex, int SessionID);

        /// <summary>
        /// DispIds 56 through 60 share this four-argument layout: session index, session ID, action
        /// index, action ID. All four are int, so a handler that swaps positions compiles cleanly
        /// but mixes indexes with IDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(56)]
        void ActionAddedID(int SessionIndex, int SessionID, int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(57)]
        void ActionRemovedID(int SessionIndex, int SessionID, int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(58)]
        void ActionRestoredID(int SessionIndex, int SessionID, int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(59)]
        void ActionUpdatedID(int SessionIndex, int SessionID, int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(60)]
        void ActionPurgedID(int SessionIndex, int SessionID, int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(61)]
        void UnBoundActionRemovedID(int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(62)]
        void UnBoundActionRestoredID(int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(63)]
        void UnBoundActionPurgedID(int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(64)]
        void UnBoundActionAddedID(int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(65)]
        void UnBoundActionUpdatedID(int ActionIndex, int ActionID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(66)]
        void SessionPurgedID(int SessionIndex, int SessionID);

        /// <summary>
        /// This name is spelled with a lower-case b, unlike the other UnBound events. Code that
        /// refers to it by name must use this spelling, while dispatch itself uses DispId 67.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(67)]
        void UnboundActionActivated(int ActionIndex);
    }

    /// <summary>
    /// Marked ComVisible(false), so these delegates are not exported to COM. Each one mirrors the
    /// parameter list of the same-named DOfficeServerEvents method. A handler of that type receives
    /// exactly the arguments the server sends for that event.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ModuleFilterChangedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionUpdatedEventHandler(int SessionIndex, int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_LanguageChangedEventHandler(int lID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ModuleAddedEventHandler(short ManufacturerCode, short ModuleCode);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ModuleRemovedEventHandler(short ManufacturerCode, short ModuleCode);

    /// <summary>
    /// Keeps the event's IDispatch marshaling and its ref SuccessCode, so a handler can assign
    /// SuccessCode just as the interface method allows.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ModuleLaunchedEventHandler(
        [MarshalAs(UnmanagedType.IDispatch)] [In] object Module, [In] [Out] ref int SuccessCode);

    /// <summary>
    /// Shares the short ManufacturerCode and ModuleCode pair with the added and removed module
    /// delegates. One handler body can therefore serve all three through separate delegate types.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ModuleUpdatedEventHandler(short ManufacturerCode, short ModuleCode);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionConverterInstalledEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionConverterUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionConverterUninstalledEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ClientAddedEventHandler(int lID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ManufacturersUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ProductFilterChangedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ProductAddedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ProductUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ProductRestoredEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ProductRemovedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ProductPurgedEventHandler();

    /// <summary>
    /// SuccessHandle stays by value here as well, matching the interface method.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_CloseModuleEventHandler(
        [MarshalAs(UnmanagedType.IDispatch)] [In] object Module, int SuccessHandle);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_EnableEtonaEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_EtonaEnabledEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_EtonaDisabledEventHandler();

    /// <summary>
    /// The parameter order matches ActionAddedID exactly. The same four-int layout repeats in the
    /// removed, restored, updated and purged ID delegates that follow.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionAddedIDEventHandler(int SessionIndex, int SessionID,
        int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionRemovedIDEventHandler(int SessionIndex, int SessionID,
        int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionRestoredIDEventHandler(int SessionIndex, int SessionID,
        int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionUpdatedIDEventHandler(int SessionIndex, int SessionID,
        int ActionIndex, int ActionID);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionPurgedIDEventHandler(int SessionIndex, int SessionID,
        int ActionIndex, int ActionID);

    /// <summary>
    /// The index-only delegates from here on match the events that carry no ID arguments.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_SessionAddedEventHandler(int SessionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionAddedEventHandler(int SessionIndex, int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionRemovedEventHandler(int SessionIndex, int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionRestoredEventHandler(int SessionIndex, int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionPurgedEventHandler(int SessionIndex, int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionActivatedEventHandler(int SessionIndex, int ActionIndex);

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ActionCategoriesUpdatedEventHandler();

    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ClientSelectedEventHandler();

    /// <summary>
    /// Parameterless, like ClientDeselected in the interface, so the handler learns only that the
    /// event occurred.
    /// </summary>
    [ComVisible(false)]
    public delegate void DOfficeServerEvents_ClientDeselectedEventHandler();
}
