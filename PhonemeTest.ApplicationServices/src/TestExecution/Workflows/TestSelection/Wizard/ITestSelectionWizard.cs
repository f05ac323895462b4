/*
 * Defines the test selection wizard as the same three setup step names as the test conditions
 * wizard. It adds an ICollectionView over the configurations and the test phonemes and logatomes
 * as observable collections.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestSelection.Wizard
{
    public interface ITestSelectionWizard : IWizard<ITestSelectionWizard>
    {
                        IInitializingSetupStep InitializingSetupStep { get; }

                ISetupRunningStep SetupRunningStep { get; }

                ISetupCompletedStep SetupCompletedStep { get; }

                ICollectionView Configurations { get; }

                        /// <summary>
                        /// Getter only, so the collection instance stays fixed while its items
                        /// change with collection-changed notifications.
                        /// </summary>
                        ObservableCollection<IPhonemeInfo> TestPhonemes { get; }

                        ObservableCollection<IRecognitionLogatomeInfo> TestLogatomes { get; }
    }
}
