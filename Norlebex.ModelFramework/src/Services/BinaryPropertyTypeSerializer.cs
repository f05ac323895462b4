using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Quantizers;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Serializer/deserializer for property types
    /// </summary>
    public static class BinaryPropertyTypeSerializer
    {
        #region ValueToStream

        /// <summary>
        /// Writes a single value to the output stream
        /// </summary>
        /// <param name="valueTypeCode">Value type of the value</param>
        /// <param name="value">Value to write</param>
        /// <param name="stream">Output stream</param>
        /// <exception cref="ArgumentException">Value type and value don't fit</exception>
        public static void ValueToStream(PropertyType valueTypeCode, object value, Stream stream)
        {
            // None has no encoding, so it is rejected before the value is looked at.
            if (valueTypeCode == PropertyType.None)
                throw new ArgumentException("ValueTypeCode must not be PropertyType.None.");
            // Rejecting null here avoids a less clear failure later in the conversion or the cast.
            if (value == null)
                throw new ArgumentException("Value must not be null.");

            switch (valueTypeCode)
            {
                case PropertyType.Bool:
                    BinaryValueTypeSerializer.BoolValueToStream(ResolveValue<bool>(value), stream);
                    break;
                case PropertyType.Byte:
                    BinaryValueTypeSerializer.ByteValueToStream(ResolveValue<byte>(value), stream);
                    break;
                // Enum values go out as variable-length ints, the same encoding as Int, so the
                // enum type itself is not stored.
                case PropertyType.Enum:
                case PropertyType.ClrEnum:
                    BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(
                        ResolveValue<int>(value), stream);
                    break;
                case PropertyType.Sbyte:
                    BinaryValueTypeSerializer.SbyteValueToStream(ResolveValue<sbyte>(value), stream);
                    break;
                case PropertyType.Int:
                    BinaryValueTypeSerializer.VariableLengthEncodedIntToStream(
                        ResolveValue<int>(value), stream);
                    break;
                case PropertyType.Short:
                    BinaryValueTypeSerializer.ShortValueToStream(ResolveValue<short>(value), stream);
                    break;
                case PropertyType.Ushort:
                    BinaryValueTypeSerializer.UshortValueToStream(ResolveValue<ushort>(value), stream);
                    break;
                case PropertyType.Uint:
                    BinaryValueTypeSerializer.UintValueToStream(ResolveValue<uint>(value), stream);
                    break;
                case PropertyType.Double:
                    BinaryValueTypeSerializer.DoubleValueToStream(ResolveValue<double>(value), stream);
                    break;
                case PropertyType.Float:
                    BinaryValueTypeSerializer.FloatValueToStream(ResolveValue<float>(value), stream);
                    break;
                case PropertyType.String:
                    BinaryValueTypeSerializer.StringValueToStream(ResolveValue<string>(value), stream);
                    break;
                case PropertyType.DateTime:
                    BinaryValueTypeSerializer.DateTimeValueToStream(ResolveValue<DateTime>(value), stream);
                    break;
                // Quantized values are cast, not converted, so any other object type throws
                // InvalidCastException here.
                case PropertyType.QuantizedDouble:
                    var qv = (QuantizedValue<double>) value;
                    qv.ToStream(stream);
                    break;
                default:
                    throw new NotSupportedException("Invalid value type");
            }
        }

        /// <summary>
        /// Reads one value from a stream
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="valueTypeCode">Value type code</param>
        /// <param name="quantizerType">Named quantization scheme</param>
        /// <returns>Value of desired type</returns>
        public static object ValueFromStream(Stream stream, PropertyType valueTypeCode,
            QuantizerType quantizerType)
        {
            // Each case must read exactly the layout ValueToStream writes for that type, or every
            // later value in the stream is misread.
            switch (valueTypeCode)
            {
                case PropertyType.Bool:
                    return BinaryValueTypeSerializer.BoolValueFromStream(stream);
                case PropertyType.Byte:
                    return BinaryValueTypeSerializer.ByteValueFromStream(stream);
                case PropertyType.Enum:
                case PropertyType.ClrEnum:
                    // we don't know what type the final value is, so we just encode it here ...
                    return BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
                case PropertyType.Sbyte:
                    return BinaryValueTypeSerializer.SbyteValueFromStream(stream);
                case PropertyType.Int:
                    return BinaryValueTypeSerializer.VariableLengthEncodedIntFromStream(stream);
                case PropertyType.Short:
                    return BinaryValueTypeSerializer.ShortValueFromStream(stream);
                case PropertyType.Ushort:
                    return BinaryValueTypeSerializer.UshortValueFromStream(stream);
                case PropertyType.Uint:
                    return BinaryValueTypeSerializer.UintValueFromStream(stream);
                case PropertyType.Double:
                    return BinaryValueTypeSerializer.DoubleValueFromStream(stream);
                case PropertyType.Float:
                    return BinaryValueTypeSerializer.FloatValueFromStream(stream);
                case PropertyType.String:
                    return BinaryValueTypeSerializer.StringValueFromStream(stream);
                case PropertyType.DateTime:
                    return BinaryValueTypeSerializer.DateTimeValueFromStream(stream);
                case PropertyType.QuantizedDouble:
                    // we need to find out, which quantizer is meant by this 
                    // named kind ...
                    IQuantizer<double> quantizer;
                    // The quantizer is found by name; when the name has no quantizer, the value
                    // comes back as raw bytes instead of a QuantizedValue.
                    if (quantizerType.TryGetQuantizer(out quantizer))
                    {
                        return QuantizedValue<double>.FromStream(quantizer, stream);
                    }
                    // unknown name, we can't decode the quantized value, so we treat it
                    // as an binary blob ...
                    return OpaqueDataFromStream(stream);
                default:
                    // Types this reader does not know are read as length-prefixed raw bytes, so
                    // the stream stays aligned for the values that follow.
                    return OpaqueDataFromStream(stream);
            }
        }

        /// <summary>
        /// Grab bag for value types not natively supported
        /// If this reader is used for a new enum, the serializer version should be increased.
        /// </summary>
        /// <param name="stream">Stream to read from</param>
        /// <returns>Raw data</returns>
        /// <remarks>Provides downwards-compatibility when a serializer
        /// does not know a type</remarks>
        private static byte[] OpaqueDataFromStream(Stream stream)
        {
            // The length is read from the stream itself, so it may be larger than the data that is
            // really there.
            var length = BinaryValueTypeSerializer.LengthFromStream(stream);
            // Zero gives an empty array. A negative length reaches the array constructor, which
            // throws.
            if (length <= 0)
                return new byte[length];
            // read in chunks, so the buffer only grows with data actually present in the stream
            using (var data = new MemoryStream())
            {
                // The buffer size is capped, so a huge length cannot force one huge allocation up
                // front.
                var chunk = new byte[Math.Min(length, 81920)];
                var remaining = length;
                while (remaining > 0)
                {
                    // Stream.Read may return fewer bytes than asked for, so the loop continues
                    // until the full length has been read.
                    var read = stream.Read(chunk, 0, Math.Min(remaining, chunk.Length));
                    // A read of zero before the length is reached means the stream is truncated.
                    if (read <= 0)
                        throw new EndOfStreamException();
                    data.Write(chunk, 0, read);
                    remaining -= read;
                }
                return data.ToArray();
            }
        }

        #endregion

        #region Array ToStream
        /// <summary>
        /// Body for writing an array to the output stream
        /// </summary>
        /// <param name="arrayPropertyType">Type of array to write</param>
        /// <param name="valueArray">Arbitrary value array (except quantized values)</param>
        /// <param name="stream">Output stream</param>
        public static void ValueArrayToStream(PropertyType arrayPropertyType, object valueArray, Stream stream)
        {
            if (valueArray == null)
                throw new ArgumentException("Value must not be null.");

            switch (arrayPropertyType)
            {
                case PropertyType.QuantizedIntArray:
                    var qia = (QuantizedArray<int>) valueArray;
                    var qiRaw = qia.ToBuffer();
                    // When ToBuffer returns null, nothing is written, not even a length, so a
                    // reader expecting a length prefix would be misaligned.
                    if (qiRaw != null)
                        BinaryValueTypeSerializer.ByteArrayValueToStream(qiRaw, stream);
                    break;
                case PropertyType.QuantizedDoubleArray:
                    var qda = (QuantizedArray<double>) valueArray;
                    var raw = qda.ToBuffer();
                    if (raw!=null)
                        BinaryValueTypeSerializer.ByteArrayValueToStream(raw, stream);
                    break;
                case PropertyType.BoolArray:
                    BinaryValueTypeSerializer.BoolArrayValueToStream(ResolveValue<bool[]>(valueArray), stream);
                    break;
                case PropertyType.StringArray:
                    BinaryValueTypeSerializer.StringArrayValueToStream(ResolveValue<string[]>(valueArray), stream);
                    break;
                case PropertyType.ByteArray:
                case PropertyType.IntArray:
                case PropertyType.DoubleArray:
                case PropertyType.FloatArray:
                case PropertyType.UshortArray:
                case PropertyType.EnumArray:
                case PropertyType.ClrEnumArray:
                case PropertyType.UintArray:
                case PropertyType.ShortArray:
                case PropertyType.SbyteArray:
                    // this is an array with a fixed length for every single item;
                    // we encode its items one by one
                    var arrayItemType = arrayPropertyType.ArrayType2ItemType();
                    // try a direct cast to System.Array, this will save an O(n) copy loop ...
                    Array array = valueArray as Array;
                    // Collections that are not arrays are first copied into an object array so
                    // that Length is available.
                    if (array == null)
                    {  // it's not an Array -> need to create one ...
                        var collection = (System.Collections.IEnumerable)valueArray;
                        array = collection.Cast<Object>().ToArray();
                    }
                    // The count comes first; ValueArrayFromStream reads this length before the
                    // items.
                    BinaryValueTypeSerializer.LengthToStream(array.Length, stream);
                    foreach (var item in array)
                        ValueToStream(arrayItemType, item, stream);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion

        #region ValueArrayFromStream
        /// <summary>
        /// Reads an array from the input stream
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="arrayPropertyType">Type of array to read</param>
        /// <param name="quantizerType">Quantizer type</param>
        /// <returns>The read array</returns>
        public static object ValueArrayFromStream(Stream stream, PropertyType arrayPropertyType,
            QuantizerType quantizerType)
        {
            switch (arrayPropertyType)
            {
                case PropertyType.QuantizedIntArray:
                    // The length is read here and passed in, which matches the length prefix
                    // ByteArrayValueToStream writes.
                    var qintLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    var qintRaw = BinaryValueTypeSerializer.ByteArrayValueFromStream(stream, qintLength);
                    // check if we know of the named quantizer ...
                    IQuantizer<int> qintQuantizer;
                    if (quantizerType.TryGetQuantizer(out qintQuantizer))
                        return QuantizedArray<int>.FromBuffer(qintQuantizer, qintRaw);
                    // An unknown quantizer name returns the raw bytes, so the caller gets byte[]
                    // instead of a QuantizedArray.
                    return qintRaw;
                case PropertyType.QuantizedDoubleArray:
                    var qdoubleLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    var qdoubleRaw = BinaryValueTypeSerializer.ByteArrayValueFromStream(stream,
                        qdoubleLength);
                    IQuantizer<double> qdoubleQuantizer;
                    if (quantizerType.TryGetQuantizer(out qdoubleQuantizer))
                        return QuantizedArray<double>.FromBuffer(qdoubleQuantizer, qdoubleRaw);
                    return qdoubleRaw;
                case PropertyType.BoolArray:
                    return BinaryValueTypeSerializer.BoolArrayValueFromStream(stream);
                case PropertyType.StringArray:
                    return BinaryValueTypeSerializer.StringArrayValueFromStream(stream);
                case PropertyType.ByteArray:
                    var braLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.ByteArrayValueFromStream(stream, braLength);
                case PropertyType.EnumArray:
                case PropertyType.ClrEnumArray:
                    var eaLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    // The result is an int array; mapping it to enum values is left to the caller.
                    return BinaryValueTypeSerializer.VariableLengthEncodedIntArrayFromStream(stream,eaLength);
                case PropertyType.SbyteArray:
                    var saLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.SbyteArrayValueFromStream(stream, saLength);
                case PropertyType.IntArray:
                    var iaLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.VariableLengthEncodedIntArrayFromStream(stream,iaLength);
                case PropertyType.ShortArray:
                    var shaLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.ShortArrayValueFromStream(stream, shaLength);
                case PropertyType.UshortArray:
                    var ushaLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.UshortArrayValueFromStream(stream, ushaLength);
                case PropertyType.UintArray:
                    var uiaLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.UintArrayValueFromStream(stream, uiaLength);
                case PropertyType.DoubleArray:
                    var daLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.DoubleArrayValueFromStream(stream, daLength);
                case PropertyType.FloatArray:
                    var aLength = BinaryValueTypeSerializer.LengthFromStream(stream);
                    return BinaryValueTypeSerializer.FloatArrayValueFromStream(stream, aLength);
                default:  // don't know what to do, opaque data ...
                    // Unknown array types are read as length-prefixed raw bytes so the reader can
                    // carry on past them.
                    return OpaqueDataFromStream(stream);
            }
        }
        #endregion

        /// <summary>
        /// Casts a given untyped (but known) value to its expected CLR type
        /// </summary>
        /// <param name="value">Value to cast</param>
        /// <typeparam name="T">Type of the untyped value</typeparam>
        /// <returns>A value of the given type</returns>
        private static T ResolveValue<T>(object value)
        {
            // Convert.ChangeType allows widening and narrowing, for example an int into a byte. It
            // throws OverflowException when the value is out of range and InvalidCastException
            // when the value cannot be converted.
            return (T) Convert.ChangeType(value, typeof (T), CultureInfo.InvariantCulture);
        }
    }
}
