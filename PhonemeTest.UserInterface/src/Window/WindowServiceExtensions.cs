/*
 * Shows a borderless, topmost, centred modal dialog built from a title, content and buttons, and
 * returns its result.
 */
using Norlebex.PhonemeTest.UserInterface.Window.VisualResources;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public static class WindowServiceExtensions
    {
        public static DialogWindowResult? ShowSimpleDialog(this IWindowService windowService, string title,
            object content, DialogWindowButton buttons)
        {
            // The window from CreateDialogWindow must be a WPF Window for this cast to succeed.
            System.Windows.Window window = (System.Windows.Window)windowService.CreateDialogWindow();
            window.Title = title;
            window.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            window.ResizeMode = System.Windows.ResizeMode.NoResize;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            window.WindowStyle = System.Windows.WindowStyle.None;
            window.Topmost = true;
            
            SimpleDialogView simpleDialogView = new SimpleDialogView(title, content, buttons);
            window.Content = simpleDialogView;
            // Blocks until the dialog closes and returns the result reported through
            // IDialogWindow.
            return ((IDialogWindow)window).ShowDialog();
        }
    }
}
