/*
 * Formats strings and values in the invariant culture, so the output does not depend on the
 * current thread's culture. It also builds readable names for generic types by walking their type
 * arguments recursively.
 */
namespace Norlebex.Core
{
    using System;
    using System.Globalization;
    using System.Text;

    public static class Format
    {
        /// <summary>
        /// Tries to construct a formatted string via String.Format.
        /// </summary>
        /// <param name="culture">The culture used to construct the formatted string.</param>
        [StringFormatMethod("formatString")]
        public static bool TryFormat(this string formatString, CultureInfo culture, out string formattedString, params object[] args)
        {
            // The out value is set to the raw format string first, so on failure the caller still
            // gets the unformatted input. For example, "{0}-{1}" with a single argument throws
            // FormatException, returns false and leaves formattedString as "{0}-{1}".
            formattedString = formatString;
            try {
                formattedString = String.Format(culture, formatString, args);
            } catch (FormatException) {
                return false;
            } catch (ArgumentNullException) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Formats via String.Format in the Invariant Culture.
        /// </summary>
        [StringFormatMethod("str")]
        public static string Invariant(this string str, params object[] args)
        {
            // For example, "{0}".Invariant(1.5) yields "1.5" even when the current culture uses a
            // comma as the decimal separator.
            return String.Format(CultureInfo.InvariantCulture, str, args);
        }

        /// <summary>
        /// Formats via String.Format in the Invariant Culture but replaces any "nulls" in args with "&lt;null&gt;".
        /// </summary>
        [StringFormatMethod("str")]
        public static string InvariantMaskNulls(this string str, params object[] args)
        {
            // Nulls are replaced in the caller's params array itself, not in a copy, before the
            // array is passed to Invariant.
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == null) {
                    args[i] = "<null>";
                }
            }
            
            return Invariant(str, args);
        }

        public static string ToInvariantString(this bool b)
        {
            // Boolean.ToString takes no culture and always returns "True" or "False".
            return b.ToString();
        }

        public static string ToInvariantString(this int i)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToInvariantString(this long i)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToInvariantString(this double d)
        {
            return d.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToInvariantString(this short i)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToInvariantString(this DateTime dt, string format)
        {
            return dt.ToString(format, CultureInfo.InvariantCulture);
        }

        public static string GenericName(this Type type)
        {
            Guard.ArgumentNotNull(type, "type");

            StringBuilder sb = new StringBuilder();
            // A StringBuilder is shared across the recursion so that nested type arguments append
            // in place.
            GenericNameAccumulator(sb, type);
            return sb.ToString();
        }

        private static void GenericNameAccumulator(StringBuilder sb, Type type)
        {
            // Type.Name keeps the arity suffix. For example, Dictionary<string, List<int>> becomes
            // "Dictionary`2<String, List`1<Int32>>".
            sb.Append(type.Name);
            if (!type.IsGenericType) { return; }

            sb.Append("<");

            // The first flag puts ", " only between arguments, never before the first one.
            bool first = true;
            foreach (Type genericParameterType in type.GetGenericArguments())
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                GenericNameAccumulator(sb, genericParameterType);
                first = false;
            }

            sb.Append(">");
        }
    }
}
