/*
 * Defines the configuration-editing wizard as three steps plus an ICollectionView over the
 * configurations. Views can bind to the configurations and move through a shared current item.
 */
using System.ComponentModel;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
    public interface IEditConfigurationWizard : IWizard<IEditConfigurationWizard>
    {
                        IInitializingStep InitializingStep { get; }

                IConfigurationRunningStep ConfigurationRunningStep { get; }

                IConfigurationCompletedStep ConfigurationCompletedStep { get; }

        ICollectionView Configurations { get; }
    }
}
