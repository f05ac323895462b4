using Norlebex.ModelFramework.Infrastructure;
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.PhonemeTest.Domain.Serialization.ModelNode
{
    /// <summary>
    /// Provides a ISerializationDebugSanityAssertion that always succeeds.
    /// Use it to skip this additional serialization/deserialization check.
    /// </summary>
    public class DefaultSerializationDebugSanityAssertion : ISerializationDebugSanityAssertion
    {
        /// <inheritdoc/>        
        public bool IsPropertySane(INamedProperty namedProperty, out string errorDescription)
        {
            // Always reporting success turns the extra debug round-trip check into a no-op.
            errorDescription = null;
            return true;
        }
    }
}
