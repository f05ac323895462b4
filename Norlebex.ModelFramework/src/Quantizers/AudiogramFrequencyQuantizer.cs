using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.ModelInfo;
using System.Globalization;
using System.Collections.ObjectModel;

namespace Norlebex.ModelFramework.Quantizers
{
	/// <summary>
	/// Quantizer for audiogram frequencies. Sorts all values into the 8bit space allowed. For every byte contained in 
	/// the buffer list, 2 elements may be stored.
	/// </summary>
	public class AudiogramFrequencyQuantizer : IArrayQuantizer<int>
	{
		// Standard audiogram frequencies in Hz
		private static readonly List<int> AudiogramFrequencies =
			new List<int> { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };
		/// <summary>
		/// Nibble 0x0F marks an unused low half. It cannot collide with a real entry because the
		/// table has 11 entries, with indexes 0 to 10.
		/// </summary>
		private const byte NoEntry = 0x0F;

		/// <summary>
		/// Expose the audiogram frequencies as a read-only collection.
		/// </summary>
		public static readonly ReadOnlyCollection<int> Frequencies = AudiogramFrequencies.AsReadOnly();

		/// <summary>
		/// The minimum frequency accepted by AudiogramFrequencyQuantizer
		/// </summary>
		public const int MinValue = 0;

		/// <summary>
		/// The maximum frequency accepted by AudiogramFrequencyQuantizer
		/// </summary>
		public const int MaxValue = 16000;

		#region IQuantizer Members

		/// <summary>
		/// Gets the quantizer type.
		/// </summary>
		public QuantizerType Type
		{
			get { return QuantizerType.AudiogramFrequencyQuantizer; }
		}
		#endregion

		#region IQuantizer<int> Members

		int IQuantizer<int>.MinValue
		{
			get { return MinValue; }
		}

		int IQuantizer<int>.MaxValue
		{
			get { return MaxValue; }
		}

		/// <summary>
		/// Converts a value into a quantized value that is allowed for this quantizer.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>A quantized value.</returns>
		public int Quantize(int value)
		{
			// Any value in 0..16000 is snapped to a table frequency. For example, 900 becomes
			// 1000, and 0 throws an error from Log10 of zero.
			return AudiogramFrequencies[MapToClosestIndex(value)];
		}

		/// <summary>
		/// Quantize an array of values.
		/// </summary>
		/// <param name="values">Values to Quantize.</param>
		/// <returns>Array with quantized values.</returns>
		public int[] Quantize(int[] values)
		{
			var count = values.Length;
			var quantized = new int[count];
			for (int i = 0; i < count; i++)
			{
				// The single-value Quantize already checks the range, so this check repeats it.
				AssertInRange(values[i]);
				quantized[i] = Quantize(values[i]);
			}
			return quantized;
		}
		#endregion

		#region IArrayQuantizer

		/// <summary>
		/// Converts an array of values into byte buffer.
		/// </summary>
		/// <param name="values">The array of values.</param>
		/// <returns>A byte buffer as needed for storing in the port file.</returns>
		/// <remarks>For each array entry, only 4 bits are stored.</remarks>
		public byte[] ToBuffer(IList<int> values)
		{
			// create buffer that is 1/2 the length of the value array
			int byteCount = (int)Math.Ceiling(((double)values.Count) / 2);
			// Two entries share a byte with the first in the high nibble. For example, [250, 1000,
			// 8000] produces indexes 1, 4 and 10, stored as 0x14 and 0xAF.
			byte[] buffer = new byte[byteCount];

			// insert indexes into buffer space
			int i = 0;
			for (int ival = 0; ival < values.Count; ival++)
			{
				int index = MapToClosestIndex(values[ival]);

				if (ival % 2 == 0)
				{
					// use 4 bits in upper nibble
					buffer[i] |= (byte)(index << 4);
				}
				else
				{
					// use 4 bits in lower nibble
					buffer[i] |= (byte)(index);
					i++;
				}
			}

			// An odd count leaves a final high nibble alone, so the low nibble is marked as empty.
			if ((values.Count % 2) != 0)
			{
				// set the last nibble to a value that signifies "no more data"
				buffer[i] |= NoEntry;
			}

			return buffer;
		}

		/// <summary>
		/// Converts a byte sequence back into values.
		/// </summary>
		/// <param name="buffer">A byte buffer that was loaded from the port file.</param>
		/// <returns>A list of values.</returns>
		public List<int> FromBuffer(byte[] buffer)
		{
			// This assumes a high nibble is never the empty marker. A value of 0x0F there would
			// index past the end of the table.
			var values = new List<int>(buffer.Length * 2);

			// extract index from buffer and build buffer list
			for (int i = 0; i < buffer.Length; i++)
			{
				var index = (int)(buffer[i] >> 4);
				values.Add(AudiogramFrequencies[index]);

				index = (int)(buffer[i] & 0x0F);
				if (index != NoEntry)
				{
					values.Add(AudiogramFrequencies[index]);
				}
			}

			return values;
		}
		#endregion IArrayQuantizer

		/// <summary>
		/// Check if the given frequency is a standard audiogram frequency.
		/// </summary>
		/// <param name="frequency">The frequency to test.</param>
		/// <param name="index">The index of the containing frequency.</param>
		/// <returns>True if frequency is a standard audiogram frequency.</returns>
		public static bool IsAudiogramFrequency(int frequency, out byte index)
		{
			var position = AudiogramFrequencies.BinarySearch(frequency);
			// A miss gives a negative BinarySearch result, which the cast truncates to a byte
			// value with no meaning. Use the index only when the method returns true.
			index = (byte)position;
			return position >= 0;
		}

		/// <summary>
		/// Maps a value in range [0 - 16000] into one of the following frequencies 
		/// 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000 and 8000 Hertz in the following manner:
		/// - converts the frequency to its log value;
		/// - determines the distance between the two candidate frequency values;
		/// - chooses the frequency with the lower distance.
		/// </summary>
		/// <param name="frequency">The value which needs to be mapped. Must be in range [0 - 16000].</param>
		/// <returns>The index of the closest value from AudiogramFrequencies list to frequency.</returns>
		///<exception cref="ArgumentOutOfRangeException">Thrown if frequency is out of range.</exception>
		public static int MapToClosestIndex(int frequency)
		{
			// throw exception if frequency is out of range
			AssertInRange(frequency);

			var index = AudiogramFrequencies.BinarySearch(frequency);
			if (index >= 0)
			{
				return index;
			}

			// undo to BinarySearch index calc
			var next = ~index;

			// out of range - should never happen but defaults previous version behavior
			if (next == 0)
			{
				return 0;
			}
			if (next == AudiogramFrequencies.Count)
			{
				return (AudiogramFrequencies.Count - 1);
			}

			// convert to log and compute distance
			var logFrequency = Math.Log10(frequency);
			var diff_max = Math.Abs(Math.Log10(AudiogramFrequencies[next]) - logFrequency);
			var diff_min = Math.Abs(logFrequency - Math.Log10(AudiogramFrequencies[next - 1]));
			// compare the two offsets the one with the smallest offset wins
			return (diff_max < diff_min) ? next : next - 1;
		}

		private static void AssertInRange(int value)
		{
			if ((value < MinValue) || (value > MaxValue))
			{
				throw new ArgumentOutOfRangeException("value",
								      string.Format(CultureInfo.InvariantCulture,
										    "AudiogramFrequencyQuantizer values must be in range [{0}, {1}].", MinValue, MaxValue));
			}
		}
	}
}
