/*
 * Builds display text from multi-binding values using composite formatting. When
 * StaticFormatString is set, every bound value is an argument to that format. Otherwise the first
 * value is the format and the remaining values are its arguments. If formatting fails, the failure
 * is traced and the unformatted format text is returned.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Diagnostics;
using System.Windows.Data;
using Norlebex.Core;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    public class StringFormatConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        #region implementation of method

        public string StaticFormatString { get; set; }

        public bool ReplaceUnsetValuesByEmptyString { get; set; }

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length > 0)
            {
                // A null or unset first value leaves the target unchanged, whichever mode is used.
                if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
                {
                    return Binding.DoNothing;
                }

                // This overwrites UnsetValue entries in the caller's array itself. In the
                // static-format mode it is the only replacement made, so null arguments pass
                // through as they are.
                if (ReplaceUnsetValuesByEmptyString)
                {
                    for (var index = 0; index < values.Length; index++)
                    {
                        if (values[index] == DependencyProperty.UnsetValue)
                        {
                            values[index] = string.Empty;
                        }
                    }
                }

                string convertedString;
                if (!string.IsNullOrEmpty(StaticFormatString))
                {
                    // For example, format "{0} of {1}" with values 3 and 10 gives "3 of 10", with
                    // numbers formatted by the culture argument.
                    if (!Format.TryFormat(StaticFormatString, culture, out convertedString, values))
                    {
                        Trace.WriteLine(Format.Invariant("StringFormatConverter: Formatting of string '{0}' failed", StaticFormatString));

                        return StaticFormatString;
                    }
                    return convertedString;
                }

                // Copying starts at index 1, so the format value is never one of its own
                // arguments. With a single value the argument array is empty.
                var arguments = new object[values.Length - 1];
                Array.Copy(values, 1, arguments, 0, arguments.Length);

                for (var index = 0; index < arguments.Length; index++)
                {
                    // Both null and unset arguments become empty text, so a missing value shows as
                    // a blank.
                    if (arguments[index] == DependencyProperty.UnsetValue || arguments[index] == null)
                    {
                        arguments[index] = string.Empty;
                    }
                }

                if (!Format.TryFormat(values[0].ToString(), culture, out convertedString, arguments))
                {
                    Trace.WriteLine(Format.Invariant("StringFormatConverter: Formatting of string '{0}' failed", values[0]));

                    return values[0].ToString();
                }

                return convertedString;
            }

            // An empty values array yields an empty string.
            return string.Empty;
        }

        #endregion

        #region implementation of IMultiValueConverter interface

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
