using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Norlebex.ModelFramework.Helpers
{
    /// <summary>
    /// Helper class to assert function contracts.
    /// </summary>
    public static class ModelFrameworkGuard
    {
        /// <summary>
        /// Requires a value to not be null and to not be empty.
        /// </summary>
        /// <param name="argumentValue">Value to check for not being null and not being empty.</param>
        /// <param name="argumentName">Argument name which is checked; used for generating concise exception names.</param>
        public static void ArgumentNotNullOrEmptyString(this string argumentValue, string argumentName)
        {
          // Null is reported as ArgumentNullException before the emptiness check, so the two
          // failures have different exception types.
          argumentValue.ArgumentNotNull(argumentName);
          if (argumentValue.Length == 0)
          {
            // This message is formatted with the current culture and does not set ParamName,
            // unlike ArgumentNotNullOrEmpty.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The provided String argument {0} must not be empty.", argumentName));
          }
        }

        /// <summary>
        /// Requires a value to not be null and to not be empty.
        /// </summary>
        /// <param name="argumentValue">Value to check for not being null and not being empty.</param>
        /// <param name="argumentName">Argument name which is checked; used for generating concise exception names.</param>
        /// <returns>The given value (that has to be stored by the caller if it wants to have the result).</returns>
        [DebuggerStepThrough]
        public static string ArgumentNotNullOrEmpty(this string argumentValue, string argumentName)
        {
            // Null is rejected first, so the IsNullOrEmpty test below only ever fails on an empty
            // string.
            ModelFrameworkGuard.ArgumentNotNull(argumentValue, argumentName);
            if (String.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.InvariantCulture, 
                                  "The provided String argument {0} must not be Null or Empty.",
                                  argumentName), argumentName);
            }
            // Returning the value lets callers check and assign in one expression.
            return argumentValue;
        }

        /// <summary>
        /// Requires a value to not be null.
        /// </summary>
        /// <typeparam name="T">Type of value to be checked.</typeparam>
        /// <param name="argumentValue">Value which is checked against null.</param>
        /// <param name="argumentName">The name of the argument that is checked.</param>
        /// <returns>The given value (that has to be stored by the caller if it wants to have the result).</returns>
        [DebuggerStepThrough]
        public static T ArgumentNotNull<T>(this T argumentValue, string argumentName)
        {
            // For a value type T the comparison is always false, so this never throws; for a
            // nullable T it throws when HasValue is false.
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
            return argumentValue;
        }
        
        /// <summary>
        /// Requires the collection to not be empty.
        /// <para>
        /// This function is non-lazy and will only be done when this is called.
        /// </para>
        /// </summary>
        /// <typeparam name="T">Element type of the collection.</typeparam>
        /// <param name="coll">Collection to be processed.</param>
        /// <param name="argumentName">The name of the argument that is checked.</param>
        [DebuggerStepThrough]
        public static void ArgumentCollectionNotEmpty<T>(this ICollection<T> coll, string argumentName)
        {
            // Null throws ArgumentNullException first, and an empty collection then throws
            // ArgumentException.
            ModelFrameworkGuard.ArgumentNotNull(coll, argumentName);
            if (coll.Count == 0)
            {
                throw new ArgumentException("The provided list argument must not be empty.", argumentName);
            }
        }

        /// <summary>
        /// Requires the provided type to be instance of another given type.
        /// </summary>
        /// <param name="assignee">Type that should be assignable.</param>
        /// <param name="providedType">Assignee to be tested.</param>
        /// <param name="argumentName">The name of the argument that is checked.</param>
        [DebuggerStepThrough]
        public static void TypeIsAssignableFromType(Type assignee, Type providedType, string argumentName)
        {
            // The direction of the test is that providedType must accept assignee: a derived class
            // passes as assignee against its base, not the other way round.
            if (!providedType.IsAssignableFrom(assignee))
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.InvariantCulture,
                                  "The provided type {0} is not compatible with {1}.",
                                  assignee, providedType), argumentName);
            }
        }

        /// <summary>
        /// Requires two provided lengths to be equal.
        /// </summary>
        /// <param name="length1">First length to compare.</param>
        /// <param name="length2">Second length to compare.</param>
        [DebuggerStepThrough]
        public static void ArgumentsHaveSameLengths(int length1, int length2)
        {
            if (length1 != length2)
            {
                throw new ArgumentException("Not the same lengths.");
            }
        }


        /// <summary>
        /// Requires two provided arguments to be equal.
        /// </summary>
        /// <param name="obj1">First value to compare.</param>
        /// <param name="obj2">Second value to compare.</param>
        [DebuggerStepThrough]
        public static void ArgumentsAreEqual(object obj1, object obj2)
        {
            // A null obj1 throws NullReferenceException, not ArgumentException. Equality uses
            // obj1's Equals override.
            if (!obj1.Equals(obj2))
            {
                throw new ArgumentException("Not the same values.");
            }
        }

        /// <summary>
        /// Requires a given reference-type to not be <b>null</b>.
        /// <para>
        /// This is an assertion method to be used for early access
        /// to properties or other references.
        /// </para>
        /// <para>
        /// It is effectively a ValueNotNullWithMessage.
        /// </para>
        /// </summary>
        /// <typeparam name="T">Value to check for nullity.</typeparam>
        /// <param name="val">Value to check for nullity.</param>
        /// <returns>The given value (that has to be stored by the caller if it wants to have the result).</returns>
        /// <exception cref="NullReferenceException">
        /// If the given value is <b>null</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static T ValueNotNull<T>(this T val) where T : class
        {
            // This forwards to the overload with a fixed message.
            return val.ValueNotNull("value is expected to be not null.");
        }
        
        /// <summary>
        /// Requires a given reference-type to not be <b>null</b>, preventing <c>NullReferenceExceptions</c>.
        /// <para>
        /// This is an assertion method to be used for early access
        /// to properties or other references.
        /// </para>
        /// </summary>
        /// <typeparam name="T">Value to check for nullity.</typeparam>
        /// <param name="val">Value to check for nullity.</param>
        /// <param name="msg">Message to be used in the <b>NullReferenceException</b>.</param>
        /// <returns>The given value (that has to be stored by the caller if it wants to have the result).</returns>
        /// <exception cref="NullReferenceException">
        /// If the given value is <b>null</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static T ValueNotNull<T>(this T val, string msg) where T : class
        {
            if (val == null)
            {
                // NullReferenceException is raised on purpose so the failure appears at the check,
                // with a message, instead of at a later dereference.
                throw new NullReferenceException(msg);
            }
            return val;
        }

        /// <summary>
        /// Requires a given condition be <b>true</b>.
        /// </summary>
        /// <param name="condition">The condition to check.</param>
        /// <exception cref="ApplicationException">
        /// If the condition is <b>false</b>.
        /// </exception>
        [DebuggerStepThrough]
        public static void AssertIsTrue(bool condition)
        {
            if (!condition)
            {
                throw new ApplicationException("Assert not true.");
            }
        }

        /// <summary>
        /// Requires the enumerable to contain not-null elements.
        /// <para>
        /// This function is non-lazy and will only be done when this is called.
        /// </para>
        /// </summary>
        /// <typeparam name="T">Element type of the collection; must be a class type.</typeparam>
        /// <param name="enumerable">Enumerable to be tested.</param>
        /// <param name="argumentName">Name of argument to be used in exception messages.</param>
        [DebuggerStepThrough]
        public static void ArgumentCollectionElementsNotNull<T>(IEnumerable<T> enumerable, string argumentName) where T : class
        {
            // The whole sequence is enumerated, which runs any lazy source; a null enumerable
            // throws NullReferenceException.
            foreach (T element in enumerable)
            {
                if (element == null)
                {
                    throw new ArgumentException("The collection contains at least one null element.", argumentName);
                }
            }
        }
    }
}
