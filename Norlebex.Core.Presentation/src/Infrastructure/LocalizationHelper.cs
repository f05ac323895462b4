using System.Reflection;
using System.Resources;

using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Reflection;

namespace Norlebex.Core.Presentation.Infrastructure
{
	/// <summary>
	/// Helper class for localization.
	/// </summary>
	public static class LocalizationHelper
	{
		/// <summary>Creates a TranslationProvider that will load the resources from the given assemblies.</summary>
		/// <param name="resourceAssemblyNames">The assemblies that should be searched for resources.</param>
		/// <returns>The TranslationProvider containing all resources from the given assemblies.</returns>
		/// <remarks>By calling this function, the calling assembly is tied to the defined translation provider. This function should only be called from the public facing assemblies.</remarks>
		/// <exception cref="System.ArgumentNullException">Thrown if the array holding the assembly names is null.</exception>
		public static ITranslationProviderControl CreateTranslationProvider (string[] resourceAssemblyNames)
		{
			Guard.ArgumentNotNull (resourceAssemblyNames, "resourceAssemblyNames");

			var translationProvider = new TranslationProvider ();
			foreach (var assemblyName in resourceAssemblyNames)
			{
				// Assembly.Load throws if a name cannot be resolved, so one bad name aborts the
				// whole setup.
				var assembly = Assembly.Load (assemblyName);
				// Each resource stream gets its own provider. Lookup order follows the order of
				// the assembly names, then the stream order, and the first non-null hit wins.
				foreach (var resourceStreamName in assembly.GetResourceStreamNames ())
				{
					var provider = new ResourceFileTranslationProvider (new ResourceManager (resourceStreamName, assembly));
					translationProvider.AddTranslationProvider (provider);
				}
			}

			return translationProvider;
		}
	}
}
