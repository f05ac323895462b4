using System;
using System.Collections.Generic;
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Quantizers;
using System.Collections;
using System.Globalization;

namespace Norlebex.ModelFramework.ModelInfo
{
	/// <summary>
	/// An array of values to be stored in a quantized way.
	/// </summary>
	public class QuantizedArray<TItem> : IList<TItem>, IQuantizedObject, ICloneable
		where TItem : struct, IConvertible, IComparable, IFormattable, IComparable<TItem>, IEquatable<TItem>
	{
		#region Construction

		/// <summary>
		/// Inits a new instance of the QuantizedArray class.
		/// </summary>
		/// <param name="quantizer">The quantizer used to convert to a byte buffer.</param>
		/// <param name="values">The values that should be contained in the new instance.</param>
		public QuantizedArray(IQuantizer<TItem> quantizer, IList<TItem> values)
		{
			ModelFrameworkGuard.ArgumentNotNull(values, "values");
			ModelFrameworkGuard.ArgumentNotNull(quantizer, "quantizer");

			// The direct cast throws InvalidCastException for a quantizer that is not an array
			// quantizer, so the null check that follows only catches a null argument.
			_quantizer = (IArrayQuantizer<TItem>)quantizer;
			ThrowIfNoArrayQuantizer();
			_values = GetQuantizedValues(values);
		}

		/// <summary>
		/// Inits a new instance of the QuantizedArray class.
		/// </summary>
		/// <param name="quantizer">The quantizer used to convert to a byte buffer.</param>
		/// <param name="capacity">The number of entries that are expected at least.</param>
		public QuantizedArray(IQuantizer<TItem> quantizer, int capacity)
		{
			ModelFrameworkGuard.ArgumentNotNull(quantizer, "quantizer");

			_quantizer = (IArrayQuantizer<TItem>)quantizer;
			ThrowIfNoArrayQuantizer();
			// No values are quantized here because the list starts empty.
			_values = new List<TItem>(capacity);
		}

		/// <summary>
		/// Inits a new instance of the QuantizedArray class.
		/// </summary>
		/// <param name="quantizer">The quantizer used to convert to a byte buffer.</param>
		public QuantizedArray(IQuantizer<TItem> quantizer)
			: this(quantizer, 4)
		{
		}

		/// <summary>
		/// Inits a new instance of the QuantizedArray class.
		/// </summary>
		/// <param name="quantizer">The quantizer used to read the byte buffer.</param>
		/// <param name="buffer">The byte buffer to restore the values.</param>
		public QuantizedArray(IQuantizer<TItem> quantizer, byte[] buffer)
		{
			ModelFrameworkGuard.ArgumentNotNull(buffer, "buffer");
			ModelFrameworkGuard.ArgumentNotNull(quantizer, "quantizer");

			_quantizer = (IArrayQuantizer<TItem>)quantizer;
			ThrowIfNoArrayQuantizer();
			// Values read from the buffer are taken as already quantized and are not passed
			// through Quantize again.
			_values = _quantizer.FromBuffer(buffer);
		}

		/// <summary>
		/// A copy constructor.
		/// </summary>
		/// <param name="other">The instance that should be copied.</param>
		public QuantizedArray(QuantizedArray<TItem> other)
		{
			ModelFrameworkGuard.ArgumentNotNull(other, "other");

			// The copy shares the quantizer instance but gets its own value list.
			var count = other.Count;
			_values = new List<TItem>(count);
			foreach (var item in other._values)
			{
				_values.Add(item);
			}
			_quantizer = other._quantizer;
		}

		#endregion Construction

		/// <summary>
		/// Creates a new instance of the QuantizedArray class from a byte buffer.
		/// </summary>
		/// <param name="quantizer">The quantizer used to convert elements into a byte buffer.</param>
		/// <param name="buffer">The byte buffer to convert.</param>
		/// <returns>A new instance of the QuantizedArray class containing all elements from the buffer.</returns>
		public static QuantizedArray<TItem> FromBuffer(IQuantizer<TItem> quantizer, byte[] buffer)
		{
			return new QuantizedArray<TItem>(quantizer, buffer);
		}

		/// <summary>
		/// Creates a byte buffer containing all values.
		/// </summary>
		/// <returns>A byte buffer.</returns>
		public byte[] ToBuffer()
		{
			// The buffer is built on first use and then reused until a mutating member resets it.
			if (_buffer == null)
			{
				_buffer = _quantizer.ToBuffer(_values);
			}
			return _buffer;
		}

		/// <summary>
		/// Replaces the content with the given list.
		/// </summary>
		/// <param name="nonQuantizedValues">The array of values to copy.</param>
		public void SetValues(IList<TItem> nonQuantizedValues)
		{
			// With the same length, entries are overwritten in place. Otherwise the list is
			// rebuilt, and Add quantizes each value a second time.
			_buffer = null;
			if (nonQuantizedValues.Count == _values.Count)
			{
				// Do not delete and recreate all entries but overwrite them
				for (int i = 0; i < nonQuantizedValues.Count; i++)
				{
					_values[i] = _quantizer.Quantize(nonQuantizedValues[i]);
				}
				return;
			}

			Clear();
			foreach (var nqValue in nonQuantizedValues)
			{
				Add(_quantizer.Quantize(nqValue));
			}
		}

		/// <summary>
		/// Creates a new array containing the quantized values.
		/// </summary>
		/// <returns>An array of values.</returns>
		public TItem[] GetValues()
		{
			return _values.ToArray();
		}

		/// <summary>
		/// Tries to find an entry equal to the quantized item.
		/// </summary>
		/// <param name="item">The entry that should exist excatly in the array.</param>
		/// <param name="index">The index of the item found.</param>
		/// <returns>True on success.</returns>
		/// <remarks>
		/// If no item was found, index is set to the index of the last item
		/// which is less than <paramref name="item"/>, or -1 if there is none.
		/// </remarks>
		public bool TryGetIndex(TItem item, out int index)
		{
			index = -1;
			// The item is quantized first, so a match means an equal quantized value. The fallback
			// index is the last entry below the item in list order, not necessarily the closest
			// one.
			item = _quantizer.Quantize(item);
			for (int i = 0; i < _values.Count; i++)
			{
				var value = _values[i];
				if (value.Equals(item))
				{
					index = i;
					return true;
				}
				// Any negative comparison result sets the fallback index.
				if (_values[i].CompareTo(item) < 0)
				{
					index = i;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares this quantized array with the <paramref name="obj"/> object.
		/// </summary>
		/// <param name="obj">The other quantized array to be compared.</param>
		/// <returns>True if <paramref name="obj"/> and this instance have the same quantized data.</returns>
		/// <remarks>
		/// This method compares the quantized data and the quantizer type used by the two quantized arrays.
		/// </remarks>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(obj, this))
			{
				return true;
			}
			return Equals(obj as QuantizedArray<TItem>);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash uses the quantizer type and the items, so two arrays that compare equal
			// hash alike.
			unchecked
			{
				int hash = QuantizerType.GetHashCode();
				foreach (var item in _values)
				{
					hash = hash * 31 + item.GetHashCode();
				}
				return hash;
			}
		}

		#region IQuantizedObject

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
				// Returns a fresh array, so changing it leaves this instance unchanged.
				return GetValues();
			}
			set
			{
				ModelFrameworkGuard.ArgumentNotNull(value, "value");
				var valueAsList = value as IList<TItem>;
				if (valueAsList == null)
				{
					throw new ArgumentException(
						string.Format(CultureInfo.InvariantCulture,
							      "Invalid data type for quantized array. Expected: IList[{0}], Actual: {1}.",
							      typeof(TItem), value.GetType()));
				}
				// The list is replaced with quantized copies of the given items, and an empty list
				// is accepted.
				_values = GetQuantizedValues(valueAsList);
				_buffer = null;
			}
		}

		#endregion IQuantizedObject

		#region IList

		/// <summary>
		/// Determines the index of a specific item in the list.
		/// </summary>
		/// <param name="item">The item to find.</param>
		/// <returns>The index of the item or -1 if not found.</returns>
		public int IndexOf(TItem item)
		{
			// Lookups compare quantized values, so any input that quantizes to a stored value is
			// found.
			item = _quantizer.Quantize(item);
			for (var i = 0; i < _values.Count; i++)
			{
				if (_values[i].Equals(item))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Inserts an item into the list at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="item">The item to insert.</param>
		public void Insert(int index, TItem item)
		{
			item = _quantizer.Quantize(item);
			_values.Insert(index, item);
			_buffer = null;
		}

		/// <summary>
		/// Removes the item at the specified index from the list.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			_values.RemoveAt(index);
			_buffer = null;
		}

		/// <summary>
		/// Gets or sets the item at a specific index.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The item.</returns>
		public TItem this[int index]
		{
			get { return _values[index]; }
			// Every write path quantizes first, which keeps the list made up of quantized values
			// only.
			set { _values[index] = _quantizer.Quantize(value); _buffer = null; }
		}
		#endregion IList

		#region ICollection

		/// <summary>
		/// Adds an item to the array.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void Add(TItem item)
		{
			item = _quantizer.Quantize(item);
			_values.Add(item);
			_buffer = null;
		}

		/// <summary>
		/// Removes all items from the list.
		/// </summary>
		public void Clear()
		{
			_values.Clear();
			_buffer = null;
		}

		/// <summary>
		/// Determines whether the list contains a specific item.
		/// </summary>
		/// <param name="item">The item to relocate in the list.</param>
		/// <returns>True if the item was found.</returns>
		public bool Contains(TItem item)
		{
			return IndexOf(item) >= 0;
		}

		/// <summary>
		/// Copies the elements of the list to an Array starting at a particular Array index.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional Array that is the destination of the elements copied from this instance.
		/// </param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <exception cref="ArgumentOutOfRangeException">arrayIndex is less than 0.</exception>
		/// <exception cref="ArgumentException">
		/// arrayIndex is equal to or greater than the length of array -or- The number of elements in the source List&lt;T&gt;
		/// is greater than the available space from arrayIndex to the end of the destination array.
		/// </exception>
		public void CopyTo(TItem[] array, int arrayIndex)
		{
			_values.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of elements contained in this collection.
		/// </summary>
		public int Count
		{
			get
			{
				return _values.Count;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the list.
		/// </summary>
		/// <param name="item">The object to remove from the list.</param>
		/// <returns>True if the item was successfully removed.</returns>
		public bool Remove(TItem item)
		{
			var index = IndexOf(item);
			if (index == -1)
			{
				return false;
			}
			RemoveAt(index);
			return true;
		}
		#endregion ICollection

		#region IEnumerable<TItem>

		/// <summary>
		/// Returns an enumerator that iterates the list.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<TItem> GetEnumerator()
		{
			return _values.GetEnumerator();
		}
		#endregion IEnumerable<TItem>

		#region IEnumerable

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _values.GetEnumerator();
		}
		#endregion IEnumerable

		#endregion IEnumerable

		#region ICloneable Members

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public object Clone()
		{
			return new QuantizedArray<TItem>(this);
		}
		#endregion

		#region Equality
		/// <summary>
		/// Arrays are equal when they have the same quantizer type, the same length and pairwise
		/// equal items in order. An equal type of quantizer counts as a match even when the
		/// instances differ.
		/// </summary>
		public bool Equals(QuantizedArray<TItem> other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}
			if (this.QuantizerType != other.QuantizerType)
			{
				return false;
			}
			var count = Count;
			if (count != other.Count)
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				if (this[i].CompareTo(other[i]) != 0)
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		private void ThrowIfNoArrayQuantizer()
		{
			if (_quantizer == null)
			{
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture,
						      "Quantizer {0} can't deal with arrays", _quantizer.Type));
			}
		}

		/// <summary>
		/// Builds a new list, so later changes to the caller's list do not reach this instance.
		/// </summary>
		private List<TItem> GetQuantizedValues(IList<TItem> values)
		{
			var count = values.Count;
			var newItems = new List<TItem>(count);
			for (int i = 0; i < count; i++)
			{
				newItems.Add(_quantizer.Quantize(values[i]));
			}
			return newItems;
		}

		private readonly IArrayQuantizer<TItem> _quantizer;
		private List<TItem> _values;
		private byte[] _buffer;
	}

}
