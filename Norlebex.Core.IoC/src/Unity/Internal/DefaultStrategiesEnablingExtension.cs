/*
 * Assembles Unity's build pipeline by hand. Initialize registers the type-mapping, lifetime, array
 * and build-plan strategies and the build-plan compiling policies, and the Enable methods opt in
 * to constructor, property or method injection and Func deferred resolution. The Enable methods
 * use Context, so call them only after the extension is added to a container, as the stripped
 * factory does.
 */
using System;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.ObjectBuilder;

namespace Norlebex.Core.IoC.Unity.Internal
{
	/// <summary>
	/// Copy of internal class in Unity Container
	/// </summary>
	internal class DefaultStrategiesEnablingExtension : UnityContainerExtension
    {
        /// <summary>
        /// Adds constructor injection strategy.
        /// </summary>
        public void EnableConstructorInjection()
        {
            // Constructor builder
            Context.BuildPlanStrategies.AddNew<DynamicMethodConstructorStrategy>(UnityBuildStage.Creation);
            Context.Policies.SetDefault<IConstructorSelectorPolicy>(new DefaultUnityConstructorSelectorPolicy());
        }

        /// <summary>
        /// Adds property injection strategy.
        /// </summary>
        public void EnablePropertyInjection()
        {
            // Property builder
            Context.BuildPlanStrategies.AddNew<DynamicMethodPropertySetterStrategy>(UnityBuildStage.Initialization);
            Context.Policies.SetDefault<IPropertySelectorPolicy>(new DefaultUnityPropertySelectorPolicy());
        }

        /// <summary>
        /// Adds method call injection strategy.
        /// </summary>
        public void EnableMethodInjection()
        {
            // Method call builder
            Context.BuildPlanStrategies.AddNew<DynamicMethodCallStrategy>(UnityBuildStage.Initialization);
            Context.Policies.SetDefault<IMethodSelectorPolicy>(new DefaultUnityMethodSelectorPolicy());
        }

        /// <summary>
        /// Both policies are keyed on the open generic Func&lt;&gt;, so they apply to every
        /// Func&lt;T&gt; request: resolving Func&lt;T&gt; yields a delegate that resolves T when
        /// invoked, under a per-resolve lifetime.
        /// </summary>
        public void EnableDeferredResolvingUsingFunc()
        {
            Context.Policies.Set<IBuildPlanPolicy>(new DeferredResolveBuildPlanPolicy(), typeof(Func<>));
            Context.Policies.Set<ILifetimePolicy>(new PerResolveLifetimeManager(), typeof(Func<>));
        }

        /// <summary>
        /// Initialize the container with the strategies and policies.
        /// </summary>
        protected override void Initialize()
        {
            // Strategies run stage by stage, so key mapping happens before the lifetime and
            // creation strategies use the build key.
            Context.Strategies.AddNew<BuildKeyMappingStrategy>(UnityBuildStage.TypeMapping);
            Context.Strategies.AddNew<HierarchicalLifetimeStrategy>(UnityBuildStage.Lifetime);
            Context.Strategies.AddNew<LifetimeStrategy>(UnityBuildStage.Lifetime);
            Context.Strategies.AddNew<ArrayResolutionStrategy>(UnityBuildStage.Creation);
            Context.Strategies.AddNew<BuildPlanStrategy>(UnityBuildStage.Creation);

            Context.Policies.SetDefault<IDynamicBuilderMethodCreatorPolicy>(new DefaultDynamicBuilderMethodCreatorPolicy());
            // Gets the same BuildPlanStrategies collection the Enable methods add to, so plans
            // compiled later include whichever injection steps were enabled by then.
            Context.Policies.SetDefault<IBuildPlanCreatorPolicy>(new DynamicMethodBuildPlanCreatorPolicy(Context.BuildPlanStrategies));
        }
		
		internal static UnityContainer CreateUnityContainerSkeleton()
		{
			var container = new UnityContainer();
			container.AddExtension(new BuildPlanStrategiesClearingExtension());
			// Removes every extension, including the defaults the UnityContainer constructor
			// installs, so only extensions added after this call shape how objects are built.
			container.RemoveAllExtensions();
			container.AddExtension(new UnityDefaultBehaviorExtension());
			container.AddExtension(new InjectedMembers());

			return container;
		}
    }
}
