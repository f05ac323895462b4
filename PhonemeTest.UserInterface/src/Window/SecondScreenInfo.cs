/*
 * Manages an extra borderless, topmost window on another screen. Setting IsSecondScreenShown to
 * true builds the window with the last content passed to UpdateContent, ties it to the translation
 * manager's language and stretches it over the second screen's bounds; setting it to false closes
 * it. If the window is closed some other way, the Closed handler clears the same state and raises
 * PropertyChanged for IsSecondScreenShown. The enable flag is stored in the global settings rather
 * than in this object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Windows;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.UserInterface.Window.Internal;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public class SecondScreenInfo : ISecondScreenInfo
    {
        private readonly ITranslationManager _translationManager;
        private readonly IHostingEnvironment _hostingEnvironment;
        private readonly IGlobalSettings _globalSettings;

        /// <summary>
        /// Owner handle captured when the window is created; it is used to pick which screen counts
        /// as the second one.
        /// </summary>
        private IntPtr _owner;
        private System.Windows.Window _secondScreenWindow;
        /// <summary>
        /// Kept so that a window created later starts with the most recent content.
        /// </summary>
        private UIElement _content;

        public SecondScreenInfo(ITranslationManager translationManager, IHostingEnvironment hostingEnvironment,
            IGlobalSettings globalSettings)
        {
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            _hostingEnvironment = Guard.ArgumentNotNull(hostingEnvironment, "hostingEnvironment");
            _globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
        }

        public bool HasSecondScreen
        {
            get { return ScreenInfo.AllScreens.Length > 1; }
        }

        /// <summary>
        /// Reads and writes the global setting only; it neither shows nor hides the window and
        /// raises no PropertyChanged.
        /// </summary>
        public bool EnableSecondScreen
        {
            get
            {
                return _globalSettings.EnableSecondScreen;
            }
            set
            {
                _globalSettings.EnableSecondScreen = value;
            }
        }

        /// <summary>
        /// Shown state is derived from whether a window exists, so it becomes false as soon as
        /// DisposeSecondScreen clears the field.
        /// </summary>
        public bool IsSecondScreenShown
        {
            get { return _secondScreenWindow != null; }
            set
            {
                if (IsSecondScreenShown == value)
                {
                    return;
                }

                if (value && !IsSecondScreenShown)
                {
                    CreateSecondScreenWindow();
                }
                else if (!value && IsSecondScreenShown)
                {
                    // Closing from this setter raises no PropertyChanged, because
                    // DisposeSecondScreen only notifies when the window closed by itself.
                    DisposeSecondScreen(true);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void UpdateContent(UIElement content)
        {
            // The live window is updated only if it exists; the element is stored either way for
            // later windows.
            if (_secondScreenWindow != null)
            {
                _secondScreenWindow.ClearValue(System.Windows.Controls.ContentControl.ContentProperty);
                _secondScreenWindow.Content = content;
            }

            _content = content;
        }

        private void CreateSecondScreenWindow()
        {
            _owner = _hostingEnvironment.Owner;
            // The window starts minimized and is moved and maximized only after Show, by
            // MaximizeWindowOnSecondScreen.
            _secondScreenWindow = new System.Windows.Window
            {
                ResizeMode = ResizeMode.NoResize,
                Topmost = true,
                WindowStyle = WindowStyle.None,
                Content = _content,
                WindowState = WindowState.Minimized,
                ShowInTaskbar = false
            };

            TranslationContext.SetLanguage(_secondScreenWindow, _translationManager.Language);
            TranslationContext.SetTranslationProvider(_secondScreenWindow, _translationManager);
            // This subscription is removed again in DisposeSecondScreen.
            _translationManager.LanguageChanged += LanguageChanged;

            _secondScreenWindow.Show();
            // Closed is hooked after Show, so a close from outside this class is routed through
            // OnSecondScreenClosed.
            _secondScreenWindow.Closed += OnSecondScreenClosed;

            MaximizeWindowOnSecondScreen(_secondScreenWindow);
        }

        private void LanguageChanged(object sender, EventArgs e)
        {
            TranslationContext.SetLanguage(_secondScreenWindow, _translationManager.Language);
        }

        private void DisposeSecondScreen(bool doCloseWindow)
        {
            // Unhooking Closed first keeps the explicit Close below from re-entering this method
            // through OnSecondScreenClosed.
            _secondScreenWindow.Closed -= OnSecondScreenClosed;

            if (doCloseWindow)
            {
                _secondScreenWindow.Close();
            }

            _translationManager.LanguageChanged -= LanguageChanged;
            
            // Clearing the content detaches the element from this window, so it can be placed in a
            // new window later.
            _secondScreenWindow.ClearValue(System.Windows.Controls.ContentControl.ContentProperty);
            _secondScreenWindow = null;
            if (!doCloseWindow)
            {
                PropertyChanged.Notify(this, "IsSecondScreenShown");
            }
        }

        private void OnSecondScreenClosed(object sender, EventArgs e)
        {
            DisposeSecondScreen(false);
        }

        private void MaximizeWindowOnSecondScreen(System.Windows.Window window)
        {
            ScreenInfo screenInfo;
            SecondScreenHelper.TryGetSecondScreenInfo(_owner, out screenInfo);
            var screenSize = screenInfo.Bounds;
            // The screen bounds are converted from device pixels into the window's coordinate
            // units before being applied.
            var absoluteScreenPixelSize = SecondScreenHelper.ConvertFromDevicePixels(window, screenSize);

            window.Left = absoluteScreenPixelSize.Left;
            window.Top = absoluteScreenPixelSize.Top;
            window.Height = absoluteScreenPixelSize.Height;
            window.Width = absoluteScreenPixelSize.Width;
            window.WindowState = WindowState.Maximized;
        }
    }
}
