namespace Norlebex.PhonemeTest.RemoteInterface.Infrastructure
{
    using System;

    /// <summary>
    /// The application's DI container as the RemoteInterface sees it; the Infrastructure adapts its own container to it.
    /// </summary>
    public interface IContainer
    {
        T Resolve<T>();

        object Resolve(Type type);
    }
}
