using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.PopupContentControl
{
    /// <summary>
    /// A content control whose template shows its content in a popup while IsPopupOpen is set.
    /// </summary>
    public class PopupContentControl : ContentControl
    {
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupContentControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly DispatcherTimer _closeTimer = new DispatcherTimer();

        public PopupContentControl()
        {
            _closeTimer.Tick += (s, e) => ClosePopup();
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        /// <summary>
        /// Opens the popup and closes it again after the given milliseconds.
        /// </summary>
        public void OpenPopup(int closeAfterMilliseconds)
        {
            _closeTimer.Stop();
            _closeTimer.Interval = TimeSpan.FromMilliseconds(closeAfterMilliseconds);
            IsPopupOpen = true;
            _closeTimer.Start();
        }

        public void ClosePopup()
        {
            _closeTimer.Stop();
            IsPopupOpen = false;
        }
    }
}
