using System;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;


namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
	internal class DeferredMethodInjectionReflectionStrategy : BuilderStrategy
	{
		private readonly IDeferredInjectionMethodInfoProvider _deferredInjectionMethodInfoProvider;


		public DeferredMethodInjectionReflectionStrategy(IDeferredInjectionMethodInfoProvider deferredInjectionMethodInfoProvider)
		{
			_deferredInjectionMethodInfoProvider = deferredInjectionMethodInfoProvider;
		}


		/// <summary>
		/// Looks up, per class build key, the method to defer, and stores it as a policy for the
		/// registration strategy.
		/// </summary>
		public override void PreBuildUp(IBuilderContext context)
		{
			var namedTypeBuildKey = context.BuildKey;

			// Only classes are handled
			var buildKeyType = namedTypeBuildKey.Type;

			// Interfaces and value types are skipped.
			if(!buildKeyType.IsClass)
			{
				return;
			}

			// Did we try to find out the injection method before?
			var injectionMethodInfo = context.Policies.Get<IDeferredInjectionMethodsInfoPolicy>(namedTypeBuildKey);

			if(injectionMethodInfo != null)
			{
				// We did! Even if there is none, returning here is just fine.
				return;
			}

            // Get all attributes on that type
            var attributes = Attribute.GetCustomAttributes(buildKeyType, true);
            
			// Try to get injection method info from the specificed methodInfoProviders
			MethodInfo methodInfo;
			// When nothing is found, no policy is stored, so this lookup repeats on every build of
			// the key.
			if(_deferredInjectionMethodInfoProvider.TryGetInjectionMethodInfo(buildKeyType, attributes, out methodInfo))
			{
				// If we found something store it
				var methodInfoPolicy = new DeferredInjectionMethodsInfoPolicy(methodInfo);
				// Keyed by build key so the Initialization strategy finds it for the same build.
				context.Policies.Set<IDeferredInjectionMethodsInfoPolicy>(methodInfoPolicy, context.BuildKey);
			}
		}
	}
}
