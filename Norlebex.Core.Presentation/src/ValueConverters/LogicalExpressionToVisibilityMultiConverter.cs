/*
 * Evaluates a boolean formula over the bound values with LogicalExpressionMultiConverter and hands
 * the bool result to BoolToVisibilityConverter for the final value. Both inner converters are
 * created on every call, so the formula is parsed again each time.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class LogicalExpressionToVisibilityMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        private readonly string _expressionString;

        public LogicalExpressionToVisibilityMultiConverter(string expressionString)
        {
            _expressionString = expressionString;
        }

        #region Implementation of IValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // targetType must be able to hold a Visibility, such as Visibility or object,
            // otherwise ArgumentException is thrown.
            typeof(Visibility).CheckIsType(targetType);

            var boolValueConv = new LogicalExpressionMultiConverter(_expressionString);
            // typeof(bool) satisfies the inner target check; an UnsetValue result is passed on
            // unchanged to the visibility conversion.
            var boolResult = boolValueConv.Convert(values, typeof(bool), parameter, culture);

            var boolVisibilityConv = new BoolToVisibilityConverter();
            return boolVisibilityConv.Convert(boolResult, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
