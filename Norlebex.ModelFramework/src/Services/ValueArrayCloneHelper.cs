using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services
{
    /// <summary>
    /// helper methods that get an array as the source (ref) and an ModelFramework
    /// PropertyType, and return a cloned array. the static cloning method can be
    /// converted into an actual planned 'cloning service', and implement
    /// via class and include custom cloning.
    /// When we implement an IArrayAccess<T> type in a serializer, we must manually
    /// clone all arrays that are returned by the IArrayAccess (getter methods)
    /// </summary>
    public static class ValueArrayCloneHelper
    {
        /// <summary>
        /// The source must match the list type for the property type, or the cast throws. Null
        /// gives null. Each result is a new array, except that quantized arrays use their own
        /// Clone.
        /// </summary>
        public static object CloneValueArray(object source, PropertyType propertyType)
        {
            switch (propertyType)
            {
                case PropertyType.BoolArray:
                    return ToClonedArray((ICollection<bool>)source);
                case PropertyType.ByteArray:
                    return ToClonedArray((ICollection<byte>)source);
                case PropertyType.SbyteArray:
                    return ToClonedArray((ICollection<sbyte>)source);
                case PropertyType.DoubleArray:
                    return ToClonedArray((ICollection<double>)source);
                case PropertyType.FloatArray:
                    return ToClonedArray((ICollection<float>)source);
                case PropertyType.IntArray:
                    return ToClonedArray((ICollection<int>)source);
                case PropertyType.UintArray:
                    return ToClonedArray((ICollection<uint>)source);
                case PropertyType.ShortArray:
                    return ToClonedArray((ICollection<short>)source);
                case PropertyType.QuantizedDoubleArray:
                    return ((QuantizedArray<double>)source)?.Clone();
                case PropertyType.QuantizedIntArray:
                    return ((QuantizedArray<int>)source)?.Clone();
                case PropertyType.StringArray:
                    return ToClonedArray((ICollection<string>)source);
                case PropertyType.UshortArray:
                    return ToClonedArray((ICollection<ushort>)source);

                // NOTE: enums are always cloned as 'int[]' because we don't have 
                // enum symbols for remoting. the outer layer may hide this and 
                // wrap the results into an actual non-int typed array.
                case PropertyType.EnumArray:
                    return ToClonedEnumArray(source);
                case PropertyType.ClrEnumArray:
                    return ToClonedClrEnumArray(source);
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "Don't know how to clone a value of PropertyType {0}", propertyType));
            }
        }

        private static object ToClonedEnumArray(object source)
        {
            // always return as int[] because enum symbols may not exist on a remote server
            return ToClonedArray((ICollection<int>)source);
        }

        private static object ToClonedClrEnumArray(object source)
        {
            if (source == null)
            {
                return null;
            }

            var src = (IEnumerable)source;
            var type = source.GetType();
            Type elemType;
            // Arrays give the element type directly. Generic collections use their first generic
            // argument, which assumes that argument is the item type.
            if (type.HasElementType)
            {
                elemType = type.GetElementType();
            }
            else
            {
                var genArgs = type.GetGenericArguments();
                if (genArgs.Length > 0)
                {
                    elemType = type.GetGenericArguments()[0];
                }
                else
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "Cannot derive element type from the source ClrEnumArray type '{0}'", type.Name));
                }
            }

            // to find the length (since this is an IEnumerable), we have to iterate... :(
            var count = 0;
            // The source is enumerated twice, once to count and once to copy, so it must yield the
            // same items both times.
            foreach (var item in src)
            {
                count++;
            }

            var array = Array.CreateInstance(elemType, count);
            int i = 0;
            foreach (var item in src)
            {
                // SetValue checks each item against the element type and throws if one does not
                // fit.
                array.SetValue(item, i);
                i++;
            }

            return array;
        }

        private static T[] ToClonedArray<T>(ICollection<T> source)
        {
            if (source == null)
            {
                return null;
            }

            var ret = new T[source.Count];
            source.CopyTo(ret, 0);
            return ret;
        }
    }
}
