/*
 * Loads the licence agreement text from an RTF file in the application help directory into a
 * FlowDocument when constructed, and offers a command that hides the overlay through the views
 * controller.
 */
using System.Windows.Documents;
using System.Windows;
using System.IO;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;

namespace Norlebex.PhonemeTest.UserInterface.Eula
{
    public class EulaViewModel
    {
        public EulaViewModel(IViewsController viewsController, IEnvironment environment)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _environment = Guard.ArgumentNotNull(environment, "environment");

            // The file is read once here, so any file or parse error surfaces from the
            // constructor; both fields must be assigned first because GetEulaFlowDocument reads
            // _environment.
            EulaFlowDocument = GetEulaFlowDocument();

            CloseCommand = new Command(CloseCommandExecute);
        }

        private void CloseCommandExecute(object obj)
        {
            _viewsController.HideOverlay();
        }

        private FlowDocument GetEulaFlowDocument()
        {
            var pathToEulaDocument = Path.Combine(_environment.ApplicationHelpDirectory, EulaFileName);

            var eulaDocument = new FlowDocument();
            var eulaContent = new TextRange(eulaDocument.ContentStart, eulaDocument.ContentEnd);

            // FileMode.Open throws if the file is missing; the TextRange spanning the empty
            // document receives the parsed RTF content.
            using (var fileStream = new FileStream(pathToEulaDocument, FileMode.Open, FileAccess.Read))
            {
                eulaContent.Load(fileStream, DataFormats.Rtf);
                fileStream.Close();
            }

            return eulaDocument;
        }

        public Command CloseCommand { get; private set; }

        public FlowDocument EulaFlowDocument { get; private set; }

        private const string EulaFileName = "ElrotoEULA_en.rtf";
        private readonly IViewsController _viewsController;
        private readonly IEnvironment _environment;
    }
}
