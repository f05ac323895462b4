/*
 * Exposes four on/off user interface options as IUserInterfaceSettings. Three choose whether a
 * preparation screen appears for detection, distinction and recognition, and one controls
 * ShowEditConfigurationEntryPoint. Each property reads or writes the matching member of a shared
 * IApplicationSettings, so nothing is stored here and a change made through either object shows
 * through the other.
 */
using Norlebex.Core;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;

namespace Norlebex.PhonemeTest.ApplicationServices.Settings
{
    public class UserInterfaceSettings : IUserInterfaceSettings
    {
        /// <summary>
        /// Kept from the constructor's Guard.ArgumentNotNull call; each property reads and writes
        /// this instance.
        /// </summary>
        private readonly IApplicationSettings _applicationSettings;

        public UserInterfaceSettings(IApplicationSettings applicationSettings)
        {
            _applicationSettings = Guard.ArgumentNotNull(applicationSettings, "applicationSettings");
        }

        public bool ShowPreparationScreenForDetection
        {
            get { return _applicationSettings.ShowPreparationScreenForDetection; }
            set { _applicationSettings.ShowPreparationScreenForDetection = value; }
        }

        public bool ShowPreparationScreenForDistinction
        {
            get { return _applicationSettings.ShowPreparationScreenForDistinction; }
            set { _applicationSettings.ShowPreparationScreenForDistinction = value; }
        }

        public bool ShowPreparationScreenForRecognition
        {
            get { return _applicationSettings.ShowPreparationScreenForRecognition; }
            set { _applicationSettings.ShowPreparationScreenForRecognition = value; }
        }

        public bool ShowEditConfigurationEntryPoint
        {
            get { return _applicationSettings.ShowEditConfigurationEntryPoint; }
            set { _applicationSettings.ShowEditConfigurationEntryPoint = value; }
        }
    }
}
