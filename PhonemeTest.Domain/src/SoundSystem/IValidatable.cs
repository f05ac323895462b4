using System;
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Domain.SoundSystem
{
    /// <summary>
    /// Defines a property to indicate wheter an object is valid or not.
    /// </summary>
    public interface IValidatable : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs whenever the IsValid property has changed.
        /// </summary>
        event EventHandler<EventArgs<bool>> IsValidChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        bool IsValid { get; }
    }
}
