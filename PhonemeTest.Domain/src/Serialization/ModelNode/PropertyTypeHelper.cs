/*
 * Maps a .NET type to the ModelFramework PropertyType accepted by a given kind of value container,
 * with one scalar and one array method per container. Each method compares the type for exact
 * equality against a fixed list and returns the first match. Otherwise it throws ArgumentException
 * or returns PropertyType.None, depending on throwException. The methods share no state and can be
 * called in any order. The lists differ per container, so a type valid for one method may be
 * rejected by another.
 */
using System;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    ///     Helper class to handle PropertyType conversion to an array PropertyType.
    /// </summary>
    public static class PropertyTypeHelper
    {
        /// <summary>
        ///     Returns the appropriate PropertyType for the given .NET type with respect to
        ///     <see cref="PropertyTypeSupportedByIdentifiedValue" />
        /// </summary>
        public static PropertyType MapToPropertyTypeSupportedByIdentifiedValue(Type type, Boolean throwException)
        {
            // Comparison is by exact Type identity, so nullable types such as int? and enum types
            // never match; for example, typeof(long) with throwException false yields
            // PropertyType.None.
            if (type == typeof(byte))
            {
                return PropertyType.Byte;
            }
            if (type == typeof(sbyte))
            {
                return PropertyType.Sbyte;
            }
            // Bool, String and DateTime are accepted here but not by the continuous-range mappers
            // further down.
            if (type == typeof(Boolean))
            {
                return PropertyType.Bool;
            }
            if (type == typeof(Int32))
            {
                return PropertyType.Int;
            }
            if (type == typeof(Double))
            {
                return PropertyType.Double;
            }
            if (type == typeof(Single))
            {
                return PropertyType.Float;
            }
            if (type == typeof(String))
            {
                return PropertyType.String;
            }
            if (type == typeof(UInt16))
            {
                return PropertyType.Ushort;
            }
            if (type == typeof(Int16))
            {
                return PropertyType.Short;
            }
            // DateTime is the only scalar here with no counterpart in
            // MapToArrayPropertyTypeSupportedByIdentifiedValue.
            if (type == typeof(DateTime))
            {
                return PropertyType.DateTime;
            }

            // A null type passes every comparison above; with throwException false it returns None
            // like any unsupported type.
            if (throwException)
            {
                throw new ArgumentException(Format.Invariant("The type {0} is not supported in IdentifiedValues.", type.Name));
            }

            return PropertyType.None;
        }

        /// <summary>
        ///     Returns the appropriate PropertyType for the given .NET array type with respect to
        ///     <see cref="PropertyTypeSupportedByIdentifiedArrayValue" />
        /// </summary>
        public static PropertyType MapToArrayPropertyTypeSupportedByIdentifiedValue(Type type, Boolean throwException)
        {
            // Takes the element type, not the array type: typeof(byte) yields ByteArray, while
            // typeof(byte[]) matches nothing and yields None or the exception.
            if (type == typeof(byte))
            {
                return PropertyType.ByteArray;
            }
            if (type == typeof(sbyte))
            {
                return PropertyType.SbyteArray;
            }
            if (type == typeof(Boolean))
            {
                return PropertyType.BoolArray;
            }

            // Int32 maps to IntArray; Int64, UInt32, Char and Decimal have no mapping in any
            // method of this class.
            if (type == typeof(Int32))
            {
                return PropertyType.IntArray;
            }
            if (type == typeof(Double))
            {
                return PropertyType.DoubleArray;
            }
            if (type == typeof(Single))
            {
                return PropertyType.FloatArray;
            }
            if (type == typeof(String))
            {
                return PropertyType.StringArray;
            }
            if (type == typeof(UInt16))
            {
                return PropertyType.UshortArray;
            }
            if (type == typeof(Int16))
            {
                return PropertyType.ShortArray;
            }

            // Nine element types are accepted here, the scalar identified-value list without
            // DateTime.
            if (throwException)
            {
                throw new ArgumentException(Format.Invariant("The type {0} is not supported in IdentifiedArrayValues.", type.Name));
            }

            return PropertyType.None;
        }

        /// <summary>
        ///     Returns the appropriate PropertyType for the given .NET type with respect to
        ///     <see cref="PropertyTypeSupportedByScalarContinuousValueRange" />
        /// </summary>
        public static PropertyType MapToPropertyTypeSupportedByScalarContinuousRange(Type type, Boolean throwException)
        {
            // Eight types are accepted here: the identified-value list without Bool and String.
            if (type == typeof(byte))
            {
                return PropertyType.Byte;
            }
            if (type == typeof(sbyte))
            {
                return PropertyType.Sbyte;
            }
            if (type == typeof(Int32))
            {
                return PropertyType.Int;
            }
            if (type == typeof(Double))
            {
                return PropertyType.Double;
            }
            if (type == typeof(Single))
            {
                return PropertyType.Float;
            }
            if (type == typeof(UInt16))
            {
                return PropertyType.Ushort;
            }
            if (type == typeof(Int16))
            {
                return PropertyType.Short;
            }
            // DateTime is accepted for scalar ranges but has no entry in the array range mapper
            // below.
            if (type == typeof(DateTime))
            {
                return PropertyType.DateTime;
            }

            if (throwException)
            {
                throw new ArgumentException(Format.Invariant("The scalar type {0} is not supported in ScalarContinuousValueRanges.", type.Name));
            }

            return PropertyType.None;
        }

        /// <summary>
        ///     Returns the appropriate PropertyType for the given .NET array type with respect to
        ///     <see cref="PropertyTypeSupportedByScalarContinuousArrayValueRange" />
        /// </summary>
        public static PropertyType MapToArrayPropertyTypeSupportedByScalarContinuousArrayRange(Type type, Boolean throwException)
        {
            // Also keyed by element type; seven types are accepted, the scalar range list without
            // DateTime.
            if (type == typeof(byte))
            {
                return PropertyType.ByteArray;
            }
            if (type == typeof(sbyte))
            {
                return PropertyType.SbyteArray;
            }
            if (type == typeof(Int32))
            {
                return PropertyType.IntArray;
            }
            if (type == typeof(Double))
            {
                return PropertyType.DoubleArray;
            }
            if (type == typeof(Single))
            {
                return PropertyType.FloatArray;
            }
            if (type == typeof(UInt16))
            {
                return PropertyType.UshortArray;
            }
            if (type == typeof(Int16))
            {
                return PropertyType.ShortArray;
            }

            // The message formats the element type as an array, so typeof(long) is reported as
            // Int64[].
            if (throwException)
            {
                throw new ArgumentException(Format.Invariant("The array type {0}[] is not supported in ScalarContinuousArrayValueRanges.", type.Name));
            }

            return PropertyType.None;
        }

        /// <summary>
        ///     Returns the appropriate PropertyType for the given .NET type with respect to  <see cref="PropertyTypeSupportedBySetValueInfo" />
        /// </summary>
        public static PropertyType MapToPropertyTypeSupportedBySetValueInfo(Type type, Boolean throwException)
        {
            // Set values accept only Int32, String and Byte, checked in that order; typeof(double)
            // falls through to the throwException branch.
            if (type == typeof(Int32))
            {
                return PropertyType.Int;
            }

            if (type == typeof(String))
            {
                return PropertyType.String;
            }

            if (type == typeof(byte))
            {
                return PropertyType.Byte;
            }

            // With throwException false the result is PropertyType.None, which callers can test
            // for instead of catching an exception.
            if (throwException)
            {
                throw new ArgumentException(Format.Invariant("The type {0} is not supported in SetValueInfos.", type.Name));
            }

            return PropertyType.None;
        }

        /// <summary>
        ///     Returns the appropriate PropertyType for the given .NET Array type with respect to  <see cref="PropertyTypeSupportedBySetValueInfo" />
        /// </summary>
        public static PropertyType MapToArrayPropertyTypeSupportedBySetValueRange(Type type, Boolean throwException)
        {
            // Array counterpart for set values, keyed by element type: typeof(string) yields
            // StringArray, and typeof(string[]) yields None or the exception.
            if (type == typeof(Int32))
            {
                return PropertyType.IntArray;
            }

            if (type == typeof(String))
            {
                return PropertyType.StringArray;
            }

            if (type == typeof(byte))
            {
                return PropertyType.ByteArray;
            }

            // Same three element types as the scalar set-value mapper; adding a type to one of the
            // two methods does not add it to the other.
            if (throwException)
            {
                throw new ArgumentException(Format.Invariant("The array type {0}[] is not supported in SetValueRanges.", type.Name));
            }

            return PropertyType.None;
        }
    }
}
