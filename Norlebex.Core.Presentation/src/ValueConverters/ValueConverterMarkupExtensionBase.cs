using System;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.ValueConverters
{
    /// <summary>
    /// This is the base class for ValueConverters. It lets a converter be used directly as a markup
    /// extension in XAML, the converter instance itself being the provided value.
    /// </summary>
    public abstract class ValueConverterMarkupExtensionBase : MarkupExtension
    {
        #region MarkupExtension members

        /// <summary>
        /// Provides the value for a XAML binding
        /// </summary>
        /// <param name="serviceProvider">
        ///   Provides a service for extensions.
        /// </param>
        /// <returns>
        ///   The value to be set in the XAML.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets XAML write {local:SomeConverter} in a Converter
            // slot without declaring a resource.
            return this;
        }

        #endregion
    }
}
