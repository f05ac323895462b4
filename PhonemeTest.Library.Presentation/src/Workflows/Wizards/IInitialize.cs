/*
 * Contract for objects initialized with a wizard of type TWizard.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IInitialize<TWizard> where TWizard : IWizard<TWizard>
    {
        void Initialize(TWizard wizard);
    }
}
