using System;
using Norlebex.ModelFramework.Quantizers;
using System.IO;
using Norlebex.ModelFramework.Helpers;
using System.Globalization;

namespace Norlebex.ModelFramework.ModelInfo
{
	/// <summary>
	/// Holds a quantized value of type T.
	/// </summary>
	/// <typeparam name="T">The type of the value contained.</typeparam>
	public struct QuantizedValue<T> : IQuantizedObject, IFormattable, ICloneable, IComparable, IComparable<QuantizedValue<T>>, IComparable<T>
		where T : struct, IComparable<T>, IComparable, IFormattable
	{
		/// <summary>
		/// Inits a new instance of the QuantizedValue struct.
		/// </summary>
		/// <param name="quantizer">The quantizer to applay on <paramref name="value"/>.</param>
		/// <param name="value">The value to be contained.</param>
		public QuantizedValue(IQuantizer<T> quantizer, T value)
		{
			ModelFrameworkGuard.ArgumentNotNull(quantizer, "quantizer");

			this._quantizer = quantizer as IValueQuantizer<T>;
			if (this._quantizer == null)
			{
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture,
								  "Quantizer {0} can't deal with values", quantizer.Type));
			}
			// The stored value is always the quantized form of the input.
			this._value = this._quantizer.Quantize(value);
		}

		/// <summary>
		/// Gets or sets the value contained.
		/// </summary>
		public T Value
		{
			get { return _value; }
			set { _value = _quantizer.Quantize(value); }
		}

		/// <summary>
		/// Gets the quantizer used.
		/// </summary>
		public IValueQuantizer<T> Quantizer
		{
			get { return _quantizer; }
		}

		/// <summary>
		/// Allows to cast a QuantizedValue back to the original value.
		/// </summary>
		/// <param name="quantizedValue">The quantized value.</param>
		/// <returns>The non-quantized value contained in QuantizedValue.</returns>
		public static implicit operator T(QuantizedValue<T> quantizedValue)
		{
			return quantizedValue.Value;
		}

		#region IQuantizedObject

		/// <summary>
		/// Gets the size this quantized object requires for serialization.
		/// </summary>
		public int SerializationSize { get { return _quantizer.SerializationSize; } }

		/// <summary>
		/// Stores the quantized value in a raw format in a stream.
		/// </summary>
		/// <param name="stream">The stream to write the value to.</param>
		public void ToStream(Stream stream)
		{
			_quantizer.ToStream(stream, _value);
		}

		/// <summary>
		/// Reads a raw quantized value from a stream.
		/// </summary>
		/// <param name="stream">The stream to read the value from.</param>
		public QuantizedValue<T> FromStream(Stream stream)
		{
			// This assigns to a copy of the struct whenever it is called on one, which makes the
			// return value the only dependable result.
			_value = _quantizer.FromStream(stream);
			return this;
		}

		/// <summary>
		/// Restores a quantized value from a stream.
		/// </summary>
		/// <param name="quantizer">The quantizer to use for converting the value read.</param>
		/// <param name="stream">The stream to read the value from.</param>
		/// <returns>A new quantized value.</returns>
		public static QuantizedValue<T> FromStream(IQuantizer<T> quantizer, Stream stream)
		{
			// MinValue is only a starting value that the stream read replaces. It has to pass
			// Quantize without throwing.
			return new QuantizedValue<T>(quantizer, quantizer.MinValue).FromStream(stream);
		}

		/// <summary>
		/// Convert the quantized object to a human readable string.
		/// </summary>
		/// <returns>A string representing the contained value.</returns>
		public override string ToString()
		{
			return _value.ToString();
		}

		#endregion IQuantizedObject

		#region Equality

		/// <summary>
		/// Determines whether <paramref name="obj"/> is a quantized value with the same quantizer type and value.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>True if <paramref name="obj"/> equals this instance.</returns>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			if (!(obj is QuantizedValue<T>))
			{
				return false;
			}
			var other = (QuantizedValue<T>)obj;
			// Equality requires the same quantizer type as well as an equal value.
			if (other.QuantizerType == this.QuantizerType)
			{
				return other.Value.Equals(this.Value);
			}
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current Object.</returns>
		/// <filterpriority>2</filterpriority>
		public override int GetHashCode()
		{
			// This hash is based on the quantizer type and value, the same parts that Equals compares.
			int typeHash = _quantizer == null ? 0 : this.QuantizerType.GetHashCode();
			return (typeHash * 397) ^ _value.GetHashCode();
		}

		#endregion Equality

		#region IQuantizedObject Members

		/// <summary>
		/// Gets the quantizer type.
		/// </summary>
		public QuantizerType QuantizerType
		{
			get { return _quantizer.Type; }
		}

		/// <summary>
		/// Gets or sets the data from a property.
		/// </summary>
		public object Data
		{
			get
			{
				return _value;
			}
			set
			{
				Value = (T)value;
			}
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creats a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public object Clone()
		{
			// This quantizes the stored value a second time, which is expected to leave it
			// unchanged.
			return new QuantizedValue<T>(_quantizer, _value);
		}

		#endregion

		#region IComparable

		/// <summary>
		/// Compares the current instance with another object and returns an integer that indicates whether 
		/// the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>A 32-bit signed integer that indicates whether this instance precedes, follows, or appears in the same position in the sort order as the obj paramenter.</returns>
		/// <exception cref="ArgumentException">obj is not the same type as this instance.</exception>
		public int CompareTo(object obj)
		{
			var objAsComparable = obj as IComparable<T>;
			if (objAsComparable != null)
			{
				// The sign is negated because the other object compares itself against this value.
				// This accepts any IComparable<T>, including a plain T.
				return -objAsComparable.CompareTo(_value);
			}
			throw new ArgumentException("obj is not the same type as this instance", "obj");
		}

		/// <summary>
		/// Compares the current instance with another object of the same type and returns an integer that indicates whether 
		/// the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>A 32-bit signed integer that indicates whether this instance precedes, follows, or appears in the same position in the sort order as the obj paramenter.</returns>
		public int CompareTo(QuantizedValue<T> other)
		{
			return _value.CompareTo(other.Value);
		}

		/// <summary>
		/// Compares the current instance with another object of the same type and returns an integer that indicates whether 
		/// the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>A 32-bit signed integer that indicates whether this instance precedes, follows, or appears in the same position in the sort order as the obj paramenter.</returns>
		public int CompareTo(T other)
		{
			return _value.CompareTo(other);
		}

		#endregion IComparable

		/// <summary>
		/// Converts the quantized value to a format string with formatting information.
		/// </summary>
		/// <param name="format">Formatting infomration.</param>
		/// <param name="formatProvider">Format Provider.</param>
		/// <returns>Converted value.</returns>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			return _value.ToString(format, formatProvider);
		}

		private readonly IValueQuantizer<T> _quantizer;
		private T _value;
	}
}
