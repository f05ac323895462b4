/*
 * Wraps raw values in quantized objects, choosing a scalar or array wrapper from the PropertyType
 * in the property info and taking the quantizer from info.Quantizer.
 */
using System;
using System.Globalization;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    public static class QuantizationHelper
    {
        public static Object CreateQuantizedObject(IPropertyInfo propertyInfo, Object value)
        {
            // The info must implement the matching scalar or array interface, or the cast throws
            // InvalidCastException.
            if (propertyInfo.PropertyType.IsQuantizedValue())
            {
                return CreateQuantizedValue((IScalarValuePropertyInfo)propertyInfo, value);
            }
            if (propertyInfo.PropertyType.IsQuantizedArray())
            {
                return CreateQuantizedArray((IArrayValuePropertyInfo) propertyInfo, value);
            }
            throw new ArgumentException("Can't create a quantized object with this info: Info does not indicate a quantized type.");
        }


        #region Quantizers

        public static IQuantizedObject CreateQuantizedArray(IArrayValuePropertyInfo info, Object values)
        {
            // A null array yields null, not an empty wrapper.
            if (values == null) return null;

            if (info.PropertyType == PropertyType.QuantizedIntArray)
            {
                var quantizer = info.Quantizer.GetQuantizer<int>();
                // The values must already be an IList<int>; an int[] qualifies, while a list of
                // doubles throws InvalidCastException.
                return new QuantizedArray<int>(quantizer, (System.Collections.Generic.IList<int>)values);
            }
            if (info.PropertyType == PropertyType.QuantizedDoubleArray)
            {
                var quantizer = info.Quantizer.GetQuantizer<double>();
                return new QuantizedArray<double>(quantizer, (System.Collections.Generic.IList<double>)values);
            }
            // Other quantized array types are recognized but not supported; non-quantized types
            // fall through to ArgumentException.
            if (info.PropertyType.IsQuantizedArray())
            {
                throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "GetQuantizedArrayObject does not implement lock of type {0} yet.", info.PropertyType));
            }
            throw new ArgumentException("Can't create a quantized array with this info: Info does not indicate a quantized array type.");
        }

        public static IQuantizedObject CreateQuantizedValue(IScalarValuePropertyInfo info, Object value)
        {
            if (value == null) return null;
            // QuantizedDouble is the only quantized scalar handled here.
            if (info.PropertyType == PropertyType.QuantizedDouble)
            {
                var quantizer = info.Quantizer.GetQuantizer<double>();
                // Unboxing needs exactly a boxed double: 3.0 works, but a boxed int 3 throws
                // InvalidCastException.
                return new QuantizedValue<double>(quantizer, (double)value);
            }
            if (info.PropertyType.IsQuantized())
            {
                throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "GetQuantizedArrayObject does not implement lock of type {0} yet.", info.PropertyType));
            }
            throw new ArgumentException("Can't create a quantized value with this info: Info does not indicate a quantized value type.");
        }


        #endregion
    }
}
