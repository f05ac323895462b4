/*
 * Exposes the session template configurations of the current configuration set as a collection
 * view, whose current item is the one deleted or cloned, and checks every configuration for
 * duplicate entries. Delete and clone change the configuration set's underlying list and then call
 * Refresh on the view. Initialize builds a new view over whichever set is current at that time,
 * and RefreshConfigurations repeats this, so a view obtained earlier from Configurations is
 * replaced, not updated.
 */
using System;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Presentation.Collections;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
    /// <summary>The session template configuration selection service.</summary>
    public class SessionTemplateConfigurationSelectionService : ISessionTemplateConfigurationSelectionService
    {
        private readonly ISessionTemplateConfigurationService _sessionTemplateConfigurationService;
        /// <summary>
        /// Replaced on each Initialize call and never null after construction succeeds.
        /// </summary>
        private ICollectionView<ISessionTemplateConfiguration> _configurations;

        /// <summary>The session template configuration service.</summary>
        /// <exception cref="ArgumentNullException">Thrown when any required argument is null.</exception>
        public SessionTemplateConfigurationSelectionService(ISessionTemplateConfigurationService sessionTemplateConfigurationService)
        {
            Guard.ArgumentNotNull(sessionTemplateConfigurationService, "sessionTemplateConfigurationService");

            _sessionTemplateConfigurationService = sessionTemplateConfigurationService;
            // Initialize reads the service field, so it must run after the assignment above.
            Initialize();
        }

        /// <summary>Gets the session template configurations.</summary>
        public ICollectionView<ISessionTemplateConfiguration> Configurations
        {
            get
            {
                return _configurations;
            }
        }

        /// <summary>Deletes the current configuration.</summary>
        public void DeleteCurrentConfiguration()
        {
            // Removal goes through the configuration set's list, not the view, and the view is
            // refreshed afterwards.
            _sessionTemplateConfigurationService.CurrentConfigurationSet.SessionTemplateConfigurations.Remove(_configurations.Current);
            _configurations.Refresh();
        }

        /// <summary>Clones the selected configuration.</summary>
        public void CloneCurrentConfiguration()
        {
            var sessionTemplateConfiguration = (_configurations.Current as ICloneable).Clone() as ISessionTemplateConfiguration;
            if (sessionTemplateConfiguration != null)
            {
                // The clone gets a suffix, so "Default" becomes "Default Copy", and cloning that
                // again gives "Default Copy Copy".
                sessionTemplateConfiguration.Name += " Copy";
                // Inserting at Count appends the copy at the end of the list. If the clone is not
                // an ISessionTemplateConfiguration, nothing is inserted, but the view is still
                // refreshed.
                _sessionTemplateConfigurationService.CurrentConfigurationSet.SessionTemplateConfigurations.Insert(_sessionTemplateConfigurationService.CurrentConfigurationSet.SessionTemplateConfigurations.Count, sessionTemplateConfiguration);
            }

            _configurations.Refresh();
        }

        /// <summary>Verifies the valid of all configurations.</summary>
        public bool AreAllConfigurationsValid()
        {
            // Returns false at the first duplicate found in any configuration and true otherwise,
            // including when there are no configurations. Each of the three checks compares every
            // pair of positions in a list, skipping a position compared with itself, so the cost
            // grows with the square of the list length.
            var outerIndex = 0;
            foreach (var sessionTemplateConfiguration in Configurations)
            {
                outerIndex = 0;
                foreach (var phonemeInfo in sessionTemplateConfiguration.Detection.Phonemes)
                {
                    var innerIndex = 0;
                    foreach (var innerPhonemeInfo in sessionTemplateConfiguration.Detection.Phonemes)
                    {
                        // Detection phonemes must have distinct PhonemeType values. For example,
                        // types A, B, A fail when outer position 0 meets inner position 2.
                        if (outerIndex != innerIndex && phonemeInfo.PhonemeType == innerPhonemeInfo.PhonemeType)
                        {
                            return false;
                        }

                        innerIndex++;
                    }

                    outerIndex++;
                }

                outerIndex = 0;
                foreach (var recognitionLogatomeInfo in sessionTemplateConfiguration.Recognition.TestConfiguration.SequenceTemplate.Logatomes)
                {
                    var innerIndex = 0;
                    foreach (var innerRecognitionLogatomeInfo in sessionTemplateConfiguration.Recognition.TestConfiguration.SequenceTemplate.Logatomes)
                    {
                        // Only entries of item type TestStimulus are compared, so other items may
                        // repeat a LogatomeType freely. Two test stimuli with the same
                        // LogatomeType fail.
                        if (outerIndex != innerIndex && recognitionLogatomeInfo.ItemType == RecognitionItemType.TestStimulus && innerRecognitionLogatomeInfo.ItemType == RecognitionItemType.TestStimulus && recognitionLogatomeInfo.LogatomeType == innerRecognitionLogatomeInfo.LogatomeType)
                        {
                            return false;
                        }

                        innerIndex++;
                    }

                    outerIndex++;
                }

                outerIndex = 0;
                foreach (var distinctionSequenceTemplate in sessionTemplateConfiguration.Distinction.SequenceTemplates)
                {
                    var innerIndex = 0;
                    foreach (var innerDistinctionSequenceTemplate in sessionTemplateConfiguration.Distinction.SequenceTemplates)
                    {
                        // Distinction templates fail only when both the carrier phoneme and the
                        // test phoneme match. The same carrier with a different test phoneme is
                        // allowed.
                        if (outerIndex != innerIndex && distinctionSequenceTemplate.CarrierPhoneme == innerDistinctionSequenceTemplate.CarrierPhoneme && distinctionSequenceTemplate.TestPhoneme == innerDistinctionSequenceTemplate.TestPhoneme)
                        {
                            return false;
                        }

                        innerIndex++;
                    }

                    outerIndex++;
                }
            }

            return true;
        }

        /// <summary>
        /// Refreshes the list of configurations
        /// </summary>
        public void RefreshConfigurations()
        {
            // Builds a new view, picking up a changed CurrentConfigurationSet or list, and moves
            // the current item back to the first entry.
            Initialize();
        }

        private void Initialize()
        {
            _configurations = new ListCollectionView<ISessionTemplateConfiguration>(_sessionTemplateConfigurationService.CurrentConfigurationSet.SessionTemplateConfigurations);
            // The first configuration starts as the current item, which DeleteCurrentConfiguration
            // and CloneCurrentConfiguration act on.
            _configurations.MoveCurrentToFirst();
        }
    }
}
