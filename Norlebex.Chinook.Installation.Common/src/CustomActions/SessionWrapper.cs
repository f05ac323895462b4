/*
 * Adapts the raw Windows Installer session to ISession. The constructor decides once whether the
 * action runs deferred and picks the display culture; both stay fixed for the life of the wrapper.
 * In deferred mode, language, UI level and product name are read from CustomActionData; otherwise
 * they come from session properties. Log calls go to the installer log as "Level:message". Status
 * texts and message boxes are translated with the action's own resource manager, while the caption
 * word comes from the shared common manager.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Microsoft.Deployment.WindowsInstaller;

using Norlebex.Chinook.Installation.Common.CustomActions.Internal;
using Norlebex.Chinook.Installation.Common.Localization;

namespace Norlebex.Chinook.Installation.Common.CustomActions
{
    public class SessionWrapper : ISession
    {
        /// <summary>
        /// A UILevel that parses to this value counts as a silent install; any other parsed number
        /// lets message boxes appear.
        /// </summary>
        private const int UiLevelNone = 2;
        internal const string ProductLanguagePropertyName = "ProductLanguage";
        internal const string ProductNamePropertyName = "OrgProductName";
        internal const string UiLevelPropertyName = "UILevel";
        private const string UnknownProductNameFallback = "UNKNOWN PRODUCT";
        /// <summary>
        /// Used when no usable language code exists, or when the code names no culture known to
        /// .NET.
        /// </summary>
        private static readonly CultureInfo FallbackCulture = CultureInfo.GetCultureInfo("en-US");

        private readonly IMessageBoxFactory _messageBoxFactory;
        private readonly IResourceManager _commonResourceManager;
        private readonly IResourceManager _resourceManager;

        private readonly Session _session;

        private readonly CultureInfo _currentCulture;

        /// <summary>
        /// All arguments must be non-null. IsDeferred has to be set before
        /// GetCultureInfoFromLanguageCode runs, because that method uses it to choose its data
        /// source.
        /// </summary>
        internal SessionWrapper(
            IMessageBoxFactory messageBoxFactory, IResourceManager commonResourceManager, IResourceManager resourceManager, Session session)
        {
            _messageBoxFactory = messageBoxFactory.ArgumentNotNull("messageBoxFactory");
            _commonResourceManager = commonResourceManager.ArgumentNotNull("commonResourceManager");
            _resourceManager = resourceManager.ArgumentNotNull("resourceManager");
            _session = session.ArgumentNotNull("session");

            // Scheduled, commit and rollback are the deferred execution phases; any other mode is
            // treated as immediate.
            IsDeferred = session.GetMode(InstallRunMode.Scheduled) || session.GetMode(InstallRunMode.Commit) ||
                         session.GetMode(InstallRunMode.Rollback);

            _currentCulture = GetCultureInfoFromLanguageCode();
        }

        /// <summary>
        /// Uses real message boxes and the shared common translations.
        /// </summary>
        public SessionWrapper(IResourceManager resourceManager, Session session)
            : this(new MessageBoxFactory(), ResourceManagerOwner.GetCommonResourceManager(), resourceManager, session)
        {
        }

        public void Debug(string message)
        {
            Format("Debug", message);
        }

        public void DebugFormat(string format, params object[] args)
        {
            Format("Debug", format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            Format("Info", format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            Format("Warn", format, args);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Format("Error", format, args);
        }

        public void Status(LocalizationId localizationId)
        {
            localizationId.ArgumentNotNull("localizationId");

            InfoFormat("Status: {0} ({1})", localizationId.Id, localizationId.FallbackText);
            // The id and fallback are logged untranslated first, so the installer log stays
            // readable whatever the culture.
            var translatedText = Translate(localizationId);
            _session.WriteStatus(translatedText);
        }

        public bool IsDeferred { get; private set; }

        public string GetSessionData(string key)
        {
            return _session[key];
        }

        public bool TryGetCustomActionData(string key, out string data)
        {
            // Returns false for a missing key instead of throwing; callers use this to fall back.
            return _session.CustomActionData.TryGetValue(key, out data);
        }

        public void ShowMessage(LocalizationId localizationId, MessageIconType iconType)
        {
            localizationId.ArgumentNotNull("localizationId");

            InfoFormat("Show message: {0} ({1})", localizationId.Id, localizationId.FallbackText);
            // The silence check runs before any translation, so a silent install only logs a
            // warning and never builds the caption.
            if (IsSilentInstallation())
            {
                WarnFormat(
                    "ShowMessage called but messages not displayed because of UI level. Message: {0} ({1})",
                    localizationId.Id,
                    localizationId.FallbackText);
                return;
            }

            var translatedText = Translate(localizationId);
            // Example caption in a German culture: "<product> Installation"; with no product name
            // available: "UNKNOWN PRODUCT Installation".
            var caption = CreateTranslatedDefaultCaption();

            // There is only an OK button, so the dialog result is not needed.
            _messageBoxFactory.ShowMessageBox(translatedText, caption, MessageBoxButtons.OK, iconType.ToMessageBoxIcon());
        }

        public string GetCustomActionData(string key)
        {
            // Unlike TryGetCustomActionData, this offers no fallback for a missing key.
            return _session.CustomActionData[key];
        }

        private void Format(string level, string format, params object[] args)
        {
            // Without arguments the text is used verbatim, so braces are not parsed: Debug("a
            // {b}") logs "Debug:a {b}" instead of throwing a FormatException.
            var message = args.Length > 0 ? string.Format(CultureInfo.InvariantCulture, format, args) : format;
            _session.Log("{0}:{1}", level, message);
        }

        private bool IsSilentInstallation()
        {
            string uiLevelString;

            // Immediate actions read the UILevel property. Deferred actions need it in
            // CustomActionData, and if it is missing the install is treated as silent, so no
            // dialog can block an unattended run.
            if (!IsDeferred)
            {
                uiLevelString = GetSessionData(UiLevelPropertyName);
            }
            else if (!TryGetCustomActionData(UiLevelPropertyName, out uiLevelString))
            {
                WarnFormat("Property {0} missing in CustomActionData", UiLevelPropertyName);
                return true;
            }

            int uiLevel;
            // Examples: "5" gives false and the message is shown; "2" gives true; null or "abc"
            // fails to parse, logs a warning and counts as silent.
            if (int.TryParse(uiLevelString, out uiLevel))
            {
                return uiLevel == UiLevelNone;
            }

            WarnFormat("Property {0} cannot be interpreted: {1}", UiLevelPropertyName, uiLevelString);
            return true;
        }

        private string CreateTranslatedDefaultCaption()
        {
            string productName;
            // Deferred mode falls back quietly to the constant when the key is missing. Immediate
            // mode catches any failure while reading the property and logs it as an error before
            // using the same fallback.
            if (IsDeferred)
            {
                if (!TryGetCustomActionData(ProductNamePropertyName, out productName))
                {
                    WarnFormat(
                        "Property '{0}' for product name not given. Use Fallback {1}",
                        ProductNamePropertyName,
                        UnknownProductNameFallback);
                    productName = UnknownProductNameFallback;
                }
            }
            else
            {
                try
                {
                    productName = GetSessionData(ProductNamePropertyName);
                }
                catch (Exception ex)
                {
                    ErrorFormat(
                        "Could not read product name from property {0}. Error {1}. Use fallback value {2}",
                        ProductNamePropertyName,
                        ex,
                        UnknownProductNameFallback);
                    productName = UnknownProductNameFallback;
                }
            }

            // Uses the same culture as the message text, so the whole dialog is in one language
            // when both managers have translations for it.
            var installationCaption = _commonResourceManager.Translate(LocalizationIds.Installation, _currentCulture);

            return productName + " " + installationCaption;
        }

        private string Translate(LocalizationId localizationId)
        {
            return _resourceManager.Translate(localizationId, _currentCulture);
        }

        private CultureInfo GetCultureInfoFromLanguageCode()
        {
            string productLanguageAsString;
            if (IsDeferred)
            {
                // A missing key is treated like an empty value and leads to the session's Language
                // below.
                if (!TryGetCustomActionData(ProductLanguagePropertyName, out productLanguageAsString))
                {
                    productLanguageAsString = null;
                }
            }
            else
            {
                productLanguageAsString = GetSessionData(ProductLanguagePropertyName);
            }

            int productLanguageAsId;
            // The value is a numeric language code. For example, "1031" gives culture de-DE, while
            // an empty or non-numeric value falls back to the session's Language.
            if (string.IsNullOrEmpty(productLanguageAsString) || !int.TryParse(productLanguageAsString, out productLanguageAsId))
            {
                DebugFormat("Product language {0} not available or parseable, use language property", productLanguageAsString);
                productLanguageAsId = _session.Language;
            }

            // Zero means no language is known, so en-US is used instead of asking CultureInfo.
            if (productLanguageAsId == 0)
            {
                DebugFormat("No language code. Use fallback culture: {0}", FallbackCulture);
                return FallbackCulture;
            }

            try
            {
                // An unknown code throws CultureNotFoundException, which is caught and mapped to
                // the fallback culture.
                var culture = CultureInfo.GetCultureInfo(productLanguageAsId);
                DebugFormat("Culture: {0}", culture);
                return culture;
            }
            catch (CultureNotFoundException)
            {
                WarnFormat("Culture not found with code {0}", productLanguageAsId);
                return FallbackCulture;
            }
        }
    }
}
