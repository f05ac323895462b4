/*
 * Owns a single SecondScreenInfo built from the injected translation manager, hosting environment
 * and global settings. It exposes that instance as Info and forwards content updates to it.
 */
using System.Windows;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public class SecondScreenInfoService : ISecondScreenInfoService
    {
        private readonly ITranslationManager _translationManager;
        private SecondScreenInfo _secondScreenInfo;

        public SecondScreenInfoService(ITranslationManager translationManager, ISoundMixerService soundMixerService, IHostingEnvironment hostingEnvironment,
            IGlobalSettings globalSettings)
        {
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            Guard.ArgumentNotNull(soundMixerService, "soundMixerService");
            Guard.ArgumentNotNull(hostingEnvironment, "hostingEnvironment");
            Guard.ArgumentNotNull(globalSettings, "globalSettings");

            // Created once, so every caller of Info sees the same instance and the same window
            // state.
            _secondScreenInfo = new SecondScreenInfo(_translationManager, hostingEnvironment, globalSettings);
        }

        public ISecondScreenInfo Info
        {
            get
            {
                return _secondScreenInfo;
            }
        }

        /// <summary>
        /// The element is stored even when no second-screen window is open, so it appears as soon
        /// as one is shown.
        /// </summary>
        public void UpdateSecondScreenContent(UIElement uiElement)
        {
            _secondScreenInfo.UpdateContent(uiElement);
        }
    }
}
