/*
 * Translates a key that comes from a binding, and re-evaluates whenever the key or the inherited
 * translation context changes. It is a MultiBinding that acts as its own converter: the first
 * child binding yields the element's ITranslationContext and the second yields the key. Convert
 * turns the key into a string, by prefixing LocalizationNamespace, by running KeyConverter, or by
 * ToString, and then asks the context to translate it. Mode and Converter are fixed in the
 * constructor, and their public setters throw.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.Localization
{
	[ContentProperty ("KeyBinding")]
	public sealed class DynamicTranslateExtension : MultiBinding, IMultiValueConverter
	{
		private static readonly Type StringType = typeof (String);
		/// <summary>
		/// Placeholder used when no key binding is given, so that index 1 of Bindings is occupied
		/// and the KeyBinding setter can replace it.
		/// </summary>
		private static readonly Binding EmptyBinding = new Binding { Source = null };

		private Binding _keyBinding;

		public DynamicTranslateExtension (Binding keyBinding)
		{
			_keyBinding = keyBinding ?? EmptyBinding;
			base.Mode = BindingMode.OneWay;
			base.Converter = this;

			// Order matters: Convert reads the context from values[0] and the key from values[1].
			Bindings.Add (TranslationContextBinding.DefaultTranslationContext);
			Bindings.Add (_keyBinding);
		}

		public DynamicTranslateExtension ()
			: this (null)
		{
		}

		#region IMultiValueConverter Members

		public object Convert (object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Length != 2)
			{
				throw new InvalidOperationException ("Only ITranslationContext and the key binding have to be provided!");
			}

			var translationContext = values[0] as ITranslationContext;
			var key = values[1];

			if (key == null || key == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			if (translationContext == null || translationContext == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			string keyString = null;
			// LocalizationNamespace takes precedence over KeyConverter; for example, namespace
			// "Menu." and key Open give "Menu.Open".
			if (LocalizationNamespace != null)
			{
				keyString = Format.Invariant("{0}{1}", LocalizationNamespace, key);
			}
			else if (KeyConverter != null)
			{
				var convertedKey = KeyConverter.Convert (key, StringType, parameter, culture);
				if (convertedKey != null)
				{
					// If the converter returns Binding.DoNothing, the raw key is returned
					// untranslated; a null result leaves keyString null, which gives UnsetValue.
					if (convertedKey == Binding.DoNothing)
					{
						return key;
					}
					keyString = convertedKey.ToString ();
				}
			}
			else
			{
				keyString = key.ToString ();
			}

			// The following implements Binding.FallbackValue (but supports whitespaces)
			if (!string.IsNullOrEmpty (keyString))
			{
				return translationContext.Translate (keyString);
			}
			else
			{
				return DependencyProperty.UnsetValue;
			}
		}

		public object[] ConvertBack (object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}

		public new BindingMode Mode
		{
			get
			{
				return base.Mode;
			}
			set
			{
				TranslationContextBinding.ThrowInvalidPropertySetter ("Mode");
			}
		}

		public new IMultiValueConverter Converter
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

		[ConstructorArgument ("keyBinding")]
		public Binding KeyBinding
		{
			get
			{
				return _keyBinding;
			}
			set
			{
				_keyBinding = value;
				// the corresponding binding is the second one (first is the ITranslationContext)
				Bindings[1] = _keyBinding;
			}
		}

		#region optional string localization arguments
		public string LocalizationNamespace { get; set; }

		public IValueConverter KeyConverter { get; set; } 
		#endregion
	}
}
