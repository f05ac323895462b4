/*
 * Quantizes values in [-1, 1] to steps of 0.01 and stores each one as exactly one byte, shifting
 * the scaled value by 100 so negatives fit. Single values go to or from a stream one byte at a
 * time. Arrays map one byte per element with no compression, so the buffer length equals the value
 * count. Encoding and decoding share the same factor and offset, and these must stay in step for
 * stored bytes to decode correctly.
 */
namespace Norlebex.ModelFramework.Quantizers
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Norlebex.ModelFramework.ModelInfo;

    public class MinusOneOneByteQuantizer : IValueQuantizer<double>, IArrayQuantizer<double>
    {
        #region Fields
        private const double factor = 100d;
        /// <summary>
        /// Maps the scaled range -100 to 100 onto the bytes 0 to 200.
        /// </summary>
        private const double offset = 100d;
        private const double minValue = -1d;
        private const double maxValue = 1d;
        private const int serializationSize = 1;
        #endregion

        #region Properties
        public QuantizerType Type
        {
            get { return QuantizerType.MinusOneOneByteQuantizer; }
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
            ThrowIfNotInRange(value);
            // Example: 0.456 becomes 45.6, rounds to 46, and 0.46 is returned.
            return Math.Round(value * factor) / factor;
        }
        #endregion

        #region IValueSerializer: no compression
        void IValueQuantizer<double>.ToStream(Stream stream, double value)
        {
            // Example: -0.37 becomes -37, then 63 once the offset is added.
            stream.WriteByte((byte) (Math.Round(value * factor) + offset));
        }

        double IValueQuantizer<double>.FromStream(Stream stream)
        {
            // ReadByte returns -1 at the end of the stream, otherwise a value from 0 to 255.
            var value = stream.ReadByte();

            if (value == -1)
            {
                throw new ArgumentException("Can't read from stream. It is at the end.", "stream");
            }

            // The byte 63 decodes to (63 - 100) / 100 = -0.37.
            return (value - offset) / factor;
        }

        public int SerializationSize
        {
            get { return serializationSize; }
        }
        #endregion

        #region IArrayDeserializer: serialize without compression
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
            var valueCount = values.Count;
            var buffer = new byte[valueCount];

            for (int i = 0; i < valueCount; i++)
            {
                // An out-of-range element throws before the buffer is returned, so no partially
                // filled buffer reaches the caller.
                ThrowIfNotInRange(values[i]);
                buffer[i] = (byte)(Math.Round(values[i] * factor) + offset);
            }

            return buffer;
        }

        List<double> IArrayQuantizer<double>.FromBuffer(byte[] buffer)
        {
            var result = new List<double>(buffer.Length);

            for (int i = 0; i < buffer.Length; i++)
            {
                // Each byte decodes on its own, with no state carried between elements.
                result.Add((buffer[i] - offset) / factor);
            }

            return result;
        }
        #endregion

        private static void ThrowIfNotInRange(double value)
        {
            if (value < minValue || value > maxValue)
            {
                throw new ArgumentOutOfRangeException("value", "The given value is out of this quantizers range.");
            }
        }
        #endregion
    }
}
