/*
 * Formats a string with the invariant culture, so numbers and dates print the same on every
 * machine locale.
 */
using System.Globalization;

namespace Norlebex.Installation.Libraries.Common
{
    public static class Format
    {
        public static string Invariant(string formatString, params object[] parameters)
        {
            return System.String.Format(CultureInfo.InvariantCulture, formatString, parameters);
        }
    }
}
