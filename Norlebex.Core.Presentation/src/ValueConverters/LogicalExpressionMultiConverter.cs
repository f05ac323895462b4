/*
 * Evaluates a boolean formula over bound values, where '[n]' is the n-th binding, '^' is and, 'v'
 * is or and '!' is not. On the first conversion that reaches it, the Expression text is parsed
 * with ExpressionScanner and ExpressionParser and the tree is cached; every later call evaluates
 * that tree against the new values.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Norlebex.Core.Presentation.ValueConverters.ExpressionConverter;

namespace Norlebex.Core.Presentation.ValueConverters
{
    public sealed class LogicalExpressionMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        private ExpressionConverter.Expression _boolExpression;

        public LogicalExpressionMultiConverter()
        {
        }

        public LogicalExpressionMultiConverter(string expressionString)
        {
            Expression = expressionString;
        }

        public string Expression { get; set; }

        #region Implementation of IValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // targetType must be able to hold a bool, such as bool or object, otherwise
            // ArgumentException is thrown.
            targetType.CheckIsAssignable(typeof (bool));

            // Any null or unset input makes the result UnsetValue, so the formula is only
            // evaluated when every value is present.
            if (values.HasNullOrUnsetValue())
            {
                return DependencyProperty.UnsetValue;
            }
            // Each value must be a boxed bool, since Placeholder unboxes it with a bool cast.
            values.CheckAllOfType(typeof(bool));
            if (string.IsNullOrEmpty(Expression))
            {
                return DependencyProperty.UnsetValue;
            }

            // Once _boolExpression is set it is reused, so assigning Expression after the first
            // parse has no effect on this instance.
            if (_boolExpression == null)
            {
                var expressionParser = new ExpressionParser();
                // Spaces are removed because the scanner throws on them; other whitespace such as
                // tabs is kept. Example: '[0] v [1]' becomes '[0]v[1]'.
                _boolExpression = expressionParser.ParseExpression(new ExpressionScanner(Expression.Replace(" ", string.Empty)));
            }
            // Example: '[0]v[1]' with {false, true} gives true; a number literal in the formula
            // throws NotSupportedException here.
            return _boolExpression.EvaluateBool(values);
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
