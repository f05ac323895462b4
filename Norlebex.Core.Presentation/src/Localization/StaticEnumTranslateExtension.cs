/*
 * Translates a fixed enum value given in XAML. It binds to the element's own translation context
 * through the TranslationContextBinding base, and converts that context into the enum's translated
 * text using TranslationType and AlternativeMeaning. The converter is the extension itself and
 * cannot be replaced.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.Localization
{
	[ContentProperty ("EnumValue")]
	public sealed class StaticEnumTranslateExtension : TranslationContextBinding, IValueConverter
	{
		public StaticEnumTranslateExtension (object enumValue)
		{
			EnumValue = enumValue;
			base.Converter = this;
		}

		public StaticEnumTranslateExtension ()
			: this (null)
		{
		}

		[ConstructorArgument ("enumValue")]
		public object EnumValue { get; set; }

		public EnumTranslationType TranslationType { get; set; }

		public string AlternativeMeaning { get; set; }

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

		#region IValueConverter Members

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing enum value throws on every conversion, while a missing context yields
			// UnsetValue, so the binding falls back instead.
			if (EnumValue == null)
			{
				throw new ArgumentException ("No enum value given. This extension only works with a valid enum value.");
			}

			var translationContext = value as ITranslationContext;
			if (translationContext == null)
			{
				return DependencyProperty.UnsetValue;
			}

			// We ignore the targetType parameter as we _must_ return a string.
			return translationContext.TranslateEnum (EnumValue, TranslationType, AlternativeMeaning);
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		} 
		#endregion
	}
}
