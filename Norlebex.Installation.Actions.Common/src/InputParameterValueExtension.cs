/*
 * Converts raw string parameter values into booleans, integers or integer sequences using the
 * invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Norlebex.Installation.Actions.Common
{
    public static class InputParameterValueExtension
    {
        public static bool ToBoolean(this string value)
        {
            return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static int ToInteger(this string value)
        {
            return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static IEnumerable<int> ToEnumerableIntegers(this string value)
        {
            // Splits on commas only, so "1,2,3" yields 1, 2 and 3. The conversion runs lazily when
            // the sequence is enumerated, so a bad item throws then, not here.
            List<string> ints = value.Split(',').ToList();
            return ints.Select(i => System.Convert.ToInt32(i, CultureInfo.InvariantCulture));
        }
    }
}
