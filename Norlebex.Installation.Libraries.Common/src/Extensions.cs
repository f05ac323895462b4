/*
 * Guard-clause extensions that throw on a bad argument and otherwise return it unchanged, so a
 * check can be chained or used inline in an assignment.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Norlebex.Installation.Libraries.Common
{
    public static class Extensions
    {
        [DebuggerStepThrough]
        public static T ArgumentNotNull<T>(this T argumentValue, string argumentName) where T : class
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            return argumentValue;
        }

        [DebuggerStepThrough]
        public static string ArgumentNotNullOrEmpty(this string argumentValue, string argumentName)
        {
            // Null is rejected first with ArgumentNullException, so only an empty string reaches
            // the ArgumentException below; a whitespace-only string passes.
            argumentValue.ArgumentNotNull(argumentName);

            if (String.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "The provided string argument {0} must not be Null or Empty.", argumentName),
                    argumentName);
            }

            return argumentValue;
        }
    }
}
