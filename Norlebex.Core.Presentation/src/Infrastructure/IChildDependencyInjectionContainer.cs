namespace Norlebex.Core.Presentation.Infrastructure {
    using System;

    /// <summary>
    /// Scoped container that is disposed on its own, apart from its parent.
    /// </summary>
    public interface IChildDependencyInjectionContainer : IDependencyInjectionContainer, IDisposable {
        /// <summary>
        /// Tells the child container to externally control life cycle management of this instance.
        /// </summary>
        /// <typeparam name="T">The instance's type.</typeparam>
        /// <param name="instance">The externally controlled instance.</param>
        void RegisterExternallyControlledInstance<T>(T instance);
    }
}
