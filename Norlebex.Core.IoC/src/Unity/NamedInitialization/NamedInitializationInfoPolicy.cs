using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// Appropriate implementation of <see cref="INamedInitializationInfoPolicy" />.
    /// </summary>
	class NamedInitializationInfoPolicy : INamedInitializationInfoPolicy
    {
        /// <summary>
        /// Creates a policy with the name initialization argument name.
        /// </summary>
        /// <param name="name">Initialization argument name.</param>
        public NamedInitializationInfoPolicy(string name)
        {
            Name = name;
        }
        /// <summary>
        /// The name may be null when the original request had no name.
        /// </summary>
        public string Name { get; private set; }
    }
}
