namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection;
    using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Engine;
    using Norlebex.PhonemeTest.Domain;
    using Norlebex.PhonemeTest.Domain.Execution.Detection;
    using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

    /// <summary>
    /// Represents the step of the detection test wizard, that is used when the detection test is running.
    /// </summary>
    public class TestRunningStep : MajorWizardStepBase<IDetectionWizard, IDetectionWizardControl, IDetectionWorkflowEngine, DetectionEngineStage>, ITestRunningStep
    {
        /// <summary>
        /// Records whether OnSequenceStopped is currently attached to the engine, so repeated
        /// updates attach it only once.
        /// </summary>
        private bool _isListening;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestRunningStep"/> class.
        /// </summary>
        public TestRunningStep()
            : base(DetectionEngineStage.TestRunning)
        {
        }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ICommand FinishCommand { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Invoked when the wizard is initialized.
        /// </summary>
        protected override void OnWizardInitialized()
        {
            base.OnWizardInitialized();

            this.FinishCommand = this.Wizard.FinishCommand;
            this.CancelCommand = this.Wizard.CancelCommand;
        }

        /// <summary>
        /// Updates this step.
        /// </summary>
        /// <param name="isRepresentingCurrentStage">if set to <see langword="true" /> [is representing current stage].</param>
        protected override void Update(bool isRepresentingCurrentStage)
        {
            base.Update(isRepresentingCurrentStage);

            // While another stage is current, nothing is refreshed and no handler is attached.
            if (!isRepresentingCurrentStage)
            {
                return;
            }

            // DetectionSequenceInfo reads straight from the engine and raises no change of its
            // own, so the screen is told to re-read it on every update.
            this.Notify("DetectionSequenceInfo");

            // The handler is attached lazily, the first time this stage becomes current, and again
            // after each stop has been handled.
            if (!this._isListening)
            {
                this.Engine.SequenceStopped += this.OnSequenceStopped;
                this._isListening = true;
            }
        }

        /// <summary>
        /// Gets the sequence info.
        /// </summary>
        public IDetectionSequenceInfo DetectionSequenceInfo
        {
            get { return this.Engine.SequenceInfo; }
        }

        /// <summary>
        /// Gets the sequence phonemes.
        /// </summary>
        public IEnumerable<IDetectionPhoneme> SequencePhonemes
        {
            get
            {
                // Phonemes of type Empty are left out of the list given to the screen.
                return
                    this.Wizard.SequenceInfo.Detection.TestSequence.DetectionPhonemes.Where(
                        phoneme => phoneme.PhonemeType != PhonemeType.Empty);
            }
        }

        private void OnSequenceStopped(object sender, EventArgs e)
        {
            // A stop raised while this step is not active is ignored, and the handler stays
            // attached for later.
            if (this.IsActive)
            {
                // Detach before FinishSequence so a stop raised during finishing is not handled
                // twice; clearing the flag lets the next Update attach again.
                this.Engine.SequenceStopped -= this.OnSequenceStopped;
                this.Engine.FinishSequence();
                this._isListening = false;
            }
        }
    }
}
