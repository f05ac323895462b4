/*
 * Chooses the UI culture. The constructor builds a sorted list of supported specific cultures from
 * the installation config. GetLanguage first resolves the installation language, falling back to
 * en-US when it is neutral or unsupported. It then prefers the language saved in app settings,
 * unless the installation config was written after app settings were last modified; in that case
 * the saved value is removed and the installation language wins. SetLanguage stores the saved
 * value that later GetLanguage calls read.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Norlebex.Core;
    using Norlebex.Core.Logging;
    using Norlebex.Core.Settings;

    /// <summary>
    /// Handles informations regarding the language of this application
    /// </summary>
    public sealed class CultureInfoManager : ICultureInfoManager
    {
        private readonly IInfrastructureEnvironment _environment;
        private readonly IAppSettingsControl _appSettingsControl;
        /// <summary>
        /// Filled only in the constructor, it is never empty afterwards and stays sorted by
        /// NativeName.
        /// </summary>
        private readonly List<CultureInfo> _supportedLanguages = new List<CultureInfo>();
        /// <summary>
        /// It is added to SupportedLanguages only when no configured culture qualifies, so it can
        /// be returned even when the list does not contain it.
        /// </summary>
        public static readonly CultureInfo FallbackCultureInfo = CultureInfo.CreateSpecificCulture("en-US");
        private readonly ILogService _logService;

        public CultureInfoManager(
            [LogServiceName] ILogService logService,
            IAppSettingsControl appSettingsControl,
            IInfrastructureEnvironment environment)
        {
            _logService = Guard.ArgumentNotNull(logService, "logService");
            _appSettingsControl = Guard.ArgumentNotNull(appSettingsControl, "appSettingsControl");
            _environment = Guard.ArgumentNotNull(environment, "environment");
            InitializeSupportedLanguages();
        }

        /// <summary>
        /// Not read-only: each call re-reads settings and may remove the saved language.
        /// </summary>
        public CultureInfo GetLanguage()
        {
            var installationLanguage = GetInstallationLanguage();
            var finalCultureInfo = CalculateFinalLanguage(installationLanguage);
            return finalCultureInfo;
        }

        public bool SetLanguage(CultureInfo language)
        {
            // Only the culture name is stored, e.g. "de-DE"; the handler's result is returned as
            // is. A null language throws here.
            return _appSettingsControl.AppSettingsHandler.SetStringValues("Localization.Language", language.Name);
        }

        public CultureInfo FallbackLanguage { get { return FallbackCultureInfo; } }

        public IEnumerable<CultureInfo> SupportedLanguages { get { return _supportedLanguages; } }

        private void InitializeSupportedLanguages()
        {
            var applicationSupportedLanguagesString = _environment.GetSupportedApplicationLanguageCodes();
            if (!String.IsNullOrEmpty(applicationSupportedLanguagesString))
            {
                var cultureStrings = applicationSupportedLanguagesString.Split(';');
                foreach (var cultureString in cultureStrings)
                {
                    // CultureInfo.GetCultureInfo throws for unknown names, and nothing catches
                    // that here, so one bad entry stops construction.
                    var ci = CultureInfo.GetCultureInfo(cultureString);
                    // Neutral cultures such as "de" are skipped; only specific ones such as
                    // "de-DE" are kept.
                    if (!ci.IsNeutralCulture)
                        _supportedLanguages.Add(ci);
                }
            }
            if (_supportedLanguages.Count == 0)
            {
                _logService.ErrorFormat("No supportet languages found!");
                _logService.WarnFormat("Adding FallbackCulture '{0}' to SupportedLanguages", FallbackLanguage);
                _supportedLanguages.Add(FallbackLanguage);
            }

            // The lambda compares its first argument with its second, so the order is ascending by
            // NativeName, ignoring case, under the current culture.
            _supportedLanguages.Sort((y, x) => String.Compare(y.NativeName, x.NativeName, true, CultureInfo.CurrentCulture));
        }

        private CultureInfo GetInstallationLanguage()
        {
            var installationCultureString = _environment.GetInstallationApplicationLanguage();
            // An unknown installation culture name throws here; only the saved-setting path below
            // catches that.
            var installationCultureInfo = CultureInfo.GetCultureInfo(installationCultureString);
            if (installationCultureInfo.IsNeutralCulture)
            {
                _logService.ErrorFormat("Installation language {0} is a neutral culture. Using fallback culture {1}!", installationCultureInfo, FallbackLanguage);
                return FallbackLanguage;
            }
            // CultureInfo equality compares by name, so a culture from GetCultureInfo matches a
            // list entry with the same name.
            if (!_supportedLanguages.Contains(installationCultureInfo))
            {
                _logService.ErrorFormat("Installation language {0} is a not supported. Using fallback culture {1}!", installationCultureInfo, FallbackLanguage);
                return FallbackLanguage;
            }

            return installationCultureInfo;
        }

        private CultureInfo CalculateFinalLanguage(CultureInfo installationLanguage)
        {
            // Example: the installation config was rewritten after app settings were last saved,
            // so the user's earlier choice is discarded.
            if (IsInstallationLanguageNewerThenLastSavedSettings())
            {
                _logService.DebugFormat("Installation is new. Resetting language set in app.setttings and use installation language {0}.", installationLanguage);
                _appSettingsControl.AppSettingsHandler.RemoveValue("Localization.Language");
                return installationLanguage;
            }

            string language;
            if (!_appSettingsControl.AppSettingsHandler.TryGetStringValue("Localization.Language", out language))
            {
                _logService.DebugFormat("No language defined in app.settings. Use installation language {0}.", installationLanguage);
                return installationLanguage;
            }

            try
            {
                var ci = CultureInfo.GetCultureInfo(language);
                if (ci.IsNeutralCulture)
                {
                    _logService.ErrorFormat("App.settings: language {0} is a neutral culture. Use installation language {1}.", ci, installationLanguage);
                    return installationLanguage;
                }
                if (!_supportedLanguages.Contains(ci))
                {
                    _logService.ErrorFormat("App.settings: language {0} is a not supported. Use installation culture {1}.", ci, installationLanguage);
                    return installationLanguage;
                }

                return ci;
            }
            catch (ArgumentException)
            {
                _logService.ErrorFormat("Could not get culture info from language setting {0}. Use installation language {1}.", language, installationLanguage);
                return installationLanguage;
            }
        }

        /// <summary>
        /// The comparison is strict, so equal timestamps keep the saved choice.
        /// </summary>
        private bool IsInstallationLanguageNewerThenLastSavedSettings()
        {
            var installationDate = _environment.LastAppSettingsSaveTime;
            var appSettingsDate = _appSettingsControl.DateLastModified;
            var compareResult = installationDate.CompareTo(appSettingsDate);
            return compareResult > 0;
        }
    }
}
