using System;
using System.Globalization;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    public static class ValueExtractor
    {
        /// <summary>
        /// gets a property scalar value. requires T to be the .NET type corresnponding to the
        /// M1 type of the gievn property, otherwise it will convert your type.
        /// will and must fail when wrong type is given.
        /// </summary>
        public static T GetValue<T>(INamedProperty namedProperty)
        {
            // Throws NullReferenceException when namedProperty itself is null.
            return GetValue<T>(namedProperty.Value);
        }

        public static T GetValue<T>(this object propertyValue)
        {
            var type = typeof(T);
            var consideredType = type;
            var isNullableValueType = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);

            // if she is nullable, we want to know non-nullable type so within the
            // next if we can process it.
            if (isNullableValueType)
            {
                // Converts to the underlying type so that Nullable<int> is treated like int. A
                // null value still returns null for it.
                consideredType = Nullable.GetUnderlyingType(type);
            }

            if (propertyValue != null)
            {
                // Enum.ToObject accepts the enum's integral values, so a stored int can become the
                // enum. Convert.ChangeType uses the invariant culture, so "1.5" parses the same in
                // every locale.
                return consideredType.IsEnum
                    ? (T)Enum.ToObject(consideredType, propertyValue)
                    : (T)Convert.ChangeType(propertyValue, consideredType, CultureInfo.InvariantCulture);
            }
            else
            {
                // Null cannot become a non-nullable value type, so it is rejected instead of
                // returning a silent default.
                if (type.IsValueType && !isNullableValueType)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "Tried to set value of type '{0}' to null. This is not allowed.", type.Name));
                }
                return default(T);
            }
        }

        public static T[] GetEnumArray<T>(INamedProperty namedProperty)
        {
            return GetValueArray<T>(namedProperty.Value);
        }

        public static T[] GetValueArray<T>(INamedProperty namedProperty)
        {
            return GetValueArray<T>(namedProperty.Value);
        }

        public static T[] GetValueArray<T>(object propertyValue)
        {
            if (propertyValue == null)
            {
                return null;
            }

            // An exact match is returned without copying, so the caller shares the stored array.
            var typedValue = propertyValue as T[];
            if (typedValue != null)
            {
                return typedValue;
            }

            var typedArray = propertyValue as Array;
            if (typedArray == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Can't convert param of type {0} to an array.", propertyValue.GetType()));
            }

            // could be the case that some numeric basic types are stored in the domain tier as arrays
            // but the values are requested as the array type. in these cases we convert on-the-fly.
            var len = typedArray.Length;
            var ret = new T[len];
            var typeT = typeof(T);
            for (int i = 0; i < len; i++)
            {
                if (typeT.IsEnum)
                {
                    ret[i] = (T)Enum.ToObject(typeT, typedArray.GetValue(i));
                }
                else
                {
                    // Each item goes through Convert.ChangeType, so an int array can be read as
                    // double[], for example. Values out of range for the target type throw
                    // OverflowException.
                    ret[i] = (T)Convert.ChangeType(typedArray.GetValue(i), typeT, CultureInfo.InvariantCulture);
                }
            }

            return ret;
        }

        public static T GetNode<T>(INamedProperty namedProperty) where T : class
        {
            if (namedProperty.Value == null)
            {
                return null;
            }

            // The direct cast throws InvalidCastException when the value is not a T.
            return ((T)namedProperty.Value);
        }

        public static T[] GetNodeArray<T>(INamedProperty namedProperty) where T : class
        {
            if (namedProperty.Value == null)
            {
                return null;
            }

            // Requires the value to be an Array. Each element must be castable to T.
            var typedValue = ((Array)namedProperty.Value);
            var len = typedValue.Length;
            var ret = new T[len];
            for (int i = 0; i < len; i++)
            {
                ret[i] = (T)typedValue.GetValue(i);
            }

            return ret;
        }
    }
}
