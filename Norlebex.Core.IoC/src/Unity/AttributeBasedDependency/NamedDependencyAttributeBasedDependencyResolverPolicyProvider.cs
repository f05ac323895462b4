/*
 * Provider that accepts attributes of type T and resolves the parameter by its type under a name
 * the callback reads from the attribute alone, unlike the declaring-type variant.
 */
using System;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	public class NamedDependencyAttributeBasedDependencyResolverPolicyProvider<T>
		: IAttributeBasedDependencyResolverPolicyProvider
		where T : Attribute
	{
		private readonly Func<T, string> _dependencyNameCallback;


		public NamedDependencyAttributeBasedDependencyResolverPolicyProvider(Func<T, string> dependencyNameCallback)
		{
			_dependencyNameCallback = dependencyNameCallback.ArgumentNotNull("dependencyNameCallback");
		}


		public bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IDependencyResolverPolicy dependencyResolverPolicy)
		{
			var targetAttribute = attribute as T;

			if(targetAttribute != null)
			{
				// A null name from the callback resolves the unnamed registration.
				dependencyResolverPolicy = new NamedTypeDependencyResolverPolicy(parameterInfo.ParameterType, _dependencyNameCallback(targetAttribute));
				return true;
			}

			dependencyResolverPolicy = null;
			return false;
		}
	}
}
