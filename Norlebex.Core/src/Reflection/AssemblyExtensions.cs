/*
 * Lists an assembly's manifest resources whose names end in ".resources", with that suffix cut
 * off, yielding them lazily as the caller enumerates.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Norlebex.Core.Reflection
{
	public static class AssemblyExtensions
	{
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "False positive bug. Fixed in FxCop 10.0")]
		public static IEnumerable<string> GetResourceStreamNames(this Assembly assembly)
		{
			const string resources = ".resources";
			int suffixLength = resources.Length;

			string[] names = assembly.GetManifestResourceNames();
			foreach (string name in names)
			{
				if (name.EndsWith(resources))
				{
					// For example "App.Strings.resources" yields "App.Strings"; names without the
					// suffix are skipped.
					yield return name.Substring(0, name.Length - suffixLength);
				}
			}
		}
	}
}
