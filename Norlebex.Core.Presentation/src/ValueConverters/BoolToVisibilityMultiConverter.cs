using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This converter can convert multiple values of type bool into an according
    /// Visibility type. The type of visibility can be determined via 'UseHidden', the
    /// actual logic of visibility (if a bool is true, the return type will be visible
    /// or not) can be inverted by setting 'Invert' to true.
    /// 
    /// If one of the values is not interpretable as a bool, it is seen as being false, consistent
    /// with the logic applied in the PresentationFramework core libraries.
    /// 
    /// <param name="MultiBinding">A multi binding having either one or more MVVM-bindings</param>
    /// <param name="UseHidden">Set to true, the returned visibility is either hidden or visible,
    /// depending on the evaluated boolean values and the 'Invert'-setting</param>
    /// <param name="Invert">If true, the result of the evaluated binding values 
    /// is logically negated (including the visibility setting)
    /// </param>
    /// </summary>
    [ValueConversion(typeof (bool), typeof (Visibility))]
    public sealed class BoolToVisibilityMultiConverter : LogicalOperatorValueConverterBase, IMultiValueConverter
    {
        public BoolToVisibilityMultiConverter()
            : base(LogicalOperationType.LogicalOr)
        {
        }

        public BoolToVisibilityMultiConverter(LogicalOperationType logicalOperation)
            : base(logicalOperation)
        {
        }

        /// <summary>
        /// This property helps to specify wether to use an invisible visibility type Hidden
        /// or Collapsed.
        /// </summary>
        public bool UseHidden { get; set; }

        /// <summary>
        /// This property determines if invert should occur or not. It is here so it can
        /// be used in all derived converters for consistency
        /// </summary>
        public bool Invert { get; set; }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // expectResult is true for OR, which short-circuits on the first true, and false for
            // AND, which short-circuits on the first false.
            var expectResult = LogicalOperation == LogicalOperationType.LogicalOr;
            var result = true;
            foreach (var value in values)
            {
                // Any value that is not a bool, including UnsetValue and null, counts as false.
                var resultValue = false;
                if (value is bool)
                {
                    resultValue = (bool) value;
                }

                if (resultValue && expectResult)
                {
                    // Under OR, the first true value decides the result immediately.
                    return Invert ? InvisibleVisibility : Visibility.Visible;
                }

                // Tracks the AND of the values seen so far. Under OR, reaching this line means
                // every value so far was false.
                result = result && resultValue;

                // Under AND, the first false value decides the result immediately.
                if (!result && !expectResult)
                {
                    return Invert ? Visibility.Visible : InvisibleVisibility;
                }
            }

            // An empty values array leaves result true and gives Visible, or the invisible value
            // with Invert, under either operator.
            return result
                       ? Invert ? InvisibleVisibility : Visibility.Visible
                       : Invert ? Visibility.Visible : InvisibleVisibility;
        }

        /// <summary>
        /// Not supported; always throws a NotSupportedException.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        private Visibility InvisibleVisibility
        {
            get { return UseHidden ? Visibility.Hidden : Visibility.Collapsed; }
        }
    }
}
