/*
 * Resolves a type by running the factory stored for it in _map; a type with no entry is built by
 * reflection, and each constructor parameter is resolved the same way. Registration methods only
 * write _map entries, so a later registration for a type replaces an earlier one. A singleton that
 * is already built stays in _singletons, and a new entry for the same implementation type returns
 * it again. Concrete types that are not registered are built anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core.Presentation.Infrastructure;
using AS = Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using D = Norlebex.PhonemeTest.Domain.Infrastructure;

namespace PhonemeTest.ApplicationServices.Tests
{
    // Test-local container: takes the registrations the program's own configurators make (PhonemeTest.ApplicationServices's,
    // the domain's, Norlebex.Core.Presentation's workflow infrastructure) and builds objects by reflection through their
    // largest public constructor. A singleton belongs to its implementation type, so a type mapped
    // from several interfaces is one instance.
    public sealed class Container : AS.IContainerRegistration, AS.IContainer, D.IContainerRegistration, D.IContainer, IDependencyInjectionContainer
    {
        /// <summary>
        /// Holds one factory per requested type. Every Register method assigns by key, so the last
        /// registration for a type wins.
        /// </summary>
        readonly Dictionary<Type, Func<object>> _map = new Dictionary<Type, Func<object>>();
        /// <summary>
        /// Keyed by implementation type rather than by the requested interface, which lets several
        /// interfaces share one instance.
        /// </summary>
        readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public T Resolve<T>() { return (T)Resolve(typeof(T)); }

        public object Resolve(Type type)
        {
            Func<object> create;
            // A registered factory always takes precedence over building, even for a concrete
            // type.
            if (_map.TryGetValue(type, out create)) return create();
            return Build(type);
        }

        object Build(Type type)
        {
            // An interface or abstract type can only come from a registration, so reaching this
            // point means nothing mapped it.
            if (type.IsInterface || type.IsAbstract) throw new InvalidOperationException("Not registered: " + type);
            // Picks a public constructor with the most parameters. A type with no public
            // constructor makes First throw InvalidOperationException.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            // Each parameter goes back through Resolve, so registrations apply at every depth of
            // the object graph.
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        void Singleton(Type from, Type to, Action<object> initialize)
        {
            Func<object> create = () =>
            {
                object instance;
                if (_singletons.TryGetValue(to, out instance)) return instance;
                instance = Build(to);
                // The instance is stored before initialize runs, so resolving the same type inside
                // the callback returns this instance and does not build a second one. initialize
                // runs only on first creation.
                _singletons[to] = instance;
                if (initialize != null) initialize(instance);
                return instance;
            };
            _map[to] = create;
            // The alias reads _map[to] at call time, so registering the implementation type again
            // later also changes what the interface resolves to.
            if (from != to) _map[from] = () => _map[to]();
        }

        public void RegisterSingleton<TTo>() { Singleton(typeof(TTo), typeof(TTo), null); }
        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom { Singleton(typeof(TFrom), typeof(TTo), null); }
        public void RegisterSingleton<TFrom, TTo>(Action<TTo, AS.IContainer> initialize) where TTo : TFrom { Singleton(typeof(TFrom), typeof(TTo), o => initialize((TTo)o, this)); }
        public void RegisterSingleton<TFrom, TTo>(Action<TTo, D.IContainer> initialize) where TTo : TFrom { Singleton(typeof(TFrom), typeof(TTo), o => initialize((TTo)o, this)); }
        public void RegisterSingleton<TFrom, TTo>(Action<TTo> initialize) where TTo : TFrom { Singleton(typeof(TFrom), typeof(TTo), o => initialize((TTo)o)); }
        /// <summary>
        /// Named singletons and child containers are not supported and throw NotSupportedException.
        /// </summary>
        public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initialize) where TTo : TFrom { throw new NotSupportedException(); }
        /// <summary>
        /// Transient mapping: each Resolve of TFrom resolves TTo again, which yields a new object
        /// unless TTo is itself registered as a singleton.
        /// </summary>
        public void RegisterType<TFrom, TTo>() where TTo : TFrom { _map[typeof(TFrom)] = () => Resolve(typeof(TTo)); }
        public void RegisterSingletonInstance<TTo>(TTo instance) { RegisterSingletonInstanceOf(typeof(TTo), instance); }
        /// <summary>
        /// Replaces the entry for this exact type only; other interfaces aliased to the same
        /// implementation keep resolving through their own entries.
        /// </summary>
        public void RegisterSingletonInstanceOf(Type type, object instance) { _map[type] = () => instance; }
        public IChildDependencyInjectionContainer CreateChildContainer() { throw new NotSupportedException(); }
    }
}
