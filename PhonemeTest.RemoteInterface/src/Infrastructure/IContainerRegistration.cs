namespace Norlebex.PhonemeTest.RemoteInterface.Infrastructure
{
    /// <summary>
    /// The registrations the RemoteInterface may make in the application's DI container.
    /// </summary>
    public interface IContainerRegistration
    {
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
    }
}
