namespace Norlebex.PhonemeTest.UserInterface.Infrastructure
{
    /// <summary>
    /// The registrations the user interface makes in the dependency injection container.
    /// </summary>
    public interface IContainerRegistration
    {
        void RegisterSingleton<TFrom>();

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingletonInstance<TFrom>(TFrom instance);

        void RegisterType<TFrom, TTo>() where TTo : TFrom;
    }
}
