using System;
using System.Globalization;

using Norlebex.ModelFramework.Helpers;

namespace Norlebex.ModelFramework.ModelInfo
{
  /// <summary>
  /// Extensions methods to PropertyType.
  /// </summary>
  public static class PropertyTypeExtensions
  {
    /// <summary>
    /// The first property index of the enum value belonging to array properties.
    /// </summary>
    public const int LowestArrayPropertyIndex = 32;

    /// <summary>
    /// Determines whether a <see cref="PropertyType"/> represents an array value.
    /// </summary>
    /// <param name="propertyType">The PropertyType to act on.</param>
    /// <returns>'true' if this PropertyType is an array, 'false' if its a value.</returns>
    public static bool IsArray(this PropertyType propertyType)
    {
      // This depends on the PropertyType numbering: every value from 32 upward is an array.
      return (int)propertyType >= LowestArrayPropertyIndex;
    }

    /// <summary>
    /// Determines whether a <see cref="PropertyType"/> represents an value (not array and not node).
    /// </summary>
    /// <param name="propertyType">The PropertyType to act on.</param>
    /// <returns>'true' if this PropertyType is a value, 'false' otherwise.</returns>
    public static bool IsValueProperty(this PropertyType propertyType)
    {
      // Node and None are the only non-array types that are not treated as values.
      return !propertyType.IsArray() && (propertyType != PropertyType.Node) && (propertyType != PropertyType.None);      
    }

    /// <summary>
    /// Determines whether this <see cref="PropertyType"/> represents an array of
    /// <see cref="PropertyType"/>.
    /// </summary>
    /// <param name="propertyType">The PropertyType to act on.</param>
    /// <returns><b>true</b> if this i a value array property.</returns>
    public static bool IsValueArrayProperty(this PropertyType propertyType)
    {
      return propertyType.IsArray() && (propertyType != PropertyType.NodeArray);
    }

    /// <summary> Derives the item property type of a given array property type.</summary>
    /// <param name="propertyType">The PropertyType to extract the item type from.</param>
    /// <returns>The property type of the item property.</returns>
    /// <exception cref="ArgumentException">
    /// Indicating that the given type is not an array type.
    /// </exception>
    public static PropertyType ArrayType2ItemType(this PropertyType propertyType)
    {
      if (!propertyType.IsArray())
      {
        throw new ArgumentException("Can not derive item type for non-array types.");
      }

      // Quantized arrays sit in the array range but do not follow the offset mapping, so they are
      // rejected.
      if (propertyType.IsQuantizedArray())
      {
        throw new ArgumentException("Can not derive item type for quantized types.");
      }

      // IsArray has already rejected everything below 32, so this branch is never reached.
      if ((int)propertyType < LowestArrayPropertyIndex)
      {
        return PropertyType.None;
      }

      // The item type is the array type minus the offset. For example, an array type numbered 32 +
      // k maps to item type k.
      return (PropertyType)((int)propertyType - LowestArrayPropertyIndex);
    }

    /// <summary>
    /// Determines whether a property type is a quantized array.
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on.</param>
    /// <returns><b>true</b> if the type is a quantized array; <b>false</b> otherwise.</returns>
    public static bool IsQuantizedArray(this PropertyType propertyType)
    {
      // QuantizedDouble is not included here, so IsQuantizedArray and IsQuantizedValue never
      // overlap.
      return (propertyType == PropertyType.QuantizedIntArray) ||
             (propertyType == PropertyType.QuantizedDoubleArray);
    }

    /// <summary>
    /// Determines whether a property type is a quantized value.
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on.</param>
    /// <returns><b>true</b> if the type is a quantized value; <b>false</b> otherwise.</returns>
    public static bool IsQuantizedValue(this PropertyType propertyType)
    {
      return propertyType == PropertyType.QuantizedDouble;
    }

    /// <summary>
    /// Determines whether a property type is quantized.
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on.</param>
    /// <returns><b>true</b> if the type is quantized; <b>false</b> otherwise.</returns>
    public static bool IsQuantized(this PropertyType propertyType)
    {
      return IsQuantizedArray(propertyType) || IsQuantizedValue(propertyType);
    }

    /// <summary>
    /// Returns the non-quantized counterpart of a given quantized type. 
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on.</param>
    /// <returns>
    /// The non-quantized counterpart of <paramref name="propertyType"/>.
    /// Throws an error if <paramref name="propertyType"/> is not a quantized type.
    /// </returns>
    public static PropertyType GetNonQuantizedType(this PropertyType propertyType)
    {
      switch (propertyType)
      {
        case PropertyType.QuantizedDouble:
          return PropertyType.Double;

        case PropertyType.QuantizedDoubleArray:
          return PropertyType.DoubleArray;

        case PropertyType.QuantizedIntArray:
          return PropertyType.IntArray;

        default:
          // QuantizedIntArray maps to IntArray, but there is no scalar QuantizedInt type to map.
          throw new ArgumentException("The given type is not quantized.");
      }
    }

    /// <summary>
    /// Returns a value that represents the default value for a specified <see cref="PropertyType"/>.
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on </param>
    /// <returns>The default value for the specified <see cref="PropertyType"/>, boxed into an object.</returns>
    public static object GetDefault(this PropertyType propertyType)
    {
      if (propertyType == PropertyType.None)
      {
        throw new ArgumentException("No default available for undefined property type.");
      }

      if (propertyType == PropertyType.Node)
      {
        return null;
      }

      // All arrays, node arrays included, default to null; GetNonNullDefault swaps this for an
      // empty array.
      if (propertyType.IsArray())
      {
        return null;
      }

      switch (propertyType)
      {
        case PropertyType.Byte:
          return default(byte);

        case PropertyType.Sbyte:
          return default(sbyte);

        case PropertyType.Bool:
          return default(bool);

        case PropertyType.Uint:
          return default(uint);

        case PropertyType.Int:
          return default(int);

        case PropertyType.Double:
          return default(double);

        case PropertyType.Float:
          return default(float);

        case PropertyType.String:
          return default(string);

        case PropertyType.Ushort:
          return default(ushort);

        case PropertyType.Short:
          return default(short);

        case PropertyType.DateTime:
          return default(DateTime);

        case PropertyType.QuantizedDouble:
          throw new ArgumentException("No default available for quantized doubles.");

        case PropertyType.Enum:
          // Enum properties default to the boxed int 0, not to a CLR enum value.
          return default(int);

        case PropertyType.ClrEnum:
          // ClrEnum needs its concrete type, which the overload taking clrType supplies.
          throw new ArgumentException("No default available for CLR enum.");
      }

      throw new NotSupportedException(string.Format(
        CultureInfo.InvariantCulture,
        "no default value defined for property type '{0}'",
        propertyType));
    }

    /// <summary>
    /// Returns the default value for a given property type.
    /// </summary>
    /// <param name="propertyType">The property type to act on.</param>
    /// <param name="clrType">Type of the clr enum to be returned if the property type is <see cref="PropertyType.ClrEnum"/>.</param>
    /// <returns>The default value.</returns>
    public static object GetDefault(this PropertyType propertyType, Type clrType)
    {
      // clrType is required even when it is not used, so a non-enum property type with a null
      // clrType still throws.
      clrType.ArgumentNotNull("clrType");
      switch (propertyType)
      {
        case PropertyType.ClrEnum:
          // Enum.ToObject with 0 works even when 0 is not a declared member of the enum.
          return Enum.ToObject(clrType, 0);
      }

      return GetDefault(propertyType);
    }

    /// <summary>
    /// Returns a NON-NULL value that represents the default value of a specified <see cref="PropertyType"/> 
    /// ("null" values will be replaced by corresponding NON-NULL values).  
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on.</param>
    /// <returns>The default value for the specified <see cref="PropertyType"/>, boxed into an object. </returns>
    public static object GetNonNullDefault(this PropertyType propertyType)
    {
      object val = propertyType.GetDefault();
      if (val != null)
      {
        return val;
      }

      if (propertyType.IsArray())
      {
        // The element type comes from the boxed default of the item type. Item types with a null
        // default, such as String, recurse and end up as string.
        object arrayItem = propertyType.ArrayType2ItemType().GetNonNullDefault();
        Type arrayType = arrayItem.GetType();
        // An empty array is created, not one with items, so the result has length 0.
        return Array.CreateInstance(arrayType, 0);
      }

      switch (propertyType)
      {
        case PropertyType.String:
          return string.Empty;
      }

      throw new NotSupportedException(string.Format(
        CultureInfo.InvariantCulture,
        "don't know how to create a non-NULL default value for property type '{0}'",
        propertyType));
    }

    /// <summary>
    /// Returns a NON-NULL value that represents the default value of a specified <see cref="PropertyType"/> 
    /// ("null" values will be replaced by corresponding NON-NULL values).  
    /// </summary>
    /// <param name="propertyType">The <see cref="PropertyType"></see> to act on.</param>
    /// <param name="clrType">Type of the <see cref="PropertyType.ClrEnum"/>.</param>
    /// <returns>The default value for the specified <see cref="PropertyType"/>, boxed into an object. </returns>
    public static object GetNonNullDefault(this PropertyType propertyType, Type clrType)
    {
      switch (propertyType)
      {
        case PropertyType.ClrEnum:
          return Enum.ToObject(clrType, 0);
        case PropertyType.ClrEnumArray:
          // clrType must be the array type here, since its element type is taken, while for
          // ClrEnum it is the enum type itself.
          return Array.CreateInstance(clrType.GetElementType(), 0);
      }

      return propertyType.GetNonNullDefault();
    }
  }
}
