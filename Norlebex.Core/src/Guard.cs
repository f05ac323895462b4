/*
 * Validation helpers that throw when an argument, value or condition fails a check. The argument
 * and value checks return the checked value, so callers can validate and assign in one expression,
 * as the constructors elsewhere in this library do. Argument checks throw ArgumentNullException or
 * ArgumentException with the argument name attached. Assertion checks throw
 * InvalidOperationException.
 */
namespace Norlebex.Core
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Argument and state validation helpers.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Checks an argument to ensure it isn't null or empty; throws if it is
        /// </summary>
        /// <param name="argumentValue">value of the argument</param>
        /// <param name="argumentName">Name of the argument, used when raising the Exception</param>
        [ContractAnnotation("argumentValue: null => halt")]
        [DebuggerStepThrough]
        public static string ArgumentNotNullOrEmpty(this string argumentValue, [InvokerParameterName] string argumentName)
        {
            // Null is rejected here with ArgumentNullException, so the check below only catches
            // the empty string. A whitespace-only string such as " " passes.
            ArgumentNotNull(argumentValue, argumentName);

            if (string.IsNullOrEmpty(argumentValue))
            {
                throw new ArgumentException(
                    Format.Invariant(
                        "The provided string argument {0} must not be Null or Empty.",
                        argumentName),
                    argumentName);
            }

            return argumentValue;
        }

        /// <summary>
        /// Checks an argument to ensure it isn't null; throws if it is
        /// </summary>
        /// <param name="argumentValue">value of the argument</param>
        /// <param name="argumentName">Name of the argument, used when raising the exception</param>
        [ContractAnnotation("argumentValue: null => halt")]
        [DebuggerStepThrough]
        public static T ArgumentNotNull<T>(this T argumentValue, [InvokerParameterName] string argumentName) 
            where T : class
        {
            // The value comes back unchanged, which lets calls like _x = Guard.ArgumentNotNull(x,
            // "x") validate and store in one line.
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            return argumentValue;
        }

        [DebuggerStepThrough]
        [ContractAnnotation("coll: null => halt")]
        public static void ArgumentCollectionNotEmpty<T>(this ICollection<T> coll, [InvokerParameterName] string argumentName)
        {
            // A null collection gives ArgumentNullException, and an empty one gives
            // ArgumentException. Both carry the same argument name.
            ArgumentNotNull(coll, argumentName);

            if (coll.Count == 0)
            {
                throw new ArgumentException("The provided list argument must not be empty.", argumentName);
            }
        }

        [DebuggerStepThrough]
        public static void TypeIsAssignableFromType(Type assignee, Type providedType, string argumentName)
        {
            ArgumentNotNull(assignee, "assignee");
            ArgumentNotNull(providedType, "providedType");

            // Passes when assignee can be stored in a variable of providedType. For example,
            // assignee string with providedType object passes, and the reverse throws.
            if (!providedType.IsAssignableFrom(assignee))
            {
                throw new ArgumentException(Format.Invariant(
                    "The provided type {0} is not compatible with {1}.", assignee, providedType), argumentName);
            }
        }

        /// <summary>
        /// Checks an Value to ensure it isn't null; throws if it is.
        /// </summary>
        /// <exception cref="ArgumentException">if the check fails.</exception>
        [ContractAnnotation("val: null => halt")]
        [DebuggerStepThrough]
        public static T ValueNotNull<T>(this T val) 
            where T : class
        {
            // Delegates with a fixed message. Unlike ArgumentNotNull, both overloads throw
            // ArgumentException rather than ArgumentNullException.
            return ValueNotNull(val, "value is expected to be not null.");
        }

        /// <summary>
        /// Checks an Value to ensure it isn't null; throws if it is.
        /// </summary>
        /// <exception cref="ArgumentException">if the check fails.</exception>
        [ContractAnnotation("val: null => halt")]
        [DebuggerStepThrough]
        public static T ValueNotNull<T>(this T val, string msg) 
            where T : class
        {
            if (val == null)
            {
                throw new ArgumentException(msg);
            }

            return val;
        }

        [DebuggerStepThrough]
        [ContractAnnotation("condition: false => halt")]
        public static void AssertIsTrue(bool condition)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Assert not true.");
            }
        }

        [DebuggerStepThrough]
        public static void AssertAreTrue(params bool[] conditions)
        {
            ArgumentNotNull(conditions, "conditions");
            // Stops at the first false condition and reports its zero-based position. For example,
            // AssertAreTrue(true, false, false) throws with "Assert #1".
            for (int i = 0; i < conditions.Length; i++)
            {
                if (!conditions[i])
                {
                    throw new InvalidOperationException(Format.Invariant("Assert #{0} (zero-based indexing) not true.", i));
                }
            }
        }

        [DebuggerStepThrough]
        public static void ArgumentCollectionElementsNotNull<T>(IEnumerable<T> enumerable, [InvokerParameterName] string argumentName)
            where T : class
        {
            // Walks the whole sequence until the first null element. A lazy sequence is enumerated
            // here, and its items are produced again if the caller enumerates it later.
            foreach (T obj in enumerable)
            {
                if (obj == null)
                {
                    throw new ArgumentException("The collection contains at least one null element.", argumentName);
                }
            }
        }

        [DebuggerStepThrough]
        public static void ArgumentsHaveSameLengths(int length1, int length2)
        {
            if (length1 != length2)
            {
                throw new ArgumentException("Not the same lengths.");
            }
        }

        [DebuggerStepThrough]
        public static void ArgumentsAreEqual<T>(T obj1, T obj2)
        {
            // Uses the Equals override of the first object, so equality follows that type's own
            // definition.
            if (!obj1.Equals(obj2))
            {
                throw new ArgumentException("Not the same values.");
            }
        }

        [DebuggerStepThrough]
        public static void AssertOffsetLength(this byte[] buffer, int offset, int length)
        {
            ArgumentNotNull(buffer, "buffer");
            // An offset equal to buffer.Length is allowed, which describes an empty range at the
            // end of the buffer.
            if (offset < 0 || offset > buffer.Length) { throw new ArgumentOutOfRangeException("offset"); }
            // The range must end within the buffer. For example, with a 10-byte buffer and offset
            // 4, length 6 passes and length 7 throws for "length".
            if (length < 0 || offset + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
        }
    }
}
