using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This is the base class for value convertion classes that might invert a returned boolean
    /// value.
    /// </summary>
    public abstract class InvertibleValueConverterBase : ValueConverterMarkupExtensionBase
    {
        /// <summary>
        /// This Property determines if invert should occur or not. It is here so it can
        /// be used in all derived converters for consistency
        /// </summary>
        public bool Invert { get; set; }
    }

    /// <summary>
    /// This converter can convert a value of type bool into a Visibility enum value. The converter
    /// checks for the value to be convertible before trying to read it. This is important since the
    /// framework may call the converter before you might actually have set the enclosing binding.
    /// 
    /// Warning: Due to the fact that the possibility of changing property values will alter the
    /// conversion process at runtime, term memoization would lead to absurd results as we would
    /// want all our converted values to be invalidated pretty often, so they are computed anew each
    /// time they occur. This should have no major impact on the performance of the UI.
    /// </summary>
    public sealed class BoolToVisibilityConverter : InvertibleValueConverterBase, IValueConverter
    {
        /// <summary>
        /// Creates a new BoolToVisibilityConverter.
        /// </summary>
        public BoolToVisibilityConverter()
        {
        }

        /// <summary>
        /// Creates a new BoolToVisibilityConverter.
        /// </summary>
        /// <param name="useHidden">Specifies whether or not to use hidden instead of collapsed.</param>
        public BoolToVisibilityConverter(bool useHidden)
        {
            UseHidden = useHidden;
        }

        #region IValueConverter Members

        /// <summary>
        /// This property helps to specify wether to use an invisible visibility type Hidden
        /// or Collapsed.
        /// </summary>
        [ConstructorArgument("useHidden")]
        public bool UseHidden { get; set; }

        /// <summary>
        /// Performs a conversion from a Boolean (or an int, non-zero meaning true) to a Visibility
        /// enum member. Please see the class description for important information concerning the
        /// conversion and make sure to also check out the helper class property 'Invert'. The target
        /// type is checked, while 'value' may be any object.
        /// </summary>
        /// <param name="value">
        /// A value of type Boolean that will be converted to a Visibility value
        /// </param>
        /// <param name="targetType">Visibility.GetType()</param>
        /// <param name="parameter">(Unused)</param>
        /// <param name="culture">(Unused)</param>
        /// <returns>A Visibility value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A target type that is not assignable to Visibility is rejected before any conversion
            // happens.
            ValueConverterGuardExtensions.CheckIsAssignable(targetType, typeof (Visibility));

            // Hidden keeps the layout space of the element, while Collapsed releases it.
            var invisibleVisibility = UseHidden ? Visibility.Hidden : Visibility.Collapsed;

            // Without Invert, true maps to Visible. With Invert, true maps to the invisible value.
            if (value is bool)
            {
                return Invert
                           ? ((bool)value ? invisibleVisibility : Visibility.Visible)
                           : ((bool)value ? Visibility.Visible : invisibleVisibility);
            }

            // An int is treated like a bool: zero counts as false and any other value as true.
            if (value is int)
            {
                return Invert
                                  ? ((int)value != 0 ? invisibleVisibility : Visibility.Visible)
                                  : ((int)value != 0 ? Visibility.Visible : invisibleVisibility);
            }

            // Null, UnsetValue and any other type always give the invisible value, even when
            // Invert is set; Invert applies only to bool and int values.
            return invisibleVisibility;
        }

        /// <summary>
        /// Not supported; always throws a NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
