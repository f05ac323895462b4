/*
 * Registration-only view of a dependency injection container. It offers singletons mapped from an
 * interface, by concrete type or as instances, plus per-type registrations, most of them
 * optionally named, and still exposes the underlying container.
 */
using Norlebex.Core.IoC;

namespace Norlebex.PhonemeTest.Infrastructure
{
    public interface IContainerRegistrationInternal
    {
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom;
        void RegisterSingleton<TTo>();
        void RegisterSingletonInstance<TTo>(TTo instance);
        void RegisterSingletonInstance<TTo>(string name, TTo instance);
        void RegisterType<TFrom, TTo>() where TTo : TFrom;
        void RegisterType<TFrom, TTo>(string name) where TTo : TFrom;

        IDependencyInjectionContainer UnderlyingContainer { get; }
    }
}
