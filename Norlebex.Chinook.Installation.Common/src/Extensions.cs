/*
 * Argument guards that throw on bad input and otherwise return the value unchanged, so a check and
 * an assignment fit in one expression. DebuggerStepThrough makes the debugger step over them.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Norlebex.Chinook.Installation.Common
{
    public static class Extensions
    {
        [DebuggerStepThrough]
        public static T ArgumentNotNull<T>(this T argumentValue, string argumentName)
            where T : class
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
            // A null string throws ArgumentNullException first and an empty one throws
            // ArgumentException; a whitespace-only string such as " " passes.
            argumentValue.ArgumentNotNull(argumentName);

            if (string.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "The provided String argument {0} must not be Null or Empty.", argumentName),
                    argumentName);
            }
            return argumentValue;
        }
    }
}
