/*
 * Holds the stage machine and the editing operations behind the edit-configuration wizard.
 * ProcessCurrentStage dispatches by stage: Initializing moves straight to ConfigurationRunning,
 * ConfigurationRunning waits for a user action, and ConfigurationCompleted finishes with
 * Successful. Save and Cancel only record a user action for the running stage to pick up. The
 * Delete and Clone methods change the current configuration in the selection service immediately,
 * outside the stage flow. While subscribed, any change of the current configuration set makes the
 * selection service refresh its list.
 */
using System;
using System.ComponentModel;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;
using System.Windows;
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Session;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine
{
    public abstract class EditConfigurationWorkflowEngine : WorkflowEngineBase<WorkflowResult, EditConfigurationEngineStage, EditConfigurationWorkflowEngine.EditConfigurationUserAction>, IEditConfigurationWorkflowEngine
    {
        #region Fields
        
        private readonly ISessionTemplateConfigurationSelectionService _sessionTemplateConfigurationSelectionService;
        private readonly ISessionTemplateConfigurationService _sessionTemplateConfigurationService;

        #endregion

        #region Constructors

        protected EditConfigurationWorkflowEngine(ISessionTemplateConfigurationSelectionService sessionTemplateConfigurationSelectionService, ISessionTemplateConfigurationService sessionTemplateConfigurationService,[LogServiceName] ILogService logService, IWorkflowWithBackgroundTaskContext engineContext, EditConfigurationEngineStage initialStage)
            : base(logService, engineContext, initialStage)
        {
            _sessionTemplateConfigurationSelectionService = Guard.ArgumentNotNull(sessionTemplateConfigurationSelectionService, "sessionTemplateConfigurationSelectionService");
            _sessionTemplateConfigurationService = Guard.ArgumentNotNull(sessionTemplateConfigurationService, "sessionTemplateConfigurationService");

            // The handler is detached in ProcessConfigurationCompleted; until then every change of
            // the current set makes the selection service refresh its configurations, which keeps
            // the Configurations view in step with the service.
            _sessionTemplateConfigurationService.CurrentConfigurationSetChanged += OnCurrentConfigurationSetChanged;
        }

        #endregion


        private void OnCurrentConfigurationSetChanged(object sender, EventArgs e)
        {
            _sessionTemplateConfigurationSelectionService.RefreshConfigurations();
        }
        

        #region IEditConfigurationWorkflowEngine Members

        /// <summary>
        /// Allowed only while the engine is in ConfigurationRunning; the recorded Cancel action
        /// makes ProcessConfigurationRunning finish the workflow with Canceled.
        /// </summary>
        public void Cancel()
        {
            EnsureInStages(EditConfigurationEngineStage.ConfigurationRunning);
            SetUserAction(EditConfigurationUserAction.Cancel);
        }

        /// <summary>
        /// Also limited to ConfigurationRunning; ProcessConfigurationRunning validates the recorded
        /// Save action before the engine moves on.
        /// </summary>
        public void Save()
        {
            EnsureInStages(EditConfigurationEngineStage.ConfigurationRunning);
            SetUserAction(EditConfigurationUserAction.Save);
        }

        /// <summary>
        /// Delegates to the selection service at once, with no stage check.
        /// </summary>
        public void DeleteCurrentConfiguration()
        {
            _sessionTemplateConfigurationSelectionService.DeleteCurrentConfiguration();
        }

        public void CloneCurrentConfiguration()
        {
            _sessionTemplateConfigurationSelectionService.CloneCurrentConfiguration();
        }

        /// <summary>
        /// This method and the Delete and Clone methods after it act on the item passed in. The
        /// item belongs to a section of the configuration that is current in the selection
        /// service's view. The sections are Detection phonemes and sequence phonemes, Recognition
        /// and RecognitionShort logatomes, and Distinction sequences.
        /// </summary>
        public void DeleteCurrentDetectionPhoneme(IPhonemeInfo phoneme)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.RemovePhoneme(phoneme);
        }

        public void CloneCurrentDetectionPhoneme(IPhonemeInfo phoneme)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.ClonePhoneme(phoneme);
        }

        public void DeleteCurrentDetectionSequencePhoneme(IDetectionPhonemeInfo phoneme)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.RemoveSequencePhoneme(phoneme);
        }

        public void CloneCurrentDetectionSequencePhoneme(IDetectionPhonemeInfo phoneme)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Detection.CloneSequencePhoneme(phoneme);
        }

        public void DeleteCurrentRecognitionLogatome(IRecognitionLogatomeInfo logatome)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Recognition.RemoveLogatome(logatome);
        }

        public void CloneCurrentRecognitionLogatome(IRecognitionLogatomeInfo logatome)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Recognition.CloneLogatome(logatome);
        }

        /// <summary>
        /// RecognitionShort is a separate section from Recognition, though both take the same
        /// logatome type.
        /// </summary>
        public void DeleteCurrentRecognitionShortLogatome(IRecognitionLogatomeInfo logatome)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.RecognitionShort.RemoveLogatome(logatome);
        }

        public void CloneCurrentRecognitionShortLogatome(IRecognitionLogatomeInfo logatome)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.RecognitionShort.CloneLogatome(logatome);
        }

        public void DeleteCurrentDistinctionSequence(IDistinctionSequenceTemplate sequence)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Distinction.RemoveSequence(sequence);
        }

        public void CloneCurrentDistinctionSequence(IDistinctionSequenceTemplate sequence)
        {
            _sessionTemplateConfigurationSelectionService.Configurations.Current.Distinction.CloneSequence(sequence);
        }

        /// <summary>
        /// The wizard passes this view on unchanged through its own Configurations property.
        /// </summary>
        public System.ComponentModel.ICollectionView Configurations
        {
            get { return _sessionTemplateConfigurationSelectionService.Configurations;}
        }
        #endregion

        /// <summary>
        /// Dispatches on CurrentStage; a stage other than the three handled here throws
        /// NotSupportedException.
        /// </summary>
        protected override ProcessResult ProcessCurrentStage()
        {
            switch (CurrentStage)
            {
                case EditConfigurationEngineStage.Initializing:
                    return ProcessInitializing();

                case EditConfigurationEngineStage.ConfigurationRunning:
                    return ProcessConfigurationRunning();

                case EditConfigurationEngineStage.ConfigurationCompleted:
                    return ProcessConfigurationCompleted();

                default:
                    throw new NotSupportedException();
            }
        }

        #region Private Processing Methods

        private ProcessResult ProcessInitializing()
        {
            return MoveToStage(EditConfigurationEngineStage.ConfigurationRunning);
        }

        private ProcessResult ProcessConfigurationRunning()
        {
            // WaitForUserAction yields a nullable action; null or any value not matched below
            // falls through to ReprocessCurrentStage, so this stage is processed again.
            EditConfigurationUserAction? userAction = WaitForUserAction();
            switch (userAction)
            {
                case EditConfigurationUserAction.Save:
                    // Saving proceeds only when the selection service reports every configuration
                    // as valid. Otherwise a message box names the kinds of duplicate entries to
                    // look for, and the engine re-enters ConfigurationRunning so the user can
                    // correct the entries and save again.
                    if (_sessionTemplateConfigurationSelectionService.AreAllConfigurationsValid())
                    {
                        return MoveToStage(EditConfigurationEngineStage.ConfigurationCompleted);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Please check for double entries of phonemes in Detection or double entries of test logatomes in Recognition or double entries of phoneme pairs in distinction.", "Not all configurations are valid");
                        return MoveToStage(EditConfigurationEngineStage.ConfigurationRunning);
                    }

                case EditConfigurationUserAction.Cancel:
                    return FinishWorkflow(WorkflowResult.Canceled);

                // Finish reaches ConfigurationCompleted without the validity check that Save
                // performs.
                case EditConfigurationUserAction.Finish:
                    return MoveToStage(EditConfigurationEngineStage.ConfigurationCompleted);
            }

            return ReprocessCurrentStage();
        }

        private ProcessResult ProcessConfigurationCompleted()
        {
            // Detaches the handler added in the constructor before reporting success, so later set
            // changes no longer refresh the selection list through this engine.
            _sessionTemplateConfigurationService.CurrentConfigurationSetChanged -= OnCurrentConfigurationSetChanged;

            return FinishWorkflow(WorkflowResult.Successful);
        }

        #endregion

        #region Enums

        /// <summary>
        /// Actions recorded through SetUserAction and read back in ProcessConfigurationRunning.
        /// </summary>
        public enum EditConfigurationUserAction
        {
            Cancel,
            Save,
            Finish,
        }

        #endregion
    }
}
