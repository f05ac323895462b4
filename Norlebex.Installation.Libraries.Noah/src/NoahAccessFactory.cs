/*
 * Public entry point of the library. It loads and saves NoahRegistrationParameters as data
 * contract files, and it builds the version and registration adapters with their default concrete
 * dependencies, so callers need not reference the internal types.
 */
using Norlebex.Installation.Libraries.Common.Internal;
using Norlebex.Installation.Libraries.Common.Serialization;
using Norlebex.Installation.Libraries.Noah.Internal.Registration;
using Norlebex.Installation.Libraries.Noah.Internal.Version;

namespace Norlebex.Installation.Libraries.Noah
{
	public static class NoahAccessFactory
	{
		public static NoahRegistrationParameters Deserialize(string configurationFile)
		{
			return DataContractSerializationHelper.Deserialize<NoahRegistrationParameters>(configurationFile);
		}

		public static bool Serialize(string path, NoahRegistrationParameters parametersToSerialize)
		{
			return DataContractSerializationHelper.Serialize(path, parametersToSerialize);
		}

		public static INoahVersionAdapter CreateNoahVersionAdapter()
		{
			// Other implementations of the class factory and registry reader can be passed through
			// the adapter's public constructor.
			return new NoahVersionAdapter(new NoahVersionClassFactory(), new RegistryModifier());
		}

		public static INoahRegistrationAdapter CreateNoahRegistrationAdapter()
		{
			return new NoahRegistrationAdapter();
		}
	}
}
