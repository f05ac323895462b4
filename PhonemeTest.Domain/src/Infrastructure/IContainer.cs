namespace Norlebex.PhonemeTest.Domain.Infrastructure
{
    /// <summary>
    /// The resolving side of the dependency injection container as the domain sees it.
    /// </summary>
    public interface IContainer
    {
        T Resolve<T>();
    }
}
