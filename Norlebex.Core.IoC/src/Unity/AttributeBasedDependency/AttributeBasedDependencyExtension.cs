/*
 * Unity extension that collects resolver policy providers and installs them as the container's
 * default constructor and method selector policies. Parameters of injection constructors and
 * injection methods then resolve through the first provider that accepts one of their attributes.
 * Both selector policies hold the same list instance, so providers registered after Initialize
 * still take effect.
 */
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	/// <summary>
	/// Permits constructors and methods that are annotated with InjectionConstructorAttribute
	/// and InjectionMethodAttribute to add dependencies based on a customisable attribute
	/// </summary>
	public class AttributeBasedDependencyExtension : UnityContainerExtension, IAttributeBasedDependencyConfiguration
	{
		/// <summary>
		/// Shared by both selector policies created in Initialize, and its order decides which
		/// provider wins.
		/// </summary>
		private readonly AttributeBasedDependencyResolverPolicyProviderList _policyProviders = new AttributeBasedDependencyResolverPolicyProviderList();


		public void RegisterPolicyProvider(IAttributeBasedDependencyResolverPolicyProvider policyProvider)
		{
			policyProvider.ArgumentNotNull("policyProvider");
			_policyProviders.Add(policyProvider);
		}
        
        
        /// <summary>
        /// Registers providers in array order; a null element throws ArgumentNullException and
        /// leaves the elements before it registered.
        /// </summary>
        public void RegisterPolicyProviders(IAttributeBasedDependencyResolverPolicyProvider[] policyProviders)
        {
            foreach(var policyProvider in policyProviders)
            {
                RegisterPolicyProvider(policyProvider);
            }
        }


		protected override void Initialize()
		{
			Context.Policies.SetDefault<IConstructorSelectorPolicy>(new AttributeBasedConstructorSelectorPolicy(_policyProviders));
		    Context.Policies.SetDefault<IMethodSelectorPolicy>(new AttributeBasedMethodSelectorPolicy(_policyProviders));
		}
	}
}
