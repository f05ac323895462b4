using System;

namespace Norlebex.PhonemeTest.Domain.Infrastructure
{
    /// <summary>
    /// The registration side of the dependency injection container as the domain sees it.
    /// </summary>
    public interface IContainerRegistration
    {
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// The action runs with the created instance when the singleton is built.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>(Action<TTo, IContainer> initializeAction) where TTo : TFrom;
    }
}
