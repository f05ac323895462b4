/*
 * A MultiBinding that is its own converter and turns an element plus an IndicatorType into a
 * Brush. Its Bindings hold two entries in fixed order: a self binding added by the constructor
 * that delivers the target element, then the indicator binding. Convert checks both values and
 * hands them, with TypeOfBrush, to the abstract GetBrush, so subclasses only supply the lookup.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.ValueConverters;
using System.Windows.Ink;
using System.Windows.Markup;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public abstract class IndicatorTypeToBrushBindingBase : MultiBinding, IMultiValueConverter
    {
        public enum BrushType
        {
            NormalBrush,
            GradientBrush
        }

        protected IndicatorTypeToBrushBindingBase(Binding indicatorBinding)
        {
            // As its own converter, it receives the two bound values in Convert as values[0] and
            // values[1].
            this.Converter = this;
            // OneWay because ConvertBack throws.
            this.Mode = BindingMode.OneWay;

            // The self binding must be added before the indicator binding so it stays at index 0,
            // which Convert and GetBindingValue rely on.
            Binding selfBinding = GetSelfBinding();
            Bindings.Add(selfBinding);
            this.IndicatorBinding = indicatorBinding;
            this.TypeOfBrush = BrushType.NormalBrush;
        }

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than two means the indicator binding was never added.
            if (values.Length != 2)
            {
                throw new ArgumentException("IndicatorBinding not specified");
            }

            // Values that are not a FrameworkElement and an IndicatorType, such as
            // DependencyProperty.UnsetValue while a source is unresolved, give a null brush
            // instead of an exception.
            if (ValuesAreValid(values))
            {
                FrameworkElement frameworkElement = (FrameworkElement)values[0];
                IndicatorType indicatorType = (IndicatorType)values[1];

                return GetBrush(this.TypeOfBrush, indicatorType, frameworkElement);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public abstract Brush GetBrush(BrushType brushType, IndicatorType indicatorType, FrameworkElement frameworkElement);
        #endregion

        #region Properties
        /// <summary>
        /// Lets XAML writers map this property to the constructor's indicatorBinding parameter.
        /// </summary>
        [ConstructorArgument("indicatorBinding")]
        public Binding IndicatorBinding
        {
            get { return GetBindingValue(); }
            set
            {
                // With the self binding at index 0, a count above one means an indicator binding
                // already exists, so a second assignment throws.
                if (this.Bindings.Count > 1)
                {
                    throw new ArgumentException("The enum binding can only be specified once (either as constructor argument or as property)");
                }
                if (BindingValueIsValid(value))
                {
                    Bindings.Add(value);
                }
            }
        }

        /// <summary>
        /// Defaults to NormalBrush, set in the constructor.
        /// </summary>
        public BrushType TypeOfBrush
        { get; set; }
        #endregion

        #region Private methods

        private Binding GetSelfBinding()
        {
            Binding selfBinding = new Binding();
            selfBinding.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
            return selfBinding;
        }

        private bool ValuesAreValid(object[] values)
        {
            if (!(values[0] is FrameworkElement) || !(values[1] is IndicatorType))
            {
                return false;
            }
            return true;
        }

        private Binding GetBindingValue()
        {
            if (Bindings.Count > 1)
            {
                return (Binding)Bindings[1];
            }
            return null;
        }

        private bool BindingValueIsValid(Binding bindingValue)
        {
            if (bindingValue == null)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
