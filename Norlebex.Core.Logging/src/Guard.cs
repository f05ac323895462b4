using System;
using System.Diagnostics;

namespace Norlebex.Core.Logging
{
	internal static class Guard
	{
		/// <summary>
		/// Returns the argument so a check can be made inline in an assignment.
		/// </summary>
		[DebuggerStepThrough]
		public static string ArgumentNotNullOrEmpty(this string argumentValue, string argumentName)
		{
			ArgumentNotNull(argumentValue, argumentName);

			// Null has already been rejected at this point, so only the empty string still reaches
			// this check.
			if (string.IsNullOrEmpty(argumentValue))
				throw new ArgumentException(Format.Invariant("The provided String argument {0} must not be Null or Empty.", argumentName), argumentName);

			return argumentValue;
		}

		/// <summary>
		/// Guards the method argument against Null. If the value is Null an ArgumentNullException is thown.
		/// </summary>
		/// <typeparam name="T">An object reference type.</typeparam>
		/// <param name="argumentValue">Value of the method argument to check.</param>
		/// <param name="argumentName">Name of the method argument.</param>
		/// <returns>The method argument if it is not Null.</returns>
		[DebuggerStepThrough]
		public static T ArgumentNotNull<T>(this T argumentValue, string argumentName)
		{
			if (argumentValue == null)
				throw new ArgumentNullException(argumentName);

			return argumentValue;
		}
	}
}
