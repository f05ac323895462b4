/*
 * Unity constructor selector that lets its base class choose the constructor by
 * InjectionConstructorAttribute but passes every parameter to an injected creator, so
 * attribute-based rules decide how each constructor argument is resolved.
 */
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	public sealed class AttributeBasedConstructorSelectorPolicy 
		: ConstructorSelectorPolicyBase<InjectionConstructorAttribute>
	{
		private readonly IAttributeBasedDependencyResolverPolicyCreator _resolverPolicyCreator;

		public AttributeBasedConstructorSelectorPolicy(IAttributeBasedDependencyResolverPolicyCreator resolverPolicyCreator)
		{
			_resolverPolicyCreator = resolverPolicyCreator.ArgumentNotNull("resolverPolicyCreator");
		}


		/// <summary>
		/// The creator is usually the extension's provider list, which falls back to an unnamed
		/// resolve by parameter type.
		/// </summary>
		protected override IDependencyResolverPolicy CreateResolver(ParameterInfo parameter)
		{
			return _resolverPolicyCreator.CreateResolver(parameter);
		}
	}
}
