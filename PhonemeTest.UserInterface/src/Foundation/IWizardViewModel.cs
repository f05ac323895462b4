/*
 * Declares a wizard view's read-only patient, session and test info, plus commands to abort the
 * session, skip the test or show help.
 */
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.Domain.Session;
using System.Windows.Input;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public interface IWizardViewModel
    {
        IPatient Patient { get; }

        ISessionEnvelope SessionEnvelope { get; }

        ITestInfo TestInfo { get; }

        ICommand AbortSessionCommand { get; }

        ICommand SkipTestCommand { get; }

        ICommand ShowHelpCommand { get; }
    }
}
