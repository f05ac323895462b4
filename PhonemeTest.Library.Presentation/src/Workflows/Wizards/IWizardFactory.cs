/*
 * Creates wizard instances of any requested IWizard-derived type.
 */
namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IWizardFactory
    {
        TWizard CreateWizard<TWizard>() where TWizard : IWizard;
    }
}
