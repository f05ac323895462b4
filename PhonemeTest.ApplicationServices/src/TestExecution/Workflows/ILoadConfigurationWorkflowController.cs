/*
 * Asks for a configuration to load from a starting path and name and returns a string.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows {
    public interface ILoadConfigurationWorkflowController {
        String BrowseForLoadingConfiguration(String filePath, String fileName);
    }
}
