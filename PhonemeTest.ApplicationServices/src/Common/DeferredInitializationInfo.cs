/*
 * A one-way initialized flag that reports its change through PropertyChanged under the name
 * IsInitialized.
 */
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.ApplicationServices.Common
{

    public class DeferredInitializationInfo : IDeferredInitializationInfo, INotifyPropertyChanged
    {
        private bool _isInitialized;

        public void MarkInitialized()
        {
            // Only this entry point guards against a second call; ChangeAndNotify is public and
            // sets the flag to true again without any check.
            if(_isInitialized)
                throw new System.InvalidOperationException($"Call only to be called once");
            ChangeAndNotify();
        }

        public void ChangeAndNotify()
        {
            PropertyChanged.ChangeAndNotify(ref _isInitialized,true,this,nameof(IsInitialized));
        }

        public bool IsInitialized => _isInitialized;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
