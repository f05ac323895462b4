namespace Norlebex.Core.Presentation.Infrastructure {
    using System;

    public interface IDependencyInjectionContainer {
        /// <summary>
        /// Each singleton overload registers one shared instance of TTo. The initialize callback
        /// runs on that instance, and the name tells named registrations apart.
        /// </summary>
        void RegisterSingleton<TTo>();
        void RegisterSingletonInstance<TTo>(TTo instance);
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeCallback) where TTo : TFrom;
        void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeCallback) where TTo : TFrom;
        /// <summary>
        /// Registers a mapping from TFrom to TTo without the singleton behavior.
        /// </summary>
        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        /// <exception cref="GenericContainer.ResolveFailedException">Resolution of the dependency failed</exception>
        T Resolve<T>();

        /// <summary>
        /// Creates a child container.
        /// </summary>
        /// <remarks>
        /// Child containers can inherit registrations from parent containers.
        /// Disposing a child container does not dispose a parent container, but instead let the <see cref="IChildDependencyInjectionContainer"/> manage singleton objects
        /// created by the parent.
        /// </remarks>
        /// <returns>The new child container.</returns>
        IChildDependencyInjectionContainer CreateChildContainer();
    }
}
