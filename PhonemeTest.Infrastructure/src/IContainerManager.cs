/*
 * Container facade that exposes ICore and offers singleton and externally controlled
 * registrations. It resolves by generic type, by Type, by name, or all registrations of a type.
 */
using Norlebex.Core.IoC;

namespace Norlebex.PhonemeTest.Infrastructure
{
    public interface IContainerManager
    {
        ICore Core { get; }

        void RegisterSingletonInstance<TTo>(TTo instance);

        void RegisterSingleton<TFrom, TTo>()
            where TTo : TFrom;

        T Resolve<T>();
        object Resolve(System.Type type);
        System.Collections.Generic.IEnumerable<T> ResolveAll<T>();
        T Resolve<T>(string name);
        void RegisterExternallyControlledInstance<TTo>(TTo instance);
        void RegisterExternallyControlledInstance<TTo>(string name, TTo instance);
    }
}
