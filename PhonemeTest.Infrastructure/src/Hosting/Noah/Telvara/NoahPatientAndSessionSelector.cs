/*
 * Run does nothing; CreateChildContainer calls it after bootstrapping.
 */
namespace Norlebex.PhonemeTest.Infrastructure.Hosting.Noah.Telvara
{
    public class NoahPatientAndSessionSelector
    {
        public void Run()
        {
        }
    }
}
