using System.Windows.Input;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.Views;

namespace Norlebex.PhonemeTest.UserInterface.ConfusionMatrix
{
    /// <summary>
    /// View Model for Confusion Matrix.
    /// </summary>
    public class ConfusionMatrixViewModel
    {
        #region Fields

        private readonly IViewsController _viewsController;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfusionMatrixViewModel"/> class.
        /// </summary>
        /// <param name="viewsController">The views controller.</param>
        /// <param name="firstTestResultInfo">The first test result info.</param>
        /// <param name="secondTestResultInfo">The second test result info.</param>
        public ConfusionMatrixViewModel(IViewsController viewsController, ITestResultInfo firstTestResultInfo, ITestResultInfo secondTestResultInfo)
        {
            // The close command hides the overlay through this controller, so this view model must
            // be shown as an overlay and not in its own window.
            _viewsController = viewsController;

            // Both results are stored as given and never replaced afterwards, because the setters
            // are private. The overlay compares exactly this pair.
            FirstTestResultInfo = firstTestResultInfo;
            SecondTestResultInfo = secondTestResultInfo;

            // Commands
            CloseCommand = new Command(x => _viewsController.HideOverlay());
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the first test result info.
        /// </summary>
        /// <value>
        /// The first test result info.
        /// </value>
        public ITestResultInfo FirstTestResultInfo { get; private set; }

        /// <summary>
        /// Gets or sets the second test result info.
        /// </summary>
        /// <value>
        /// The second test result info.
        /// </value>
        public ITestResultInfo SecondTestResultInfo { get; private set; }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        /// <value>
        /// The close command.
        /// </value>
        public ICommand CloseCommand { get; private set; }

        #endregion // Properties
    }
}
