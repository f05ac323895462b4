/*
 * Property-change notifier exposing a validity flag and an event carrying its new bool value.
 */
using System;
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Common
{
    public interface IValidatable : INotifyPropertyChanged
    {
        event EventHandler<EventArgs<bool>> IsValidChanged;
        bool IsValid { get; }
    }
}
