/*
 * Quantizes values in [0, 1] to steps of 0.005 and stores each one as a single byte holding the
 * value times 200. No offset is needed because the range has no negatives, and 1 maps to 200,
 * which fits in a byte. Streams carry one byte per value, and arrays one byte per element with no
 * compression.
 */
namespace Norlebex.ModelFramework.Quantizers
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Norlebex.ModelFramework.ModelInfo;

    public class ZeroOneByteQuantizer : IValueQuantizer<double>, IArrayQuantizer<double>
    {
        #region Fields
        /// <summary>
        /// 200 steps over [0, 1] give a resolution of 0.005. Any factor above 255 would push 1 past
        /// what a byte holds.
        /// </summary>
        private const double factor = 200d;
        private const double minValue = 0d;
        private const double maxValue = 1d;
        private const int serializationSize = 1;
        #endregion

        #region Properties
        public QuantizerType Type
        {
            get { return QuantizerType.ZeroOneByteQuantizer; }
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
            // Example: 0.333 becomes 66.6, rounds to 67, and 0.335 is returned.
            return Math.Round(value*factor)/factor;
        }
        #endregion

        #region IValueSerializer: no compression
        void IValueQuantizer<double>.ToStream(Stream stream, double value)
        {
            // The byte is the rounded scaled value, so 0.333 is stored as 67.
            stream.WriteByte((byte) Math.Round(value*factor));
        }

        double IValueQuantizer<double>.FromStream(Stream stream)
        {
            // ReadByte returns -1 at the end of the stream, otherwise a value from 0 to 255.
            var value = stream.ReadByte();

            if (value == -1)
            {
                throw new ArgumentException("Can't read from stream. It is at the end.", "stream");
            }

            // The byte 67 decodes to 67 / 200 = 0.335.
            return value/factor;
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
                buffer[i] = (byte)Math.Round(values[i]*factor);
            }

            return buffer;
        }

        List<double> IArrayQuantizer<double>.FromBuffer(byte[] buffer)
        {
            var result = new List<double>(buffer.Length);

            for (int i = 0; i < buffer.Length; i++)
            {
                // Each byte decodes independently, so any slice of the buffer can be decoded on
                // its own.
                result.Add(buffer[i] / factor);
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
