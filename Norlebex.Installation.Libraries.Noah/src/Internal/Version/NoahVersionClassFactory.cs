/*
 * Creates the COM version object that NoahVersionAdapter reads version numbers from.
 */
using Interop.Telvara.Version;

namespace Norlebex.Installation.Libraries.Noah.Internal.Version
{
	internal class NoahVersionClassFactory : INoahVersionClassFactory
	{
		public IVersion CreateVersion()
		{
			return new VersionClass();
		}
	}
}
