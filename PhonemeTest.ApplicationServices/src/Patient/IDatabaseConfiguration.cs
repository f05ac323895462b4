/*
 * Supplies the connection string that is used to reach the database.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    public interface IDatabaseConfiguration
    {
        string ConnectionString { get; }
    }
}
