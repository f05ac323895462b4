using System;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
	/// <summary>
	/// Redirects a requested source type to its registered named target key and records the
	/// original name for later initialization.
	/// </summary>
	class KeyMappingStrategy : BuilderStrategy
    {
        private readonly IKeyMappingsPolicy _keyMappingsPolicy;

        /// <summary>
        /// Creates a new instance of <see cref="KeyMappingStrategy"/> with the 
        /// <see cref="IKeyMappingsPolicy"/> supplied here.
        /// </summary>
        /// <param name="keyMappingsPolicy">Key mapping policy to use.</param>
        public KeyMappingStrategy(IKeyMappingsPolicy keyMappingsPolicy)
        {
            _keyMappingsPolicy = keyMappingsPolicy.ArgumentNotNull(nameof(keyMappingsPolicy));
        }

        /// <summary>
        /// Checks if the source type registered for named initialization is being provided via the key mappings policy.
        /// </summary>
        /// <param name="context">Current build context.</param>
		public override void PreBuildUp(IBuilderContext context)
        {
            // A null build key or a null type passes through unchanged.
            var targetType = context.BuildKey?.Type;

            if (targetType == null)
                return;

            // Matching is by exact type only; derived or closed generic types of a registered
            // source are not redirected.
            if (_keyMappingsPolicy.TryGetValue(targetType, out var newTargetKey))
            {
                // replace build key with new unique key
                var initializationName = context.BuildKey.Name;
                context.BuildKey = newTargetKey;

                // set named initialization info policy here so that it can
                // be correctly retrieved in the NamedInitializationStrategy
                var infoPolicy = new NamedInitializationInfoPolicy(initializationName);

                // The policy is keyed by the new key, which is the key NamedInitializationStrategy
                // looks up later in the same build.
                context.Policies.Set<INamedInitializationInfoPolicy>(infoPolicy, context.BuildKey);
            }
        }
    }
}
