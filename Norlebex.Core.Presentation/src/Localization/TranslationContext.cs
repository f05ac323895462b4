/*
 * Builds and propagates the translation context for each element. Setting the attached Language or
 * TranslationProvider property on an element runs the change callback. The callback stores a new
 * TranslationContext in the inherited TranslationContext property, and where the element lacks one
 * of the two values it takes that value from the context inherited from above. Descendants then
 * see that context, and bindings on them re-evaluate. Each context instance is immutable and
 * forwards Translate and TranslateEnum to its provider with its culture.
 */
using System.Globalization;
using System.Windows;

namespace Norlebex.Core.Presentation.Localization
{
	public sealed class TranslationContext : ITranslationContext
	{
		public static readonly DependencyProperty LanguageProperty = DependencyProperty.RegisterAttached ("Language", typeof(CultureInfo), typeof(TranslationContext), new FrameworkPropertyMetadata (null, FrameworkPropertyMetadataOptions.None, OnLanguageOrTranslationProviderChanged));
		public static readonly DependencyProperty TranslationProviderProperty = DependencyProperty.RegisterAttached ("TranslationProvider", typeof(ITranslationProvider), typeof(TranslationContext), new FrameworkPropertyMetadata (null, FrameworkPropertyMetadataOptions.None, OnLanguageOrTranslationProviderChanged));

		/// <summary>
		/// Registered with Inherits, so a context set on an element flows down the tree; despite
		/// its name it is a plain DependencyProperty, and the public TranslationContextProperty is
		/// the same object.
		/// </summary>
		private static readonly DependencyProperty TranslationContextPropertyKey = DependencyProperty.RegisterAttached ("TranslationContext", typeof(ITranslationContext), typeof(TranslationContext), new FrameworkPropertyMetadata (null, FrameworkPropertyMetadataOptions.Inherits));
		public static readonly DependencyProperty TranslationContextProperty = TranslationContextPropertyKey;

		private readonly ITranslationProvider _translationProvider;
		private readonly CultureInfo _cultureInfo;

		public TranslationContext (ITranslationProvider translationProvider, CultureInfo cultureInfo)
		{
			_translationProvider = Guard.ArgumentNotNull (translationProvider, "translationProvider");
			_cultureInfo = Guard.ArgumentNotNull (cultureInfo, "cultureInfo");
		}

		#region attached property accessors
		// Language
		public static CultureInfo GetLanguage (DependencyObject target)
		{
			return (CultureInfo)target.GetValue (LanguageProperty);
		}

		public static void SetLanguage (DependencyObject target, CultureInfo value)
		{
			target.SetValue (LanguageProperty, value);
		}

		// TranslationProvider
		public static ITranslationProvider GetTranslationProvider (DependencyObject target)
		{
			return (ITranslationProvider)target.GetValue (TranslationProviderProperty);
		}

		public static void SetTranslationProvider (DependencyObject target, ITranslationProvider value)
		{
			target.SetValue (TranslationProviderProperty, value);
		}
		// TranslationContext
		public static ITranslationContext GetTranslationContext (DependencyObject dp)
		{
			return (ITranslationContext)dp.GetValue (TranslationContextProperty);
		}

		public static void SetTranslationContext (DependencyObject dp, ITranslationContext value)
		{
			dp.SetValue (TranslationContextPropertyKey, value);
		}

		/// <summary>
		/// Reruns the same recomputation that the change callbacks perform; a null element is
		/// ignored.
		/// </summary>
		public static void ForceContextUpdate (DependencyObject dependencyObject)
		{
			if (dependencyObject == null)
			{
				return;
			}
			
			OnLanguageOrTranslationProviderChanged (dependencyObject);
		} 
		#endregion

		private static void OnLanguageOrTranslationProviderChanged (object sender, DependencyPropertyChangedEventArgs args)
		{
			OnLanguageOrTranslationProviderChanged ((DependencyObject)sender);
		}

		/// <summary>
		/// Updates the translation context for a dependency object.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <remarks>Will either clear the context (if TranslationProvider or Language is not set) or create a new TranslationContext object (if TranslationProvider and Language are set).
		/// If the language for this element is not set, will search up the tree until it finds a language.
		/// If the translation provider for this element is not set, will search up the tree until it finds a translation provider.</remarks>
		private static void OnLanguageOrTranslationProviderChanged (DependencyObject dependencyObject)
		{
			var translationProvider = GetTranslationProvider (dependencyObject);
			var cultureInfo = GetLanguage (dependencyObject);

			// When both values are set locally, the new context uses them directly and ignores
			// anything inherited.
			if (translationProvider != null && cultureInfo != null)
			{
				SetTranslationContext (dependencyObject, new TranslationContext (translationProvider, cultureInfo));
				return;
			}

			// This returns the element's own or inherited context, which supplies whichever of
			// provider and language is missing locally.
			var translationContext = GetTranslationContext (dependencyObject);
			if (translationContext != null && translationProvider != null)
			{
				// Only a provider is set here; for example, provider P on this element and an
				// inherited context with culture de-DE give a context of P with de-DE.
				SetTranslationContext (dependencyObject, new TranslationContext (translationProvider, translationContext.Language));
				return;
			}

			if (translationContext != null && cultureInfo != null)
			{
				SetTranslationContext (dependencyObject, new TranslationContext (translationContext.Provider, cultureInfo));
				return;
			}

			// Reached when no context is available, or when neither Language nor
			// TranslationProvider is set here; clearing the local value lets the element inherit
			// again.
			dependencyObject.ClearValue (TranslationContextPropertyKey);
		}

		#region ITranslationContext Members

		public ITranslationProvider Provider
		{
			get
			{
				return _translationProvider;
			}
		}

		public CultureInfo Language
		{
			get
			{
				return _cultureInfo;
			}
		}

		/// <summary>
		/// Lookups use the culture stored at creation, so an element only sees a new language after
		/// its context is rebuilt.
		/// </summary>
		public string Translate (string translationKey)
		{
			return _translationProvider.TranslateByCulture (translationKey, _cultureInfo);
		}

		public string TranslateEnum (object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
		{
			return _translationProvider.TranslateEnumByCulture (_cultureInfo, enumValue, translationType, alternativeMeaning);
		}

		#endregion
	}
}
