/*
 * Reads and writes primitive values, arrays, strings, versions and date-times to a Stream in a
 * compact binary layout, and the reading side must call the matching FromStream methods in the
 * same order the writer used the ToStream methods. Fixed-size numbers are copied byte for byte
 * from their in-memory representation, so the layout follows the host's byte order. Lengths and
 * some integers use a variable-length encoding with a separate sign bit, written by
 * VariableLengthEncodedIntToStream and read back by VariableLengthEncodedIntFromStream.
 * Length-prefixed array readers check the prefix against the bytes left in a seekable stream
 * before allocating, then delegate to fixed-length overloads that take the count from the caller.
 * All members are static and no state is kept between calls.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// Holds no fields; callers own the stream and its position, and each call only advances it by
    /// what it reads or writes.
    /// </summary>
    public class BinaryValueTypeSerializer
    {
        #region Interface

        //======================================================= bool

        public static bool BoolValueFromStream(Stream stream)
        {
            // ReadByte returns -1 at end of stream, and that case becomes an exception rather than
            // a false value.
            int byteValue = stream.ReadByte();
            if (byteValue == -1)
            {
                throw new Exception("BoolValueFromStream failed. Uexpected end of stream.");
            }
            // Only the byte 1 decodes as true; 0 and any other value, such as 2, decode as false.
            return (byteValue == 1 ? true : false);
        }

        public static void BoolValueToStream(bool boolValue, Stream stream)
        {
            // One full byte per value; the packed array format below uses one bit instead.
            stream.WriteByte(boolValue ? (byte)1 : (byte)0);
        }

        // 8 flags per byte. LSB is first flag.
        public static void BoolArrayValueToStream(bool[] flags, Stream stream)
        {
            int length = flags.Length;
            // The flag count goes first, so the reader knows how many bits of the last byte are
            // meaningful.
            LengthToStream(length, stream);
            // An empty array is written as just the length byte 0, with no blob after it.
            if (length == 0)
            {
                return;
            }
            // Ceiling of length / 8: e.g. 10 flags give ((10 - 1) / 8) + 1 = 2 bytes, the second
            // holding only bits 0 and 1.
            byte[] blob = new byte[((flags.Length - 1) / 8) + 1];
            for (int flagIndex = 0; flagIndex < flags.Length; flagIndex++)
            {
                if (flags[flagIndex])
                {
                    // Flag 9 sets bit 9 % 8 = 1 of byte 9 / 8 = 1; unused high bits of the last
                    // byte stay 0.
                    blob[flagIndex / 8] |= (byte)(1 << (flagIndex % 8));
                }
            }
            stream.Write(blob, 0, blob.Length);
        }

        // 8 flags per byte. LSB is first flag.
        public static bool[] BoolArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // Long arithmetic keeps length + 7 from overflowing when the count is near
            // int.MaxValue; the check only acts on seekable streams.
            EnsureAvailable(stream, (length + 7L) / 8);
            return BoolArrayValueFromStream(stream, length);
        }

        /// <summary>
        /// The flag count comes from the caller instead of the stream, so it must equal the count
        /// the writer used or the following data is misread.
        /// </summary>
        public static bool[] BoolArrayValueFromStream(Stream stream, int arrayLength)
        {
            // A count of zero reads nothing from the stream.
            if (arrayLength == 0)
            {
                return new bool[0];
            }
            byte[] blob = new byte[((arrayLength - 1) / 8) + 1];
            // ReadFully keeps calling Read because Stream.Read may return fewer bytes than
            // requested.
            ReadFully(stream, blob);
            bool[] flags = new bool[arrayLength];
            for (int flagIndex = 0; flagIndex < flags.Length; flagIndex++)
            {
                // Mirrors the writer's layout: flag i is bit i % 8 of byte i / 8.
                flags[flagIndex] = (((blob[flagIndex / 8] & (1 << (flagIndex % 8))) != 0) ? true : false);
            }
            return flags;
        }

        // 1 byte per flag.
        public static bool[] BoolArrayValueFromStreamUnpacked(Stream stream, int length)
        {
            // Reads length separate bytes with no count prefix, using BoolValueFromStream's rule
            // that only 1 is true; a truncated stream throws partway through.
            var flags = new bool[length];
            for (int flagIndex = 0; flagIndex < length; flagIndex++)
            {
                flags[flagIndex] = BoolValueFromStream(stream);
            }
            return flags;
        }

        //======================================================== byte

        public static byte ByteValueFromStream(Stream stream)
        {
            int byteValue = stream.ReadByte();
            if (byteValue == -1)
            {
                throw new Exception("ByteValueFromStream failed. Uexpected end of stream.");
            }
            // Any result other than -1 is already in 0..255, so the cast loses nothing.
            return (byte)byteValue;
        }

        public static void ByteValueToStream(byte byteValue, Stream stream)
        {
            stream.WriteByte(byteValue);
        }

        public static byte[] ByteArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // Rejects a prefix larger than what remains in a seekable stream before the buffer is
            // allocated.
            EnsureAvailable(stream, length);
            return ByteArrayValueFromStream(stream, length);
        }

        // fixed length version
        public static byte[] ByteArrayValueFromStream(Stream stream, int length)
        {
            // No prefix is read; the caller supplies the byte count.
            byte[] byteValues = new byte[length];
            ReadFully(stream, byteValues);
            return byteValues;
        }

        /// <summary>
        /// Writes no count, so the reader must know the length beforehand and use the fixed-length
        /// ByteArrayValueFromStream overload.
        /// </summary>
        public static void ByteArrayValueToStreamOmitLength(byte[] byteValues, Stream stream)
        {
            stream.Write(byteValues, 0, byteValues.Length);
        }

        public static void ByteArrayValueToStream(byte[] byteValues, Stream stream)
        {
            int length = byteValues.Length;
            // Prefix then raw bytes, the layout ByteArrayValueFromStream(Stream) reads.
            LengthToStream(length, stream);
            stream.Write(byteValues, 0, length);
        }

        //========================================================= sbyte

        public static unsafe sbyte SbyteValueFromStream(Stream stream)
        {
            sbyte sbyteValue;
            // Copies the single byte of the sbyte through a byte pointer, the same path the wider
            // numbers use.
            NumericValueFromStream((byte*)&sbyteValue, sizeof(sbyte), stream);
            return sbyteValue;
        }

        public static unsafe void SbyteValueToStream(sbyte sbyteValue, Stream stream)
        {
            NumericValueToStream((byte*)&sbyteValue, sizeof(sbyte), stream);
        }

        public static sbyte[] SbyteArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // The long cast keeps the byte count from overflowing int; for sbyte it equals length.
            EnsureAvailable(stream, (long)length * sizeof(sbyte));
            return SbyteArrayValueFromStream(stream, length);
        }

        /// <summary>
        /// Reads length single bytes with no prefix.
        /// </summary>
        public static sbyte[] SbyteArrayValueFromStream(Stream stream, int length)
        {
            var sbyteValues = new sbyte[length];
            for (int i = 0; i < length; i++)
            {
                sbyteValues[i] = SbyteValueFromStream(stream);
            }
            return sbyteValues;
        }

        public static void SbyteArrayValueToStream(sbyte[] sbyteValues, Stream stream)
        {
            int length = sbyteValues.Length;
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                SbyteValueToStream(sbyteValues[i], stream);
            }
        }

        //======================================================== Version

        public static Version VersionValueFromStream(Stream stream)
        {
            // The first byte is the component count: 0 for null, otherwise 2, 3 or 4.
            byte encodedLength = ByteValueFromStream(stream);
            if (encodedLength == 0)
            {
                return null;
            }
            // A count of 1 or above 4 never comes from VersionValueToStream and is rejected.
            if (encodedLength < 2 || encodedLength > 4)
            {
                throw new ArgumentException("Invalid length for an encoded System.Version");
            }
            // Each component is a variable-length integer, so 1.2 is stored as the three bytes 02
            // 01 02.
            int major = VariableLengthEncodedIntFromStream(stream);
            int minor = VariableLengthEncodedIntFromStream(stream);
            if (encodedLength == 2)
            {
                return new Version(major, minor);
            }
            int build = VariableLengthEncodedIntFromStream(stream);
            if (encodedLength == 3)
            {
                return new Version(major, minor, build);
            }
            // Counts 2 and 3 have returned above, and other values were rejected, so only 4
            // reaches here.
            System.Diagnostics.Debug.Assert(encodedLength == 4);
            int revision = VariableLengthEncodedIntFromStream(stream);
            return new Version(major, minor, build, revision);
        }

        public static void VersionValueToStream(Version version, Stream stream)
        {
            // System.Version reports -1 for an unset Build or Revision, so the count stops at 2 or
            // 3 when those are missing; Revision is only looked at when Build is set.
            byte encodedLength = 0;
            if (version != null)
            {
                encodedLength = 2;
                if (version.Build >= 0)
                {
                    encodedLength = 3;
                    if (version.Revision >= 0)
                    {
                        encodedLength = 4;
                    }
                }
            }
            // The count byte is written even for null (as 0), so the reader knows how many
            // components follow.
            ByteValueToStream(encodedLength, stream);
            if (version != null)
            {
                // Same order the reader expects: e.g. 4.0.1 gives 03 04 00 01.
                VariableLengthEncodedIntToStream(version.Major, stream);
                VariableLengthEncodedIntToStream(version.Minor, stream);
                if (version.Build >= 0)
                {
                    VariableLengthEncodedIntToStream(version.Build, stream);
                    if (version.Revision >= 0)
                    {
                        VariableLengthEncodedIntToStream(version.Revision, stream);
                    }
                }
            }
        }

        //======================================================= Enums

        public static string BasicEnumValueFromStream(Stream stream)
        {
            // basicEnum is serialized as a string
            return StringValueFromStream(stream);
        }

        /// <summary>
        /// Enum values travel by name, with the same null handling and layout as
        /// StringValueToStream.
        /// </summary>
        public static void BasicEnumValueToStream(string enumValue, Stream stream)
        {
            // basicEnum is serialized as a string
            StringValueToStream(enumValue, stream);
        }

        /// <summary>
        /// Same layout as a string array: a count, then each name.
        /// </summary>
        public static string[] BasicEnumArrayValueFromStream(Stream stream)
        {
            return StringArrayValueFromStream(stream);
        }

        public static void BasicEnumArrayValueToStream(string[] enumValues, Stream stream)
        {
            StringArrayValueToStream(enumValues, stream);
        }

        //======================================================== Int

        public static unsafe int IntValueFromStream(Stream stream)
        {
            int intValue;
            // Reads sizeof(int) = 4 bytes straight into the int's memory, so the byte order is the
            // host's (little-endian on x86 and x64) and must match the writer's.
            NumericValueFromStream((byte*)&intValue, sizeof(int), stream);
            return intValue;
        }

        public static unsafe void IntValueToStream(int intValue, Stream stream)
        {
            // Writes the int's four bytes in memory order, the inverse of IntValueFromStream.
            NumericValueToStream((byte*)&intValue, sizeof(int), stream);
        }

        public static int[] IntArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // The long cast matters for large prefixes: e.g. 600,000,000 ints need 2,400,000,000
            // bytes, more than int can hold.
            EnsureAvailable(stream, (long)length * sizeof(int));
            return IntArrayValueFromStream(stream, length);
        }

        /// <summary>
        /// Reads length four-byte ints with no prefix.
        /// </summary>
        private static int[] IntArrayValueFromStream(Stream stream, int length)
        {
            var intValues = new int[length];
            for (int i = 0; i < length; i++)
            {
                intValues[i] = IntValueFromStream(stream);
            }
            return intValues;
        }

        public static void IntArrayValueToStream(int[] intValues, Stream stream)
        {
            int length = intValues.Length;
            // The count is a variable-length integer, while each element is a fixed four bytes.
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                IntValueToStream(intValues[i], stream);
            }
        }

        //======================================================== Double

        public static unsafe double DoubleValueFromStream(Stream stream)
        {
            double doubleValue;
            // Copies all 8 bytes, so the exact bit pattern, including -0.0 and NaN payloads,
            // round-trips.
            NumericValueFromStream((byte*)&doubleValue, sizeof(double), stream);
            return doubleValue;
        }

        public static unsafe void DoubleValueToStream(double doubleValue, Stream stream)
        {
            NumericValueToStream((byte*)&doubleValue, sizeof(double), stream);
        }

        public static double[] DoubleArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            EnsureAvailable(stream, (long)length * sizeof(double));
            return DoubleArrayValueFromStream(stream, length);
        }

        public static double[] DoubleArrayValueFromStream(Stream stream, int length)
        {
            var doubleValues = new double[length];
            for (int i = 0; i < length; i++)
            {
                doubleValues[i] = DoubleValueFromStream(stream);
            }
            return doubleValues;
        }

        public static void DoubleArrayValueToStream(double[] doubleValues, Stream stream)
        {
            int length = doubleValues.Length;
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                DoubleValueToStream(doubleValues[i], stream);
            }
        }

        //======================================================== Float

        public static unsafe float FloatValueFromStream(Stream stream)
        {
            float floatValue;
            // Same raw copy as double, with 4 bytes.
            NumericValueFromStream((byte*)&floatValue, sizeof(float), stream);
            return floatValue;
        }

        public static unsafe void FloatValueToStream(float floatValue, Stream stream)
        {
            NumericValueToStream((byte*)&floatValue, sizeof(float), stream);
        }

        public static float[] FloatArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            EnsureAvailable(stream, (long)length * sizeof(float));
            return FloatArrayValueFromStream(stream, length);
        }

        public static float[] FloatArrayValueFromStream(Stream stream, int length)
        {
            var floatValues = new float[length];
            for (int i = 0; i < length; i++)
            {
                floatValues[i] = FloatValueFromStream(stream);
            }
            return floatValues;
        }

        public static void FloatArrayValueToStream(float[] floatValues, Stream stream)
        {
            int length = floatValues.Length;
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                FloatValueToStream(floatValues[i], stream);
            }
        }

        //======================================================== String

        public static string StringValueFromStream(Stream stream)
        {
            // Strings are UTF-8 bytes behind a length prefix; the payload [0] decodes as null,
            // while a zero-length payload decodes as the empty string.
            byte[] bytes = ByteArrayValueFromStream(stream);
            if (bytes.Length == 1 && bytes[0] == 0)
            {
                return null;
            }
            else
            {
                return Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>
        /// The return value tells which form was read: null means stringValue holds an embedded
        /// string (which may itself be null), and a non-null result is the id with stringValue set
        /// to null.
        /// </summary>
        public static int? StringOrIdValueFromStream(Stream stream, out string stringValue)
        {
            // A leading 0 byte marks an embedded string; any other value is the first byte of the
            // id's variable-length encoding.
            int schemaType = ByteValueFromStream(stream);
            if (schemaType == 0)
            {
                // embedded string
                byte[] bytes = ByteArrayValueFromStream(stream);
                if (bytes.Length == 1 && bytes[0] == 0)
                {
                    stringValue = null;
                }
                else
                {
                    stringValue = Encoding.UTF8.GetString(bytes);
                }
                return null;
            }
            else
            {
                stringValue = null;
                // Needs a seekable stream; stepping back lets the varint reader see that first
                // byte again.
                stream.Position -= 1; // push schemaType back to the stream, will be read as a schemaId now
                // Undoes the +1 added by StringOrIdValueToStream.
                return VariableLengthEncodedIntFromStream(stream) - 1;
            }
        }

        public static void StringValueToStream(string stringValue, Stream stream)
        {
            // A null string is written as length 1 followed by a single 0 byte.
            ByteArrayValueToStream(stringValue != null ? Encoding.UTF8.GetBytes(stringValue) : new byte[1] { 0 }, stream);
        }

        public static void StringOrIdValueToStream(string stringValue, int? numValue, Stream stream)
        {
            if (numValue != null)
            {
                // The +1 keeps ids of 0 or more away from the 0 marker: id 0 is written as 01, and
                // id 127 as 128, bytes 80 02, whose first byte is non-zero because of the
                // continuation bit.
                VariableLengthEncodedIntToStream((int)numValue + 1, stream);
            }
            else
            {
                // The marker is followed by the same length-prefixed layout StringValueToStream
                // uses.
                ByteValueToStream(0, stream); // denotes embedded string
                ByteArrayValueToStream(stringValue != null ? Encoding.UTF8.GetBytes(stringValue) : new byte[1] { 0 }, stream);
            }
        }

        public static void StringArrayValueToStream(string[] stringValues, Stream stream)
        {
            int length = stringValues.Length;
            // Count first, then each string in order with its own prefix.
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                StringValueToStream(stringValues[i], stream);
            }
        }

        public static string[] StringArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // Each string needs at least one byte for its own length prefix, so the count is the
            // least number of bytes that must remain.
            EnsureAvailable(stream, length);
            return StringArrayValueFromStream(stream, length);
        }

        public static string[] StringArrayValueFromStream(Stream stream, int length)
        {
            var stringValues = new string[length];
            for (int i = 0; i < length; i++)
            {
                string stringValue = StringValueFromStream(stream);
                stringValues[i] = stringValue;
            }
            return stringValues;
        }

        //======================================================= DateTime

        public static DateTime DateTimeValueFromStream(Stream stream)
        {
            // Only the tick count is stored; the DateTimeKind is not, so values read back with
            // Kind Unspecified.
            return new DateTime(LongValueFromStream(stream));
        }

        public static void DateTimeValueToStream(DateTime dateTimeValue, Stream stream)
        {
            // Ticks are written as an 8-byte long in host byte order.
            LongValueToStream(dateTimeValue.Ticks, stream);
        }

        //======================================================== Ushort

        public static unsafe ushort UshortValueFromStream(Stream stream)
        {
            ushort ushortValue;
            // Two bytes in host byte order.
            NumericValueFromStream((byte*)&ushortValue, sizeof(ushort), stream);
            return ushortValue;
        }

        //======================================================== Short

        public static unsafe short ShortValueFromStream(Stream stream)
        {
            short shortValue;
            NumericValueFromStream((byte*)&shortValue, sizeof(short), stream);
            return shortValue;
        }

        public static unsafe void UshortValueToStream(ushort ushortValue, Stream stream)
        {
            NumericValueToStream((byte*)&ushortValue, sizeof(ushort), stream);
        }

        public static unsafe void ShortValueToStream(short shortValue, Stream stream)
        {
            NumericValueToStream((byte*)&shortValue, sizeof(short), stream);
        }

        /// <summary>
        /// Reads the first two bytes of the array in host byte order; a shorter array throws
        /// IndexOutOfRangeException and extra bytes are ignored.
        /// </summary>
        public static unsafe short ShortValueFromByteArray(byte[] byteArray)
        {
            short shortValue;
            NumericValueFromByteArray((byte*)&shortValue, sizeof(short), byteArray);
            return shortValue;
        }

        /// <summary>
        /// Returns a new two-byte array in host byte order, the inverse of ShortValueFromByteArray.
        /// </summary>
        public static unsafe byte[] ShortValueToByteArray(short shortValue)
        {
            return NumericValueToByteArray((byte*)&shortValue, sizeof(short));
        }

        //======================================================== Uint

        public static uint[] UintArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // The long cast guards the byte count against int overflow, as in the other array
            // readers.
            EnsureAvailable(stream, (long)length * sizeof(uint));
            return UintArrayValueFromStream(stream, length);
        }

        public static uint[] UintArrayValueFromStream(Stream stream, int length)
        {
            var uintValues = new uint[length];
            for (int i = 0; i < length; i++)
            {
                uintValues[i] = UintValueFromStream(stream);
            }
            return uintValues;
        }

        public static void UintArrayValueToStream(uint[] uintValues, Stream stream)
        {
            int length = uintValues.Length;
            // Count as a variable-length integer, then four bytes per element.
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                UintValueToStream(uintValues[i], stream);
            }
        }

        public static ushort[] UshortArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // Two bytes per element must remain after the prefix in a seekable stream.
            EnsureAvailable(stream, (long)length * sizeof(ushort));
            return UshortArrayValueFromStream(stream, length);
        }

        public static ushort[] UshortArrayValueFromStream(Stream stream, int length)
        {
            var ushortValues = new ushort[length];
            for (int i = 0; i < length; i++)
            {
                ushortValues[i] = UshortValueFromStream(stream);
            }
            return ushortValues;
        }

        public static short[] ShortArrayValueFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            EnsureAvailable(stream, (long)length * sizeof(short));
            return ShortArrayValueFromStream(stream, length);
        }

        /// <summary>
        /// Reads length two-byte values with no prefix.
        /// </summary>
        public static short[] ShortArrayValueFromStream(Stream stream, int length)
        {
            var shortValues = new short[length];
            for (int i = 0; i < length; i++)
            {
                shortValues[i] = ShortValueFromStream(stream);
            }
            return shortValues;
        }

        public static void UshortArrayValueToStream(ushort[] ushortValues, Stream stream)
        {
            int length = ushortValues.Length;
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                UshortValueToStream(ushortValues[i], stream);
            }
        }

        public static void ShortArrayValueToStream(short[] shortValues, Stream stream)
        {
            int length = shortValues.Length;
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                ShortValueToStream(shortValues[i], stream);
            }
        }

        public static unsafe uint UintValueFromStream(Stream stream)
        {
            uint uintValue;
            // Four bytes in host byte order, as with int.
            NumericValueFromStream((byte*)&uintValue, sizeof(uint), stream);
            return uintValue;
        }

        public static unsafe void UintValueToStream(uint uintValue, Stream stream)
        {
            NumericValueToStream((byte*)&uintValue, sizeof(uint), stream);
        }

        //======================================================== Long

        public static unsafe long LongValueFromStream(Stream stream)
        {
            long longValue;
            // Eight bytes in host byte order; DateTime ticks also go through here.
            NumericValueFromStream((byte*)&longValue, sizeof(long), stream);
            return longValue;
        }

        public static unsafe void LongValueToStream(long longValue, Stream stream)
        {
            NumericValueToStream((byte*)&longValue, sizeof(long), stream);
        }

        //======================================================== Helpers

        // utility method for encoding length as a variable length integer

        public static void LengthToStream(int length, Stream stream)
        {
            // Lengths use the signed variable-length encoding, so counts from 0 to 127 cost one
            // byte.
            VariableLengthEncodedIntToStream(length, stream);
        }

        public static int LengthFromStream(Stream stream)
        {
            int length = VariableLengthEncodedIntFromStream(stream);
            // A negative value comes from the sign bit in the second byte, e.g. bytes 85 01 decode
            // to -5; such a count is rejected before any allocation.
            if (length < 0)
            {
                throw new ArgumentException("Encountered a negative length while deserializing.");
            }
            return length;
        }

        private static void EnsureAvailable(Stream stream, long requiredBytes)
        {
            // Skipped for non-seekable streams, where Length and Position are not supported; those
            // rely on the end-of-stream exceptions during reading.
            if (stream.CanSeek && requiredBytes > stream.Length - stream.Position)
            {
                throw new ArgumentException("Encoded length exceeds the remaining data in the stream.");
            }
        }

        private static void ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                // Read may return fewer bytes than asked, so the loop continues from the current
                // offset; 0 means the stream ended first.
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    throw new Exception("ReadFully failed. Unexpected end of stream.");
                }
                offset += read;
            }
        }

        /// <summary>
        /// Stores sign and magnitude separately: the first byte carries the magnitude's low 7 bits,
        /// the second byte's bit 0 is the sign and its next 6 bits the following magnitude bits,
        /// and later bytes carry 7 bits each; bit 0x80 in any byte means another byte follows.
        /// </summary>
        public static void VariableLengthEncodedIntToStream(int number, Stream stream)
        {
            bool isNegative = number < 0;
            long longValue = number;
            if (isNegative)
            {
                // Two's-complement negation in long arithmetic: -5 becomes 5, and int.MinValue
                // becomes 2147483648, which would not fit in an int.
                longValue = ((number ^ 0xffffffff) + 1) & 0xffffffff;
            }
            // at least one byte is transmitted
            byte byteValue = (byte)(longValue & 0x7f);
            // Drops the 7 bits already placed, then shifts the rest up by one to free bit 0 for
            // the sign.
            longValue >>= 7;
            longValue <<= 1;
            if (isNegative)
            {
                longValue |= 0x01;
            }
            // Any remaining bits or a set sign bit force a second byte, so negative numbers take
            // at least two bytes: -5 is 85 01, while 5 is just 05.
            if (longValue > 0)
            {
                byteValue |= 0x80;
            }
            stream.WriteByte(byteValue);
            // potentially more bytes follow
            while (longValue > 0)
            {
                // Emits 7 bits per byte: e.g. 300 gives 2C plus continuation, AC, then 300 >> 7 =
                // 2, shifted to 4, as 04.
                byteValue = (byte)(longValue & 0x7f);
                longValue >>= 7;
                if (longValue > 0)
                {
                    byteValue |= 0x80;
                }
                stream.WriteByte(byteValue);
            }
        }

        /// <summary>
        /// Reverses VariableLengthEncodedIntToStream and accepts at most five bytes.
        /// </summary>
        public static int VariableLengthEncodedIntFromStream(Stream stream)
        {
            bool isNegative = false;
            // A -1 from an exhausted stream has bit 0x80 set, so it falls through to the second
            // read, where a further -1 raises the end-of-stream exception.
            int intValue = stream.ReadByte();
            long returnValue = intValue & 0x7f;
            if ((intValue & 0x80) > 0)
            {
                intValue = stream.ReadByte();
                if (intValue < 0)
                {
                    throw new ArgumentException("Unexpected end of stream reached while trying to deserialize a variable length encoded integer.");
                }
                // The second byte holds the sign in bit 0 and magnitude bits 7 to 12 above it: for
                // AC 04, 4 >> 1 = 2, shifted by 7 gives 256, plus 0x2C = 44 makes 300.
                isNegative = (intValue & 0x01) > 0;
                long longValue = intValue & 0x7f;
                longValue >>= 1;
                longValue <<= 7;
                returnValue |= longValue;
                // more bytes may follow
                int bitShiftCount = 13;
                // Later bytes land at bits 13, 20 and 27; the counter allows a third, fourth and
                // fifth byte and throws when the fifth still has its continuation bit set.
                int sanityCount = 3;
                while ((intValue & 0x80) > 0)
                {
                    if (sanityCount > 5)
                    {
                        throw new ArgumentException("Encountered an unexpected byte sequence for a variable lenght encoded integer.");
                    }
                    intValue = stream.ReadByte();
                    if (intValue < 0)
                    {
                        throw new ArgumentException("Unexpected end of stream reached while trying to deserialize a variable length encoded integer.");
                    }
                    longValue = intValue & 0x7f;
                    longValue <<= bitShiftCount;
                    bitShiftCount += 7;
                    returnValue |= longValue;
                    sanityCount += 1;
                }
            }
            if (isNegative)
            {
                // Negates the magnitude within 32 bits; the (int) cast keeps the low 32 bits, so a
                // magnitude of 2147483648 becomes int.MinValue.
                returnValue = ((returnValue ^ 0xffffffff) + 1);
            }
            return (int)returnValue;
        }

        public static int[] VariableLengthEncodedIntArrayFromStream(Stream stream)
        {
            int length = LengthFromStream(stream);
            // Each element takes at least one byte, so the count is the least remaining size.
            EnsureAvailable(stream, length);
            return VariableLengthEncodedIntArrayFromStream(stream, length);
        }

        /// <summary>
        /// Reads length variable-length integers with no prefix.
        /// </summary>
        public static int[] VariableLengthEncodedIntArrayFromStream(Stream stream, int length)
        {
            var intValues = new int[length];
            for (int i = 0; i < length; i++)
            {
                intValues[i] = VariableLengthEncodedIntFromStream(stream);
            }
            return intValues;
        }

        public static void VariableLengthEncodedIntArrayToStream(int[] intValues, Stream stream)
        {
            int length = intValues.Length;
            // Both the count and every element use the variable-length encoding.
            LengthToStream(length, stream);
            for (int i = 0; i < length; i++)
            {
                VariableLengthEncodedIntToStream(intValues[i], stream);
            }
        }

        //======================================================== Utility

        static private unsafe void NumericValueToStream(byte* pValue, int length, Stream stream)
        {
            // Writes the value's bytes in memory order; pValue must point at a variable of at
            // least length bytes.
            for (int i = 0; i < length; ++i)
            {
                stream.WriteByte(*(pValue + i));
            }
        }

        /// <summary>
        /// Fills the target one byte at a time and throws as soon as a read returns -1.
        /// </summary>
        static private unsafe void NumericValueFromStream(byte* pValue, int length, Stream stream)
        {
            for (int i = 0; i < length; ++i)
            {
                int byteValue = stream.ReadByte();
                if (byteValue == -1)
                {
                    throw new Exception("NumericValueFromStream failed. Uexpected end of stream."); ;
                }
                *(pValue + i) = (byte)byteValue;
            }
        }

        /// <summary>
        /// Copies the value's bytes in memory order into a new array of length bytes.
        /// </summary>
        static private unsafe byte[] NumericValueToByteArray(byte* pValue, int length)
        {
            var byteArray = new byte[length];
            for (int i = 0; i < length; ++i)
            {
                byteArray[i] = *(pValue + i);
            }
            return byteArray;
        }

        /// <summary>
        /// Reads the first length bytes of byteArray; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        static private unsafe void NumericValueFromByteArray(byte* pValue, int length, byte[] byteArray)
        {
            for (int i = 0; i < length; ++i)
            {
                *(pValue + i) = byteArray[i];
            }
        }

        #endregion
    }
}
