/*
 * Holds four observable flags for the aurical device: whether it is enabled, whether
 * initialization failed, and whether the output and volume setups are valid. Each setter passes
 * its backing field by reference, the new value, this instance and the property name to
 * ChangeAndNotify on the stored handler delegate.
 */
using System;
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    internal class AuricalInfo : IAuricalInfo
    {
        private bool _isEnabled;
        private bool _unableToInitialize;
        /// <summary>
        /// Subscribers are kept here by the explicit add and remove accessors, so the setters have
        /// a delegate they can pass to ChangeAndNotify.
        /// </summary>
        private PropertyChangedEventHandler _propertyChangedEventHandler;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChangedEventHandler = (PropertyChangedEventHandler)Delegate.Combine(_propertyChangedEventHandler, value); }
            remove { _propertyChangedEventHandler = (PropertyChangedEventHandler)Delegate.Remove(_propertyChangedEventHandler, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _propertyChangedEventHandler.ChangeAndNotify(ref _isEnabled, value, this, "IsEnabled"); }
        }

        public bool UnableToInitialize
        {
            get { return _unableToInitialize; }
            set { _propertyChangedEventHandler.ChangeAndNotify(ref _unableToInitialize, value, this, "UnableToInitialize"); }
        }

        /// <summary>
        /// Both validity flags start true, unlike the other two flags, so a setup counts as valid
        /// until a setter clears it.
        /// </summary>
        private bool _isValidOutputSetup = true;
        public bool IsValidOutputSetup
        {
            get { return _isValidOutputSetup; }
            set { _propertyChangedEventHandler.ChangeAndNotify(ref _isValidOutputSetup, value, this, "IsValidOutputSetup"); }
        }

        private bool _isValidVolumeSetup = true;
        public bool IsValidVolumeSetup
        {
            get { return _isValidVolumeSetup; }
            set { _propertyChangedEventHandler.ChangeAndNotify(ref _isValidVolumeSetup, value, this, "IsValidVolumeSetup"); }
        }
    }
}
