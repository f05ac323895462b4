/*
 * Null check usable inline in assignments: throws ArgumentNullException with the given name,
 * otherwise returns the same reference.
 */
using System;
using System.Diagnostics;

namespace Norlebex.Core.Settings.Internal
{
    static class Guard
    {
        [DebuggerStepThrough]
        internal static T ArgumentNotNull<T>(this T argumentValue, string argumentName) where T : class
        {
            if (argumentValue == null)
                throw new ArgumentNullException(argumentName);

            return argumentValue;
        }
    }
}
