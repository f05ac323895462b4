/*
 * Wraps a WPF window that opens with Show or modally with ShowDialog, and whose title, sizing,
 * placement and content are settable properties.
 */
using Norlebex.Core.Presentation.Commands;
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public interface IDialogWindow
    {
        string Title { get; set; }

        SizeToContent SizeToContent { get; set; }

        ResizeMode ResizeMode { get; set; }

        WindowStartupLocation WindowStartupLocation { get; set; }

        bool ShowInTaskbar { get; set; }

        object Content { get; set; }

        void Show();

        void Close();

        /// <summary>
        /// The command's argument is a DialogWindowResult value.
        /// </summary>
        ICommand<DialogWindowResult> CloseCommand { get; }

        DialogWindowResult? DialogWindowResult { get; }

        DialogWindowResult? ShowDialog();
    }
}
