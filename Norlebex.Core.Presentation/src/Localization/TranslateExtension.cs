using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.Localization
{
	/// <summary>
	/// Markup extension for the translation of static strings.
	/// </summary>
	[ContentProperty ("Key")]
	public sealed class TranslateExtension : TranslationContextBinding, IValueConverter
	{
		#region Constructors

		/// <summary>
		/// The empty key is not null, so the check in Convert passes and the empty key is sent to
		/// the translator.
		/// </summary>
		public TranslateExtension ()
			: this (string.Empty, null)
		{
		}

		public TranslateExtension (string key)
			: this (key, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TranslateExtension"/> class.
		/// </summary>
		/// <param name="key">The localization key.</param>
		/// <param name="keyConverter">The converter that should be applied on the translated string before returning it.</param>
		public TranslateExtension (string key, IValueConverter keyConverter)
		{
			Key = key;
			KeyConverter = keyConverter;
			base.Converter = this;
		} 
		#endregion

		/// <summary>
		/// Gets or sets the localization key.
		/// </summary>
		/// <value>The localization key.</value>
		public string Key { get; set; }

		/// <summary>
		/// Gets or sets the optional converter that can be applied on the translated string before returning it.
		/// </summary>
		/// <value>The converter.</value>
		public IValueConverter KeyConverter { get; set; }

		#region subclass the property sets not allowed for this binding.
		public new IValueConverter Converter
		{
			get
			{
				return base.Converter;
			}
			set
			{
				TranslationContextBinding.ThrowInvalidPropertySetter ("Converter");
			}
		} 
		#endregion

		#region IValueConverter Members

		/// <inheritdoc/>
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null key fails loudly, while a missing context only leaves the target unset until
			// a context is inherited.
			if (Key == null)
			{
				throw new ArgumentException ("No key provided. Specify the key to translate as constructor argument or as Key property");
			}

			var translationContext = value as ITranslationContext;
			if (translationContext == null)
			{
				return DependencyProperty.UnsetValue;
			}

			var translatedText = translationContext.Translate(Key);

			// KeyConverter here works on the translated text, not on the key, unlike KeyConverter
			// in DynamicTranslateExtension.
			if (KeyConverter != null)
			{
				return KeyConverter.Convert (translatedText, targetType, parameter, culture);
			}
			else
			{
				return translatedText;
			}
		}

		/// <inheritdoc/>
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		} 
		#endregion
	}
}
