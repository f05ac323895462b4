/*
 * Build strategy that, once an instance exists, looks up the deferred injection method stored for
 * its build key and passes the method and the instance to the handler held by the extension's
 * registration policy.
 */
using System;
using Microsoft.Practices.ObjectBuilder2;
using Norlebex.Core.IoC.DeferredInjection;


namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
	internal class DeferredMethodInjectionRegistrationStrategy : BuilderStrategy
	{
		public override void PreBuildUp(IBuilderContext context)
		{
			// Do we even have an instance?
			if(context.Existing == null)
			{
				// Nothing has been created yet, so there is nothing to hand over.
				return;
			}

			// Do we have method info available?
			var deferredInjectionMethodInfo = context.Policies.Get<IDeferredInjectionMethodsInfoPolicy>(context.BuildKey);

			// Types without a stored policy, such as classes with no matching attribute, pass
			// through untouched.
			if(deferredInjectionMethodInfo != null)
			{
				var injectionHandler = GetInjectionHandler(context);

				// Defer injection
				injectionHandler.InjectDeferred(deferredInjectionMethodInfo.DeferredInjectionMethod, context.Existing);
			}
		}


		private static IDeferredMethodInjectionHandler GetInjectionHandler(IBuilderContext context)
		{
			// The policy is read as a default with no build key, also searching parent policy
			// lists; if it is missing, building throws, but only for types that have a stored
			// method.
			var deferredMethodInjectionRegistrationPolicy = context.PersistentPolicies.Get<IDeferredMethodInjectionRegistrationPolicy>(null, false);

			if(deferredMethodInjectionRegistrationPolicy == null)
			{
				throw new InvalidOperationException("No injection handler available");
			}

			return deferredMethodInjectionRegistrationPolicy.InjectionHandler;
		}
	}
}
