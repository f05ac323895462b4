/*
 * Extension methods on IUnityContainer that register types as singletons. They use
 * SingletonLifetimeManager, or an ExtendedSingletonLifetimeManager that receives a
 * PostInitializeAction's DispatchPostAction. A further helper lists the singleton registrations of
 * an IDependencyInjectionContainer. Each helper creates a new lifetime manager per call, since a
 * Unity lifetime manager is tied to one registration.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Norlebex.Core.IoC.DeferredInjection;
using Norlebex.Core.IoC.Unity.Lifetime;
using Norlebex.Core.IoC.Unity.NamedInitialization;

namespace Norlebex.Core.IoC.Unity
{
    public static class UnityContainerExtensions
    {
        public static void RegisterSingleton<TFrom>(this IUnityContainer container)
        {
            container.RegisterType<TFrom>(new SingletonLifetimeManager());
        }

        public static void RegisterSingleton<TFrom>(this IUnityContainer container, string name)
        {
            container.RegisterType<TFrom>(name, new SingletonLifetimeManager());
        }

        public static void RegisterSingleton<TFrom, TTo>(this IUnityContainer container) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(new SingletonLifetimeManager());
        }

        public static void RegisterSingleton(this IUnityContainer container, Type typeFrom, Type typeTo)
        {
            container.RegisterType(typeFrom, typeTo, new SingletonLifetimeManager());
        }

        public static void RegisterSingleton<TFrom, TTo>(this IUnityContainer container, string name) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(name, new SingletonLifetimeManager());
        }

        public static void RegisterSingleton<TFrom>(this IUnityContainer container, PostInitializeAction<TFrom> postInitializeAction)
        {
            // Only the DispatchPostAction delegate is handed to the lifetime manager, not the
            // PostInitializeAction itself.
            container.RegisterType<TFrom>(new ExtendedSingletonLifetimeManager<TFrom>(postInitializeAction.DispatchPostAction));
        }

        public static void RegisterSingleton<TFrom, TTo>(this IUnityContainer container, PostInitializeAction<TTo> postInitializeAction) where TTo : TFrom
        {
            // The manager is typed on TTo, so the post action receives the concrete mapped type
            // rather than TFrom.
            container.RegisterType<TFrom, TTo>(new ExtendedSingletonLifetimeManager<TTo>(postInitializeAction.DispatchPostAction));
        }

        public static void RegisterSingleton<TFrom>(this IUnityContainer container, string name, PostInitializeAction<TFrom> postInitializeAction)
        {
            container.RegisterType<TFrom>(name, new ExtendedSingletonLifetimeManager<TFrom>(postInitializeAction.DispatchPostAction));
        }

        public static void RegisterSingleton<TFrom, TTo>(this IUnityContainer container, string name, PostInitializeAction<TTo> postInitializeAction) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(name, new ExtendedSingletonLifetimeManager<TTo>(postInitializeAction.DispatchPostAction));
        }

        /// <summary>
        /// Works only for the Unity-based wrapper; any other container gets NotSupportedException.
        /// Because this is an iterator, the type check and the exception happen on first
        /// enumeration, not at the call.
        /// </summary>
        public static IEnumerable<SingletonRegistration> GetSingletonRegistrations(this IDependencyInjectionContainer container)
        {
            var unityContainerWrapper = container as UnityBasedDependencyInjectionContainer;
            if (unityContainerWrapper == null)
            {
                throw new NotSupportedException("Underlying container is not Unity based!");
            }

            foreach (var registration in unityContainerWrapper.WrappedContainer.Registrations)
            {
                // The is checks also accept subclasses of either manager, while the
                // LifetimeManagerType checks need an exact type match. The wrapper's own
                // self-registrations use ExternallyControlledLifetimeManager and are therefore not
                // listed.
                if (registration.LifetimeManager is SingletonLifetimeManager  ||
                   (registration.LifetimeManagerType == typeof(SingletonLifetimeManager)) ||
                   (registration.LifetimeManager is ContainerControlledLifetimeManager) ||
                   (registration.LifetimeManagerType == typeof(ContainerControlledLifetimeManager)))
                {
                    // Only type and name are reported; for default registrations the name is null.
                    yield return new SingletonRegistration(registration.RegisteredType, registration.Name);
                }
            }
        }
    }
}
