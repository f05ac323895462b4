using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Infrastructure
{
    /// <summary>
    /// For sanity assertion of Model values before or during serialization.
    /// </summary>
    public interface ISerializationDebugSanityAssertion
    {
        /// <summary>
        /// This method gets called for each property before it is serialized during calls to Serialize or ToStream
        /// methods of <see cref="SerializerBase"/>. If the property is deemed not sane for serialization, the
        /// serializer throws a <see cref="SanitySerializationException"/> containing the error description text passed
        /// here.
        /// </summary>
        /// <param name="namedProperty">The property to be checked</param>
        /// <param name="errorDescription">Description of why the property is deemed insane.</param>
        /// <returns>true if the property is considered sane. false if it is insane.</returns>
        bool IsPropertySane(INamedProperty namedProperty, out string errorDescription);
    }
}
