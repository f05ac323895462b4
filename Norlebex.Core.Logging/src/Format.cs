/*
 * Formats with the invariant culture, so messages don't change with the current locale.
 */
using System.Globalization;

namespace Norlebex.Core.Logging
{
	internal static class Format
	{
		public static string Invariant(this string str, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, str, args);
		}
	}
}
