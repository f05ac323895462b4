/*
 * Creates the screen for editing a configuration through a wizard, and asks for a save location
 * from a given path and name, returning a string.
 */
using System;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard;

// ReSharper disable once CheckNamespace
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows {
    public interface IEditConfigurationWorkflowController {
		IWorkflowScreen CreateEditConfigurationScreen(IEditConfigurationWizard wizard);
		String BrowseForSavingConfiguration(String filePath, String fileName);
    }
}
