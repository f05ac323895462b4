/*
 * Compares the values of value, value-array and quantized properties, choosing how to compare from
 * the PropertyType rather than from the runtime type of the values. Scalars go through Equals.
 * Arrays are cast to the typed list their type implies and compared element by element in order.
 * Quantized values must first have the same quantizer type, and then their data is compared the
 * same way. Other types raise ArgumentException once the reference and null checks have passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services.Control;


namespace Norlebex.ModelFramework.Services
{
    public static class PropertyComparer
    {
        public static bool AreValuesEqual(PropertyType propertyType, object value1, object value2)
        {
            // None is rejected first, even when both values are null or identical.
            if (propertyType == PropertyType.None) throw new ArgumentException("Invalid property type.");

            if (ReferenceEquals(value1, value2)) return true;
            if (value1 == null || value2 == null) return false;


            if (propertyType.IsQuantized())
            {
                IQuantizedObject quantizedValue1 = (IQuantizedObject)value1;
                IQuantizedObject quantizedValue2 = (IQuantizedObject)value2;
                // Values made by different quantizer types are unequal whatever their data.
                if (quantizedValue1.QuantizerType != quantizedValue2.QuantizerType) return false;

                if (propertyType.IsQuantizedValue())
                {
                    return AreObjectsEqual(quantizedValue1.Data, quantizedValue2.Data);
                }

                if (propertyType.IsQuantizedArray())
                {
                    // The quantized type itself picks the list case, so QuantizedIntArray and
                    // QuantizedDoubleArray data are read as IList<int> and IList<double>.
                    return AreListsEqual((IEnumerable)quantizedValue1.Data, (IEnumerable)quantizedValue2.Data, propertyType);
                }

                throw new NotSupportedException("Unexpected quantized object type.");
            }

            if (propertyType.IsValueProperty())
            {
                return AreObjectsEqual(value1, value2);
            }

            if (propertyType.IsValueArrayProperty())
            {
                return AreListsEqual((IEnumerable)value1, (IEnumerable)value2, propertyType);
            }

            throw new ArgumentException("AreValuesEqual only compares value and value-array properties.");
        }

        private static bool AreObjectsEqual(object obj1, object obj2)
        {
            // Both operands are typed object, so == compares references; two separately boxed ints
            // of 5 are different objects and reach Equals, which returns true.
            return obj1 == obj2 || //handles value and reference comparison
                          (obj1 != null && obj2 != null && obj1.Equals(obj2));
        }

        static bool AreListsEqual(IEnumerable list1, IEnumerable list2, PropertyType propertyType)
        {
            if (ReferenceEquals(list1, list2)) return true;
            if (list1 == null || list2 == null) return false;

            // Each cast throws InvalidCastException when the list is not the IList<T> its
            // PropertyType implies.
            switch (propertyType)
            {
                case PropertyType.StringArray:
                    // Static Equals lets string elements be null; a null element matches only
                    // null.
                    return IsReferenceSequenceEqual((IList<string>)list1, (IList<string>)list2);

                case PropertyType.BoolArray:
                    return IsSequenceEqual((IList<bool>)list1, (IList<bool>)list2);

                case PropertyType.ByteArray:
                    return IsSequenceEqual((IList<byte>)list1, (IList<byte>)list2);

                case PropertyType.SbyteArray:
                    return IsSequenceEqual((IList<sbyte>)list1, (IList<sbyte>)list2);

                case PropertyType.UshortArray:
                    return IsSequenceEqual((IList<ushort>)list1, (IList<ushort>)list2);

                case PropertyType.ShortArray:
                    return IsSequenceEqual((IList<short>)list1, (IList<short>)list2);

                case PropertyType.UintArray:
                    return IsSequenceEqual((IList<uint>)list1, (IList<uint>)list2);

                case PropertyType.IntArray:
                case PropertyType.EnumArray:
                case PropertyType.QuantizedIntArray:
                    return IsSequenceEqual((IList<int>)list1, (IList<int>)list2);

                case PropertyType.ClrEnumArray:
                    // The element type of CLR enum arrays varies, so they are walked untyped and
                    // compared with object Equals.
                    return IsSequenceEqualUntyped(list1, list2);

                case PropertyType.FloatArray:
                    // float and double Equals treat NaN as equal to NaN, so {NaN} matches {NaN};
                    // 0.0 and -0.0 also match.
                    return IsSequenceEqual((IList<float>)list1, (IList<float>)list2);

                case PropertyType.DoubleArray:
                case PropertyType.QuantizedDoubleArray:
                    return IsSequenceEqual((IList<double>)list1, (IList<double>)list2);

                default:
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unexpected PropertyType for a value array: {0}", propertyType));
            }
        }

        private static bool IsSequenceEqual<T>(IList<T> a, IList<T> b)
        {
            var count = a.Count;
            if (b.Count != count) return false;

            for (int i = 0; i < count; i++)
            {
                // Instance Equals on a[i] needs non-null elements, which holds for the value types
                // sent here.
                if (a[i].Equals(b[i]) == false)
                {
                    return false;
                }

            }
            return true;
        }

        private static bool IsSequenceEqualUntyped(IEnumerable a, IEnumerable b)
        {
            IEnumerator enumeratorA = a.GetEnumerator();
            IEnumerator enumeratorB = b.GetEnumerator();

            // Walks both sequences in step: [A, B] against [A, B, C] passes the loop, then B still
            // yields C and the result is false.
            while (enumeratorA.MoveNext())
            {
                if (enumeratorB.MoveNext() == false) return false;
                if (enumeratorA.Current.Equals(enumeratorB.Current) == false) return false;
            }

            return enumeratorB.MoveNext() == false;
        }


        private static bool IsReferenceSequenceEqual<T>(IList<T> a, IList<T> b)
        {
            var count = a.Count;
            if (b.Count != count) return false;

            for (int i = 0; i < count; i++)
            {
                if (Equals(a[i], b[i]) == false)
                {
                    return false;
                }

            }
            return true;
        }
    }
}
