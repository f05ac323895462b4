/*
 * Supplies the distributor tables and the allowed feature key list that
 * PresetDistributorSettingsAction inherits.
 */
using System.Collections.Generic;

namespace Norlebex.Installation.Actions.General.Cocoon.Base
{
    public class DistributorSettingsBase
    {

        /// <summary>
        /// Feature keys that may be carried over from a previous installation, separated by ';'. It
        /// holds one entry.
        /// </summary>
        public const string AllowedInstallationArguments = "AD-NOAH-Action";

        /// <summary>
        /// Maps a previous distributor name to its installation key. Names are matched exactly and
        /// case-sensitively, and each instance builds its own dictionaries.
        /// </summary>
        public readonly Dictionary<string, string> ElrotoDistributors = new Dictionary<string, string>
                                                                            {
                                                                                { "Elroto", "Elroto" },
                                                                                { "Ralviza", "L3N1A6SU" },
                                                                                { "NHS", "NH514LSU" },
                                                                                { "Alreza", "Y2014V01" }
                                                                            };

        /// <summary>
        /// Used in place of the Elroto table when the manufacturer is exactly "Argosy".
        /// </summary>
        public readonly Dictionary<string, string> ArgosyDistributors = new Dictionary<string, string>
                                                                            {
                                                                                { "ArgosyBrand", "Argosy" },
                                                                                { "Mitano", "ISTOKSAK" }
                                                                            };
    }
}
