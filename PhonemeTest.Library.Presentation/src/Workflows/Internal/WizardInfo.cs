/*
 * Tracks where a wizard stands within a fixed set of major stages and publishes that position
 * through property-change notifications. The major stages are fixed at construction. Update is the
 * only way the current stage, the major and minor flags and the current major stage change, and
 * each of the four properties is raised separately by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Internal
{
    public class WizardInfo<TEngineStage> : IWizardInfo<TEngineStage> where TEngineStage : struct
    {
        public WizardInfo(params TEngineStage[] majorStages)
        {
            _majorStages = Guard.ArgumentNotNull(majorStages, "majorStages");
        }

        /// <summary>
        /// The caller supplies the major stage for the current stage, and it is stored as given
        /// without being checked against the major stages. Example: major stages {A, C} and
        /// Update(B, A) give IsMajorStage false, IsMinorStage true and CurrentMajorStage A.
        /// </summary>
        public void Update(TEngineStage currentStage, TEngineStage majorStageForCurrentStage)
        {
            PropertyChanged.ChangeAndNotify(ref _currentStage, currentStage, this, "CurrentStage");
            PropertyChanged.ChangeAndNotify(ref _isMajorStep, _majorStages.Contains(currentStage), this, "IsMajorStage");
            // Runs after the line above so that the minor flag is the negation of the freshly
            // computed major flag. Until the first Update, both flags are false.
            PropertyChanged.ChangeAndNotify(ref _isMinorStep, !_isMajorStep, this, "IsMinorStage");
            PropertyChanged.ChangeAndNotify(ref _currentMajorStage, majorStageForCurrentStage, this, "CurrentMajorStage");
        }

        #region Interface Implementations

        public event PropertyChangedEventHandler PropertyChanged;

        public TEngineStage CurrentStage
        {
            get
            {
                return _currentStage;
            }
        }

        public IEnumerable<TEngineStage> MajorStages
        {
            get
            {
                return _majorStages;
            }
        }

        public bool IsMajorStage
        {
            get
            {
                return _isMajorStep;
            }
        }

        public bool IsMinorStage
        {
            get
            {
                return _isMinorStep;
            }
        }

        public TEngineStage CurrentMajorStage
        {
            get
            {
                return _currentMajorStage;
            }
        }

        #endregion

        #region Private State

        private bool _isMajorStep;
        private bool _isMinorStep;
        private TEngineStage _currentStage;
        private readonly TEngineStage[] _majorStages;
        private TEngineStage _currentMajorStage;

        #endregion
    }
}
