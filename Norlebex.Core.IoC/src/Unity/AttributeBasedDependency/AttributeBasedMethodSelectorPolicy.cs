/*
 * Unity method selector that lets its base class choose methods by InjectionMethodAttribute but
 * passes every parameter to an injected creator, so attribute-based rules decide how each method
 * argument is resolved.
 */
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	public sealed class AttributeBasedMethodSelectorPolicy 
		: MethodSelectorPolicyBase<InjectionMethodAttribute>
	{
		private readonly IAttributeBasedDependencyResolverPolicyCreator _resolverPolicyCreator;


		public AttributeBasedMethodSelectorPolicy(IAttributeBasedDependencyResolverPolicyCreator resolverPolicyCreator)
		{
			_resolverPolicyCreator = resolverPolicyCreator.ArgumentNotNull("resolverPolicyCreator");
		}


		protected override IDependencyResolverPolicy CreateResolver(ParameterInfo parameter)
		{
			return _resolverPolicyCreator.CreateResolver(parameter);
		}
	}
}
