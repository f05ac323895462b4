/*
 * Internal helpers: Invariant formats a string with the invariant culture, and ArgumentNotNull
 * throws ArgumentNullException on null or otherwise returns the value, so a constructor can check
 * and assign in one line.
 */
using System;
using System.Globalization;
using System.Diagnostics;

namespace Norlebex.Core.IoC
{
	internal static class Extensions
	{
		internal static string Invariant(this string str, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, str, args);
		}


		[DebuggerStepThrough]
		internal static T ArgumentNotNull<T>(this T argumentValue, string argumentName) where T : class
		{
			if(argumentValue == null)
			{
				throw new ArgumentNullException(argumentName);
			}

			return argumentValue;
		}
	}
}
