/*
 * Builds the shell as a bare MainShellView with no window around it, unlike
 * StandaloneShellFactory. Before the view is returned, it gets high-quality bitmap scaling, the
 * injected region manager attached to it, and the translation manager set as its translation
 * provider.
 */
using Norlebex.Core;
using Norlebex.Core.Presentation.Composite;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public class NoahShellFactory : IShellFactory
    {
        private readonly IContainer _container;
        private readonly ITranslationManager _translationManager;
        private readonly IRegionManager _regionManager;

        public NoahShellFactory(IContainer container, IRegionManager regionManager, ITranslationManager translationManager)
        {
            _container = Guard.ArgumentNotNull(container, "container");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            _regionManager = Guard.ArgumentNotNull(regionManager, "regionManager");
        }


        public UIElement CreateShell()
        {
            var mainShellView = _container.Resolve<MainShellView>();
            RenderOptions.SetBitmapScalingMode(mainShellView, BitmapScalingMode.HighQuality);
            RegionManager.SetRegionManager(mainShellView, _regionManager);
            TranslationContext.SetTranslationProvider(mainShellView, _translationManager);
            return mainShellView;
        }
    }
}
