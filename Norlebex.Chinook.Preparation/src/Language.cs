/*
 * Installer custom actions that choose the LANGUAGE property and check it against the
 * semicolon-separated list in the appSupportedLanguages property. PresetLanguage tries three
 * sources in order: the language from a previous installation (LANGUAGE_INSTALLER), then a culture
 * mapped from the short code in LANGUAGE_IPFG, then en-US. VerifyLanguageSelection runs after the
 * user picks a language and replaces any value not in the list with en-US. Both use
 * IsValidLanguage for the exact-match test. On an exception, each logs it, shows an information
 * dialog and returns SkipRemainingActions.
 */
using System;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using System.Windows.Forms;

namespace Norlebex.Chinook.Preparation
{
    public class Language
    {
        private const string Label = "@@@@ Custom Action CA_Preparation: ";

        //languages should be an unformatted string of the languages you support like this: "en-US;es-ES;zh-TW" and default should be a single language "en-US"
        const string DefaultLanguage = "en-US";

        [CustomAction]
        public static ActionResult PresetLanguage(Session session)
        //add a custom action in UI Sequence "PresetLanguage" to the properties "AppSupportedLanguages", "LANGUAGE_IPFG" and "LANGUAGE". The Executable time has to be "immediate". Set its condition to the value 2 for the "Continue" checkbox.
        {
            try
            {
                session.Log(Label + "Begin PresetLanguage");

                string iPFGLanguage_MSIProperty = session["LANGUAGE_IPFG"];
                session.Log(Label + "iPFG Language setting: " + iPFGLanguage_MSIProperty);

                string lastLanguage_MSIProperty = session["LANGUAGE_INSTALLER"];
                session.Log(Label + "Language setting from previous installation: " + lastLanguage_MSIProperty);

                // Windows Installer property names are case-sensitive, so this reads only the
                // property spelled exactly "appSupportedLanguages".
                string appSupportedLanguages = session["appSupportedLanguages"];
                session.Log(Label + "Supported languages: " + appSupportedLanguages);

                // en-US is the final fallback and is written without being checked against
                // appSupportedLanguages.
                string language = DefaultLanguage;
                session.Log(Label + "Default language: en-US");

                session.Log(Label + "Trying to get a language preset from a possible previous installation.");
                // The empty check matters because IsValidLanguage counts an empty list entry, such
                // as the one an empty list produces, as a match for an empty proposal.
                if (IsValidLanguage(lastLanguage_MSIProperty, appSupportedLanguages) && !string.IsNullOrEmpty(lastLanguage_MSIProperty))
                {
                    language = lastLanguage_MSIProperty;
                    session.Log(Label + "'" + lastLanguage_MSIProperty + "' is a valid selection.");
                }
                else
                {
                    session.Log(Label + "'" + lastLanguage_MSIProperty + "' is not a valid selection.");
                    session.Log(Label + "Trying to get a language preset from a possible iPFG setting.");
                    // Maps short iPFG codes to the culture names expected in
                    // appSupportedLanguages. Some codes differ from the culture prefix: "no"
                    // becomes "nb-NO", and "zh-CHS" and "zh-CHT" become "zh-CN" and "zh-TW".
                    string[,] ipfg2language = new string[28, 2] {
            {"ar", "ar-JO"},
            {"bg", "bg-BG"},
            {"cs", "cs-CZ"},
            {"da", "da-DK"},
            {"nl", "nl-NL"},
            {"en", "en-US"},
            {"fi", "fi-FI"},
            {"fr", "fr-FR"},
            {"de", "de-DE"},
            {"el", "el-GR"},
            {"id", "id-ID"},
            {"it", "it-IT"},
            {"ja", "ja-JP"},
            {"ko", "ko-KR"},
            {"hu", "hu-HU"},
            {"no", "nb-NO"},
            {"fa", "fa-IR"},
            {"pl", "pl-PL"},
            {"pt", "pt-BR"},
            {"ro", "ro-RO"},
            {"ru", "ru-RU"},
            {"sl", "sl-SI"},
            {"es", "es-ES"},
            {"sv", "sv-SE"},
            {"th", "th-TH"},
            {"tr", "tr-TR"},
            {"zh-CHS", "zh-CN"},
            {"zh-CHT", "zh-TW"}
            };
                    bool found = false;
                    int i = 0;
                    // Scans rows 0 to 27 and stops at the first row whose code matches and whose
                    // culture is supported. Example: LANGUAGE_IPFG "pt" with list "en-US;pt-BR"
                    // sets pt-BR at row 18. With list "en-US", that row is logged as invalid and
                    // language stays en-US. A code that is not in the table matches no row and
                    // also leaves en-US.
                    do
                    {
                        if (ipfg2language[i, 0] == iPFGLanguage_MSIProperty)
                        {
                            if (IsValidLanguage(ipfg2language[i, 1], appSupportedLanguages))
                            {
                                language = ipfg2language[i, 1];
                                session.Log(Label + "'" + iPFGLanguage_MSIProperty + "' converts to '" + language + "'. This is a valid selection.");
                                found = true;
                            }
                            else
                            {
                                session.Log(Label + "'" + ipfg2language[i, 1] + "' is not a valid selection. Default is used.");
                            }
                        }
                        i += 1;
                    }
                    while (!(i > ipfg2language.GetUpperBound(0) || found == true));
                }
                session.Log(Label + "Preset language: " + language);

                // This overwrites any earlier LANGUAGE value on every path that reaches it.
                session["LANGUAGE"] = language;

                session.Log(Label + "Successfully run PresetLanguage.");
            }
            catch (Exception exc)
            {
                // The inner try keeps a failure while logging or showing the dialog from escaping.
                // LANGUAGE keeps whatever value it had before the exception.
                try
                {
                    session.Log(Label + "PresetLanguage failed with exception: " + exc);
                    string info = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_PRESETLANGUAGE_FAILED", "Preselection of the language was not successful.\nThe installation continues.");
                    session.Log(Label + "Dialog shows information: " + info);
                    Chinook.Helpers.MessageHelper.ShowMessage(session, false, info, MessageBoxIcon.Information);
                    return ActionResult.SkipRemainingActions; // Don't throw an exception. Let the installation proceed with the default selection as described in agent properties.
                }
                catch
                {
                    return ActionResult.SkipRemainingActions; // Don't throw an exception. Let the installation proceed with the default selection as described in agent properties.
                }
            }
            finally
            {

                session.Log(Label + "End PresetLanguage");
            }

            return ActionResult.Success;

        }

        [CustomAction]
        public static ActionResult VerifyLanguageSelection(Session session)
        //Make sure you have another custom action with the action "ContinueButton" so that it runs after the user has pressed Next in the dialog where the languageSelectionCombobox is):
        {
            try
            {
                session.Log(Label + "Begin VerifyLanguageSelection");

                string languageSelection = session["LANGUAGE"];
                session.Log(Label + "Current language setting: " + languageSelection);

                string appSupportedLanguages = session["appSupportedLanguages"];
                session.Log(Label + "Supported languages: " + appSupportedLanguages);

                // The comparison is exact and case-sensitive, so a value like "EN-US" or "en" is
                // not accepted and is replaced with en-US.
                if (!IsValidLanguage(languageSelection, appSupportedLanguages))
                {
                    session.Log(Label + "'" + languageSelection + "' is not a valid selection. Default is used.");
                    languageSelection = DefaultLanguage;
                    session["LANGUAGE"] = languageSelection;
                }
                else
                {
                    session.Log(Label + "'" + languageSelection + "' is a valid selection.");
                }

                session.Log(Label + "Successfully run VerifyLanguageSelection.");
            }
            catch (Exception exc)
            {
                try
                {
                    session.Log(Label + "VerifyLanguageSelection failed with exception: " + exc);
                    // This is set before the dialog, so LANGUAGE holds the default even if showing
                    // the message throws.
                    session["LANGUAGE"] = DefaultLanguage;
                    string info = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_VERIFYLANGUAGESELECTION_FAILED", "The verification of the language selection was not successful.\nThe installation continues.");
                    session.Log(Label + "Dialog shows information: " + info);
                    Chinook.Helpers.MessageHelper.ShowMessage(session, false, info, MessageBoxIcon.Information);
                    return ActionResult.SkipRemainingActions; // Don't throw an exception. Let the installation proceed with the default selection as described in agent properties.
                }
                catch
                {
                    return ActionResult.SkipRemainingActions; // Don't throw an exception. Let the installation proceed with the default selection as described in agent properties.
                }
            }
            finally
            {

                session.Log(Label + "End VerifyLanguageSelection");
            }

            return ActionResult.Success;

        }

        /// <summary>
        /// Splits the list on ';' and compares each entry with ==, so matching is ordinal and
        /// case-sensitive, and an entry with surrounding spaces never matches. An empty entry, from
        /// an empty list or a doubled ';', matches an empty proposal. A null list throws, and the
        /// callers' catch blocks turn that into SkipRemainingActions.
        /// </summary>
        private static bool IsValidLanguage(string proposedLanguage, string appSupportedLanguages)
        {
            foreach (string language in appSupportedLanguages.Split(';'))
            {
                if (language == proposedLanguage)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
