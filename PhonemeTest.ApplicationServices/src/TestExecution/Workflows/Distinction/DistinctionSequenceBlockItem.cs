namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction
{
    using System.ComponentModel;

    using Norlebex.Core;
    using Norlebex.PhonemeTest.Domain;

    /// <summary>
    /// Represents an item in a distinction sequence block.
    /// </summary>
    public class DistinctionSequenceBlockItem : IDistinctionSequenceBlockItem
    {
        /// <summary>
        /// The item type is fixed at construction; the flags below are mutable state for the
        /// screen.
        /// </summary>
        private readonly DistinctionButtonType _itemType;
        private bool _isPlaying;
        private bool _isPressed;
        private bool _isCorrect;
        private bool _isWrong;

        /// <summary>
        /// Initializes a new instance of the <see cref="DistinctionSequenceBlockItem"/> class.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        public DistinctionSequenceBlockItem(DistinctionButtonType itemType)
        {
            this._itemType = itemType;
        }

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        public DistinctionButtonType ItemType
        {
            get { return this._itemType; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is playing.
        /// </summary>
        public bool IsPlaying
        {
            get { return this._isPlaying; }
            // Each setter goes through ChangeAndNotify so the screen can follow the change of that
            // one property.
            set { this.PropertyChanged.ChangeAndNotify(ref this._isPlaying, value, this, "IsPlaying"); }
        }

        /// <summary>
        /// Gets a value indicating whether [is pressed].
        /// </summary>
        public bool IsPressed
        {
            get { return this._isPressed; }
            set { this.PropertyChanged.ChangeAndNotify(ref this._isPressed, value, this, "IsPressed"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is correct.
        /// </summary>
        /// <value><c>true</c> if this instance is correct; otherwise, <c>false</c>.</value>
        public bool IsCorrect
        {
            get { return this._isCorrect; }
            set { this.PropertyChanged.ChangeAndNotify(ref this._isCorrect, value, this, "IsCorrect"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is wrong.
        /// </summary>
        /// <value><c>true</c> if this instance is wrong; otherwise, <c>false</c>.</value>
        public bool IsWrong
        {
            get { return this._isWrong; }
            // IsCorrect and IsWrong are separate flags; setting one leaves the other unchanged.
            set { this.PropertyChanged.ChangeAndNotify(ref this._isWrong, value, this, "IsWrong"); }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
