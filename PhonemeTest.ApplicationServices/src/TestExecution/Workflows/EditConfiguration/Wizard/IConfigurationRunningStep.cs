/*
 * Describes a configuration-editing wizard step as a set of bindable commands. The plain ICommand
 * members act on the configuration as a whole. The generic ICommand<T> members are typed by the
 * kind of item they act on, and come in delete and clone pairs for phonemes, detection sequence
 * phonemes, logatomes, short logatomes and distinction sequence templates.
 */
using System.Windows.Input;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
    public interface IConfigurationRunningStep : IWizardStep<IEditConfigurationWizard>
    {
                        ICommand CancelCommand { get; }

                ICommand SaveCommand { get; }

                ICommand DeleteConfigurationCommand { get; }

                ICommand CloneConfigurationCommand { get; }

        /// <summary>
        /// Typed by IPhonemeInfo, unlike the configuration-wide commands above. Its partner
        /// CloneDetectionPhonemeCommand uses the same parameter type.
        /// </summary>
        ICommand<IPhonemeInfo> DeleteDetectionPhonemeCommand { get; }

        ICommand<IPhonemeInfo> CloneDetectionPhonemeCommand { get; }

        ICommand<IDetectionPhonemeInfo> DeleteDetectionSequencePhonemeCommand { get; }

        ICommand<IDetectionPhonemeInfo> CloneDetectionSequencePhonemeCommand { get; }

        ICommand<IRecognitionLogatomeInfo> DeleteRecognitionLogatomeCommand { get; }

        ICommand<IRecognitionLogatomeInfo> CloneRecognitionLogatomeCommand { get; }

        ICommand<IRecognitionLogatomeInfo> DeleteRecognitionShortLogatomeCommand { get; }

        ICommand<IRecognitionLogatomeInfo> CloneRecognitionShortLogatomeCommand { get; }

        ICommand<IDistinctionSequenceTemplate> DeleteDistinctionSequenceCommand { get; }

        ICommand<IDistinctionSequenceTemplate> CloneDistinctionSequenceCommand { get; }
    }
}
