namespace Norlebex.PhonemeTest.Domain.Infrastructure
{
    /// <summary>
    /// Registers the services of the domain; the hosting infrastructure calls it once.
    /// </summary>
    public interface IContainerConfigurator
    {
        void Configure(IContainerRegistration container);
    }
}
