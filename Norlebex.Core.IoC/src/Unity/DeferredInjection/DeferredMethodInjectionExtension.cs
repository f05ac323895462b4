/*
 * Unity extension that wires up deferred method injection. Providers find a method for each class
 * from its attributes, and a single registered handler receives every built instance together with
 * that method. The extension registers itself as the default registration policy, so build
 * strategies reach the handler through the container's policies.
 */
using System;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.ObjectBuilder;
using Norlebex.Core.IoC.DeferredInjection;


namespace Norlebex.Core.IoC.Unity.DeferredInjection
{
	public class DeferredMethodInjectionExtension : UnityContainerExtension, IDeferredMethodInjectionConfiguration, IDeferredMethodInjectionRegistrationPolicy
	{
		private readonly DeferredInjectionMethodInfoProviderList _methodInfoProviders = new DeferredInjectionMethodInfoProviderList();
		private IDeferredMethodInjectionHandler _injectionHandler;


		public void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler)
		{
			// Only one non-null handler can be set; registering null leaves the field empty, so a
			// later call still succeeds.
			if(_injectionHandler != null)
			{
				throw new InvalidOperationException("Deferred method injection handler can only be registered once");
			}

			_injectionHandler = injectionHandler;
		}


		public void RegisterMethodInfoProvider(IDeferredInjectionMethodInfoProvider methodInfoProvider)
		{
			methodInfoProvider.ArgumentNotNull("methodInfoProvider");

			_methodInfoProviders.Add(methodInfoProvider);
		}


		public void RegisterMethodInfoProviders(params IDeferredInjectionMethodInfoProvider[] methodInfoProviders)
		{
			methodInfoProviders.ArgumentNotNull("methodInfoProviders");

			foreach(var methodInfoProvider in methodInfoProviders)
			{
				RegisterMethodInfoProvider(methodInfoProvider);
			}
		}


		protected override void Initialize()
		{
			// Strategies read the handler through this object at build time, so the handler may be
			// registered after Initialize.
			Context.Policies.SetDefault(typeof(IDeferredMethodInjectionRegistrationPolicy), this);

			// PreCreation runs before the instance exists and Initialization after it, so the
			// method is stored before the registration strategy looks for it.
			Context.Strategies.Add(new DeferredMethodInjectionReflectionStrategy(_methodInfoProviders), UnityBuildStage.PreCreation);
			Context.Strategies.Add(new DeferredMethodInjectionRegistrationStrategy(), UnityBuildStage.Initialization);
		}


		/// <summary>
		/// Null until a handler is registered.
		/// </summary>
		public IDeferredMethodInjectionHandler InjectionHandler { get { return _injectionHandler; } }
	}
}
