using Microsoft.Practices.Unity;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;
using Norlebex.Core.IoC.NamedInitialization;

namespace Norlebex.Core.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// Extension that configures named initialization infrastructure and ensures that <see cref="INamedInitialization" />
    /// types get properly initialized after they are constructed.
    /// </summary>
    public class NamedInitializationExtension : UnityContainerExtension, INamedInitializationConfiguration
    {
        /// <summary>
        /// One mapping per source type; this dictionary is shared by reference with the
        /// KeyMappingStrategy added in Initialize.
        /// </summary>
        private readonly KeyMappingsPolicy _mappingsPolicy = new KeyMappingsPolicy();

        /// <summary>
        /// Registers actual target type (can be generic - use <see cref="PerResolveLifetimeManager" />, which is the same as <tt>TransientLifetimeManager</tt>)
        /// to be created when the source type is requested.
        /// </summary>
        /// <typeparam name="TSource">Source type that the consumer will reqest and needs named initialization.</typeparam>
        /// <typeparam name="TTarget">Target (or instance) type that implements target interface and source interface and is returned
        /// when consumer requests <typeparamref name="TSource" />.</typeparam>
        /// <param name="targetName">Name that will be passed into INamedInitialization as the named initialization argument.</param>
        public void RegisterTypeMapping<TSource, TTarget>(string targetName)
            where TSource : class
            where TTarget : INamedInitialization, TSource
        {
            // Dictionary.Add throws ArgumentException if the same source type is registered twice.
            _mappingsPolicy.Add(typeof(TSource), new NamedTypeBuildKey(typeof(TTarget), targetName));
		}

        /// <summary>
        /// Adds policies and strategies as appropriate to the current context.
        /// </summary>
        protected override void Initialize()
        {
            // Runs at the TypeMapping stage, so the redirected key is in place before lifetime
            // lookup and creation.
            Context.Strategies.Add(new KeyMappingStrategy(_mappingsPolicy), UnityBuildStage.TypeMapping);
            // The PostInitialization stage ensures the object and its injected members exist
            // before Initialize is called.
            Context.Strategies.Add(new NamedInitializationStrategy(), UnityBuildStage.PostInitialization);
        }
    }
}
