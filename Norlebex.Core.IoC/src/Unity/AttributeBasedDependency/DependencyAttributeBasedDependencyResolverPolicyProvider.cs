/*
 * Provider that accepts Unity's DependencyAttribute and lets that attribute create its own
 * resolver for the parameter type; any other attribute is declined with false and a null policy.
 */
using System;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	public class DependencyAttributeBasedDependencyResolverPolicyProvider 
		: IAttributeBasedDependencyResolverPolicyProvider
	{
		public bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IDependencyResolverPolicy dependencyResolverPolicy)
		{
			var dependencyAttribute = attribute as DependencyAttribute;

			if(dependencyAttribute != null)
			{
				dependencyResolverPolicy = dependencyAttribute.CreateResolver(parameterInfo.ParameterType);
				return true;
			}

			dependencyResolverPolicy = null;
			return false;
		}
	}
}
