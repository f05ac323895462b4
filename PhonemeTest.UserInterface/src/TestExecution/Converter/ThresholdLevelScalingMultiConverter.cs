using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Converter
{
    /// <summary>
    /// Turns a level into a pixel distance inside an element: level divided by the scale maximum,
    /// times the element height, plus an optional per-phoneme offset.
    /// </summary>
    public class ThresholdLevelScalingMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        #region ctor

        /// <summary>
        /// overloaded ctor
        /// </summary>
        /// <param name="maxValue"></param>
        public ThresholdLevelScalingMultiConverter(int maxValue)
        {
            MaxValue = maxValue;
        }

        /// <summary>
        /// Initializes a new instance of the ThresholdLevelScalingMultiConverter class
        /// for use in XAML.
        /// </summary>
        public ThresholdLevelScalingMultiConverter()
        {
            // Default scale used when XAML creates the converter without arguments, or when no
            // maximum is bound.
            MaxValue = 100;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the property, which indicates wether the result of this converter should be inverted or not.
        /// </summary>
        public bool Invert { get; set; }


        /// <summary>
        /// Gets or sets the property <see cref="MaxValue"/>.
        /// </summary>
        public int MaxValue { get; set; }

        #endregion

        #region implementation of IMultiValueConverter

        /// <summary>
        ///  Converts a value. 
        /// </summary>
        /// <param name="values">Current level value, element height and max scaling value of calling level indicator control. 
        /// Additionally phoneme type and defined offset the bar in control shall have.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
            {
                throw new InvalidOperationException("Provide current level and ActualHeight of (parent) element.");
            }

            // Before layout the bound height is often not a double yet; returning UnsetValue lets
            // the binding fall back instead of throwing.
            if (!(values[1] is double))
            {
                return DependencyProperty.UnsetValue;
            }

            var maxValue = MaxValue;

            // A bound maximum takes precedence over the MaxValue property.
            if (values.Length > 2 && values[2] is int)
            {
                maxValue = (int)values[2];
            }

            // When no integer level is bound, the level defaults to the maximum, i.e. the full
            // element height.
            var offset = maxValue;

            if (values[0] is int)
            {
                offset = (int)values[0];
            }

            var elementHeight = (double)values[1];

            // Adapt calculation according to phoneme type offset.
            if (values.Length > 4)
            {
                // A LogatomeType value is also accepted here and is then cast to PhonemeType, so
                // it is looked up in the dictionary by its underlying number.
                if (values[3] is PhonemeType || values[3] is LogatomeType)
                {
                    var phonemeType = (PhonemeType)values[3];
                    var offsetData = values[4] as Dictionary<PhonemeType, int>;

                    if (offsetData != null && offsetData.ContainsKey(phonemeType))
                    {
                        offset = offset + offsetData[phonemeType];
                    }
                }
            }

            // Example: height 200, maximum 100, level 40 plus an offset of 5 gives 200/100*45 =
            // 90. A zero maximum makes this a division by zero in double arithmetic and yields
            // infinity or NaN.
            var relativeOffset = elementHeight/maxValue*offset;

            // Inverting measures from the opposite edge, e.g. 200 - 90 = 110, which suits a bar
            // that grows upward from the bottom.
            if (Invert)
            {
                return elementHeight - relativeOffset;
            }

            return relativeOffset;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The types to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
