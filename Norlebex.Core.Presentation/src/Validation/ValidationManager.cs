using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Validation
{
    /// <summary>
    /// The ValidationManager is a validation evaluating tool. When handed a property name and an instance,
    /// it will make all defined IValidators contained in the property's attributes evaluate the value. Results
    /// are returned as strings with concatenated error codes. If no property name is given, all public
    /// properties of the instance are validated. An empty result means that no validator reported an error.
    /// </summary>
    public static class ValidationManager
    {
        /// <summary>
        /// The string set on an element here is shown as that element's WPF validation error. A
        /// null or empty string clears the error.
        /// </summary>
        public static readonly DependencyProperty ErrorProperty =
            DependencyProperty.RegisterAttached("Error", typeof(string), typeof(ValidationManager),
                                                new PropertyMetadata(null, OnErrorChanged));

        private static readonly DependencyProperty BindingErrorSourceProperty =
            DependencyProperty.RegisterAttached("BindingErrorSource", typeof(object), typeof(ValidationManager));

        private static readonly DependencyProperty BindingErrorTargetProperty =
            DependencyProperty.RegisterAttached("BindingErrorTarget", typeof(object), typeof(ValidationManager));

        /// <summary>
        /// With a null or empty name, every public instance property is validated. Errors are
        /// joined by new lines, and an empty string means all validators passed.
        /// </summary>
        public static string Validate(string name, object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            var type = instance.GetType();
            var errorList = new List<string>();
            if (!string.IsNullOrEmpty(name))
            {
                ValidateProperty(name, instance, errorList);
            }
            else
            {
                // Public indexers are included in this list, and GetValue on them without index
                // arguments would throw once they carry a validator.
                var propertyInfoArray = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (var propertyInfo in propertyInfoArray)
                {
                    ValidateProperty(propertyInfo.Name, instance, errorList);
                }
            }

            return string.Join(Environment.NewLine, errorList.ToArray());
        }

        /// <summary>
        /// Unknown or non-public property names are silently ignored. A value of the wrong type
        /// makes SetValue throw ArgumentException.
        /// </summary>
        public static void SetValue(string propertyName, object instance, object value)
        {
            var type = instance.GetType();
            var pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (pi != null)
            {
                pi.SetValue(instance, value, null);
            }
        }

        private static void ValidateProperty(string name, object instance, ICollection<string> errorList)
        {
            var type = instance.GetType();
            // An unknown property name produces no error and no exception.
            var pi = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (pi != null)
            {
                var attributes = pi.GetCustomAttributes(true);
                foreach (Attribute attribute in attributes)
                {
                    var ifa = attribute as IValidator;
                    if (ifa == null)
                    {
                        continue;
                    }

                    // The value is read once per validator attribute, so the getter may run
                    // several times.
                    var val = pi.GetValue(instance, null);
                    var resultString = ifa.Validate(name, val);
                    if (!string.IsNullOrEmpty(resultString))
                    {
                        errorList.Add(resultString);
                    }
                }
            }
        }

        // Getter (no validation).
        public static string GetError(DependencyObject d)
        {
            return (string) d.GetValue(ErrorProperty);
        }

        // Setter.
        public static void SetError(DependencyObject d, string value)
        {
            d.SetValue(ErrorProperty, value);
        }

        // Handler for property changes.
        private static void OnErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The helper binding is created only once per element; later changes reuse it. A null
            // Error on an element with no binding yet creates nothing.
            var bindingExpr = BindingOperations.GetBindingExpressionBase(d, BindingErrorTargetProperty);
            if (bindingExpr == null && e.NewValue != null)
            {
                // Create a one-way-to-source binding on an internal DP of the element, so that updating its
                // source runs the InternalRule ValidationRule, which reports the current Error value.
                var binding = new Binding {Source = d, Path = new PropertyPath(BindingErrorSourceProperty), Mode = BindingMode.OneWayToSource};
                binding.ValidationRules.Add(new InternalRule(d));
                bindingExpr = BindingOperations.SetBinding(d, BindingErrorTargetProperty, binding);
            }

            if (bindingExpr != null)
            {
                // Pushing the value to the source runs the binding's validation rules, which
                // refreshes Validation.HasError and the error text on the element.
                bindingExpr.UpdateSource();
            }
        }
    }

    // Custom ValidationRule constructed with the element to validate. It fails with the value of the Error
    // attached property of that element as message whenever that value is not empty.

    internal sealed class InternalRule : ValidationRule
    {
        /// <summary>
        /// Despite its name, this field holds the element whose Error attached property is read.
        /// </summary>
        private readonly DependencyObject _dependencyProperty;

        public InternalRule(DependencyObject dependencyProperty)
        {
            _dependencyProperty = dependencyProperty;
        }

        /// <summary>
        /// The bound value is ignored; only the element's current Error value decides the result.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            var error = ValidationManager.GetError(_dependencyProperty);
            if (string.IsNullOrEmpty(error))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, error);
        }
    }
}
