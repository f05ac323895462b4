using System;
using System.Globalization;

namespace Norlebex.Core.Presentation.Localization
{
	/// <summary>
	/// Provides management of translations. Type safe access to enum resources, current language and event notification when language changes.
	/// </summary>
	public sealed class TranslationManager : ITranslationManager
	{
		private readonly ITranslationProviderControl _translationProviderControl;
		private readonly IEnumLocalizationKeyProvider _enumLocalizationKeyProvider;

		private CultureInfo _language = CultureInfo.GetCultureInfo ("en-US");

		public TranslationManager (ITranslationProviderControl translationProviderControl, IEnumLocalizationKeyProvider enumLocalizationKeyProvider)
		{
			_translationProviderControl = Guard.ArgumentNotNull (translationProviderControl, "translationProviderControl");
			_enumLocalizationKeyProvider = Guard.ArgumentNotNull (enumLocalizationKeyProvider, "enumLocalizationKeyProvider");
		}

		#region ITranslationProvider members

		/// <summary>Tries to translate the specified translationKey. If the translationKey could not be found will return a string representation of the translationKey.</summary>
		/// <param name="translationKey">The translationKey with the untranslated text (i.e. TextBox.Name) </param>
		/// <returns>
		/// The translated text if the translationKey exists, otherwise a string representation of the translationKey.
		/// </returns>
		/// <remarks>By calling this function, the calling assembly is tied to the defined translation provider. This function should only be called from the public facing assemblies.</remarks>
		public string Translate (string translationKey)
		{
			// Uses the manager's current language, which starts as en-US until ChangeLanguage is
			// called.
			return TranslateByCulture (translationKey, _language);
		}

		public string TranslateEnum (object enumValue, EnumTranslationType translationType, String alternativeMeaning = null)
		{
			// The enum value is first mapped to a resource key, which is then looked up like any
			// other key.
			var translationKey = _enumLocalizationKeyProvider.GetEnumValueLocalizationKey (enumValue, translationType, alternativeMeaning);
			return TranslateByCulture(translationKey, _language);
		}

		/// <summary>
		/// Returns false instead of a fallback text when no provider knows the key.
		/// </summary>
		public bool TryToTranslateEnum (out string translation, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
		{
			return TryToTranslateEnumByCulture (out translation, _language, enumValue, translationType, alternativeMeaning);
		}

		#endregion

		#region ITranslationManager members

		public CultureInfo Language
		{
			get
			{
				return _language;
			}
		}

		public event EventHandler<EventArgs> LanguageChanged;

		/// <summary>
		/// Clears caches and raises LanguageChanged even when the language is unchanged, for
		/// example after new resources have been added.
		/// </summary>
		public void ForceRefresh ()
		{
			ClearCacheAndRaiseLanguageChanged ();
		}

		public void ChangeLanguage (CultureInfo cultureInfo)
		{
			Guard.ArgumentNotNull (cultureInfo, "cultureInfo");
			// Neutral cultures such as "en" are rejected; only specific cultures such as "en-US"
			// are accepted.
			if (cultureInfo.IsNeutralCulture)
			{
				throw new ArgumentException ("Given culture is not a specific language (neutral languages are not supported)");
			}

			// Only a real change clears caches and raises LanguageChanged, so setting the same
			// culture twice does not refresh every listener.
			var languageChanged = !_language.Equals (cultureInfo);
			if (languageChanged)
			{
				_language = cultureInfo;
				ClearCacheAndRaiseLanguageChanged ();
			}
		}

		public string TranslateByCulture (string translationKey, CultureInfo cultureInfo)
		{
			return _translationProviderControl.TranslateByCulture (translationKey, cultureInfo);
		}

		public string TranslateEnumByCulture (CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
		{
			var translationKey = _enumLocalizationKeyProvider.GetEnumValueLocalizationKey (enumValue, translationType, alternativeMeaning);
			return _translationProviderControl.TranslateByCulture (translationKey, cultureInfo);
		}

		public bool TryToTranslateEnumByCulture (out string translation, CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
		{
			var translationKey = _enumLocalizationKeyProvider.GetEnumValueLocalizationKey (enumValue, translationType, alternativeMeaning);
			return _translationProviderControl.TryToTranslateByCulture (out translation, translationKey, cultureInfo);
		}

		#endregion

		#region private methods
		/// <summary>
		/// The cache is cleared before listeners are told, so handlers that translate again read
		/// resources for the new language rather than stale cached ones.
		/// </summary>
		private void ClearCacheAndRaiseLanguageChanged ()
		{
			_translationProviderControl.ClearCache ();
			LanguageChanged.Notify (this, EventArgs.Empty);
		}
		#endregion
	}
}
