namespace Norlebex.ModelFramework.ModelInfo
{
  using System;
  using System.Globalization;

  using Norlebex.ModelFramework.Services;

  /// <summary>
  /// Extensions for IValuePropertyInfo.
  /// </summary>
  public static class IValuePropertyInfoExtensions
  {
    /// <summary>
    /// Forces the given ref value to the range of the containing value property info (whether array or scalar).
    /// </summary>
    /// <param name="thisValuePropertyInfo">
    /// This value property info (whether scalar or array).
    /// </param>
    /// <param name="value">
    /// The value to be forced to the valid range; must be a scalar for scalar value property info and an array for array value property info.
    /// </param>
    /// <returns>
    /// Whether the value was in the range (<b>true</b>) or not (<b>false</b>).
    /// </returns>
    /// <exception cref="ArgumentException">
    /// If <paramref name="thisValuePropertyInfo"/> is neither a scalar nor an array value property info.
    /// </exception>
    public static bool ForceToRange(this IValuePropertyInfo thisValuePropertyInfo, ref object value)
    {
      var scalarPropertyInfo = thisValuePropertyInfo as IScalarValuePropertyInfo;
      if (scalarPropertyInfo != null)
      {
        bool tryForceWasSuccessful;
        // A true result means the range handled the value itself. A false result falls back to the
        // default value below and still reports success.
        if (scalarPropertyInfo.ValueRange.TryForceToRange(ref value, out tryForceWasSuccessful))
        {
          return tryForceWasSuccessful;
        }

        if (scalarPropertyInfo.PropertyType.IsQuantizedValue())
        {
          // Quantized scalars are rebuilt around the default instead of taking the raw default
          // object.
          value = QuantizationHelper.CreateQuantizedValue(scalarPropertyInfo, scalarPropertyInfo.DefaultValue);
        }
        else
        {
          value = scalarPropertyInfo.DefaultValue;
        }

        return true;
      }

      var arrayPropertyInfo = thisValuePropertyInfo as IArrayValuePropertyInfo;
      if (arrayPropertyInfo != null)
      {
        bool tryForceWasSuccessful, rangeContainedValue;
        if (arrayPropertyInfo.ValueArrayRange.TryForceToRange(
          ref value,
          arrayPropertyInfo.DefaultItemValue,
          out tryForceWasSuccessful,
          out rangeContainedValue))
        {
          if (tryForceWasSuccessful)
          {
            return true;
          }

          // When forcing fails, the result reflects whether the range already held the value.
          return rangeContainedValue;
        }

        var defaultValues = arrayPropertyInfo.DefaultArrayValues;
        // The value is reset first, so it ends up null when there are no default array values.
        value = null;
        if (defaultValues != null)
        {
          if (arrayPropertyInfo.PropertyType.IsQuantizedArray())
          {
            value = QuantizationHelper.CreateQuantizedArray(arrayPropertyInfo, arrayPropertyInfo.DefaultArrayValues);
          }
          else
          {
            // The defaults are cloned so later changes to the value cannot alter the shared
            // default array.
            value = ValueArrayCloneHelper.CloneValueArray(
              arrayPropertyInfo.DefaultArrayValues, arrayPropertyInfo.PropertyType);
          }
        }

        return true;
      }

      throw new ArgumentException(string.Format(
        CultureInfo.InvariantCulture,
        "ForceToRange can only be called on IScalarValuePropertyInfo or IValueArrayPropertyInfo but was called on: {0}",
        thisValuePropertyInfo.GetType().Name));
    }
  }
}
