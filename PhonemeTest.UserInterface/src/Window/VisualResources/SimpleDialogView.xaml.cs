/*
 * Code-behind for a dialog view that wraps a title, content and buttons in a
 * SimpleDialogHeaderedContentControl.
 */
using Norlebex.PhonemeTest.UserInterface.Window.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Window.VisualResources
{
    public partial class SimpleDialogView
    {
        public SimpleDialogView()
        {
            InitializeComponent();
        }

        public SimpleDialogView(string title, object content, DialogWindowButton buttons) : this()
        {
            SimpleDialogHeaderedContentControl = new SimpleDialogHeaderedContentControl
            {
                Header = title,
                Content = content,
                Buttons = buttons,
            };
            // The view is its own data context, so bindings resolve against this view's
            // properties.
            DataContext = this;
        }

        public SimpleDialogHeaderedContentControl SimpleDialogHeaderedContentControl { get; private set; }
    }
}
