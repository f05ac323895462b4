/*
 * Snaps integer frequencies onto a fixed ascending table of 33 values and stores each one as a
 * single byte holding its table index. MapToClosestIndex does the core work for the other methods.
 * Quantize returns the table entry at the index it picks, ToBuffer writes the index itself, and
 * FromBuffer turns indices back into table entries. Inputs outside [0, 16000] throw before any
 * lookup.
 */
namespace Norlebex.ModelFramework.Quantizers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;

    using Norlebex.ModelFramework.ModelInfo;

    public class Fr33FrequencyQuantizer : IArrayQuantizer<int>
    {
        #region Fields
        /// <summary>
        /// Must stay sorted ascending because MapToClosestIndex relies on List.BinarySearch. With
        /// 33 entries, every index fits in the one byte that ToBuffer writes per value.
        /// </summary>
        private static readonly List<int> Fr33Frequencies = new List<int>
            {
                125,
                144,
                165,
                189,
                218,
                250,
                287,
                330,
                379,
                435,
                500,
                574, 
                660, 
                758, 
                871, 
                1000, 
                1149, 
                1320, 
                1516, 
                1741, 
                2000, 
                2297, 
                2639, 
                3031, 
                3482, 
                4000, 
                4595, 
                5278, 
                6063, 
                6964, 
                8000, 
                9190, 
                10556
            };

        /// <summary>
        /// Read-only view over the same list, so callers can read the table but cannot change it.
        /// </summary>
        public static readonly ReadOnlyCollection<int> Frequencies = Fr33Frequencies.AsReadOnly();

        /// <summary>
        /// The accepted range [0, 16000] is wider than the table (125 to 10556). In-range values
        /// beyond either end of the table are clamped to that end rather than rejected.
        /// </summary>
        private const int minValue = 0;
        private const int maxValue = 16000;
        #endregion

        #region Properties
        public QuantizerType Type
        {
            get { return QuantizerType.Fr33FrequencyQuantizer; }
        }

        public int MinValue
        {
            get { return minValue; }
        }

        public int MaxValue
        {
            get { return maxValue; }
        }
        #endregion

        #region Methods
        #region IQuantizer
        public int Quantize(int value)
        {

            // The range check happens inside MapToClosestIndex, so out-of-range input throws here
            // too.
            return Frequencies[MapToClosestIndex(value)];
        }

        public int[] Quantize(int[] values)
        {
            var valueCount = values.Length;
            var result = new int[valueCount];

            for (int i = 0; i < valueCount; i++)
            {
                AssertInRange(values[i]);
                result[i] = Quantize(values[i]);
            }

            return result;
        }
        #endregion

        #region IArrayDeserializer
        public byte[] ToBuffer(IList<int> values)
        {
            var valueCount = values.Count;
            var buffer = new byte[valueCount];

            for (int i = 0; i < valueCount; i++)
            {
                // The byte holds the table index (0 to 32), not the frequency.
                buffer[i] = (byte)MapToClosestIndex(values[i]);
            }

            return buffer;
        }

        public List<int> FromBuffer(byte[] buffer)
        {
            var result = new List<int>(buffer.Length);

            for (int i = 0; i < buffer.Length; i++)
            {
                var value = buffer[i];
                // A byte greater than 32 has no table entry, and the list indexer throws
                // ArgumentOutOfRangeException.
                var frequency = Fr33Frequencies[value];
                result.Add(frequency);
            }

            return result;
        }
        #endregion

        public static int MapToClosestIndex(int frequency)
        {
            AssertInRange(frequency);

            // BinarySearch returns the index of a match. With no match, it returns the bitwise
            // complement of the index of the first larger entry.
            int index = Fr33Frequencies.BinarySearch(frequency);

            if (index >= 0) 
            {
                return index; // exact frequency found in array
            }

            int nextBiggestIndex = ~index; 

            // Values from 0 to 124 lie below the first entry and land here, which also keeps log10
            // from ever seeing 0.
            if (nextBiggestIndex == 0) // frequency below alloweb min value.
            { 
                return 0;
            }

            // Values from 10557 to 16000 map to the last index, 32.
            if (nextBiggestIndex == Fr33Frequencies.Count) // frequency above allowed max value
            { 
                return Fr33Frequencies.Count - 1;
            }

            // Closeness is judged on a log scale, by ratio rather than difference. For 177, which
            // is 12 away from both 165 and 189, log10(189) - log10(177) ≈ 0.0285 is smaller than
            // log10(177) - log10(165) ≈ 0.0305. So index 3 (189) is returned.
            var logFrequency = Math.Log10(frequency);

            if ((Math.Log10(Fr33Frequencies[nextBiggestIndex]) - logFrequency) < // absolute difference
                (logFrequency - Math.Log10(Fr33Frequencies[nextBiggestIndex - 1]))) // absolute difference
            {
                return nextBiggestIndex;
            }

            // Also reached on a tie, because the comparison above is strict, so equal log
            // distances pick the lower entry.
            return nextBiggestIndex - 1;
        }

        private static void AssertInRange(int value)
        {
            if (value < minValue || value > maxValue)
            {
                throw new ArgumentOutOfRangeException("value", string.Format(CultureInfo.InvariantCulture, "Fr33FrequencyQuantizer values must be in range [{0}, {1}].", minValue, maxValue));
            }
        }
        #endregion
    }
}
