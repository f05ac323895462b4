/*
 * Quantizes gain values in [-500, 500] to steps of 0.1 and serializes them as integer tenths.
 * Single values go to a stream as a fixed short through BinaryValueTypeSerializer, without
 * compression. Arrays are delta-encoded: ToBuffer writes each value's difference from the previous
 * one in one or two bytes, flagged by the top bit of the first byte. FromBuffer reverses this by
 * summing the deltas in order, so a buffer can only be decoded from its start.
 */
namespace Norlebex.ModelFramework.Quantizers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;

    public class GainModelQuantizer : IValueQuantizer<double>, IArrayQuantizer<double>
    {
        #region Fields
        private const double minValue = -500;
        private const double maxValue = 500;
        /// <summary>
        /// Every two-byte entry has a first byte below 128 (see ToBuffer), so this bit alone tells
        /// the decoder how long the entry is.
        /// </summary>
        private const byte LengthEncoding = 128; // 10000000, sets the left MSB for indication that a single-byte length encoding is used
        private const ushort Offset1ByteEncoding = 64; // since 1-byte values can be negative, we need to add an offset as we only have 7bits.
        /// <summary>
        /// Deltas range from -10000 to 10000 tenths, so with this offset the stored value stays
        /// within 6384 to 26384. That is below 32768, which keeps the top bit of the first byte
        /// clear.
        /// </summary>
        private const ushort Offset2ByteEncoding = 16384; // since 2-byte values can be negative, we need to add an offset as we only have 15bits.
        private const byte SerializationLength = 0x02;
        #endregion

        #region Properties
        public QuantizerType Type
        {
            get { return QuantizerType.GainModelQuantizer; }
        }

        public double MinValue
        {
            get { return minValue; }
        }

        public double MaxValue
        {
            get { return maxValue; }
        }
        #endregion

        #region Methods
        #region IQuantizer
        public double Quantize(double value)
        {
            AssertInRange(value);
            // Math.Round rounds halves to even by default, so 0.25 becomes 2.5 tenths, then 2,
            // giving 0.2.
            return Math.Round(value * 10d) / 10d;
        }
        #endregion

        #region IValueSerializer - no compression algorithm
        void IValueQuantizer<double>.ToStream(Stream stream, double value)
        {
            AssertInRange(value);

            // Fits in a short because ±500 gives at most ±5000 tenths.
            var shortValue = (short)Math.Round(value * 10d);
            BinaryValueTypeSerializer.ShortValueToStream(shortValue, stream);
        }

        double IValueQuantizer<double>.FromStream(Stream stream)
        {
            var shortValue = BinaryValueTypeSerializer.ShortValueFromStream(stream);
            // The short holds tenths, so dividing by 10 restores the value on the 0.1 grid.
            return shortValue / 10d;
        }

        public int SerializationSize
        {
            // Two bytes, the width of the short written by ToStream.
            get { return SerializationLength; }
        }

        #endregion 

        #region IArrayQuantizer - serialize array via compression

        public double[] Quantize(double[] values)
        {
            var valueCount = values.Length;
            var result = new double[valueCount];

            for (int i = 0; i < valueCount; i++)
            {
                result[i] = Quantize(values[i]);
            }

            return result;
        }

        byte[] IArrayQuantizer<double>.ToBuffer(IList<double> values)
        {
            var stream = new MemoryStream();

      	    // The first value is encoded as its difference from 0.
      	    short previous = 0;

            for (int i = 0; i < values.Count; i++)
            {
                AssertInRange(values[i]);

                var value = (short)Math.Round(values[i] * 10d);
                // Example: for 12.3, 12.5 and 20.0, the tenths are 123, 125 and 200, and the
                // deltas are 123, 2 and 75.
                short diff = (short)(value - previous);

                // True for deltas from -62 to 62. The stored diff + 64 then lies in 2 to 126 and
                // fits in seven bits.
                bool hasOneByteEncoding = ((Math.Abs(diff) + Offset1ByteEncoding) < 127); // magical +64 is to make sure 0 is not 0 but 64.
                if (hasOneByteEncoding)
                {
                    var valueBuffer = (byte)(diff + Offset1ByteEncoding);
                    // The delta 2 is written as 66 | 128 = 194 (0xC2).
                    valueBuffer |= LengthEncoding;
                    stream.WriteByte(valueBuffer);
                }
                else
                {
                    // The delta 123 becomes 16507 (0x407B), written high byte first as 0x40, 0x7B.
                    // The delta 75 becomes 0x40, 0x4B.
                    ushort valueBuffer = (ushort) (diff + Offset2ByteEncoding);
                    stream.WriteByte((byte)((valueBuffer >> 8)));
                    stream.WriteByte((byte)((valueBuffer & 0xff)));
                }

                // Each delta is taken against the previous rounded tenths, so rounding error does
                // not build up across values.
                previous = value;
            }

            return stream.ToArray();
        }

        List<double> IArrayQuantizer<double>.FromBuffer(byte[] buffer)
        {
            var result = new List<double>(20);
			
			byte valueLengthMask = LengthEncoding; // 10000000
            double previous = 0;

            int cursorInBuffer = 0;
            while (cursorInBuffer < (buffer.Length))
            {
                double actualValue;
                // A set top bit means a one-byte entry, since the encoder keeps the first byte of
                // every two-byte entry below 128.
                bool hasOneByteEncoding = ((buffer[cursorInBuffer] & LengthEncoding) == LengthEncoding);
                if (hasOneByteEncoding)
                {
                    // Clears the length flag and leaves diff + 64. For 194 this gives 66, then (66
                    // - 64) / 10 = 0.2.
                    actualValue = buffer[cursorInBuffer] & (~valueLengthMask);
                    actualValue = (actualValue - Offset1ByteEncoding)/10;

                    cursorInBuffer++;
                }
                else
                {
                    // Rebuilds the value big-endian, in the byte order ToBuffer wrote it.
                    actualValue = (buffer[cursorInBuffer] << 8) + buffer[cursorInBuffer + 1];
                    actualValue = (actualValue - Offset2ByteEncoding)/10;

                    cursorInBuffer += 2;
                }

                actualValue += previous;
                // Repeated double additions of tenths are inexact, so each running sum is rounded
                // back to one decimal to stay on the 0.1 grid before the next delta is added.
                actualValue = Math.Round(actualValue*10d)/10d;
                result.Add(actualValue);
                previous = actualValue;
            }

			return result;
		}
        #endregion

        private static void AssertInRange(double value)
        {
            if (value < minValue || value > maxValue)
            {
                throw new ArgumentOutOfRangeException("value", string.Format(CultureInfo.InvariantCulture, "GainModelQuantizer values must be in range [{0}, {1}].", minValue, maxValue));
            }
        }
        #endregion
    }
}
