/*
 * Forwards each callback of the DOfficeServerEvents interface to a delegate held in a matching
 * public field, and does nothing when that field is null. Each interface method reads its own
 * field once into a local, checks it, and invokes it with the arguments it received, so values,
 * including the one ref parameter, pass straight through untouched by this class. The fields are
 * the only shared state. Code holding an instance assigns or combines delegates into them, and the
 * constructor starts them all at null, so no callback reaches anyone until a delegate is set. The
 * int field m_dwCookie sits alongside them, but this class only ever sets it to 0.
 */
using System;
using System.Runtime.InteropServices;

namespace Interop.Telvara.Office
{
    /// <summary>
    /// FHidden marks the type as hidden in a type library generated from this assembly.
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so COM clients
    /// reach instances only through the interfaces the class implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class DOfficeServerEvents_SinkHelper : Telvara.Office.DOfficeServerEvents
	{
		/// <summary>
		/// The constructor sets this to 0 and no method in this class reads or changes it
		/// afterward, so any other value it carries later comes from code that holds the instance.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Each field holds the subscribers for one event. The fields are public, so holders
		/// combine handlers with += and remove them with -=. Assigning with = replaces every
		/// subscriber at once, and assigning null silences that event.
		/// </summary>
		public Telvara.Office.DOfficeServerEvents_SessionFilterChangedEventHandler m_SessionFilterChangedDelegate;
        public DOfficeServerEvents_ActionRemovedEventHandler m_ActionRemovedDelegate;
        public DOfficeServerEvents_ActionRestoredEventHandler m_ActionRestoredDelegate;
        public DOfficeServerEvents_ActionAddedEventHandler m_ActionAddedDelegate;
        public DOfficeServerEvents_SessionAddedEventHandler m_SessionAddedDelegate;
        public DOfficeServerEvents_ClientSelectedEventHandler m_ClientSelectedDelegate;
        public DOfficeServerEvents_ClientDeselectedEventHandler m_ClientDeselectedDelegate;
        public DOfficeServerEvents_ActionPurgedEventHandler m_ActionPurgedDelegate;
        public DOfficeServerEvents_SessionPurgedEventHandler m_SessionPurgedDelegate;
        public DOfficeServerEvents_ModuleFilterChangedEventHandler m_ModuleFilterChangedDelegate;
        public DOfficeServerEvents_UserSelectedEventHandler m_UserSelectedDelegate;
        public DOfficeServerEvents_UserDeselectedEventHandler m_UserDeselectedDelegate;
        public DOfficeServerEvents_ActionUpdatedEventHandler m_ActionUpdatedDelegate;
        public DOfficeServerEvents_LanguageChangedEventHandler m_LanguageChangedDelegate;
        public DOfficeServerEvents_ModuleAddedEventHandler m_ModuleAddedDelegate;
        public DOfficeServerEvents_ModuleRemovedEventHandler m_ModuleRemovedDelegate;
        /// <summary>
        /// Its handler type takes StartPhase by ref, so subscribers can hand a value back to the
        /// caller of ModuleLaunched.
        /// </summary>
        public DOfficeServerEvents_ModuleLaunchedEventHandler m_ModuleLaunchedDelegate;
        public DOfficeServerEvents_ModuleUpdatedEventHandler m_ModuleUpdatedDelegate;
        public DOfficeServerEvents_ActionConverterInstalledEventHandler m_ActionConverterInstalledDelegate;
        public DOfficeServerEvents_ActionConverterUpdatedEventHandler m_ActionConverterUpdatedDelegate;
        public DOfficeServerEvents_ActionConverterUninstalledEventHandler m_ActionConverterUninstalledDelegate;
        public DOfficeServerEvents_ClientAddedEventHandler m_ClientAddedDelegate;
        public DOfficeServerEvents_ManufacturersUpdatedEventHandler m_ManufacturersUpdatedDelegate;
        public DOfficeServerEvents_ActionCategoriesUpdatedEventHandler m_ActionCategoriesUpdatedDelegate;
        public DOfficeServerEvents_ProductFilterChangedEventHandler m_ProductFilterChangedDelegate;
        public DOfficeServerEvents_ProductAddedEventHandler m_ProductAddedDelegate;
        public DOfficeServerEvents_ProductUpdatedEventHandler m_ProductUpdatedDelegate;
        public DOfficeServerEvents_ProductRestoredEventHandler m_ProductRestoredDelegate;
        public DOfficeServerEvents_ProductRemovedEventHandler m_ProductRemovedDelegate;
        public DOfficeServerEvents_ProductPurgedEventHandler m_ProductPurgedDelegate;
        public DOfficeServerEvents_CloseModuleEventHandler m_CloseModuleDelegate;
        public DOfficeServerEvents_UnBoundActionRemovedEventHandler m_UnBoundActionRemovedDelegate;
        public DOfficeServerEvents_UnBoundActionRestoredEventHandler m_UnBoundActionRestoredDelegate;
        public DOfficeServerEvents_UnBoundActionPurgedEventHandler m_UnBoundActionPurgedDelegate;
        public DOfficeServerEvents_UnBoundActionAddedEventHandler m_UnBoundActionAddedDelegate;
        public DOfficeServerEvents_UnBoundActionUpdatedEventHandler m_UnBoundActionUpdatedDelegate;
        public DOfficeServerEvents_ActionActivatedEventHandler m_ActionActivatedDelegate;
        public DOfficeServerEvents_EnableEtonaEventHandler m_EnableEtonaDelegate;
        public DOfficeServerEvents_EtonaEnabledEventHandler m_EtonaEnabledDelegate;
        public DOfficeServerEvents_EtonaDisabledEventHandler m_EtonaDisabledDelegate;
        /// <summary>
        /// From here on the fields pair with the callbacks whose names end in ID, which carry more
        /// ints than their plain counterparts. ActionAddedID, for example, takes Client, Session,
        /// Action and ActionID where ActionAdded takes only Client and Action. Each variant has its
        /// own field, so subscribing to one does not deliver the other.
        /// </summary>
        public DOfficeServerEvents_SessionAddedIDEventHandler m_SessionAddedIDDelegate;
        public DOfficeServerEvents_ActionAddedIDEventHandler m_ActionAddedIDDelegate;
        public DOfficeServerEvents_ActionRemovedIDEventHandler m_ActionRemovedIDDelegate;
        public DOfficeServerEvents_ActionRestoredIDEventHandler m_ActionRestoredIDDelegate;
        public DOfficeServerEvents_ActionUpdatedIDEventHandler m_ActionUpdatedIDDelegate;
        public DOfficeServerEvents_ActionPurgedIDEventHandler m_ActionPurgedIDDelegate;
        public DOfficeServerEvents_UnBoundActionRemovedIDEventHandler m_UnBoundActionRemovedIDDelegate;
        public DOfficeServerEvents_UnBoundActionRestoredIDEventHandler m_UnBoundActionRestoredIDDelegate;
        public DOfficeServerEvents_UnBoundActionPurgedIDEventHandler m_UnBoundActionPurgedIDDelegate;
        public DOfficeServerEvents_UnBoundActionAddedIDEventHandler m_UnBoundActionAddedIDDelegate;
        public DOfficeServerEvents_UnBoundActionUpdatedIDEventHandler m_UnBoundActionUpdatedIDDelegate;
        public DOfficeServerEvents_SessionPurgedIDEventHandler m_SessionPurgedIDDelegate;
        /// <summary>
        /// Spelled with a lowercase b, unlike the UnBound fields above; because the field is
        /// public, renaming it also breaks any code that assigns it by name.
        /// </summary>
        public DOfficeServerEvents_UnboundActionActivatedEventHandler m_UnboundActionActivatedDelegate;

		/// <summary>
		/// Invokes every subscriber in the field's invocation list in order, with no arguments. An
		/// exception thrown by a subscriber stops the remaining ones and propagates out of this
		/// method to whoever called it through the interface.
		/// </summary>
		public void SessionFilterChanged()
		{
			// Reading the field once into a local means the null check and the call see the same
			// delegate. Reading the field twice would let another thread set it to null in
			// between, and the call would then throw NullReferenceException. Every method below
			// repeats this pattern.
			Telvara.Office.DOfficeServerEvents_SessionFilterChangedEventHandler handler = this.m_SessionFilterChangedDelegate;
			// A null field means no subscriber, which is the state until something is assigned;
			// the callback is then dropped without any error.
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// Passes Client and Action through unchanged and in that order. ActionRestored,
		/// ActionAdded, ActionPurged, ActionUpdated and ActionActivated have the same shape with
		/// their own fields. Both values are int, so swapping them would still compile but would
		/// hand subscribers each other's value.
		/// </summary>
		public void ActionRemoved(int Client, int Action)
		{
			DOfficeServerEvents_ActionRemovedEventHandler handler = this.m_ActionRemovedDelegate;
			if (handler != null)
			{
				handler(Client, Action);
			}
		}
		public void ActionRestored(int Client, int Action)
		{
			DOfficeServerEvents_ActionRestoredEventHandler handler = this.m_ActionRestoredDelegate;
			if (handler != null)
			{
				handler(Client, Action);
			}
		}
		public void ActionAdded(int Client, int Action)
		{
			DOfficeServerEvents_ActionAddedEventHandler handler = this.m_ActionAddedDelegate;
			if (handler != null)
			{
				handler(Client, Action);
			}
		}
		/// <summary>
		/// Carries a single Session int; SessionPurged has the same shape, while SessionAddedID and
		/// SessionPurgedID take two ints and read separate fields.
		/// </summary>
		public void SessionAdded(int Session)
		{
			DOfficeServerEvents_SessionAddedEventHandler handler = this.m_SessionAddedDelegate;
			if (handler != null)
			{
				handler(Session);
			}
		}
		public void ClientSelected()
		{
			DOfficeServerEvents_ClientSelectedEventHandler handler = this.m_ClientSelectedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ClientDeselected()
		{
			DOfficeServerEvents_ClientDeselectedEventHandler handler = this.m_ClientDeselectedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ActionPurged(int Client, int Action)
		{
			DOfficeServerEvents_ActionPurgedEventHandler handler = this.m_ActionPurgedDelegate;
			if (handler != null)
			{
				handler(Client, Action);
			}
		}
		public void SessionPurged(int Session)
		{
			DOfficeServerEvents_SessionPurgedEventHandler handler = this.m_SessionPurgedDelegate;
			if (handler != null)
			{
				handler(Session);
			}
		}
		public void ModuleFilterChanged()
		{
			DOfficeServerEvents_ModuleFilterChangedEventHandler handler = this.m_ModuleFilterChangedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void UserSelected()
		{
			DOfficeServerEvents_UserSelectedEventHandler handler = this.m_UserSelectedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void UserDeselected()
		{
			DOfficeServerEvents_UserDeselectedEventHandler handler = this.m_UserDeselectedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ActionUpdated(int Client, int Action)
		{
			DOfficeServerEvents_ActionUpdatedEventHandler handler = this.m_ActionUpdatedDelegate;
			if (handler != null)
			{
				handler(Client, Action);
			}
		}
		/// <summary>
		/// LanguageID reaches subscribers unmodified; this class does not check it against any
		/// range.
		/// </summary>
		public void LanguageChanged(int LanguageID)
		{
			DOfficeServerEvents_LanguageChangedEventHandler handler = this.m_LanguageChangedDelegate;
			if (handler != null)
			{
				handler(LanguageID);
			}
		}
		/// <summary>
		/// ProductID and ModuleID are short, not int; ModuleRemoved and ModuleUpdated pass the same
		/// pair in the same order to their own fields.
		/// </summary>
		public void ModuleAdded(short ProductID, short ModuleID)
		{
			DOfficeServerEvents_ModuleAddedEventHandler handler = this.m_ModuleAddedDelegate;
			if (handler != null)
			{
				handler(ProductID, ModuleID);
			}
		}
		public void ModuleRemoved(short ProductID, short ModuleID)
		{
			DOfficeServerEvents_ModuleRemovedEventHandler handler = this.m_ModuleRemovedDelegate;
			if (handler != null)
			{
				handler(ProductID, ModuleID);
			}
		}
		/// <summary>
		/// The only callback with a ref parameter. Subscribers may overwrite StartPhase, and the
		/// final value returns to the caller. With several subscribers combined in the field, each
		/// sees the value left by the one before it: the caller passes 0, the first sets 1, the
		/// second adds 1, and the caller gets back 2.
		/// </summary>
		public void ModuleLaunched(object ModuleHandle, ref int StartPhase)
		{
			DOfficeServerEvents_ModuleLaunchedEventHandler handler = this.m_ModuleLaunchedDelegate;
			if (handler != null)
			{
				// ref must be repeated at the call so the handler writes into the caller's
				// variable rather than a local copy; with no subscribers, StartPhase comes back
				// exactly as passed in.
				handler(ModuleHandle, ref StartPhase);
			}
		}
		public void ModuleUpdated(short ProductID, short ModuleID)
		{
			DOfficeServerEvents_ModuleUpdatedEventHandler handler = this.m_ModuleUpdatedDelegate;
			if (handler != null)
			{
				handler(ProductID, ModuleID);
			}
		}
		public void ActionConverterInstalled()
		{
			DOfficeServerEvents_ActionConverterInstalledEventHandler handler = this.m_ActionConverterInstalledDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ActionConverterUpdated()
		{
			DOfficeServerEvents_ActionConverterUpdatedEventHandler handler = this.m_ActionConverterUpdatedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ActionConverterUninstalled()
		{
			DOfficeServerEvents_ActionConverterUninstalledEventHandler handler = this.m_ActionConverterUninstalledDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ClientAdded(int Client)
		{
			DOfficeServerEvents_ClientAddedEventHandler handler = this.m_ClientAddedDelegate;
			if (handler != null)
			{
				handler(Client);
			}
		}
		public void ManufacturersUpdated()
		{
			DOfficeServerEvents_ManufacturersUpdatedEventHandler handler = this.m_ManufacturersUpdatedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ActionCategoriesUpdated()
		{
			DOfficeServerEvents_ActionCategoriesUpdatedEventHandler handler = this.m_ActionCategoriesUpdatedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ProductFilterChanged()
		{
			DOfficeServerEvents_ProductFilterChangedEventHandler handler = this.m_ProductFilterChangedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ProductAdded()
		{
			DOfficeServerEvents_ProductAddedEventHandler handler = this.m_ProductAddedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ProductUpdated()
		{
			DOfficeServerEvents_ProductUpdatedEventHandler handler = this.m_ProductUpdatedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ProductRestored()
		{
			DOfficeServerEvents_ProductRestoredEventHandler handler = this.m_ProductRestoredDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ProductRemoved()
		{
			DOfficeServerEvents_ProductRemovedEventHandler handler = this.m_ProductRemovedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void ProductPurged()
		{
			DOfficeServerEvents_ProductPurgedEventHandler handler = this.m_ProductPurgedDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		/// <summary>
		/// ModuleHandle is forwarded as the same object reference together with the Reason int;
		/// neither is inspected or converted here.
		/// </summary>
		public void CloseModule(object ModuleHandle, int Reason)
		{
			DOfficeServerEvents_CloseModuleEventHandler handler = this.m_CloseModuleDelegate;
			if (handler != null)
			{
				handler(ModuleHandle, Reason);
			}
		}
		/// <summary>
		/// The UnBound callbacks take only an Action int with no Client, unlike ActionRemoved and
		/// its siblings, and each reads its own field.
		/// </summary>
		public void UnBoundActionRemoved(int Action)
		{
			DOfficeServerEvents_UnBoundActionRemovedEventHandler handler = this.m_UnBoundActionRemovedDelegate;
			if (handler != null)
			{
				handler(Action);
			}
		}
		public void UnBoundActionRestored(int Action)
		{
			DOfficeServerEvents_UnBoundActionRestoredEventHandler handler = this.m_UnBoundActionRestoredDelegate;
			if (handler != null)
			{
				handler(Action);
			}
		}
		public void UnBoundActionPurged(int Action)
		{
			DOfficeServerEvents_UnBoundActionPurgedEventHandler handler = this.m_UnBoundActionPurgedDelegate;
			if (handler != null)
			{
				handler(Action);
			}
		}
		public void UnBoundActionAdded(int Action)
		{
			DOfficeServerEvents_UnBoundActionAddedEventHandler handler = this.m_UnBoundActionAddedDelegate;
			if (handler != null)
			{
				handler(Action);
			}
		}
		public void UnBoundActionUpdated(int Action)
		{
			DOfficeServerEvents_UnBoundActionUpdatedEventHandler handler = this.m_UnBoundActionUpdatedDelegate;
			if (handler != null)
			{
				handler(Action);
			}
		}
		/// <summary>
		/// Same two-int shape as ActionRemoved, Client first; UnboundActionActivated at the end of
		/// the class is its one-int counterpart.
		/// </summary>
		public void ActionActivated(int Client, int Action)
		{
			DOfficeServerEvents_ActionActivatedEventHandler handler = this.m_ActionActivatedDelegate;
			if (handler != null)
			{
				handler(Client, Action);
			}
		}
		/// <summary>
		/// EnableEtona, EtonaEnabled and EtonaDisabled are separate parameterless callbacks with
		/// separate fields, so subscribing to one does not deliver the others.
		/// </summary>
		public void EnableEtona()
		{
			DOfficeServerEvents_EnableEtonaEventHandler handler = this.m_EnableEtonaDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void EtonaEnabled()
		{
			DOfficeServerEvents_EtonaEnabledEventHandler handler = this.m_EtonaEnabledDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		public void EtonaDisabled()
		{
			DOfficeServerEvents_EtonaDisabledEventHandler handler = this.m_EtonaDisabledDelegate;
			if (handler != null)
			{
				handler();
			}
		}
		/// <summary>
		/// Client comes first, then Session; SessionAdded above receives only the Session.
		/// </summary>
		public void SessionAddedID(int Client, int Session)
		{
			DOfficeServerEvents_SessionAddedIDEventHandler handler = this.m_SessionAddedIDDelegate;
			if (handler != null)
			{
				handler(Client, Session);
			}
		}
		/// <summary>
		/// Four ints are forwarded in the order Client, Session, Action, ActionID, and
		/// ActionRemovedID, ActionRestoredID, ActionUpdatedID and ActionPurgedID keep that order.
		/// All four are int, so a reordering mistake compiles without complaint.
		/// </summary>
		public void ActionAddedID(int Client, int Session, int Action, int ActionID)
		{
			DOfficeServerEvents_ActionAddedIDEventHandler handler = this.m_ActionAddedIDDelegate;
			if (handler != null)
			{
				handler(Client, Session, Action, ActionID);
			}
		}
		public void ActionRemovedID(int Client, int Session, int Action, int ActionID)
		{
			DOfficeServerEvents_ActionRemovedIDEventHandler handler = this.m_ActionRemovedIDDelegate;
			if (handler != null)
			{
				handler(Client, Session, Action, ActionID);
			}
		}
		public void ActionRestoredID(int Client, int Session, int Action, int ActionID)
		{
			DOfficeServerEvents_ActionRestoredIDEventHandler handler = this.m_ActionRestoredIDDelegate;
			if (handler != null)
			{
				handler(Client, Session, Action, ActionID);
			}
		}
		public void ActionUpdatedID(int Client, int Session, int Action, int ActionID)
		{
			DOfficeServerEvents_ActionUpdatedIDEventHandler handler = this.m_ActionUpdatedIDDelegate;
			if (handler != null)
			{
				handler(Client, Session, Action, ActionID);
			}
		}
		public void ActionPurgedID(int Client, int Session, int Action, int ActionID)
		{
			DOfficeServerEvents_ActionPurgedIDEventHandler handler = this.m_ActionPurgedIDDelegate;
			if (handler != null)
			{
				handler(Client, Session, Action, ActionID);
			}
		}
		/// <summary>
		/// The UnBound ID variants pass Action then ActionID; UnBoundActionRestoredID,
		/// UnBoundActionPurgedID, UnBoundActionAddedID and UnBoundActionUpdatedID do the same with
		/// their own fields.
		/// </summary>
		public void UnBoundActionRemovedID(int Action, int ActionID)
		{
			DOfficeServerEvents_UnBoundActionRemovedIDEventHandler handler = this.m_UnBoundActionRemovedIDDelegate;
			if (handler != null)
			{
				handler(Action, ActionID);
			}
		}
		public void UnBoundActionRestoredID(int Action, int ActionID)
		{
			DOfficeServerEvents_UnBoundActionRestoredIDEventHandler handler = this.m_UnBoundActionRestoredIDDelegate;
			if (handler != null)
			{
				handler(Action, ActionID);
			}
		}
		public void UnBoundActionPurgedID(int Action, int ActionID)
		{
			DOfficeServerEvents_UnBoundActionPurgedIDEventHandler handler = this.m_UnBoundActionPurgedIDDelegate;
			if (handler != null)
			{
				handler(Action, ActionID);
			}
		}
		public void UnBoundActionAddedID(int Action, int ActionID)
		{
			DOfficeServerEvents_UnBoundActionAddedIDEventHandler handler = this.m_UnBoundActionAddedIDDelegate;
			if (handler != null)
			{
				handler(Action, ActionID);
			}
		}
		public void UnBoundActionUpdatedID(int Action, int ActionID)
		{
			DOfficeServerEvents_UnBoundActionUpdatedIDEventHandler handler = this.m_UnBoundActionUpdatedIDDelegate;
			if (handler != null)
			{
				handler(Action, ActionID);
			}
		}
		/// <summary>
		/// Session then SessionID are forwarded; unlike SessionAddedID, this variant takes no
		/// Client.
		/// </summary>
		public void SessionPurgedID(int Session, int SessionID)
		{
			DOfficeServerEvents_SessionPurgedIDEventHandler handler = this.m_SessionPurgedIDDelegate;
			if (handler != null)
			{
				handler(Session, SessionID);
			}
		}
        /// <summary>
        /// Forwards Action alone to the subscribers in m_UnboundActionActivatedDelegate, the
        /// lowercase-b field declared last.
        /// </summary>
        public void UnboundActionActivated(int Action)
        {
            DOfficeServerEvents_UnboundActionActivatedEventHandler handler = this.m_UnboundActionActivatedDelegate;
            if (handler != null)
            {
                handler(Action);
            }
        }

		/// <summary>
		/// Internal, so only code in this assembly can create a sink, though outside code handed an
		/// instance can still assign its public fields. The assignments give each field the same
		/// value it would have by default, so every callback stays a no-op until a delegate is
		/// assigned.
		/// </summary>
		internal DOfficeServerEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_SessionFilterChangedDelegate = null;
            this.m_ActionRemovedDelegate = null;
            this.m_ActionRestoredDelegate = null;
            this.m_ActionAddedDelegate = null;
            this.m_SessionAddedDelegate = null;
            this.m_ClientSelectedDelegate = null;
            this.m_ClientDeselectedDelegate = null;
            this.m_ActionPurgedDelegate = null;
            this.m_SessionPurgedDelegate = null;
            this.m_ModuleFilterChangedDelegate = null;
            this.m_UserSelectedDelegate = null;
            this.m_UserDeselectedDelegate = null;
            this.m_ActionUpdatedDelegate = null;
            this.m_LanguageChangedDelegate = null;
            this.m_ModuleAddedDelegate = null;
            this.m_ModuleRemovedDelegate = null;
            this.m_ModuleLaunchedDelegate = null;
            this.m_ModuleUpdatedDelegate = null;
            this.m_ActionConverterInstalledDelegate = null;
            this.m_ActionConverterUpdatedDelegate = null;
            this.m_ActionConverterUninstalledDelegate = null;
            this.m_ClientAddedDelegate = null;
            this.m_ManufacturersUpdatedDelegate = null;
            this.m_ActionCategoriesUpdatedDelegate = null;
            this.m_ProductFilterChangedDelegate = null;
            this.m_ProductAddedDelegate = null;
            this.m_ProductUpdatedDelegate = null;
            this.m_ProductRestoredDelegate = null;
            this.m_ProductRemovedDelegate = null;
            this.m_ProductPurgedDelegate = null;
            this.m_CloseModuleDelegate = null;
            this.m_UnBoundActionRemovedDelegate = null;
            this.m_UnBoundActionRestoredDelegate = null;
            this.m_UnBoundActionPurgedDelegate = null;
            this.m_UnBoundActionAddedDelegate = null;
            this.m_UnBoundActionUpdatedDelegate = null;
            this.m_ActionActivatedDelegate = null;
            this.m_EnableEtonaDelegate = null;
            this.m_EtonaEnabledDelegate = null;
            this.m_EtonaDisabledDelegate = null;
            this.m_SessionAddedIDDelegate = null;
            this.m_ActionAddedIDDelegate = null;
            this.m_ActionRemovedIDDelegate = null;
            this.m_ActionRestoredIDDelegate = null;
            this.m_ActionUpdatedIDDelegate = null;
            this.m_ActionPurgedIDDelegate = null;
            this.m_UnBoundActionRemovedIDDelegate = null;
            this.m_UnBoundActionRestoredIDDelegate = null;
            this.m_UnBoundActionPurgedIDDelegate = null;
            this.m_UnBoundActionAddedIDDelegate = null;
            this.m_UnBoundActionUpdatedIDDelegate = null;
            this.m_SessionPurgedIDDelegate = null;
            this.m_UnboundActionActivatedDelegate = null;
		}
	}
}
