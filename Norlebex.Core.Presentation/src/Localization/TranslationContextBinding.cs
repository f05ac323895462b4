/*
 * Binds in one-way mode to the TranslationContext attached property of the target element itself.
 * Path, RelativeSource and Mode are set in the constructor through the base members, and the
 * hiding properties throw on set, so XAML cannot redirect the binding. ThrowInvalidPropertySetter
 * is shared with the translate extensions for the same purpose.
 */
using System;
using System.Windows.Data;

namespace Norlebex.Core.Presentation.Localization
{
	public class TranslationContextBinding : Binding
	{
		private static readonly System.Windows.PropertyPath TranslationContextPath = new System.Windows.PropertyPath (TranslationContext.TranslationContextProperty);
		/// <summary>
		/// A single shared instance that the MultiBinding extensions add as their first child
		/// binding.
		/// </summary>
		public static readonly Binding DefaultTranslationContext = new TranslationContextBinding ();

		public TranslationContextBinding ()
		{
			base.RelativeSource = RelativeSource.Self;
			base.Mode = BindingMode.OneWay;
			base.Path = TranslationContextPath;
		}

		public static void ThrowInvalidPropertySetter (string propertyName)
		{
			throw new InvalidOperationException (Format.Invariant ("Setting the property '{0}' through XAML is not allowed since it is used internally. Use an additional binding (e.g. via Tag property) instead.", propertyName));
		}

		public virtual new System.Windows.PropertyPath Path
		{
			get
			{
				return base.Path;
			}
			set
			{
				ThrowInvalidPropertySetter ("Path");
			}
		}

		public virtual new RelativeSource RelativeSource
		{
			get
			{
				return base.RelativeSource;
			}
			set
			{
				ThrowInvalidPropertySetter ("RelativeSource");
			}
		}

		public virtual new BindingMode Mode
		{
			get
			{
				return base.Mode;
			}
			set
			{
				ThrowInvalidPropertySetter ("Mode");
			}
		}
	}
}
