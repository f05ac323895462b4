namespace Norlebex.PhonemeTest.RemoteInterface.Infrastructure
{
    /// <summary>
    /// Registers the types of the RemoteInterface; the Infrastructure finds it and calls it at startup.
    /// </summary>
    public interface IContainerConfigurator
    {
        void Configure(IContainerRegistration container);
    }
}
