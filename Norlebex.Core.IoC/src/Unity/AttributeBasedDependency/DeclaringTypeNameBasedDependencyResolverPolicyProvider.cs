/*
 * Provider that accepts only attributes of type TAttribute and resolves the parameter by its type
 * under a name that a callback computes from the attribute and the type declaring the constructor
 * or method. The same attribute can therefore select different registrations for different
 * classes.
 */
using System;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	/// <summary>
	/// Handles TAttributes which provide a way for the user of the type to specify DependencyNames used during nested dependency resolution
	/// </summary>
	public sealed class DeclaringTypeNameBasedDependencyResolverPolicyProvider<TAttribute> 
		: IAttributeBasedDependencyResolverPolicyProvider 
		where TAttribute : Attribute
	{
		private readonly Func<TAttribute, Type, string> _dependencyNameCallback;


		public DeclaringTypeNameBasedDependencyResolverPolicyProvider(Func<TAttribute, Type, string> dependencyNameCallback)
		{
			_dependencyNameCallback = dependencyNameCallback.ArgumentNotNull("dependencyNameCallback");
		}


		public bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IDependencyResolverPolicy dependencyResolverPolicy)
		{
			var targetAttribute = attribute as TAttribute;

			if(targetAttribute != null)
			{
				// Member is the constructor or method that owns the parameter, so for an inherited
				// method this is the base class that declares it.
				var declaringType = parameterInfo.Member.DeclaringType;
				// A null name from the callback selects the unnamed registration for the parameter
				// type.
				var dependencyName = _dependencyNameCallback(targetAttribute, declaringType);

				dependencyResolverPolicy = new NamedTypeDependencyResolverPolicy(parameterInfo.ParameterType, dependencyName);
				return true;
			}

			// Declining with false lets the provider list try the next provider for the same
			// attribute.
			dependencyResolverPolicy = null;
			return false;
		}
	}
}
