/*
 * A full-screen chrome window that can serve as an IDialogWindow: CloseCommand closes it with a
 * result, and ShowDialog then returns that result. The explicit interface members pass through to
 * the window's own properties and methods.
 */
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Library.Presentation.Common;

namespace Norlebex.PhonemeTest.UserInterface.Window.Internal
{
    public class WorkflowWindow : FullScreenChromeWindow, IDialogWindow
    {
        public WorkflowWindow()
        {
            CloseCommand = new Command<DialogWindowResult>(Close);
        }

        public ICommand<DialogWindowResult> CloseCommand { get; private set; }

        public DialogWindowResult? DialogWindowResult { get; private set; }

        /// <summary>
        /// Blocks until the window closes, then returns the stored result, which stays null if the
        /// window was closed without CloseCommand, for example through IDialogWindow.Close.
        /// </summary>
        public DialogWindowResult? ShowDialog()
        {
            base.ShowDialog();
            return DialogWindowResult;
        }

        /// <summary>
        /// The result is stored before Close so it is already set when the modal loop in ShowDialog
        /// ends.
        /// </summary>
        private void Close(DialogWindowResult dialogWindowResult)
        {
            DialogWindowResult = dialogWindowResult;
            Close();
        }

        #region IDialogWindow

        /// <summary>
        /// These explicit implementations read and write the inherited window properties directly.
        /// </summary>
        System.Windows.SizeToContent IDialogWindow.SizeToContent
        {
            get { return SizeToContent; }
            set { SizeToContent = value; }
        }

        System.Windows.ResizeMode IDialogWindow.ResizeMode
        {
            get { return ResizeMode; }
            set { ResizeMode = value; }
        }

        System.Windows.WindowStartupLocation IDialogWindow.WindowStartupLocation
        {
            get { return WindowStartupLocation; }
            set { WindowStartupLocation = value; }
        }

        bool IDialogWindow.ShowInTaskbar
        {
            get { return ShowInTaskbar; }
            set { ShowInTaskbar = value; }
        }

        void IDialogWindow.Show()
        {
            Show();
        }

        void IDialogWindow.Close()
        {
            Close();
        }

        #endregion
    }
}
