namespace Norlebex.PhonemeTest.UserInterface.Infrastructure
{
    /// <summary>
    /// Registers the user interface subsystem in the container; the infrastructure calls it once
    /// while it connects the subsystems.
    /// </summary>
    public interface IContainerConfigurator
    {
        void Configure(bool isRunningInNoah, IContainerRegistration container);
    }
}
