/*
 * Looks up installer message text by key in per-language string tables and fills in placeholders
 * the way String.Format does, for custom actions running against a Windows Installer Session. The
 * public GetLocalizedString extension methods ask the lazily created Resources singleton for the
 * table that matches the installation's language, then pass the raw template to ApplyParams.
 * Immediate actions take the language from the ProductLanguage property; deferred ones take it
 * from the prodLang entry of CustomActionData. A language code without its own table uses the
 * "1033" table, and a key that is missing yields the caller's fallback text or an empty string.
 * Exceptions raised during a lookup are caught and written to the installer log with a common
 * prefix. The four language tables are filled once, when the singleton is created, and are only
 * read after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Deployment.WindowsInstaller;
using System.Globalization;

namespace Norlebex.Chinook.Helpers
{
	/// <summary>
	/// Static holder for the extension methods. It keeps no state of its own: apart from the log
	/// prefix constant, all data lives in the nested Resources singleton, so callers need no setup
	/// and can call from any custom action that has a Session.
	/// </summary>
	public static class LocalizationHelper
	{
		#region constants

		/// <summary>
		/// Put in front of every log line this class writes, followed by the method name, so these
		/// entries can be searched for in a verbose installer log among the many other lines.
		/// </summary>
		private const string Label = "@@@@ Custom Action LocalizationHelper: ";

		#endregion constants
		
		#region methods

		/// <summary>
		/// Get localized string from the built-in language lists.
		/// </summary>
		/// <param name="session">active InstallSession</param>
		/// <param name="deferredCA">true if called from a deferred custom action</param>
		/// <param name="pKey">key for finding the string in resources</param>
		/// <param name="args">params for formatting method - use it like String.Format()</param>
		/// <returns></returns>
		public static string GetLocalizedString(this Session session, bool deferredCA, string pKey, params object[] args)
		{
			// Passes String.Empty as the fallback, so an unknown key comes back as an empty string
			// and never as null. Note that the other overload takes a string in the same position,
			// so a call whose fourth argument is a string binds to that overload:
			// GetLocalizedString(s, false, "STR_TEST", "x") treats "x" as the fallback, not as
			// {0}. To format with a lone string, wrap it in new object[] { "x" } or give an
			// explicit fallback first.
			return GetLocalizedString(session, deferredCA, pKey, String.Empty, args);
		}

		/// <summary>
		/// Same lookup, but pFallback replaces the text whenever the key is not found or the lookup
		/// throws. The fallback is itself formatted with args, so it may contain placeholders. A
		/// null pFallback is treated as an empty string.
		/// </summary>
		public static string GetLocalizedString(this Session session, bool deferredCA, string pKey, string pFallback, params object[] args)
		{
			// Starts as null so that, if GetString throws, the catch block sees null and
			// ApplyParams substitutes the fallback instead of formatting a half-set value.
			string retString = null;
			try
			{
				// The first call anywhere builds the singleton and all four tables. The call
				// returns null when the key is absent from the selected table. A null key, or a
				// null language code read from the session, makes the Dictionary throw
				// ArgumentNullException, and that exception is handled by the catch below.
				retString = Resources.GetInstance().GetString(session, deferredCA, pKey);
				// Example: key STR_STATUS_PRECOMPILEFILES with args 3 and 10 under the English
				// table becomes "Optimizing installation: step 3 of 10". retString is assigned
				// only after ApplyParams returns, so a throw inside it leaves the raw template in
				// retString.
				retString = ApplyParams(session, retString, pFallback, args);
			}
			catch (Exception ex)
			{
				// At this point retString holds whatever GetString returned before the failure, or
				// null if GetString itself threw. Formatting is therefore retried on that value or
				// on the fallback, so the caller gets text rather than an exception.
				retString = ApplyParams(session, retString, pFallback, args);
				// The exception is logged and not rethrown. Only its message and the string being
				// returned are kept, so the stack trace does not reach the log.
				session.Log(Label + "LocalizationHelper.GetLocalizedString(): Expection: {0}, returned string: {1}", ex.Message, retString);
			}
			// When this line is reached, the value is never null: both paths assign the result of
			// ApplyParams, which replaces null with the fallback or String.Empty, and
			// String.Format does not return null.
			return retString;
		}

		/// <summary>
		/// First turns a null template into the fallback (or an empty string), then formats it with
		/// the invariant culture, but only when there is text and at least one argument. A template
		/// used without args is returned untouched, so braces in it need no escaping. Once args are
		/// given, any literal brace must be written doubled, as {{ or }}.
		/// </summary>
		private static string ApplyParams(Session session, string toApplyParams, string pFallback, params object[] args)
		{
			// Null means the key was missing or the lookup failed. A found but empty string is not
			// null, so it is kept as is and the fallback is not used for it.
			if (toApplyParams == null)
			{
				toApplyParams = pFallback == null ? String.Empty : pFallback;
			}
			// Skipping Format when args is null or empty keeps placeholder templates harmless.
			// STR_TEST requested without args returns "Test: ENGLISH selected {0}" literally,
			// whereas String.Format with no arguments for {0} would throw.
			if (!String.IsNullOrEmpty(toApplyParams) && args != null && args.Length > 0)
			{
				try
				{
					// InvariantCulture fixes how numbers and dates in args are written, whatever
					// the machine's culture: a double 1234.5 prints as "1234.5" even when the
					// German table is selected. Extra args that the template never references are
					// ignored by String.Format.
					toApplyParams = String.Format(CultureInfo.InvariantCulture, toApplyParams, args);
				}
				catch (Exception ex)
				{
					// A failure here, for instance a template that uses {1} when only one argument
					// was passed, is logged, and the unformatted template is returned. The user
					// then sees raw placeholders, but the custom action does not fail because of a
					// bad argument count.
					session.Log(Label + "LocalizationHelper.ApplyParams(): unexpected Expection: {0}, returned string: {1}", ex.Message, toApplyParams);
				}
			}
			return toApplyParams;
		}

		#endregion methods

		#region Properties

		// Singleton Pattern
		internal class Resources
		{
			/// <summary>
			/// Private, so instances come only from GetInstance. All language tables are built
			/// eagerly here. If InitLanguageLists throws, for example on a duplicate key, no
			/// instance is stored, and every later GetInstance call tries again and fails the same
			/// way. Each of those lookups then ends in GetLocalizedString's catch and returns the
			/// fallback.
			/// </summary>
			private Resources()
			{
				InitLanguageLists();
			}

			/// <summary>
			/// Creates the one shared instance on first use, with a null check on both sides of the
			/// lock. The outer check lets calls made after creation skip the lock. The inner check
			/// stops a thread that was waiting on the lock from building a second instance after
			/// another thread has already stored one.
			/// </summary>
			public static Resources GetInstance()
			{
				if (_instance == null)
				{
					lock (_locker)
					{
						if (_instance == null)
							_instance = new Resources();
					}

				}
				// All callers share this instance and its tables. Nothing in the class changes the
				// tables after construction, so lookups only read them.
				return _instance;
			}

			/// <summary>
			/// method which accesses hashtable
			/// </summary>
			/// <param name="session"></param>
			/// <param name="deferredCA"></param>
			/// <param name="key"></param>
			/// <returns></returns>
			public string GetString(Session session, bool deferredCA, string key)
			{
				// Picks the table for the installation's language, or the "1033" table when that
				// code has no table of its own. This call can throw when the code read from the
				// session is null. The exception is not caught here, so it passes up to
				// GetLocalizedString.
				Dictionary<string, string> tblLang = GetLanguageHashTable(session, deferredCA);
				if (tblLang != null)
				{
					// Keys are matched with the default string comparer, which is ordinal and
					// case-sensitive, so "str_test" does not find STR_TEST. There is no per-key
					// fallback: a key that exists only in the English table returns null when
					// another language is selected.
					if (tblLang.ContainsKey(key))
					{
						// Returns the template exactly as stored, with placeholders and \n line
						// breaks still in it. Formatting happens later, in ApplyParams.
						return tblLang[key];
					}
				}
				else
				{
					session.Log(Label + "LocalizationHelper.GetString -> havent found dictionary for MSI ProductLanguage and also nothing found for English!");
				}
				// Null, not the fallback, signals a missing key. GetLocalizedString hands the null
				// to ApplyParams, which replaces it with pFallback or an empty string.
				return null;
			}

			private Dictionary<string, string> GetLanguageHashTable(Session session, bool deferredCA)
			{
				

				// Holds the language code as a decimal string, compared as text against the keys
				// that InitLanguageLists registers.
				string langCode;
				// Deferred custom actions get their input through CustomActionData, so this path
				// expects the code to be present under the name prodLang. Immediate actions read
				// the ProductLanguage property of the running session directly. Passing the wrong
				// flag makes the method read the wrong source.
				if (deferredCA)
					langCode = session.CustomActionData["prodLang"];
				else
					langCode = session["ProductLanguage"];

				// get current language if available
				Dictionary<string, string> tblCurrentLanguage;
				// Codes are compared as exact strings, as the session gives them. "1031" selects
				// the table from GetLanguageListDE, while "1031 " with a trailing space, or any
				// code not added in InitLanguageLists such as "9999", falls through to the "1033"
				// table.
				if (_languageLists.ContainsKey(langCode))
					tblCurrentLanguage = _languageLists[langCode];
				else
					tblCurrentLanguage = _languageLists["1033"]; //fall back to english

				// The chosen table is returned by reference, not copied, so callers see the single
				// shared table that the singleton built.
				return tblCurrentLanguage;
			}

			/// <summary>
			/// Fills the outer map from language code to key/text table. It runs once, from the
			/// constructor. Dictionary.Add throws on a repeated code, so each code may be
			/// registered only once.
			/// </summary>
			private void InitLanguageLists()
			{
				// init lists
				_languageLists = new Dictionary<string, Dictionary<string, string>>();

				/*Details to MSI ProductLanguage attribute see at:
				http://msdn.microsoft.com/en-us/library/aa369854(VS.85).aspx
				*/
				_languageLists.Add("1033", GetLanguageListEN());
				// Each language keeps its own independent dictionary. A translation must contain
				// every key that callers use, because a key missing here returns null for that
				// language rather than the English text.
				_languageLists.Add("1031", GetLanguageListDE());
				// Registration order has no effect on lookups. Only the code string given to Add
				// decides which table a session's language selects.
				_languageLists.Add("1036", GetLanguageListFR());
				// To add a language, write a GetLanguageList method with the same keys and
				// register it here under the exact code string that ProductLanguage or prodLang
				// will carry.
				_languageLists.Add("1034", GetLanguageListES());
			}

			#region init dictionaries

			/// <summary>
			/// Builds the English table. This table also serves every language code that has no
			/// table of its own. Entries are added with Add, so a key written twice makes the
			/// constructor throw, and then every lookup returns its fallback.
			/// </summary>
			private static Dictionary<string, string> GetLanguageListEN()
			{
				// A new dictionary is created on each call, and InitLanguageLists calls this
				// method once, so each registered table is a separate object.
				Dictionary<string, string> retList = new Dictionary<string, string>();

				// CustomActions - Status Messages
				retList.Add("STR_STATUS_APPREGISTRATION", "Registering application...");
				// Status texts in this group contain no placeholders, so any args passed with them
				// are ignored by String.Format and the text comes back unchanged.
				retList.Add("STR_STATUS_APPUNREGISTRATION", "Unregistering application...");
				retList.Add("STR_STATUS_APPVERSIONXML", "Renaming appVersion.xml...");
				retList.Add("STR_STATUS_CHANGEARPINFO", "Updating ARP Info...");
				retList.Add("STR_STATUS_CLEANUPINSTALLATION", "Cleaning up installation...");
				retList.Add("STR_STATUS_CLEANUPUNINSTALLATION", "Cleaning up uninstallation...");
				retList.Add("STR_STATUS_GETMEDIACOLLECTIONLEADER", "Collecting Media information...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS", "Setting up USB drivers...");
				// Lookups use the whole key, so these _SUCCESS and _FAILURE variants share nothing
				// with the base key except the spelling. Each one must be present in every table
				// on its own.
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_SUCCESS", "USB driver setup successful");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_FAILURE", "USB driver setup failed");
				retList.Add("STR_STATUS_LAUNCHEXECUTABLE", "Helper application is executed...");
				// The registration and unregistration status keys form parallel sets: INIT, MODULE
				// and SUPERMODULE, each with _FAILED and _OK, plus an overall SUCCESS and FAILURE.
				// The German, French and Spanish tables repeat the same set.
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_INIT", "NOAH Registration -> Initializing...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_FAILURE", "NOAH Registration -> Failed");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE", "NOAH Registration -> Module...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_FAILED", "NOAH Registration -> Module failed");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_OK", "NOAH Registration -> Module completed");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUCCESS", "NOAH Registration -> Completed");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE", "NOAH Registration -> Super Module...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "NOAH Registration -> Super Module failed");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_OK", "NOAH Registration -> Super Module completed");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_INIT", "NOAH Unregistration -> Initializing...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_FAILURE", "NOAH Unregistration -> Failed");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE", "NOAH Unregistration -> Module...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_FAILED", "NOAH Unregistration -> Module failed");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_OK", "NOAH Unregistration -> Module completed");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUCCESS", "NOAH Unregistration -> Completed");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE", "NOAH Unregistration -> Super Module...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "NOAH Unregistration -> Super Module failed");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_OK", "NOAH Unregistration -> Super Module completed");
				// The two _UPDATE result keys and STR_STATUS_NOAH_UPDATE below are spelled
				// differently from the other groups. A caller must use each key exactly as written
				// here.
				retList.Add("STR_STATUS_NOAHUPDATE_FAILED", "NOAH ManufacturerID update -> Failed");
				retList.Add("STR_STATUS_NOAHUPDATE_SUCCESSFUL", "Noah ManufacturerID update -> Successful");
				retList.Add("STR_STATUS_NOAH_UPDATE", "Updating Noah ManufacturerIDs...");
				retList.Add("STR_STATUS_POSTINSTALL", "Execute Post-Install action...");
				retList.Add("STR_STATUS_POSTINSTALL_FAILURE", "Post-Install action failed");
				retList.Add("STR_STATUS_POSTINSTALL_SUCCESS", "Post-Install action succeeded");
				// Two-placeholder template: args (3, 10) give "Optimizing installation: step 3 of
				// 10". A call with a single argument throws inside String.Format; ApplyParams logs
				// it and the raw template with {0} and {1} is shown.
				retList.Add("STR_STATUS_PRECOMPILEFILES", "Optimizing installation: step {0} of {1}");
				// Same two-argument shape as the line above. Every translation keeps both {0} and
				// {1}, so one args list works in every language.
				retList.Add("STR_STATUS_PRECOMPILEFILES_UNDO", "Deleting images from the native image cache: step {0} of {1}");
				retList.Add("STR_STATUS_SCREENSAVERREGISTRATION", "Registering Screensaver...");
				retList.Add("STR_STATUS_SCREENSAVERUNREGISTRATION", "Unregistering Screensaver...");

				// The text names the table it comes from and takes one argument, so it shows which
				// table a language code resolves to. With ProductLanguage "9999" it still reads
				// ENGLISH, which confirms the fallback.
				retList.Add("STR_TEST", "Test: ENGLISH selected {0}");

				//Custom Actions - Messages
				retList.Add("STR_APPREGISTRATION_CHECK_FAILED", "The verification of the application registration failed.\nThe installation continues.");
				// The message texts from here on use \n for line breaks inside one string. The
				// text only describes the outcome. Nothing in this class cancels or continues the
				// installation.
				retList.Add("STR_APPREGISTRATION_EXCEPTION", "The unregistration of the application was not successful.\nThe uninstallation continues.");
				// Rollback texts take one argument, {0}, placed in the support sentence. Without
				// args the literal {0} stays in the shown text, because ApplyParams skips
				// formatting.
				retList.Add("STR_APPREGISTRATION_EXCEPTION_ROLLBACK", "The registration of the application failed.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_APPREGISTRATION_FAILED", "The registration of the application seems to have failed.\nThe installation continues.");
				// This key takes two arguments: {0} goes into the first sentence and {1} into the
				// support line. For example, args ("A.exe", "B") give "A.exe could not be found."
				// and "local B support person".
				retList.Add("STR_APPREGISTRATION_NOFILE_ROLLBACK", "The registration of the application failed. {0} could not be found.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {1} support person.");
				// {0} follows the article "A", so the argument is read as a noun phrase in the
				// sentence. The same argument is placed inside the sentence in each translation.
				retList.Add("STR_APPRUNNINGCHECK_APPOPEN", "A {0} seems to be running.\nThe installation will be canceled.");
				retList.Add("STR_APPRUNNINGCHECK_FAILED", "Please make sure the {0} is not running, otherwise the\ninstallation might not be successful.");
				retList.Add("STR_APPUNREGISTRATION_FAILED", "The unregistration of the application seems to have failed.\nThe uninstallation continues.");
				retList.Add("STR_APPUNREGISTRATION_NOFILE", "The unregistration of the application failed.\n{0} could not be found.\nThe uninstallation continues.");
				retList.Add("STR_CHANGEARPINFO_FAILED", "The ARP info was not updated successfully.\nThe installation continues.");
				retList.Add("STR_CLEANUPINSTALLATION_FAILED", "The clean-up of the installation did not complete successfully.\nSome of the installation logs might be missing.");
				retList.Add("STR_CLEANUPUNINSTALLATION_FAILED", "The clean-up of the uninstallation did not complete successfully.\nWeb updates and cache files might remain on the PC.\nSome or all of the uninstallation logs might be missing.");
				retList.Add("STR_ENFORCEINSTALLDIRREQUIREMENTS_FAILED", "An error occured while trying to ensure the installation directory mets the requirements.\nThe installation continues.");
				retList.Add("STR_EXTRACTFINALSUBDIR_ROLLBACK", "Failed to determine the data directory of the application.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_EXTRACTFINALSUBDIR_NO_ROLLBACK", "Failed to determine the data directory of the application.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_GETUNIQUEINSTALLSUBDIR_FAILED", "Failed to determine the data directory of the application.\nThe installation continues.");
				// Backslashes are C# escapes, so the shown path has single backslashes, and \"
				// puts a literal quote into the text. Neither character matters to String.Format;
				// only braces do.
				retList.Add("STR_GRANTFILEACCESS_FAILED", "Please make sure that the user \"Everyone\" has permission \"Full control\" for the file C:\\Windows\\HiPro.ini.");
				retList.Add("STR_INSTALLATION", "Installation");
				// Literal characters such as '#' and single quotes need no escaping for
				// String.Format. This class only supplies the text; checking the path happens
				// outside it.
				retList.Add("STR_INSTALLDIR_REQ_NOT_MET", "The installation path must not contain the character '#'. Please choose a different installation directory.\nThe installation will be canceled.");
				retList.Add("STR_INSTALLUSBDRIVERS_FAILED", "The USB driver installation procedure was not successful.\nThe installation continues.");
				retList.Add("STR_INSTALLUSBDRIVERS_INNER_FAILED", "There was a problem with the installation of the USB drivers.\nThe installation continues.");
				// Several messages put {0} in the middle of a sentence. A call without args leaves
				// the placeholder visible to the user.
				retList.Add("STR_NOAHMODULEREGISTRATION_FAILED", "The Noah module registration seemed to have failed.\nIf {0} does not run under Noah, please uninstall it,\nreboot your PC and retry the installation.\nThe installation continues.");
				retList.Add("STR_NOAHMODULEREGISTRATION_ROLLBACK", "The Noah module registration failed.\nPlease reboot your PC and retry the installation.\nNote: The standalone installation should not be affected by this problem.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_NOAHMODULEREGISTRATION_MODULE_FAILED", "The Noah module registration seems to have failed (step: module).\nIf {0} does not run under Noah, please uninstall it,\nreboot your PC and retry the installation.\nThe installation continues.");
				retList.Add("STR_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "The Noah module registration seems to have failed (step:supermodule).\nIf {0} does not run under Noah, please uninstall it,\nreboot your PC and retry the installation.\nThe installation continues.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_FAILED", "The Noah module unregistration seems to have failed.\nThe uninstallation continues.");
				retList.Add("STR_NOAHMODULUNEREGISTRATION_MODULE_FAILED", "The Noah module unregistration seems to have failed (step: module).\nThe uninstallation continues.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "The Noah module unregistration seems to have failed (step: supermodule).\nThe uninstallation continues.");
				retList.Add("STR_NOAHUPDATE_FILENOTFOUND_ROLLBACK", "UpdNoah.exe could not be found.\nPlease reboot your PC and retry the installation.\nNote: The standalone installation should not be affected by this problem.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_NOAHUPDATE_ROLLBACK", "Noah could not be updated with the ManufacturerID of this module.\nWe are sorry but the installation has to be canceled.\nPlease reboot your PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_POSTINSTALL_FAILED", "The Post-Install procedure was not successful.\nThe installation continues.");
				retList.Add("STR_POSTINSTALL_INNER_FAILED", "There was a problem with the Post-Install action.\nPlease contact your local {0} support person.\nThe installation continues.");
				retList.Add("STR_PRECOMPILEFILES_FAILED", "The precompilation procedure was not successful.\nThe installation continues.");
				retList.Add("STR_PRECOMPILEFILES_FAILED_UNINST", "The deletion of the native assembly images was not successful.\nThe uninstallation continues.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED", "A precompilation problem occured, the precompilation procedure will be canceled.\nThe installation continues.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED_UNINST", "A problem occured during the removal of native assembly images.\nThe uninstallation continues.");
				retList.Add("STR_PRESETCOUNTRY_FAILED", "Preselection of the country was not successful.\nThe installation continues.");
				retList.Add("STR_PRESETDISTRIBUTORSETTINGS_FAILED", "Preset of the installation key was not successful.\nThe installation continues.");
				retList.Add("STR_PRESETINSTALLATIONTYPE_FAILED", "Preselection of the installation type (Noah/standalone) was not successful.\nThe installation continues.");
				retList.Add("STR_PRESETLANGUAGE_FAILED", "Preselection of the language was not successful.\nThe installation continues.");
				retList.Add("STR_RENAMEAPPVERSIONXML_FAILED", "The file appVersion.xml could not be renamed.\nThe installation continues.");
				retList.Add("STR_SCREENSAVERREGISTRATION_FAILED", "The screensaver could not be registered.\nThe installation continues.");
				retList.Add("STR_SCREENSAVERUNREGISTRATION_FAILED", "The screensaver could not be unregistered.\nThe installation continues.");
				retList.Add("STR_SCREENSAVERREGISTRATION_NOT_ACTIVATED", "The screensaver could not be activated automatically.\nYou could configure this manually in the Windows 'Display Properties' - 'Screen Saver' control panel.\nThe installation will continues.");
				retList.Add("STR_SETNOAHMODULEIDS_ROLLBACK", "The Noah module IDs could not be set.\nWe are sorry but the installation has to be canceled.\nPlease reboot your PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				// No placeholders here, so the text is the same whether or not args are passed.
				retList.Add("STR_UNIQUEINSTALLSUBDIR_REQ_NOT_MET", "The last subdirectory of the installation path is not unique. Please choose a different installation directory.\nThe installation will be canceled.");
				retList.Add("STR_VERIFYCOUNTRYSELECTION_FAILED", "The verification of the country selection was not successful.\nThe installation continues.");
				// Like most entries, this one is a fixed sentence pair with no arguments. It is
				// returned as stored unless the caller's args contain something the template
				// references.
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_FAILED", "The verification of the installation key was not successful.\nThe installation continues with the default settings.");
				// WRONGKEY and WRONGKEY_NONFULLUI are separate keys. This class returns whichever
				// one is asked for and does not check the UI level itself.
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY", "The installation key is unknown.\nPlease enter a valid one.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY_NONFULLUI", "The current installation key is not valid. \nThe installation will be canceled.");
				retList.Add("STR_VERIFYINSTALLDIR_ROLLBACK", "Failed to verify the data directory of the application.\nWe are sorry but the installation has to be canceled.\nPlease reboot the PC and retry.\n\nIn case the problem persists, please contact your\nlocal {0} support person.");
				retList.Add("STR_VERIFYLANGUAGESELECTION_FAILED", "The verification of the language selection was not successful.\nThe installation continues.");
				
				// The returned table is stored by InitLanguageLists under its code and is only
				// read after that.
				return retList;
			}

			//DEUTSCH
			private static Dictionary<string, string> GetLanguageListDE()
			{
				// the returning list
				Dictionary<string, string> retList = new Dictionary<string, string>();

				// Custom Actions - Status Messages
				retList.Add("STR_STATUS_APPREGISTRATION", "Registrierung der Anwendung...");
				// Each German key mirrors an English key with the same spelling. If the spelling
				// differs between tables, the key resolves in one language and falls to the
				// caller's fallback in the other.
				retList.Add("STR_STATUS_APPUNREGISTRATION", "Deregistrierung der Anwendung...");
				retList.Add("STR_STATUS_APPVERSIONXML", "AppVersion.xml wird umbenannt...");
				retList.Add("STR_STATUS_CHANGEARPINFO", "ARP Info aktualisieren...");
				retList.Add("STR_STATUS_CLEANUPINSTALLATION", "Aufräumen der Installation...");
				retList.Add("STR_STATUS_CLEANUPUNINSTALLATION", "Aufräumen der Deinstallation...");
				retList.Add("STR_STATUS_GETMEDIACOLLECTIONLEADER", "Media-Informationen suchen...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS", "USB Treiber installieren...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_SUCCESS", "USB Treiber Installation erfolgreich");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_FAILURE", "USB Treiber Installation fehlgeschlagen");
				retList.Add("STR_STATUS_LAUNCHEXECUTABLE", "Helper-Anwendung wird ausgeführt...");
				// The German set for module registration and unregistration has the same key names
				// as the English set; only the values are translated.
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_INIT", "NOAH Registration -> Initialisierung...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_FAILURE", "NOAH Registration -> Fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE", "NOAH Registration -> Modul...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_FAILED", "NOAH Registration -> Modul fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_OK", "NOAH Registration -> Modul erfolgreich");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUCCESS", "NOAH Registration -> Erfolgreich");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE", "NOAH Registration -> Supermodul...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "NOAH Registration -> SuperModul fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_OK", "NOAH Registration -> SuperModul erfolgreich");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_INIT", "NOAH Deregistration -> Initialisierung...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_FAILURE", "NOAH Deregistration -> Fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE", "NOAH Deregistration -> Modul...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_FAILED", "NOAH Deregistration -> Modul fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_OK", "NOAH Deregistration -> Modul erfolgreich");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUCCESS", "NOAH Deregistration -> Erfolgreich");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE", "NOAH Deregistration -> Supermodul...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "NOAH Deregistration -> Supermodul fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_OK", "NOAH Deregistration -> Supermodule erfolgreich");
				retList.Add("STR_STATUS_NOAHUPDATE_FAILED", "NOAH ManufacturerID-Aktualisierung -> Fehlgeschlagen");
				retList.Add("STR_STATUS_NOAHUPDATE_SUCCESSFUL", "NOAH ManufacturerID-Aktualisierung -> Erfolgreich");
				retList.Add("STR_STATUS_NOAH_UPDATE", "NOAH ManufacturerID-Aktualisierung...");
				retList.Add("STR_STATUS_POSTINSTALL", "Ausführen des Post-Install-Prozesses...");
				retList.Add("STR_STATUS_POSTINSTALL_FAILURE", "Post-Install-Prozess fehlgeschlagen");
				retList.Add("STR_STATUS_POSTINSTALL_SUCCESS", "Post-Install-Prozess erfolgreich");
				// Placeholders stay {0} and {1}. A translation could reorder them, because
				// String.Format picks arguments by index, not by position in the text.
				retList.Add("STR_STATUS_PRECOMPILEFILES", "Optimierung der Installation: Schritt {0} von {1}");
				// Same two-argument contract as STR_STATUS_PRECOMPILEFILES, so a caller passes the
				// same step numbers whatever the language.
				retList.Add("STR_STATUS_PRECOMPILEFILES_UNDO", "Löschen des Native Image Caches: Schritt {0} von {1}");
				retList.Add("STR_STATUS_SCREENSAVERREGISTRATION", "Bildschirmschoner wird registriert...");
				retList.Add("STR_STATUS_SCREENSAVERUNREGISTRATION", "Bildschirmschoner wird deregistriert...");

				// Returned under code "1031"; the word in the text identifies this table.
				retList.Add("STR_TEST", "Test: DEUTSCH ausgewählt {0}");

				//Custom Actions - Messages
				retList.Add("STR_APPREGISTRATION_CHECK_FAILED", "Die Überprüfung der Programmregistrierung war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_APPREGISTRATION_EXCEPTION", "Die Deregistrierung war nicht erfolgreich.\nDie Deinstallation wird fortgesetzt.");
				// Here {0} is followed by the word Support, so the argument falls mid-phrase, as
				// in the English text.
				retList.Add("STR_APPREGISTRATION_EXCEPTION_ROLLBACK", "Die Registrierung der Anwendung schlug fehl.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_APPREGISTRATION_FAILED", "Die Registrierung der Anwendung scheint nicht erfolgreich gewesen zu sein.\nDie Installation wird fortgesetzt.");
				// Keeps both {0} and {1}. Dropping one would leave that argument unused without
				// any error, while adding {2} would make Format throw and show the raw text.
				retList.Add("STR_APPREGISTRATION_NOFILE_ROLLBACK", "Die Registrierung der Anwendung schlug fehl. {0} konnte nicht gefunden werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {1} Support.");
				retList.Add("STR_APPRUNNINGCHECK_APPOPEN", "Eine {0} scheint geöffnet zu sein.\nDie Installation wird abgebrochen.");
				retList.Add("STR_APPRUNNINGCHECK_FAILED", "Bitte stellen Sie sicher, dass die {0} nicht ausgeführt wird,\nanderfalls könnte die Installation misslingen.");
				retList.Add("STR_APPUNREGISTRATION_FAILED", "Die Deregistrierung der Anwendung war nicht erfolgreich.\nDie Deinstallation wird fortgesetzt.");
				retList.Add("STR_APPUNREGISTRATION_NOFILE", "Die Deregistrierung war nicht erfolgreich.\n{0} konnte nicht gefunden werden.\nDie Deinstallation wird fortgesetzt.");
				retList.Add("STR_CHANGEARPINFO_FAILED", "Die ARP Information wurde nicht erfolgreich aktualisiert.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_CLEANUPINSTALLATION_FAILED", "Das Aufräumen der Installation war nicht erfolgreich.\nEinige der Installations-Logdateien könnten fehlen.");
				retList.Add("STR_CLEANUPUNINSTALLATION_FAILED", "Das Aufräumen der Deinstallation war nicht erfolgreich.\nWeb Updates und Cache-Dateien könnten auf dem PC zurück geblieben sein.\nEinige der Deinstallations-Logdateien könnten fehlen.");
				retList.Add("STR_ENFORCEINSTALLDIRREQUIREMENTS_FAILED", "Beim Sicherstellen, dass das Installationsverzeichnis den Anforderungen entspricht, ist ein Fehler aufgetreten.\nDie Installation wird trotzdem fortgesetzt.");
				retList.Add("STR_EXTRACTFINALSUBDIR_ROLLBACK", "Das Datenverzeichnis konnte nicht erfolgreich bestimmt werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_EXTRACTFINALSUBDIR_NO_ROLLBACK", "Das Datenverzeichnis konnte nicht erfolgreich bestimmt werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_GETUNIQUEINSTALLSUBDIR_FAILED", "Das Datenverzeichnis konnte nicht eruiert werden.\nDie Installation wird fortgesetzt.");
				// The backslash and quote escapes work the same way as in the English entry; only
				// the wording changes.
				retList.Add("STR_GRANTFILEACCESS_FAILED", "Bitte stellen Sie sicher, dass der Benutzer \"JEDER\" das Recht \"Vollzugriff\" für die Datei C:\\Windows\\HiPro.ini besitzt.");
				retList.Add("STR_INSTALLATION", "Installation");
				// No placeholders, so this text is returned as stored even when args are passed.
				retList.Add("STR_INSTALLDIR_REQ_NOT_MET", "Das Zeichen '#' darf nicht Teil des Installationspfades sein. Bitte wählen Sie ein anderes Installationsverzeichnis.\nDie Installation wird abgebrochen.");
				retList.Add("STR_INSTALLUSBDRIVERS_FAILED", "Die USB-Treiberinstallation war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_INSTALLUSBDRIVERS_INNER_FAILED", "Während der Installation der USB-Treiber ist ein Problem aufgetreten.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHMODULEREGISTRATION_FAILED", "Die Noah-Modulregistrierung scheint nicht erfolgreich gewesen zu sein.\nFalls {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHMODULEREGISTRATION_ROLLBACK", "Die Noah-Modulregistrierung war nicht erfolgreich.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\nAnmerkung: Die standalone Installation sollte von diesem Problem nicht betroffen sein.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_NOAHMODULEREGISTRATION_MODULE_FAILED", "Die Noah-Moduleregistrierung scheint nicht erfolgreich gewesen zu sein (Schritt: Modul).\nFalls {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "Die Noah-Moduleregistrierung scheint nicht erfolgreich gewesen zu sein (Schritt: Supermodul).\nFalls {0} unter Noah nicht startet, versuchen Sie bitte die Installation erneut, nach vorgängiger Deinstallation und einem Neustart des PCs.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_FAILED", "Die Noah-Modulderegistrierung scheint nicht erfolgreich gewesen zu sein.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHMODULUNEREGISTRATION_MODULE_FAILED", "Die Noah-Modulderegistrierung scheint nicht erfolgreich gewesen zu sein (Schritt: Modul).\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "Die Noah-Modulderegistrierung scheint nicht erfolgreich gewesen zu sein (Schritt: Supermodul).\nDie Installation wird fortgesetzt.");
				retList.Add("STR_NOAHUPDATE_FILENOTFOUND_ROLLBACK", "UpdNoah.exe konnte nicht gefunden werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\nAnmerkung: Die standalone Installation sollte von diesem Problem nicht betroffen sein.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_NOAHUPDATE_ROLLBACK", "Die ManufacturerIDs von Noah konnten nicht aktualisiert werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_POSTINSTALL_FAILED", "Der Post-Install-Prozess war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_POSTINSTALL_INNER_FAILED", "Im Post-Install-Prozess trat ein Problem auf.\nBitte wenden Sie sich an Ihren lokalen {0} Support.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_PRECOMPILEFILES_FAILED", "Die Vorkompilierungsprozedur war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_PRECOMPILEFILES_FAILED_UNINST", "Das Löschen der vorkompilierten Assemblies war nicht erfolgreich.\nDie Deinstallation wird fortgesetzt.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED", "Während der Vorkompilierung trat ein Problem auf, der Vorgang wird abgebrochen.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED_UNINST", "Während dem Löschen der vorkompilierten Assemblies trat ein Problem auf.\nDie Deinstallation wird fortgesetzt.");
				retList.Add("STR_PRESETCOUNTRY_FAILED", "Die Vorauswahl des Landes war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_PRESETDISTRIBUTORSETTINGS_FAILED", "Dir Vorauswahl des Installations-Key war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_PRESETINSTALLATIONTYPE_FAILED", "Die Vorauswahl des Installationstyps (Noah/Standalone) war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_PRESETLANGUAGE_FAILED", "Die Vorauswahl der Sprache war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_RENAMEAPPVERSIONXML_FAILED", "Die Datei appVersion.xml konnte nicht umbenannt werden.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_SCREENSAVERREGISTRATION_FAILED", "Der Bildschirmschoner konnte nicht registriert werden.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_SCREENSAVERUNREGISTRATION_FAILED", "Der Bildschirmschoner konnte nicht deregistriert werden.\nDie Installation wird fortgesetzt.");
				// Accented and umlaut letters are ordinary characters in the C# string; this code
				// neither encodes nor changes them.
				retList.Add("STR_SCREENSAVERREGISTRATION_NOT_ACTIVATED", "Der Bildschirmschoner konnte nicht automatisch aktiviert werden.\nSie könnten dies in der Windows Systemsteuerung -> Anzeigeeingenschaften unter 'Bildschirmschoner' manuel konfigurieren.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_SETNOAHMODULEIDS_ROLLBACK", "Die Noah-Module-IDs konnten nicht eingestellt werden.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_UNIQUEINSTALLSUBDIR_REQ_NOT_MET", "Das letzte Unterverzeichnis des Installationspfades ist nicht eindeutig. Bitte wählen Sie ein anderes Installationsverzeichnis.\nDie Installation wird abgebrochen.");
				retList.Add("STR_VERIFYCOUNTRYSELECTION_FAILED", "Die Überprüfung des gewählten Landes war nicht erfolgreich.\nDie Installation wird fortgesetzt.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_FAILED", "Die Überprüfung des Installations-Key war nicht erfolgreich.\nDie Installation wird mit den Default-Einstellungen fortgesetzt.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY", "Der Installations-Key ist unbekannt.\nBitte geben Sie einen gültigen Installations-Key ein.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY_NONFULLUI", "Der Installations-Key ist ungültig.\nDie Installation wird abgebrochen.");
				retList.Add("STR_VERIFYINSTALLDIR_ROLLBACK", "Die Überprüfung des Datenverzeichnises war nicht erfolgreich.\nDie Installation muss leider abgebrochen werden.\nBitte versuchen Sie die Installation nach einem Neustart des PCs noch einmal.\n\nSollte das Problem weiter bestehen, wenden Sie sich bitte an Ihren lokalen {0} Support.");
				retList.Add("STR_VERIFYLANGUAGESELECTION_FAILED", "Die Überprüfung der gewählten Sprache war nicht erfolgreich.\nDie Installation wird fortgesetzt.");

				// The German table is complete once it is returned. InitLanguageLists registers it
				// under "1031".
				return retList;
			}

			//FRANCAIS
			private static Dictionary<string, string> GetLanguageListFR()
			{
				// the returning list
				Dictionary<string, string> retList = new Dictionary<string, string>();

				// Custom Actions - Status Messages
				retList.Add("STR_STATUS_APPREGISTRATION", "Enregistrement de l’application...");
				// French entries contain typographic apostrophes and the single ellipsis
				// character. This code treats them as plain text, and String.Format passes them
				// through unchanged.
				retList.Add("STR_STATUS_APPUNREGISTRATION", "Désenregistrement de l’application…");
				retList.Add("STR_STATUS_APPVERSIONXML", "Renommage du fichier appVersion.xml...");
				retList.Add("STR_STATUS_CHANGEARPINFO", "Mise à jour de ARP Info...");
				retList.Add("STR_STATUS_CLEANUPINSTALLATION", "Nettoyage de l’installation...");
				retList.Add("STR_STATUS_CLEANUPUNINSTALLATION", "Nettoyage de la désinstallation...");
				retList.Add("STR_STATUS_GETMEDIACOLLECTIONLEADER", "Recherche d'information Media...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS", "Installation des pilotes USB...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_SUCCESS", "L’installation du pilote USB a réussi");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_FAILURE", "L’installation du driver USB a échoué");
				retList.Add("STR_STATUS_LAUNCHEXECUTABLE", "L’application d’aide est executée...");
				// The French status set uses the same key names as the English set. Only the
				// values differ.
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_INIT", "Enregistrement sous NOAH -> Initialisation...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_FAILURE", "Enregistrement sous NOAH -> Echec");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE", "Enregistrement sous NOAH -> Module...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_FAILED", "Enregistrement sous NOAH -> Module échec");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_OK", "Enregistrement sous NOAH -> Module terminé");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUCCESS", "Enregistrement sous NOAH -> Terminé");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE", "Enregistrement sous NOAH -> Super Module...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "Enregistrement sous NOAH -> Super Module échec");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_OK", "Enregistrement sous NOAH -> Super Module terminé");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_INIT", "Désenregistrement sous NOAH ->Initialisation...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_FAILURE", "Désenregistrement sous NOAH -> Echec");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE", "Désenregistrement sous NOAH -> Module...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_FAILED", "Désenregistrement sous NOAH -> Module échec");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_OK", "Désenregistrement sous NOAH -> Module terminé");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUCCESS", "Désenregistrement sous NOAH -> Terminé");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE", "Désenregistrement sous NOAH -> Super Module...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "Désenregistrement sous NOAH -> Super Module échec");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_OK", "Désenregistrement sous NOAH -> Super Module terminé");
				retList.Add("STR_STATUS_NOAHUPDATE_FAILED", "Mise à jour Noah ManufacturerID -> Echec");
				retList.Add("STR_STATUS_NOAHUPDATE_SUCCESSFUL", "Mise à jour Noah ManufacturerID -> Réussi");
				retList.Add("STR_STATUS_NOAH_UPDATE", "Mise à jour Noah ManufacturerID...");
				retList.Add("STR_STATUS_POSTINSTALL", "Exécution du procès Post-Install...");
				retList.Add("STR_STATUS_POSTINSTALL_FAILURE", "Le procès Post-Install a échoué");
				retList.Add("STR_STATUS_POSTINSTALL_SUCCESS", "Le procès Post-Install a réussi");
				// {0} and {1} keep their indices. The space before the colon is part of the French
				// text and not a formatting token.
				retList.Add("STR_STATUS_PRECOMPILEFILES", "Optimisation de l’installation : étape {0} sur {1}");
				retList.Add("STR_STATUS_PRECOMPILEFILES_UNDO", "Suppression des images natives mises en cache : étape {0} sur {1}");
				retList.Add("STR_STATUS_SCREENSAVERREGISTRATION", "Enregistement de l’économiseur d’écran...");
				retList.Add("STR_STATUS_SCREENSAVERUNREGISTRATION", "Désenregistement de l’économiseur d’écran...");

				// Returned under code "1036"; the word in the text identifies this table.
				retList.Add("STR_TEST", "Test: FRANCAIS selectionné {0}");

				//Custom Actions - Messages
				retList.Add("STR_APPREGISTRATION_CHECK_FAILED", "La vérification de l’enregistrement de l’application a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_APPREGISTRATION_EXCEPTION", "Le désenregistrement de l’installation a échoué.\nLa désinstallation va néanmoins se poursuivre.");
				// In the French text the support sentence ends with {0}, so the argument comes
				// last in the message.
				retList.Add("STR_APPREGISTRATION_EXCEPTION_ROLLBACK", "L’enregistrement de l’application a échoué.\nL’installation a dû être annulée.\nRedémarrez votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_APPREGISTRATION_FAILED", "Il semble que l’enregistrement de l’installation ait échoué.\nL’installation va néanmoins se poursuivre.");
				// Two arguments, as in English: {0} is the item that was not found and {1} goes
				// into the support line.
				retList.Add("STR_APPREGISTRATION_NOFILE_ROLLBACK", "L’enregistement de l’application a échoué.{0} est introuvable.\nL’installation doit être annulée.\nRedémarrez  votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {1}.");
				// {0} is placed inside the first sentence here as well, so one args list fits all
				// tables.
				retList.Add("STR_APPRUNNINGCHECK_APPOPEN", "Il semble que {0} est ouvert.\nL'installation va être annulée.");
				retList.Add("STR_APPRUNNINGCHECK_FAILED", "Veuillez vous assurer que {0} n'est pas en cours d'utilisation,\nl'installation pourrait ne pas se terminer avec succès.");
				retList.Add("STR_APPUNREGISTRATION_FAILED", "Il semble que le désenregistrement de l’installation ait échoué.\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_APPUNREGISTRATION_NOFILE", "Le désenregistrement de l’installation a échoué.\n{0} est introuvable.\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_CHANGEARPINFO_FAILED", "L’info ARP n’a pas été mise à jour correctement.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_CLEANUPINSTALLATION_FAILED", "Le nettoyage de l’installation ne s’est pas terminé avec succès.\nCertains journaux d’installation seront manquants.");
				retList.Add("STR_CLEANUPUNINSTALLATION_FAILED", "Le nettoyage de la désinstallation ne s’est pas terminé avec succès.\nLes fichiers de mise à jour WEB et les fichiers cache doivent toujours se trouver sur votre ordinateur.\nCertains journaux de la déinstallation seront manquants.");
				retList.Add("STR_ENFORCEINSTALLDIRREQUIREMENTS_FAILED", "Il s'est produit une erreur lors de la validation des conditions requises du dossier cible.\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_EXTRACTFINALSUBDIR_ROLLBACK", "Echec lors de la détection du dossier de données de l’application.\nL’installation doit être annulée.\nRedémarrez  votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_EXTRACTFINALSUBDIR_NO_ROLLBACK", "Echec lors de la détection du dossier de données de l’application.\nRedémarrez  votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_GETUNIQUEINSTALLSUBDIR_FAILED", "Echec lors de la détection du dossier de données de l’application.\nL’installation va néanmoins se poursuivre.");
				// The path inside this text starts with a lower-case drive letter. The text is
				// returned as stored, and nothing here reads or compares it.
				retList.Add("STR_GRANTFILEACCESS_FAILED", "Veuillez-vous assurer que l’utilisateur \"Tout le monde\" a l’autorisation \"Contrôle total\" pour le fichier c:\\Windows\\HiPro.ini.");
				retList.Add("STR_INSTALLATION", "Installation");
				retList.Add("STR_INSTALLDIR_REQ_NOT_MET", "Le chemin d'accès au dossier de l'installation contient un caractère non valide: #. Veuillez modifier le dossier cible.\nL'installation va être annulée.");
				retList.Add("STR_INSTALLUSBDRIVERS_FAILED", "La procédure d’installation du pilote USB a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_INSTALLUSBDRIVERS_INNER_FAILED", "Un problème est survenu pendant l’installation des pilotes USB.\nL’installation va néanmoins se poursuivre.");
				// {0} appears in a conditional clause in the middle of the message, in the same
				// position as in the other tables.
				retList.Add("STR_NOAHMODULEREGISTRATION_FAILED", "Il semble que l’enregistrement du module sous Noah ait échoué.\nSi {0} ne fonctionne pas sous Noah, veuillez le désinstaller,\nredémarrez votre ordinateur et relancez l’installation.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_NOAHMODULEREGISTRATION_ROLLBACK", "L’enregistrement du module sous Noah a échoué.\nVeuillez redémarrer votre ordinateur et relancez l’installation.\nInformation : L’installation autonome n’a pas dû être affectée par ce problème.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_NOAHMODULEREGISTRATION_MODULE_FAILED", "Il semble que l’enregistrement du module sous Noah ait échoué (étape : module).\nSi {0} ne fonctionne pas sous Noah veuillez le désinstaller,\nredémarrez votre ordinateur et relancez l’installation.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "Il semble que l’enregistrement du module sous Noah ait échoué (étape : supermodule).\nSi {0} ne fonctionne pas sous Noah veuillez le désinstaller,\nredémarrez votre ordinateur et relancez l’installation.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_FAILED", "Il semble que le désenregistrement du module sous Noah ait échoué.\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_NOAHMODULUNEREGISTRATION_MODULE_FAILED", "Il semble que le désenregistrement du module sous Noah ait échoué (étape : module).\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "Il semble que le désenregistrement du module sous Noah ait échoué (étape : supermodule).\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_NOAHUPDATE_FILENOTFOUND_ROLLBACK", "Le fichier UpdNoah.exe n’a pas pu être trouvé.\nVeuillez redémarrer votre ordinateur et relancez l’installation.\nInformation : L’installation autonome n’a pas dû être affectée par ce problème.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_NOAHUPDATE_ROLLBACK", "Les ManufacturerIDs Noah n'ont pas pu être mis à jour.\nL’installation doit être annulée.\nRedémarrez  votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_POSTINSTALL_FAILED", "Le procès Post-Install a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_POSTINSTALL_INNER_FAILED", "Un problème est survenu pendant exécution du procès Post-Install.\nVeuillez contacter votre conseiller de support local {0}.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_PRECOMPILEFILES_FAILED", "La procédure de précompilation a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_PRECOMPILEFILES_FAILED_UNINST", "La suppression des images natives de l’assembly a échoué.\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED", "Un problème de précompilation s’est produit, la procédure de précompilation doit être annulée.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED_UNINST", "Un problème est survenu pendant la suppression des images natives de l’assembly.\nLa désinstallation va néanmoins se poursuivre.");
				retList.Add("STR_PRESETCOUNTRY_FAILED", "La sélection du pays a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_PRESETDISTRIBUTORSETTINGS_FAILED", "La sélection du clé d'installation a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_PRESETINSTALLATIONTYPE_FAILED", "La sélection du type d’installation (Noah/Autonome) a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_PRESETLANGUAGE_FAILED", "La sélection du langage a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_RENAMEAPPVERSIONXML_FAILED", "Le fichier appVersion.xml n’a pas pu être renommé.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_SCREENSAVERREGISTRATION_FAILED", "L’économiseur d’écran n’a pas pu être enregistré.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_SCREENSAVERUNREGISTRATION_FAILED", "L’économiseur d’écran n’a pas pu être désenregistré.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_SCREENSAVERREGISTRATION_NOT_ACTIVATED", "L’économiseur d’écran n’a pas pu être activé automatiquement.\nVous pouvez le configurer manuellement dans le panneau de configuration Windows 'Propriétés d’affichage' – 'Economiseur d’écran'.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_SETNOAHMODULEIDS_ROLLBACK", "L’ID du module sous Noah n’a pas pu être défini.\nL’installation doit être annulée.\nRedémarrez votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_UNIQUEINSTALLSUBDIR_REQ_NOT_MET", "Le dossier d’installation final n'est pas unique. Veuillez choisir un autre dossier cible.\nL'installation va être annulée.");
				retList.Add("STR_VERIFYCOUNTRYSELECTION_FAILED", "La vérification de la sélection du pays a échoué.\nL’installation va néanmoins se poursuivre.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_FAILED", "The verification of the installation key was not successful.\nThe installation continues with the default settings.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY", "Cette clé d’installation n’est pas valide.\nVeuillez entrer une clé valide.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY_NONFULLUI", "La clé actuelle d’installation n’est pas valide.\nL'installation va être annulée.");
				retList.Add("STR_VERIFYINSTALLDIR_ROLLBACK", "Echec lors de la vérification du dossier de données de l’application.\nL’installation doit être annulée.\nRedémarrez votre ordinateur et relancez l’installation.\n\nSi le problème persiste, veuillez contacter votre\nconseiller de support local {0}.");
				retList.Add("STR_VERIFYLANGUAGESELECTION_FAILED", "La vérification de la sélection du langage a échoué.\nL’installation va néanmoins se poursuivre.");

				// The French table is returned for registration under "1036".
				return retList;
			}

			//ESPAÑOL
			private static Dictionary<string, string> GetLanguageListES()
			{
				// the returning list
				Dictionary<string, string> retList = new Dictionary<string, string>();

				// Custom Actions - Status Messages
				retList.Add("STR_STATUS_APPREGISTRATION", "Registrando aplicación...");
				// Spanish table with the same key set. A missing key here returns the caller's
				// fallback, not the English text.
				retList.Add("STR_STATUS_APPUNREGISTRATION", "Desregistrando aplicación...");
				retList.Add("STR_STATUS_APPVERSIONXML", "Renombrando appVersion.xml...");
				retList.Add("STR_STATUS_CHANGEARPINFO", "Actualizando información ARP...");
				retList.Add("STR_STATUS_CLEANUPINSTALLATION", "Limpiando instalación...");
				retList.Add("STR_STATUS_CLEANUPUNINSTALLATION", "Limpiando desinstalación...");
				retList.Add("STR_STATUS_GETMEDIACOLLECTIONLEADER", "Recogiendo información sobre Media...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS", "Configurando drivers USB...");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_SUCCESS", "Driver USB configurado con éxito");
				retList.Add("STR_STATUS_INSTALLUSBDRIVERS_FAILURE", "Fallo al configurar driver USB");
				retList.Add("STR_STATUS_LAUNCHEXECUTABLE", "Ejecutado aplicación Helper...");
				// The Spanish status set repeats the English key names; the values are translated.
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_INIT", "Registro en NOAH -> Inicializando...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_FAILURE", "Registro en NOAH -> Fallo");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE", "Registro en NOAH  -> Módulo...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_FAILED", "Registro en NOAH -> Fallo en módulo");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_MODULE_OK", "Registro en NOAH -> Módulo completado");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUCCESS", "Registro en NOAH -> Completado");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE", "Registro en NOAH -> Supermódulo...");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "Registro en NOAH -> Fallo en supermódulo");
				retList.Add("STR_STATUS_NOAHMODULEREGISTRATION_SUPERMODULE_OK", "Registro en NOAH -> Supermódulo completado");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_INIT", "Desregistro de NOAH -> Inicializando...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_FAILURE", "Desregistro de NOAH -> Fallo");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE", "Desregistro de NOAH -> Módulo...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_FAILED", "Desregistro de NOAH -> Fallo en módulo");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_MODULE_OK", "Desregistro de NOAH -> Módulo completado");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUCCESS", "Desregistro de NOAH -> Completado");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE", "Desregistro de NOAH -> Supermódulo...");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "Desregistro de NOAH -> Fallo en supermódulo");
				retList.Add("STR_STATUS_NOAHMODULEUNREGISTRATION_SUPERMODULE_OK", "Desregistro de NOAH -> Supermódulo completado");
				retList.Add("STR_STATUS_NOAHUPDATE_FAILED", "Actualización ManufacturerID Noah -> Fallo");
				retList.Add("STR_STATUS_NOAHUPDATE_SUCCESSFUL", "Actualización ManufacturerID Noah -> Éxito");
				retList.Add("STR_STATUS_NOAH_UPDATE", "Actualización ManufacturerID Noah...");
				retList.Add("STR_STATUS_POSTINSTALL", "Ejecutando acción Post-Install...");
				retList.Add("STR_STATUS_POSTINSTALL_FAILURE", "Acción Post-Install ha fallado");
				retList.Add("STR_STATUS_POSTINSTALL_SUCCESS", "Acción Post-Install ejecutada con éxito");
				// Same {0} and {1} contract as the other tables: args (3, 10) give "Optimizando
				// instalación: paso 3 de 10".
				retList.Add("STR_STATUS_PRECOMPILEFILES", "Optimizando instalación: paso {0} de {1}");
				retList.Add("STR_STATUS_PRECOMPILEFILES_UNDO", "Borrando imágenes de la imagen de caché nativa: paso {0} de {1}");
				retList.Add("STR_STATUS_SCREENSAVERREGISTRATION", "Registrando protector de pantalla...");
				retList.Add("STR_STATUS_SCREENSAVERUNREGISTRATION", "Desregistrando protector de pantalla...");

				// Returned under code "1034"; the word in the text identifies this table.
				retList.Add("STR_TEST", "Testeo: ESPAÑOL seleccionado {0}");

				//Custom Actions - Messages
				retList.Add("STR_APPREGISTRATION_CHECK_FAILED", "La verificación del registro de la aplicación ha fallado.\nLa instalación continúa.");
				retList.Add("STR_APPREGISTRATION_EXCEPTION", "El desregistro de la aplicación ha fallado.\nLa desinstalación continúa.");
				// The support sentence here ends with {0}, so the argument comes last, as in the
				// French text.
				retList.Add("STR_APPREGISTRATION_EXCEPTION_ROLLBACK", "El registro de la aplicación ha fallado.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste por favor contacte con su soporte\nlocal {0}.");
				retList.Add("STR_APPREGISTRATION_FAILED", "Parece que el registro de la aplicación ha fallado.\nLa instalación continúa.");
				// Two arguments, as in the other tables: {0} is the item that was not found and
				// {1} goes into the support line.
				retList.Add("STR_APPREGISTRATION_NOFILE_ROLLBACK", "El registro de la aplicación ha fallado. No se ha podido encontrar {0}.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste por favor contacte con su soporte\nlocal {1}.");
				// {0} follows "una" inside the sentence, so the argument sits mid-sentence here as
				// well.
				retList.Add("STR_APPRUNNINGCHECK_APPOPEN", "Parece que hay una {0} ejecutándose.\nLa instalación tiene que cancelarse.");
				retList.Add("STR_APPRUNNINGCHECK_FAILED", "Por favor asegúrese de que {0} no se está ejecutando, de lo contrario\npuede ser que la instalación no se realice con exito.");
				retList.Add("STR_APPUNREGISTRATION_FAILED", "Parece que el desregistro de la aplicación ha fallado.\nLa desinstalación continúa.");
				retList.Add("STR_APPUNREGISTRATION_NOFILE", "El desregistro de la aplicación ha fallado.\nNo se ha podido encontrar {0}.\nLa desinstalación continúa.");
				retList.Add("STR_CHANGEARPINFO_FAILED", "La información ARP no se ha actualizado correctamente.\nLa instalación continúa.");
				retList.Add("STR_CLEANUPINSTALLATION_FAILED", "La limpieza de la instalación no se ha completado con éxito.\nEs posible que algunos de los logs de la instalación no estén presentes.");
				retList.Add("STR_CLEANUPUNINSTALLATION_FAILED", "La limpieza de la desinstalación no se ha realizado con éxito.\nPuede que permanezcan en el PC las actualizaciones de la web y los ficheros de caché.\nPuede que algunos de los ficheros de log no estén presentes.");
				retList.Add("STR_ENFORCEINSTALLDIRREQUIREMENTS_FAILED", "Ha ocurrido una excepción tratando de comprobar si la carpeta de instalación cumple los requisitos.\nLa instalación continúa.");
				retList.Add("STR_EXTRACTFINALSUBDIR_ROLLBACK", "Fallo al determinar el directorio de datos de la aplicación.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}.");
				retList.Add("STR_EXTRACTFINALSUBDIR_NO_ROLLBACK", "Fallo al determinar el directorio de datos de la aplicación.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}.");
				retList.Add("STR_GETUNIQUEINSTALLSUBDIR_FAILED", "Fallo al determinar el directorio de datos de la aplicación.\nLa instalación continúa.");
				retList.Add("STR_GRANTFILEACCESS_FAILED", "Por favor asegúrese de que el usuario \"Todos\" tiene permiso \"Control total\" en el fichero C:\\Windows\\Hipro.ini.");
				retList.Add("STR_INSTALLATION", "Instalación");
				retList.Add("STR_INSTALLDIR_REQ_NOT_MET", "La ruta de accesso a la carpeta de la instalación contiene un carácter no válido: #. Por favor cambia la carpeta de la instalación.\nLa instalación tiene que cancelarse.");
				retList.Add("STR_INSTALLUSBDRIVERS_FAILED", "El procedimiento de instalación del driver USB no se ha realizado con éxito.\n La instalación continúa.");
				retList.Add("STR_INSTALLUSBDRIVERS_INNER_FAILED", "Ha ocurrido un problema con la instalación de los drivers USB.\nLa instalación continúa.");
				retList.Add("STR_NOAHMODULEREGISTRATION_FAILED", "Parece que ha fallado el registro del módulo en Noah.\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nLa instalación continúa.");
				retList.Add("STR_NOAHMODULEREGISTRATION_ROLLBACK", "El registro en Noah ha fallado.\nPor favor reinicie su PC y reintente la instalación.\nNota: Este problema no debería afectar a la instalación independiente.\n\nSi el problema persiste contacte con su soporte local {0}.");
				retList.Add("STR_NOAHMODULEREGISTRATION_MODULE_FAILED", "Parece que ha fallado el registro del módulo en Noah (paso: módulo).\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nLa instalación continúa.");
				retList.Add("STR_NOAHMODULEREGISTRATION_SUPERMODULE_FAILED", "Parece que ha fallado el registro del supermódulo en Noah.\nSi {0} no funciona bajo Noah, por favor desinstale, reinicie su PC y reintente la instalación.\nLa instalación continúa.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_FAILED", "Parece que ha fallado la desregistración de Noah.\nLa instalación continúa.");
				retList.Add("STR_NOAHMODULUNEREGISTRATION_MODULE_FAILED", "Parece que ha fallado la desregistración de Noah (paso: módulo).\nLa instalación continúa.");
				retList.Add("STR_NOAHMODULEUNREGISTRATION_SUPERMODULE_FAILED", "Parece que ha fallado la desregistración de Noah (paso: supermódulo).\nLa instalación continúa.");
				retList.Add("STR_NOAHUPDATE_FILENOTFOUND_ROLLBACK", "No se ha podido encontrar el fichero UpdNoah.exe.\nPor favor reinicie su PC y reintente la instalación.\nNota: Este problema no debería afectar a la instalación independiente.\n\nSi el problema persiste contacte con su soporte local {0}.");
				retList.Add("STR_NOAHUPDATE_ROLLBACK", "La actualización del ManufacturerID Noah ha fallado.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste por favor contacte con su soporte\nlocal {0}.");
				retList.Add("STR_POSTINSTALL_FAILED", "El procedimiento Post-Install no se ha realizado con éxito.\nLa instalación continúa.");
				retList.Add("STR_POSTINSTALL_INNER_FAILED", "Ha habido un problema con la acción Post-Install.\nPor favor, contacte con su soporte local {0}.\nLa instalación continúa.");
				retList.Add("STR_PRECOMPILEFILES_FAILED", "La precompilación no se ha realizado con éxito.\nLa instalación continúa.");
				retList.Add("STR_PRECOMPILEFILES_FAILED_UNINST", "El borrado de las imágenes precompiladas no se ha realizado con éxito.\nLa desinstalación continúa.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED", "Ha ocurrido un problema en la precompilación, se cancelará el procedimiento de precompilación.\nLa instalación continúa.");
				retList.Add("STR_PRECOMPILEFILES_INNER_FAILED_UNINST", "Ha ocurrido un problema durante la eliminación de las imágenes precompiladas.\nLa desinstalación continúa.");
				retList.Add("STR_PRESETCOUNTRY_FAILED", "La preselección del país no se ha realizado con éxito.\nLa instalación continúa.");
				retList.Add("STR_PRESETDISTRIBUTORSETTINGS_FAILED", "Ha fallado la preselección de la clave de instalación.\nLa instalación continúa.");
				retList.Add("STR_PRESETINSTALLATIONTYPE_FAILED", "La preselección del tipo de instalación (Noah/independiente) no se ha realizado con éxito.\nLa instalación continúa.");
				retList.Add("STR_PRESETLANGUAGE_FAILED", "La preselección del lenguaje no se ha realizado con éxito.\nLa instalación continúa.");
				retList.Add("STR_RENAMEAPPVERSIONXML_FAILED", "No se ha podido renombrar el fichero appVersion.xml.\nLa instalación continúa.");
				retList.Add("STR_SCREENSAVERREGISTRATION_FAILED", "No se ha podido registrar el protector de pantalla.\nLa instalación continúa.");
				retList.Add("STR_SCREENSAVERUNREGISTRATION_FAILED", "No se ha podido desregistrar el protector de pantalla.\nLa instalación continúa.");
				retList.Add("STR_SCREENSAVERREGISTRATION_NOT_ACTIVATED", "El protector de pantalla no se ha podido activar automáticamente.\nPuede hacer esto manualmente en el 'Panel de Control' de Windows 'Propiedades de Pantalla' - 'Protector de pantalla'.\nLa instalación continúa.");
				retList.Add("STR_SETNOAHMODULEIDS_ROLLBACK", "No se han podido establecer los IDs del módulo de Noah.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}.");
				retList.Add("STR_UNIQUEINSTALLSUBDIR_REQ_NOT_MET", "El último subdirectorio del camino de instalación no es único. Por favor, elija un camino de instalación diferente.\nLa instalación tiene que cancelarse.");
				retList.Add("STR_VERIFYCOUNTRYSELECTION_FAILED", "La verificación de la selección de país no se ha realizado con éxito.\nLa instalación continúa.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_FAILED", "La verificación de la clave de instalación no se ha realizado con éxito.\nLa instalación continúa con los ajustes por defecto.");
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY", "La clave de instalación es desconocida.\nPor favor, introduzca una clave válida.");
				// No placeholder, so the text is returned as stored whether or not args are
				// passed.
				retList.Add("STR_VERIFYDISTRIBUTORSETTINGS_WRONGKEY_NONFULLUI", "La verificación de la clave de instalación no se ha realizado con éxito.\nLa instalación tiene que cancelarse.");
				retList.Add("STR_VERIFYINSTALLDIR_ROLLBACK", "Fallo al verificar el directorio de datos de la aplicación.\nLo sentimos pero la instalación debe cancelarse.\nPor favor reinicie el PC e inténtelo de nuevo.\n\nSi el problema persiste, por favor contacte con su soporte local {0}.");
				retList.Add("STR_VERIFYLANGUAGESELECTION_FAILED", "La verificación de la selección del lenguaje no se ha realizado con éxito.\nLa instalación continúa.");

				// The Spanish table is returned for registration under "1034".
				return retList;
			}

			#endregion

			#region Members

			/// <summary>
			/// The outer key is the language code string as read from the session, and each inner
			/// table maps message keys to templates. Set once in the constructor.
			/// </summary>
			private Dictionary<string, Dictionary<string, string>> _languageLists;
			/// <summary>
			/// Null until the first GetInstance call that succeeds. It is assigned only inside the
			/// lock, and only after the constructor has finished building every table.
			/// </summary>
			private static Resources _instance;
			/// <summary>
			/// A private, readonly lock object that only GetInstance locks on, so no outside code
			/// can hold it and delay creation of the tables.
			/// </summary>
			private static readonly object _locker = new object();

			#endregion

		}
		#endregion
	}
}
