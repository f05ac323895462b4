namespace Norlebex.PhonemeTest.Domain.Infrastructure
{
    /// <summary>
    /// Environment data the hosting infrastructure provides to the domain.
    /// </summary>
    public interface IEnvironment
    {
    }
}
