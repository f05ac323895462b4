using System;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using System.Windows.Forms;

namespace Norlebex.Chinook.Preparation
{
    /// <summary>
    /// Installer custom actions that preset COUNTRY from the previous installation's
    /// COUNTRY_INSTALLER value and later check the user's choice against a fixed list, falling back
    /// to US.
    /// </summary>
    public class Country
    {
        private const string Label = "@@@@ Custom Action CA_Preparation: ";

        //countries should be an unformatted string of the countries you support like this: "US;AU;NZ" and default should be a single country "US"

        private const string defaultCountry = "US";
        /// <summary>
        /// Semicolon-separated two-letter codes with no spaces. Matching is exact and
        /// case-sensitive, so "us" or " US" would be rejected and replaced by the default.
        /// </summary>
        private const string appSupportedCountries = "DZ;AR;AM;AU;AT;BH;BD;BE;BO;BA;BR;BN;BG;CA;CL;CN;CO;CR;HR;CY;CZ;DK;EC;EG;SV;EE;FI;FR;DE;GR;GT;HK;HU;IS;IN;ID;IE;IR;IQ;IL;IT;JM;JP;JO;KZ;KE;KW;LV;LB;LY;LT;LU;MK;MY;MT;MX;MA;NA;NL;NZ;NI;NO;OM;PK;PS;PA;PE;PH;PL;PT;QA;RO;RU;SA;RS;SG;SK;SI;ZA;KR;ES;LK;SD;SE;CH;SY;TW;TH;TT;TN;TR;AE;UA;GB;UY;US;UZ;VE;VN;YE";

        [CustomAction]
        public static ActionResult PresetCountry(Session session)
        {
            try
            {
                session.Log(Label + "Begin PresetCountry");

                // Empty or null when there was no previous installation. IsValidCountry then
                // returns false and the default is kept.
                string lastCountry_MSIProperty = session["COUNTRY_INSTALLER"];
                session.Log(Label + "Country setting from previous installation: " + lastCountry_MSIProperty);

                session.Log(Label + "Supported countries: " + appSupportedCountries);

                string country = Country.defaultCountry;
                session.Log(Label + "Default country: US");

                session.Log(Label + "Trying to get a country preset from a possible previous installation.");
                if (IsValidCountry(lastCountry_MSIProperty))
                {
                    country = lastCountry_MSIProperty;
                    session.Log(Label + "'" + lastCountry_MSIProperty + "' is a valid selection.");
                }
                else
                {
                    session.Log(Label + "'" + lastCountry_MSIProperty + "' is not a valid selection. Default is used.");
                }

                session.Log(Label + "Preset country: " + country);

                // Always written, so COUNTRY holds either the previous valid value or US when this
                // step completes.
                session["COUNTRY"] = country;

                session.Log(Label + "Successfully run PresetCountry.");
            }
            catch (Exception exc)
            {
                try
                {
                    session.Log(Label + "PresetCountry failed with exception: " + exc);
                    string info = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_PRESETCOUNTRY_FAILED", "Preselection of the country was not successful.\nThe installation continues.");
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

                session.Log(Label + "End PresetCountry");
            }

            // Reached only when the try block finished without an exception; the catch paths
            // return earlier.
            return ActionResult.Success;

        }

        /// <summary>
        /// Run after the country dialog so that a value typed or left blank in the combo box is
        /// replaced by US before it is used further.
        /// </summary>
        [CustomAction]
        public static ActionResult VerifyCountrySelection(Session session)
        //Make sure you have another custom action with the action "ContinueButton" so that it runs after the user has pressed Next in the dialog where the countrySelectionCombobox is):
        {
            try
            {
                session.Log(Label + "Begin VerifyCountrySelection");

                string countrySelection = session["COUNTRY"];
                session.Log(Label + "Current country setting: " + countrySelection);

                session.Log(Label + "Supported countries: " + appSupportedCountries);

                if (!IsValidCountry(countrySelection))
                {
                    session.Log(Label + "'" + countrySelection + "' is not a valid selection. Default is used.");
                    countrySelection = Country.defaultCountry;
                    // Overwritten only when invalid, so a valid user choice is never changed here.
                    session["COUNTRY"] = countrySelection;
                }
                else
                {
                    session.Log(Label + "'" + countrySelection + "' is a valid selection.");
                }

                session.Log(Label + "Successfully run VerifyCountrySelection.");
            }
            catch (Exception exc)
            {
                try
                {
                    session.Log(Label + "VerifyCountrySelection failed with exception: " + exc);
                    // Set before the localized message is fetched, so the default is in place even
                    // if showing the message throws.
                    session["COUNTRY"] = Country.defaultCountry;
                    string info = Chinook.Helpers.LocalizationHelper.GetLocalizedString(session, false, "STR_VERIFYCOUNTRYSELECTION_FAILED", "The verification of the country selection was not successful.\nThe installation continues.");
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

                session.Log(Label + "End VerifyCountrySelection");
            }

            return ActionResult.Success;

        }
        /// <summary>
        /// Exact, case-sensitive match against the fixed list. Null or empty input never matches
        /// because Split never yields null and the list has no empty entries.
        /// </summary>
        private static bool IsValidCountry(string proposedCountry)
        {
            foreach (string country in appSupportedCountries.Split(';'))
            {
                if (country == proposedCountry)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
