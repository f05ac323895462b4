/*
 * A target context fixed to the Serializer tool that also keeps the source serializer version it
 * was given.
 */
using Norlebex.ModelFramework.Helpers;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.ModelFramework.Services.Internal
{
	public class SerializerTargetContext : TargetContext
	{
		public SerializerTargetContext(ICustomSelector targetCustomSelector, byte sourceSerializerVersion)
			: base(targetCustomSelector, ModelFrameworkTool.Serializer)
		{
			ModelFrameworkGuard.ArgumentNotNull(targetCustomSelector, "targetCustomSelector");
			SourceSerializerVersion = sourceSerializerVersion;
		}

		/// <summary>
		/// With only an interpreting delegate, the base class starts with an initial frame that has
		/// no target selector.
		/// </summary>
		public SerializerTargetContext(InterpretCustomSelector interpretCustomSelector, byte sourceSerializerVersion)
			: base(interpretCustomSelector, ModelFrameworkTool.Serializer)
		{
			ModelFrameworkGuard.ArgumentNotNull(interpretCustomSelector, "interpretCustomSelector");
			SourceSerializerVersion = sourceSerializerVersion;
		}

		public byte SourceSerializerVersion { get; private set; }
	}
}
