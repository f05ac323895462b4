/*
 * Translates an enum value supplied by a binding through the element's inherited
 * ITranslationContext. As a MultiBinding that acts as its own converter, it holds the context
 * binding at index 0 and the enum binding at index 1. Convert passes the value, TranslationType
 * and AlternativeMeaning to the context's TranslateEnum, and returns UnsetValue while either input
 * is missing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.Localization
{
	/// <summary>
	/// Markup extension for translating enum values. It is basically a MultiBinding with ITranslationContext as first value and the enum value as second value.
	/// </summary>
	[ContentProperty ("EnumBinding")]
	public sealed class EnumTranslateExtension : MultiBinding, IMultiValueConverter
	{
		public EnumTranslateExtension (Binding enumBinding)
		{
			base.Converter = this;
			base.Mode = BindingMode.OneWay;
			// The context binding must be added before EnumBinding is set, because the setter's
			// Count check and the getter's index 1 both assume it already sits at index 0.
			Bindings.Add (TranslationContextBinding.DefaultTranslationContext);
			EnumBinding = enumBinding;

			TranslationType = EnumTranslationType.Normal;
		}

		public EnumTranslateExtension ()
			: this (null)
		{
		}

		#region IMultiValueConverter Members
		public object Convert (object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Only one value arrives when EnumBinding was never set, for example after the
			// parameterless constructor when no property was assigned.
			if (values.Length != 2)
			{
				throw new ArgumentException ("The enum binding is not set");
			}

			var translationContext = values[0] as ITranslationContext;
			var value = values[1];
			if (value == DependencyProperty.UnsetValue || value == null || translationContext == null)
			{
				return DependencyProperty.UnsetValue;
			}

			return translationContext.TranslateEnum (value, TranslationType, AlternativeMeaning);
		}

		public object[] ConvertBack (object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets the Binding object to provide the source for the enum value to convert.
		/// </summary>
		[ConstructorArgument ("enumBinding")]
		public Binding EnumBinding
		{
			get
			{
				if (Bindings.Count <= 1)
				{
					return null;
				}

				return (Binding)Bindings[1];
			}
			set
			{
				// A count above one means an enum binding already exists, so giving it both as a
				// constructor argument and as a property throws; a null value adds nothing and
				// leaves the property unset.
				if (Bindings.Count > 1)
				{
					throw new ArgumentException ("The enum binding can only be specified once (either as constructor argument or as property)");
				}

				if (value != null)
				{
					Bindings.Add (value);
				}
			}
		}

		public EnumTranslationType TranslationType { get; set; }

		public string AlternativeMeaning { get; set; } 
		#endregion

		#region subclass the property sets not allowed for this binding.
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
	}
}
