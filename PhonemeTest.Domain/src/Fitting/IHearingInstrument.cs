/*
 * A hearing instrument with an integer Id, a description and a type name.
 */
namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public interface IHearingInstrument
    {
        int Id { get; }
        string Description { get; }
        string TypeName { get; }
    }
}
