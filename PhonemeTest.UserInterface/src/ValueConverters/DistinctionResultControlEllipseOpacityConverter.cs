/*
 * Turns a numeric answer threshold into an opacity for an ellipse. A value at or above
 * LowerBoundary gives full opacity 1.0, and anything lower gives a dimmed 0.3.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

using Norlebex.Core.Presentation.ValueConverters;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    public class DistinctionResultControlEllipseOpacityConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        #region constructor

        public DistinctionResultControlEllipseOpacityConverter(SolidColorBrush inactivebrush)
        {
            InactiveBrush = inactivebrush;
        }

        #endregion

        #region properties

        public double LowerBoundary { get; set; }

        public double UpperBoundary { get; set; }

        public SolidColorBrush InactiveBrush { get; set; }

        #endregion

        #region implementation of methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed double, because an int or null here makes the
            // unboxing cast throw. For example, with LowerBoundary 0.5 a value of 0.5 gives 1.0
            // and 0.49 gives 0.3.
            var answerThreshold = (double)value;
            if (answerThreshold >= LowerBoundary)
            {
                return 1.0;
            }
            return 0.3;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
