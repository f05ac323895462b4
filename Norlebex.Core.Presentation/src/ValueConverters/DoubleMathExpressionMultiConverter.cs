using System;
using System.Globalization;
using System.Windows;
using Norlebex.Core.Presentation.ValueConverters.ExpressionConverter;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This converter parses a mathematical expression string into an expression parse tree and evaluates the expression. 
    /// It then meaningfully converts the result back to a double value type, if required.
    /// </summary>
    /// <param name="Expression">A mathematical expression containg binding place holder variables '%1', '%2' ...</param>
    public sealed class DoubleMathExpressionMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        private ExpressionConverter.Expression _doubleExpression;

        public DoubleMathExpressionMultiConverter()
        {
        }

        public DoubleMathExpressionMultiConverter(string expressionString)
        {
            Expression = expressionString;
        }

        public string Expression { get; set; }

        #region IMultiValueConverter Members

        /// <summary>
        /// This parses mathematical expressions using a Lexical Analyzer and a Syntax Tree
        /// to perform actual computation during run-time. Make sure to
        /// provide a valid math expression.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            targetType.CheckIsAssignable(typeof (double));
            // Any missing or non-double input returns UnsetValue, so the binding uses its fallback
            // value instead of a partial result.
            if (values.HasNullOrUnsetValue() || !values.AreAllAssignableFrom(typeof(double)))
            {
                return DependencyProperty.UnsetValue;
            }

            // Check if the expression member is wellformed
            if (string.IsNullOrEmpty(Expression))
            {
                return DependencyProperty.UnsetValue;
            }

            // If this is the first time parsing, we will lazily initialize 
            // a parser and build the expression tree
            if (_doubleExpression == null)
            {
                var converter = new ExpressionParser();
                // Spaces are stripped before scanning, so "%1 + %2" and "%1+%2" parse identically.
                _doubleExpression = converter.ParseExpression(new ExpressionScanner(Expression.Replace(" ", string.Empty)));
            }

            // Placeholders %1, %2, and so on refer to the entries of values in order; for example,
            // "%1*%2" with 3 and 4 evaluates to 12.
            return _doubleExpression.EvaluateDouble(values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
