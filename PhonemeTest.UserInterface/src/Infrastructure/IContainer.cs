namespace Norlebex.PhonemeTest.UserInterface.Infrastructure
{
    /// <summary>
    /// The dependency injection container as the user interface needs it: it only resolves.
    /// </summary>
    public interface IContainer
    {
        T Resolve<T>();
    }
}
