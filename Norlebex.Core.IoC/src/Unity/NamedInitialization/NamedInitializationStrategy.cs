/*
 * Calls Initialize with the registered name on objects built through a named-initialization key
 * mapping.
 */
using Microsoft.Practices.ObjectBuilder2;
using Norlebex.Core.IoC.NamedInitialization;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// Strategy that calls initialization method <see cref="INamedInitialization.Initialize" /> after object
    /// has been initialized.
    /// </summary>
	class NamedInitializationStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            if (context.Existing != null)
            {
                // The info policy is present only when KeyMappingStrategy remapped this request,
                // stored under the mapped key.
                var namedInform = context.Policies.Get<INamedInitializationInfoPolicy>(context.BuildKey);
                if (namedInform != null)
                {
                    // RegisterTypeMapping constrains every mapped target to INamedInitialization,
                    // so this cast holds for mapped keys.
                    var initialized = (INamedInitialization)context.Existing;
                    initialized.Initialize(namedInform.Name);
                }
            }
        }
    }
}
