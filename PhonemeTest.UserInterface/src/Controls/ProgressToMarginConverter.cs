using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using JetBrains.Annotations;
using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Convert a progress to a corresponding margin for card movement
    /// </summary>
    public class ProgressToMarginConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Expects values in this order: current, last, nullable position, orientation, available
        /// width. A null position gives a zero margin. Example: current 0, last 10, position 4,
        /// width 200 gives removed 80 and margin 120.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var current = (double)values[0];
            var last = (double)values[1];
            var position = (double?)values[2];
            var orientation = (HorizontalOrientation)values[3];
            var availableWidth = (double)values[4];

            if (!position.HasValue)
            {
                return new Thickness();
            }

            // map number from <start, end> to <0, availableWidth>
            var removedWidth = (position.Value - current) * availableWidth / Math.Abs(last - current);
            var adjustedProgressValue = availableWidth - removedWidth;

            // add a work around to eliminate visual glitches
            // most notably when adjusting margin near the beginning
            const double threshold = 2.8;
            // Margins under 2.8 are snapped to 0.
            if (adjustedProgressValue < threshold)
            {
                adjustedProgressValue = 0;
            }

            // Left-to-right cards grow a right margin, others a left margin.
            if (orientation == HorizontalOrientation.LeftToRight)
            {
                return new Thickness(0, 0, adjustedProgressValue, 0);
            }

            return new Thickness(adjustedProgressValue, 0, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not supported");
        }
    }
}
