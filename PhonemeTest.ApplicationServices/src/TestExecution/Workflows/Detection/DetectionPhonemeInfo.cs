using System.ComponentModel;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection
{
    /// <summary>
    /// Detection implementation of the <see cref="IDetectionPhonemeInfo"/> interface.
    /// </summary>
    public class DetectionPhonemeInfo : IDetectionPhonemeInfo
    {
        private bool _isSelected;

        /// <summary>
        /// Constructs a new <see cref="DetectionPhonemeInfo"/> with the specified services and values.
        /// </summary>
        public DetectionPhonemeInfo(IPhoneme phoneme)
        {
            Phoneme = Guard.ArgumentNotNull(phoneme, "phoneme");
            // Any change on the phoneme is reported as a change of the Phoneme property, so
            // bindings re-read it. The handler keeps this info alive as long as the phoneme lives.
            phoneme.PropertyChanged += (sender, args) => PropertyChanged.Notify(this, "Phoneme");
        }

        /// <summary>
        /// The phoneme to give more information about.
        /// </summary>
        public IPhoneme Phoneme { get; private set; }

        /// <summary>
        /// The Phoneme need to be retested or not.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
        }

        /// <summary>
        /// Updates the info to the specified values.
        /// </summary>
        public bool Update(bool isSelected)
        {
            // Returns false and raises no event when the value is unchanged.
            return PropertyChanged.ChangeAndNotify(ref _isSelected, isSelected, this, "IsSelected");
        }

        /// <summary>
        /// Occurs when any property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
