/*
 * Keeps an IsValid flag for derived classes and raises both PropertyChanged for IsValid and
 * IsValidChanged when UpdateIsValid changes it.
 */
using System;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Common
{
    public abstract class ValidatableBase : NotifyPropertyChangedBase, IValidatable
    {
        public event EventHandler<Core.EventArgs<bool>> IsValidChanged;

        private bool _isValid;

        public virtual bool IsValid
        {
            get { return _isValid; }
        }

        protected bool UpdateIsValid(bool isValid)
        {
            var searchFilterValid = ChangeAndNotify(ref _isValid, isValid, "IsValid");

            // IsValidChanged fires only when ChangeAndNotify reported a change, and carries the
            // new value.
            if ( searchFilterValid )
                IsValidChanged.Notify(this, new Core.EventArgs<bool>(isValid));

            return searchFilterValid;
        }
    }
}
