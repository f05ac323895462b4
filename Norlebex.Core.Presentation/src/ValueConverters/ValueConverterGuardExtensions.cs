/*
 * Extension methods that converters use to validate binding inputs and target types, throwing
 * ArgumentException when a check fails. Null and DependencyProperty.UnsetValue are treated alike
 * through IsNullOrUnsetValue. CheckCount, CheckTypes, CheckAllOfType and CheckValue return quietly
 * when the array or a value is missing, leaving that case to the calling converter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public static class ValueConverterGuardExtensions
    {
        /// <summary>
        /// A null or unset array passes; Exact needs Length == count and AtLeast needs Length &gt;=
        /// count.
        /// </summary>
        public static void CheckCount(this Object[] parameters, int count, ParamCountEnum type)
        {
            if (parameters.IsNullOrUnsetValue())
            {
                return;
            }
            if (type == ParamCountEnum.Exact && parameters.Length != count)
            {
                ThrowWrongCountException(parameters.Length, count);
            }
            if (type == ParamCountEnum.AtLeast && parameters.Length < count)
            {
                ThrowWrongCountException(parameters.Length, count);
            }
        }

        public static void CheckTypes(this Object[] parameters, params Type[] typeDefinitions)
        {
            if (parameters.IsNullOrUnsetValue())
            {
                return;
            }
            // Only the first typeDefinitions.Length entries are checked, so parameters must have
            // at least that many; null or unset entries pass.
            for (var i = 0; i < typeDefinitions.Length; i++)
            {
                var value = parameters[i];
                value.CheckValue(typeDefinitions[i]);
            }
        }

        public static void CheckAllOfType(this Object[] parameters, Type type)
        {
            if (parameters.HasNullOrUnsetValue())
            {
                return;
            }
            // Every element must be an instance of type; the whole check is skipped if any element
            // is null or unset.
            var anyMisMacht = parameters.All(type.IsInstanceOfType);
            if (!anyMisMacht)
            {
                throw new ArgumentException("Not supported type used in ValueConverter");
            }
        }

        /// <summary>
        /// False for a missing array or any null or unset element, otherwise whether every element
        /// is an instance of type.
        /// </summary>
        public static Boolean AreAllAssignableFrom(this Object[] parameters, Type type)
        {
            return !parameters.HasNullOrUnsetValue() && parameters.All(type.IsInstanceOfType);
        }

        /// <summary>
        /// An empty array gives false.
        /// </summary>
        public static Boolean HasNullOrUnsetValue(this Object[] parameters)
        {
            if (parameters.IsNullOrUnsetValue())
            {
                return true;
            }
            return parameters.Any(parameter => parameter.IsNullOrUnsetValue());
        }

        /// <summary>
        /// Passes if type can be assigned to one of possibleTypes:
        /// typeof(bool).CheckIsType(typeof(object)) passes and the reverse throws. With no
        /// possibleTypes it always throws.
        /// </summary>
        public static void CheckIsType(this Type type, params Type[] possibleTypes)
        {
            var isAssignableFromAny = possibleTypes.Any(t => t.IsAssignableFrom(type));
            if (!isAssignableFromAny)
            {
                throw new ArgumentException("Not supported type in CheckIsType");
            }
        }

        /// <summary>
        /// The opposite direction to CheckIsType: passes if a value of one of possibleTypes fits
        /// into type, so typeof(object).CheckIsAssignable(typeof(bool)) passes. With no
        /// possibleTypes it always throws.
        /// </summary>
        public static void CheckIsAssignable(this Type type, params Type[] possibleTypes)
        {
            var isNotAssignableFromAny = possibleTypes.All(t => !type.IsAssignableFrom(t));
            if (isNotAssignableFromAny)
            {
                throw new ArgumentException("Not supported Target-Type");
            }
        }

        /// <summary>
        /// Value must be a non-null enum whose underlying type can be assigned to underlyingType.
        /// </summary>
        public static void CheckEnum(this object value, Type underlyingType)
        {
            if (!value.GetType().IsEnum)
            {
                throw new ArgumentException("Try to convert a non Enum in an Enum-Converter");
            }
            // IsAssignableFrom ignores numeric widening, so an int-based enum passes for
            // typeof(int) but fails for typeof(long).
            var type = Enum.GetUnderlyingType(value.GetType());
            type.CheckIsType(underlyingType);
        }

        /// <summary>
        /// Null or unset passes; any other value must be an instance of type.
        /// </summary>
        public static void CheckValue(this Object parameter, Type type)
        {
            if (parameter.IsNullOrUnsetValue())
            {
                return;
            }

            if (!type.IsInstanceOfType(parameter))
            {
                throw new ArgumentException("Got a wrong Type in a ValueConverter");
            }
        }

        /// <summary>
        /// UnsetValue is one shared object, so a reference comparison detects it.
        /// </summary>
        public static Boolean IsNullOrUnsetValue(this Object parameter)
        {
            return parameter == null || parameter == DependencyProperty.UnsetValue;
        }

        private static void ThrowWrongCountException(Int32 actualCount, Int32 expectedCount)
        {
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                "Parameter-Count for MultiValueConverter is wrong, expected \"{0}\", got \"{1}\"",
                expectedCount, actualCount));
        }


    }
}
