/*
 * Builder policy that keeps the deferred injection method found for a build key; a null method
 * throws ArgumentNullException when the policy is created.
 */
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
	internal class DeferredInjectionMethodsInfoPolicy : IDeferredInjectionMethodsInfoPolicy, IBuilderPolicy
	{
		public DeferredInjectionMethodsInfoPolicy(MethodInfo methodInfo)
		{
			DeferredInjectionMethod = methodInfo.ArgumentNotNull("methodInfo");
		}


		public MethodInfo DeferredInjectionMethod { get; private set; }
	}
}
