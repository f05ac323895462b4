// Stand-in for CefSharp.Wpf.ChromiumWebBrowser of CefSharp.Wpf (the embedded Chromium browser
// control; not served): a plain WPF control that keeps the page address and shows it as text,
// rendering no page. It is disposed when its CleanupElement unloads, as the original is.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IDisposable
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            "Address", typeof(string), typeof(ChromiumWebBrowser),
            new FrameworkPropertyMetadata(null, OnAddressChanged));

        private FrameworkElement _cleanupElement;

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// The element whose Unloaded event disposes the browser.
        /// </summary>
        public FrameworkElement CleanupElement
        {
            get { return _cleanupElement; }
            set
            {
                if (_cleanupElement != null)
                {
                    _cleanupElement.Unloaded -= OnCleanupElementUnloaded;
                }

                _cleanupElement = value;

                if (_cleanupElement != null)
                {
                    _cleanupElement.Unloaded += OnCleanupElementUnloaded;
                }
            }
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            CleanupElement = null;
            IsDisposed = true;
        }

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ChromiumWebBrowser)d;
            if (!browser.IsDisposed)
            {
                browser.Content = e.NewValue;
            }
        }

        private void OnCleanupElementUnloaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }
    }
}
