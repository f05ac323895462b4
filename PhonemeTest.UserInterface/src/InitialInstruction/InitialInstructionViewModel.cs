using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.Views;

namespace Norlebex.PhonemeTest.UserInterface.InitialInstruction
{
    /// <summary>
    /// Opening instruction screen. The "seen" flag lives in the global settings, so it outlasts
    /// this view model.
    /// </summary>
    public class InitialInstructionViewModel : IInitialInstructionViewModel
    {
        #region Private fields

        private readonly IGlobalSettings _globalSettings;
        private readonly IViewsController _viewsController;

        #endregion

        #region Constructor

        public InitialInstructionViewModel(IGlobalSettings globalSettings, IViewsController viewsController)
        {
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");

            // No can-execute check, so the command is always available and its parameter is
            // ignored.
            ContinueCommand = new Command(ContinueCommandExecute);
        }

        #endregion

        #region Public members

        public Command ContinueCommand { get; private set; }

        /// <summary>
        /// Gets or sets whether the initial instruction has been seen intentionally.
        /// </summary>
        /// <remarks>
        /// This can be used to distinguish between initial instruction shows up because just been cleared or the 
        /// first time a session test has been running.
        /// </remarks>
        public bool IsInitialInstructionHasBeenSeenChecked
        {
            // Reads and writes go straight to the settings. No change notification is raised from
            // here.
            get
            {
                return _globalSettings.IsInitialInstructionHasBeenSeenChecked;
            }
            set
            {
                _globalSettings.IsInitialInstructionHasBeenSeenChecked = value;
            }
        }

        #endregion

        private void ContinueCommandExecute(object obj)
        {
            // Moves on to the calibration whatever the "seen" checkbox holds.
            _viewsController.ShowView(ViewType.CalibrationInitial);
        }
    }
}
