/*
 * Wizard step for the ConfigurationRunning engine stage that exposes commands for the editing
 * screen to bind to. The constructor wraps each handler in a command tied to this step's activity,
 * and each handler forwards to the matching engine method with no further logic. Cancel and Save
 * only record a user action that the engine's running stage acts on. The Delete and Clone commands
 * change the current configuration immediately. The typed commands receive the phoneme, logatome
 * or sequence to act on as their parameter; the configuration-level ones ignore theirs.
 */
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard
{
    public class CalibrationRunningStep : MinorWizardStepBase<IEditConfigurationWizard, IEditConfigurationWizardControl, IEditConfigurationWorkflowEngine, EditConfigurationEngineStage>, IConfigurationRunningStep
    {
        #region Constructors
      

        /// <summary>
        /// Passing ConfigurationRunning to the base ties this step to the stage in which the engine
        /// waits for user actions.
        /// </summary>
        public CalibrationRunningStep() : base(EditConfigurationEngineStage.ConfigurationRunning)
        {
            // The helper presumably enables commands only while this step is active.
            CancelCommand = CreateIsActiveEnabledCommand<object>(Cancel);
            // Save and Cancel map to engine methods restricted to the ConfigurationRunning stage,
            // which is the stage this step is created for.
            SaveCommand = CreateIsActiveEnabledCommand<object>(Save);
            DeleteConfigurationCommand = CreateIsActiveEnabledCommand<object>(DeleteCurrentConfiguration);
            CloneConfigurationCommand = CreateIsActiveEnabledCommand<object>(CloneCurrentConfiguration);
            // From here on each command is typed by the item it acts on, so a bound view passes
            // the selected phoneme, logatome or sequence as the command parameter.
            DeleteDetectionPhonemeCommand = CreateIsActiveEnabledCommand<IPhonemeInfo>(DeleteCurrentDetectionPhoneme);
            CloneDetectionPhonemeCommand = CreateIsActiveEnabledCommand<IPhonemeInfo>(CloneCurrentDetectionPhoneme);
            DeleteDetectionSequencePhonemeCommand = CreateIsActiveEnabledCommand<IDetectionPhonemeInfo>(DeleteCurrentDetectionSequencePhoneme);
            CloneDetectionSequencePhonemeCommand = CreateIsActiveEnabledCommand<IDetectionPhonemeInfo>(CloneCurrentDetectionSequencePhoneme);
            DeleteRecognitionLogatomeCommand = CreateIsActiveEnabledCommand<IRecognitionLogatomeInfo>(DeleteCurrentRecognitionLogatome);
            CloneRecognitionLogatomeCommand = CreateIsActiveEnabledCommand<IRecognitionLogatomeInfo>(CloneCurrentRecognitionLogatome);
            // The short variants target the RecognitionShort section of the current configuration,
            // not Recognition.
            DeleteRecognitionShortLogatomeCommand = CreateIsActiveEnabledCommand<IRecognitionLogatomeInfo>(DeleteCurrentRecognitionShortLogatome);
            CloneRecognitionShortLogatomeCommand = CreateIsActiveEnabledCommand<IRecognitionLogatomeInfo>(CloneCurrentRecognitionShortLogatome);
            DeleteDistinctionSequenceCommand = CreateIsActiveEnabledCommand<IDistinctionSequenceTemplate>(DeleteCurrentDistinctionSequence);
            CloneDistinctionSequenceCommand = CreateIsActiveEnabledCommand<IDistinctionSequenceTemplate>(CloneCurrentDistinctionSequence);
        }

        #endregion

        #region Overrides of MinorWizardStepBase

        /// <summary>
        /// Read through the Wizard property, so it depends on the wizard having registered its
        /// ConfigurationRunningStep.
        /// </summary>
        public override IWizardStep<IEditConfigurationWizard> MajorStep
        {
            get { return Wizard.ConfigurationRunningStep; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Untyped commands; the handlers accept their parameter but do not use it.
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand { get; private set; }
        
        public System.Windows.Input.ICommand SaveCommand { get; private set; }

        public System.Windows.Input.ICommand DeleteConfigurationCommand { get; private set; }

        public System.Windows.Input.ICommand CloneConfigurationCommand { get; private set; }

        /// <summary>
        /// Each command is assigned once in the constructor; the private setters and the absence of
        /// any other assignment in this class keep it from being replaced.
        /// </summary>
        public Norlebex.Core.Presentation.Commands.ICommand<IPhonemeInfo> DeleteDetectionPhonemeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IPhonemeInfo> CloneDetectionPhonemeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IDetectionPhonemeInfo> DeleteDetectionSequencePhonemeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IDetectionPhonemeInfo> CloneDetectionSequencePhonemeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IRecognitionLogatomeInfo> DeleteRecognitionLogatomeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IRecognitionLogatomeInfo> CloneRecognitionShortLogatomeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IRecognitionLogatomeInfo> DeleteRecognitionShortLogatomeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IRecognitionLogatomeInfo> CloneRecognitionLogatomeCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IDistinctionSequenceTemplate> DeleteDistinctionSequenceCommand { get; private set; }

        public Norlebex.Core.Presentation.Commands.ICommand<IDistinctionSequenceTemplate> CloneDistinctionSequenceCommand { get; private set; }

        #endregion

        #region Event Methods

        /// <summary>
        /// Records the cancel action; the engine then finishes with Canceled, and the workflow
        /// reloads the configuration set.
        /// </summary>
        void Cancel(object parameter)
        {
            Engine.Cancel();
        }

        /// <summary>
        /// Records the save action; the engine checks validity before completing, and the workflow
        /// then asks where to save.
        /// </summary>
        void Save(object parameter)
        {
            Engine.Save();
        }

        /// <summary>
        /// Deletes or clones the configuration that is current in the engine's Configurations view.
        /// </summary>
        void DeleteCurrentConfiguration(object parameter)
        {
            Engine.DeleteCurrentConfiguration();
        }

        void CloneCurrentConfiguration(object parameter)
        {
            Engine.CloneCurrentConfiguration();
        }

        /// <summary>
        /// The item handlers below pass their parameter through untouched, so a null item reaches
        /// the engine as null.
        /// </summary>
        void DeleteCurrentDetectionPhoneme(IPhonemeInfo phoneme)
        {
            Engine.DeleteCurrentDetectionPhoneme(phoneme);
        }

        void CloneCurrentDetectionPhoneme(IPhonemeInfo phoneme)
        {
            Engine.CloneCurrentDetectionPhoneme(phoneme);
        }

        void DeleteCurrentDetectionSequencePhoneme(IDetectionPhonemeInfo phoneme)
        {
            Engine.DeleteCurrentDetectionSequencePhoneme(phoneme);
        }

        void CloneCurrentDetectionSequencePhoneme(IDetectionPhonemeInfo phoneme)
        {
            Engine.CloneCurrentDetectionSequencePhoneme(phoneme);
        }

        void DeleteCurrentRecognitionLogatome(IRecognitionLogatomeInfo logatome)
        {
            Engine.DeleteCurrentRecognitionLogatome(logatome);
        }

        void CloneCurrentRecognitionLogatome(IRecognitionLogatomeInfo logatome)
        {
            Engine.CloneCurrentRecognitionLogatome(logatome);
        }

        void DeleteCurrentRecognitionShortLogatome(IRecognitionLogatomeInfo logatome)
        {
            Engine.DeleteCurrentRecognitionShortLogatome(logatome);
        }

        /// <summary>
        /// Clones within RecognitionShort, mirroring the delete handler above.
        /// </summary>
        void CloneCurrentRecognitionShortLogatome(IRecognitionLogatomeInfo logatome)
        {
            Engine.CloneCurrentRecognitionShortLogatome(logatome);
        }

        void DeleteCurrentDistinctionSequence(IDistinctionSequenceTemplate sequence)
        {
            Engine.DeleteCurrentDistinctionSequence(sequence);
        }

        void CloneCurrentDistinctionSequence(IDistinctionSequenceTemplate sequence)
        {
            Engine.CloneCurrentDistinctionSequence(sequence);
        }

        #endregion
    }
}
