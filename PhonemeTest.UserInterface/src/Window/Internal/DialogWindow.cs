/*
 * A WPF window that records which DialogWindowResult closed it. CloseCommand calls the private
 * Close, which stores the result before closing. ShowDialog blocks in the base modal loop and then
 * returns that stored value. It returns null if the window closed any other way, such as through
 * IDialogWindow.Close.
 */
using System.Windows;
using Norlebex.Core.Presentation.Commands;

namespace Norlebex.PhonemeTest.UserInterface.Window.Internal
{
	internal class DialogWindow : System.Windows.Window, IDialogWindow
	{
		#region Constructors

		public DialogWindow()
		{
			CloseCommand = new Command<DialogWindowResult>(Close);
		}

		#endregion

		#region Properties

		public ICommand<DialogWindowResult> CloseCommand { get; private set; }
		public DialogWindowResult? DialogWindowResult { get; private set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Hides Window.ShowDialog; a call made through a Window-typed reference reaches the base
		/// method and its bool? result instead.
		/// </summary>
		public new DialogWindowResult? ShowDialog()
		{
			base.ShowDialog();
			return DialogWindowResult;
		}

		#endregion

		#region Private methods

		private void Close(DialogWindowResult dialogWindowResult)
		{
			DialogWindowResult = dialogWindowResult;
			base.Close();
		}

		#endregion

		#region Implementation of IDialogWindow

		SizeToContent IDialogWindow.SizeToContent
		{
			get { return SizeToContent; }
			set { SizeToContent = value; }
		}

		ResizeMode IDialogWindow.ResizeMode
		{
			get { return ResizeMode; }
			set { ResizeMode = value; }
		}

		WindowStartupLocation IDialogWindow.WindowStartupLocation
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
			// Closes without storing a result, so a pending ShowDialog returns null.
			base.Close();
		}

		#endregion
	}
}
