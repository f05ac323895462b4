/*
 * Adapts the raw installer session to ISession. At construction it decides once whether the action
 * runs deferred (commit, rollback or scheduled) or immediate. It then picks the translation
 * culture from the product language, then the session language, then en-US. Log calls go to the
 * installer log with a fixed prefix and a one-letter level. Property reads switch between session
 * properties and custom action data by mode, and message boxes are suppressed when the UI level
 * reads as none or cannot be determined.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;
using Session = Microsoft.Deployment.WindowsInstaller.Session;

namespace Norlebex.Installation.Actions.Common.Internal
{
    public class SessionWrapper : ISession
    {
        private const string CustomActionLoggingPrefix = "@@@@";
        /// <summary>
        /// UILevel 2 is the installer's no-UI level; this is the only value treated as a silent
        /// install.
        /// </summary>
        private const int UiLevelNone = 2;
        internal const string ProductLanguagePropertyName = "ProductLanguage";
        internal const string ProductNamePropertyName = "OrgProductName";
        internal const string UiLevelPropertyName = "UILevel";
        private static readonly CultureInfo FallbackCulture = CultureInfo.GetCultureInfo("en-US");

        private const string UnknownProductNameFallback = "The Product";
        private readonly IMessageBoxFactory _messageBoxFactory;
        private readonly IResourceManager _commonResourceManager;
        private readonly IResourceManager _resourceManager;
        private readonly Session _session;
        private readonly CultureInfo _currentCulture;
        private readonly RunningMode _mode;

        internal SessionWrapper(
            IMessageBoxFactory messageBoxFactory,
            IResourceManager commonResourceManager,
            IResourceManager resourceManager,
            Session session)
        {
            _messageBoxFactory = messageBoxFactory.ArgumentNotNull("messageBoxFactory");
            _commonResourceManager = commonResourceManager.ArgumentNotNull("commonResourceManager");
            _resourceManager = resourceManager.ArgumentNotNull("resourceManager");
            _session = session.ArgumentNotNull("session");

            // Any one of the commit, rollback or scheduled run modes means deferred execution,
            // where values must come from CustomActionData instead of session properties.
            if (session.GetMode(InstallRunMode.Commit) || session.GetMode(InstallRunMode.Rollback) || session.GetMode(InstallRunMode.Scheduled))
            {
                _mode = RunningMode.Deferred;
            }
            else
            {
                _mode = RunningMode.Immediate;
            }

            // This must come after the mode is set, because culture detection reads Mode to choose
            // its property source, and it logs through the already assigned session.
            _currentCulture = GetCultureInfoFromLanguageCode();
        }

        /// <summary>
        /// Wires in the real message box and the shared common resource manager, so callers supply
        /// only their own translations.
        /// </summary>
        public SessionWrapper(IResourceManager resourceManager, Session session)
            : this(new MessageBoxFactory(), ResourceManagerOwner.GetCommonResourceManager(), resourceManager, session)
        {
        }

        #region Public

        public void DebugFormat(string format, params object[] args)
        {
            Format("D", format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            Format("I", format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            Format("W", format, args);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Format("E", format, args);
        }

        /// <summary>
        /// The id and fallback text are logged before translating, so the log shows which message
        /// was meant whatever language is shown.
        /// </summary>
        public void Status(Localization.LocalizationId localizationId)
        {
            localizationId.ArgumentNotNull("localizationId");
            InfoFormat("Status: {0} ({1})", localizationId.Id, localizationId.FallbackText);
            string status = Translate(localizationId);
            _session.WriteStatus(status);
        }

        public void ShowMessage(Localization.LocalizationId localizationId, MessageIconType iconType, params object[] arguments)
        {
            localizationId.ArgumentNotNull("localizationId");
            InfoFormat("Show message: {0} ({1})", localizationId.Id, localizationId.FallbackText);

            // The silence check runs before translation and formatting, so a silent install never
            // formats the arguments.
            if (IsSilentInstallation())
            {
                WarnFormat("ShowMessage called but messages not displayed because of UI level. Message: {0} ({1})", localizationId.Id, localizationId.FallbackText);
                return;
            }

            string text = Translate(localizationId);
            string caption = CreateTranslatedDefaultCaption();
            // Arguments are applied to the translated text, so each translation must keep the
            // placeholders of the fallback text; a placeholder index beyond the arguments throws
            // FormatException.
            text = string.Format(CultureInfo.InvariantCulture, text, arguments);
            _messageBoxFactory.ShowMessageBox(text, caption, MessageBoxButtons.OK, iconType.ToMessageBoxIcon());
        }

        public RunningMode Mode
        {
            get { return _mode; }
        }

        public string GetSessionData(string key)
        {
            return _session[key];
        }

        public bool TryGetSessionData(string key, out string data)
        {
            // Any exception from the property read is reported as not found with null data instead
            // of being thrown.
            try
            {
                data = _session[key];
                return true;
            }
            catch (Exception)
            {
                data = null;
                return false;
            }
        }

        public void SetSessionData(string key, string newValue)
        {
            _session[key] = newValue;
        }

        public bool TryGetCustomActionData(string key, out string data)
        {
            // Unlike TryGetSessionData, this does not catch exceptions; only an absent key yields
            // false.
            return _session.CustomActionData.TryGetValue(key, out data);
        }

        public string GetCustomActionData(string key)
        {
            return _session.CustomActionData[key];
        }

        #endregion Public

        #region Private

        private void Format(string level, string format, params object[] args)
        {
            // Without arguments the text is logged as it is, so braces in a plain message do not
            // throw. For example, ("Begin custom action {0}", "Foo") becomes "Begin custom action
            // Foo".
            string formattedString = (args.Length > 0) ? string.Format(CultureInfo.InvariantCulture, format, args) : format;
            // The resulting log line looks like "@@@@ D: Begin custom action Foo", giving every
            // line from these actions a common searchable marker.
            _session.Log("{0} {1}: {2}", CustomActionLoggingPrefix, level, formattedString);
        }

        /// <summary>
        /// Immediate mode reads UILevel from session properties. Deferred mode needs it passed in
        /// custom action data, and its absence counts as silent. An unparsable value also counts as
        /// silent, so messages are shown only when the level is known and is not 2.
        /// </summary>
        private bool IsSilentInstallation()
        {
            string uiLevelString;
            if (Mode == RunningMode.Immediate)
            {
                uiLevelString = GetSessionData(UiLevelPropertyName);
            }
            else
            {
                if (!TryGetCustomActionData(UiLevelPropertyName, out uiLevelString))
                {
                    WarnFormat("Property {0} missing in CustomActionData", UiLevelPropertyName);
                    return true;
                }
            }

            int uiLevel;
            if (int.TryParse(uiLevelString, NumberStyles.Integer, CultureInfo.InvariantCulture, out uiLevel))
            {
                // Example: UILevel "5" parses to 5, which is not 2, so the message is shown; "2"
                // suppresses it.
                return uiLevel == UiLevelNone;
            }
            WarnFormat("Property {0} cannot be interpreted: {1}", UiLevelPropertyName, uiLevelString);
            return true;
        }

        /// <summary>
        /// Builds the caption as the product name plus the translated word for installation, for
        /// example "Foo Instalación" under a Spanish culture. The product name falls back to a
        /// fixed text when it is absent (deferred) or its read throws (immediate).
        /// </summary>
        private string CreateTranslatedDefaultCaption()
        {
            string productName;
            if (Mode == RunningMode.Deferred)
            {
                if (!TryGetCustomActionData(ProductNamePropertyName, out productName))
                {
                    WarnFormat("Property '{0}' for product name not given. Use Fallback {1}", ProductNamePropertyName, UnknownProductNameFallback);
                    productName = UnknownProductNameFallback;
                }
            }
            else
            {
                try
                {
                    productName = GetSessionData(ProductNamePropertyName);
                }
                catch (Exception exception)
                {
                    ErrorFormat("Could not read product name from property {0}. Error {1}. Use fallback value {2}", ProductNamePropertyName, exception, UnknownProductNameFallback);
                    productName = UnknownProductNameFallback;
                }
            }
            string installation = _commonResourceManager.Translate(LocalizationIds.Installation, _currentCulture);
            return productName + " " + installation;
        }

        private string Translate(Localization.LocalizationId localizationId)
        {
            return _resourceManager.Translate(localizationId, _currentCulture);
        }

        /// <summary>
        /// Uses ProductLanguage from the mode's source first, then the session's Language when that
        /// is missing or not an integer, then en-US when the code is 0 or unknown. For example,
        /// "1031" gives de-DE, whose two-letter name "de" selects the German resource set.
        /// </summary>
        private CultureInfo GetCultureInfoFromLanguageCode()
        {
            string languageCode;
            if (Mode == RunningMode.Deferred)
            {
                if (!TryGetCustomActionData(ProductLanguagePropertyName, out languageCode))
                {
                    languageCode = null;
                }
            }
            else
            {
                languageCode = GetSessionData(ProductLanguagePropertyName);
            }

            int languageCodeId;
            // An empty string falls through to the session language just like a missing property.
            if (string.IsNullOrEmpty(languageCode) || !int.TryParse(languageCode, out languageCodeId))
            {
                DebugFormat("Product language {0} not available or parseable, use language property", languageCode);
                languageCodeId = _session.Language;
            }

            if (languageCodeId == 0)
            {
                DebugFormat("No language code. Use fallback culture: {0}", FallbackCulture);
                return FallbackCulture;
            }

            try
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(languageCodeId);
                DebugFormat("Culture: {0}", culture);
                return culture;
            }
            catch (CultureNotFoundException)
            {
                WarnFormat("Culture not found with code {0}", languageCodeId);
                return FallbackCulture;
            }
        }

        #endregion Private
    }
}
