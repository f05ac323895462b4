/*
 * Answers translation lookups from one ResourceManager, returning the resource for the key and
 * culture only when it is a string and null otherwise; ClearCache releases the manager's loaded
 * resources.
 */
using System.Globalization;
using System.Resources;

namespace Norlebex.Core.Presentation.Localization
{
	internal sealed class ResourceFileTranslationProvider : ITranslationProviderControl
	{
		private readonly ResourceManager _resourceManager;

		public ResourceFileTranslationProvider (ResourceManager resourceManager)
		{
			_resourceManager = Guard.ArgumentNotNull (resourceManager, "resourceManager");
		}

		#region ITranslationProviderControl Members

		public string TranslateByCulture (string translationKey, CultureInfo cultureInfo)
		{
			return _resourceManager.GetObject (translationKey, cultureInfo) as string;
		}

		public bool TryToTranslateByCulture (out string translation, string translationKey, CultureInfo cultureInfo)
		{
			// A resource that is not a string counts as missing, so this method returns false for
			// it.
			translation = _resourceManager.GetObject (translationKey, cultureInfo) as string;
			return translation != null;
		}

		public void ClearCache ()
		{
			_resourceManager.ReleaseAllResources ();
		} 
		#endregion
	}
}
