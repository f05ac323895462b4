using System.ComponentModel;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Configuration.Detection;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Engine
{
    /// <summary>
    /// Executes configuration edit workflows in various modes. 
    /// </summary>
    public interface IEditConfigurationWorkflowEngine : IWorkflowEngine<EditConfigurationEngineStage>
    {
        /// <summary>
        /// close the workflow, deletes alla unsaved data.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Save the workflow, stores all changed data in the configuration.
        /// </summary>
        void Save();

        /// <summary>
        /// Delete the current configuration
        /// </summary>
        void DeleteCurrentConfiguration();

        /// <summary>
        /// Clone the current configuration
        /// </summary>
        void CloneCurrentConfiguration();

        /// <summary>
        /// Delete the selected Phoneme from the detectionConfiguration
        /// </summary>
        void DeleteCurrentDetectionPhoneme(IPhonemeInfo phoneme);

        /// <summary>
        /// Clone the selected Phoneme from the detectionConfiguration
        /// </summary>
        void CloneCurrentDetectionPhoneme(IPhonemeInfo phoneme);

        /// <summary>
        /// Delete the selected Phoneme from the Sequence
        /// </summary>
        void DeleteCurrentDetectionSequencePhoneme(IDetectionPhonemeInfo phoneme);

        /// <summary>
        /// Clone the selected Phoneme from the Sequence
        /// </summary>
        void CloneCurrentDetectionSequencePhoneme(IDetectionPhonemeInfo phoneme);

        /// <summary>
        /// Delete the selected Logatome from the recognitionConfiguration
        /// </summary>
        void DeleteCurrentRecognitionLogatome(IRecognitionLogatomeInfo logatome);

        /// <summary>
        /// Clone the selected Logatome from the recognitionConfiguration
        /// </summary>
        void CloneCurrentRecognitionLogatome(IRecognitionLogatomeInfo logatome);

        /// <summary>
        /// Delete the selected short Logatome from the recognitionConfiguration
        /// </summary>
        void DeleteCurrentRecognitionShortLogatome(IRecognitionLogatomeInfo logatome);

        /// <summary>
        /// Clone the selected short Logatome from the recognitionConfiguration
        /// </summary>
        void CloneCurrentRecognitionShortLogatome(IRecognitionLogatomeInfo logatome);

        /// <summary>
        /// Delete the selected Sequence from the distinctionConfiguration
        /// </summary>
        void DeleteCurrentDistinctionSequence(IDistinctionSequenceTemplate sequence);

        /// <summary>
        /// Clone the selected Sequence from the distinctionConfiguration
        /// </summary>
        void CloneCurrentDistinctionSequence(IDistinctionSequenceTemplate sequence);

        /// <summary>
        /// Get the current list of Configurations
        /// </summary>
        ICollectionView Configurations { get; }
    }
}
