using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.ModelInfo;
using System.Globalization;

namespace Norlebex.ModelFramework.Quantizers
{
	/// <summary>
	/// Quantizer for audiogram levels. The valid level range is [-50...200]. From 
	/// the buffer list, one element may be resolved for one buffer byte.
	/// </summary>
	public class AudiogramLevelQuantizer : IArrayQuantizer<int>
	{
		/// <summary>
		/// Stored bytes are the level plus 50. For example, -50 is stored as 0, 200 as 250 and 20
		/// as 70, so every valid level fits in one byte.
		/// </summary>
		private const int __valueOffset = 50;
		private const int __minValue = -50;
		private const int __maxValue = 200;

		/// <summary>
		/// Expose the value offset.
		/// </summary>
		public static int ValueOffset
		{
			get
			{
				return __valueOffset;
			}
		}

		#region IQuantizer Members

		/// <summary>
		/// Gets the quantizer type.
		/// </summary>
		public QuantizerType Type
		{
			get { return QuantizerType.AudiogramLevelQuantizer; }
		}

		#endregion IQuantizer Members

		#region IQuantizer<int> Members

		public int MinValue
		{
			get
			{
				return __minValue;
			}
		}

		public int MaxValue
		{
			get
			{
				return __maxValue;
			}
		}

		/// <summary>
		/// Converts a value into a quantized value that is allowed for this quantizer.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>A quantized value.</returns>
		public int Quantize(int value)
		{
			// Any integer within the range already counts as quantized, and out-of-range values
			// throw an exception instead of being clamped.
			AssertInRange(value);
			return value;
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
				quantized[i] = Quantize(values[i]);
			}
			return quantized;
		}

		#endregion IQuantizer<int> Members

		#region IArrayQuantizer

		/// <summary>
		/// Converts an array of values into byte buffer.
		/// </summary>
		/// <param name="values">The array of values.</param>
		/// <returns>A byte buffer as needed for storing in the port file.</returns>
		public byte[] ToBuffer(IList<int> values)
		{
			var buffer = new byte[values.Count];
			// convert the sequence to byte
			for (int ival = 0; ival < values.Count; ival++)
			{
				AssertInRange(values[ival]);
				buffer[ival] = Convert.ToByte(values[ival] + __valueOffset);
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
			var tuple = new List<int>(buffer.Length);
			// convert the byte to the sequence
			for (int ibuf = 0; ibuf < buffer.Length; ibuf++)
			{
				// Bytes are mapped back without a range check, so bytes 251 to 255 decode to 201
				// to 205, which Quantize would reject.
				tuple.Add(buffer[ibuf] - __valueOffset);
			}
			return tuple;
		}

		#endregion IArrayQuantizer

		private static void AssertInRange(int value)
		{
			if ((value < __minValue) || (value > __maxValue))
			{
				throw new ArgumentOutOfRangeException("value",
								      string.Format(CultureInfo.InvariantCulture,
										    "AudiogramLevelQuantizer values must be in range [{0}, {1}].", __minValue, __maxValue));
			}
		}
	}
}
