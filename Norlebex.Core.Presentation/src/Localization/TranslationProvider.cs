using System;
using System.Collections.Generic;
using System.Globalization;

using Norlebex.Core.Collections;

namespace Norlebex.Core.Presentation.Localization
{
	/// <summary>
	/// Combines several translation providers and asks them in the order they were added.
	/// </summary>
	internal sealed class TranslationProvider : ITranslationProviderControl
	{
		private readonly List<ITranslationProviderControl> _translationProviders = new List<ITranslationProviderControl> ();

		/// <summary>Adds the given translationProvider to the list of providers that are asked for translations.</summary>
		/// <param name="translationProvider">Object to be added.</param>
		/// <remarks>By calling this function, the calling assembly is tied to the defined translation provider. This function should only be called from the public facing assemblies.</remarks>
		/// <exception cref="System.ArgumentNullException">Thrown if the given translationProvider object is null.</exception>
		public void AddTranslationProvider (ITranslationProviderControl translationProvider)
		{
			Guard.ArgumentNotNull (translationProvider, "translationProvider");
			_translationProviders.Add (translationProvider);
		}

		#region Control members

		/// <summary>Tries to translate the specified translationKey. If the translationKey could not be found will return a string representation of the translationKey.</summary>
		/// <param name="translationKey">The translationKey with the untranslated text (i.e. TextBox.Name) </param>
		/// <returns>
		/// The translated text if the translationKey exists, otherwise a string representation of the translationKey.
		/// </returns>
		/// <remarks>By calling this function, the calling assembly is tied to the defined translation provider. This function should only be called from the public facing assemblies.</remarks>
		public string TranslateByCulture (string translationKey, CultureInfo cultureInfo)
		{
			// A null key is looked up as an empty string, so the fallback shows "[]" instead of
			// failing.
			translationKey = translationKey ?? string.Empty;

			foreach (var provider in _translationProviders)
			{
				var translation = provider.TranslateByCulture (translationKey, cultureInfo);
				if (translation != null)
				{
					return translation;
				}
			}

			// string not found
			return string.Format (CultureInfo.InvariantCulture, "[{0}]", translationKey);
		}

		/// <summary>
		/// Tries the translate by culture.
		/// </summary>
		/// <param name="translation">The translation.</param>
		/// <param name="translationKey">The translation key.</param>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns></returns>
		public bool TryToTranslateByCulture (out string translation, string translationKey, CultureInfo cultureInfo)
		{
			translation = null;
			translationKey = translationKey ?? string.Empty;

			foreach (var provider in _translationProviders)
			{
				// Calls TranslateByCulture on each provider and stops at the first non-null
				// result; the translation stays null if none matches.
				translation = provider.TranslateByCulture (translationKey, cultureInfo);
				if (translation != null)
				{
					return true;
				}
			}

			return false;
		}

		public void ClearCache ()
		{
			// Clears every provider, not only the one that answered last.
			_translationProviders.ForEach (provider => provider.ClearCache ());
		} 
		#endregion
	}
}
