/*
 * Ordered provider list that also acts as the resolver creator. For a parameter it walks the
 * parameter's own custom attributes and, for each one, asks the providers in registration order,
 * returning the first policy any provider offers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity.ObjectBuilder;


namespace Norlebex.Core.IoC.Unity.AttributeBasedDependency
{
	public class AttributeBasedDependencyResolverPolicyProviderList 
		: List<IAttributeBasedDependencyResolverPolicyProvider>, 
		IAttributeBasedDependencyResolverPolicyCreator
	{
        public IDependencyResolverPolicy CreateResolver(ParameterInfo parameter)
        {
            var customAttributes = parameter.GetCustomAttributes(false);
            
            // Attributes form the outer loop, so with attributes [A, B] and providers [P1 for B,
            // P2 for A], P2 wins through A.
            foreach(Attribute customAttribute in customAttributes) 
            {
                foreach(var policyProvider in this)
                {
                    IDependencyResolverPolicy dependencyResolverPolicy;
                    
                    if(policyProvider.TryGetResolverPolicy(parameter, customAttribute, out dependencyResolverPolicy))
                    {
                        return dependencyResolverPolicy;
                    }
                }
            }
            
            // With no attributes, no providers or no match, the parameter resolves by its type
            // with a null name, the unnamed registration.
            return new NamedTypeDependencyResolverPolicy(parameter.ParameterType, null);
        }
    }
}
