/*
 * A fitting identified by an integer Id, with a text Description.
 */
namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public interface IFitting
    {
        int Id { get; }
        string Description { get; }
    }
}
