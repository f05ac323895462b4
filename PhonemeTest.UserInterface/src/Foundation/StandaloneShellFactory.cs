/*
 * Builds the shell for running on its own. It resolves MainShellView and hosts it as the content
 * of a borderless, resizable FullScreenChromeWindow, then returns the window rather than the view.
 * The translation provider is attached to the view, and no region manager is attached here, unlike
 * in NoahShellFactory.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.Library.Presentation.Common;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public class StandaloneShellFactory : IShellFactory
    {
        private readonly IContainer _container;
        private readonly ITranslationManager _translationManager;


        public StandaloneShellFactory(IContainer container, ITranslationManager translationManager)
        {
            _container = Guard.ArgumentNotNull(container, "container");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager"); 

        }
        public UIElement CreateShell()
        {
            var mainShellView = _container.Resolve<MainShellView>();
            


            var window = new FullScreenChromeWindow
            {
                WindowStyle = WindowStyle.None,
                WindowState = WindowState.Normal,
                AllowsTransparency = false,
                WindowResizeMode = ResizeMode.CanResize,
                Content = mainShellView,
                Width = _defaultSize.Width,
                Height = _defaultSize.Height,
                MinWidth = _minSize.Width,
                MinHeight = _minSize.Height,
            };
            TranslationContext.SetTranslationProvider(mainShellView, _translationManager);
            return window;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these sizes are set by the time
        /// CreateShell reads them. The window opens at 1000 by 830 and cannot shrink below 400 by
        /// 300.
        /// </summary>
        private readonly Size _defaultSize = new Size(1000, 830);
        private readonly Size _minSize = new Size(400, 300);
    }
}
