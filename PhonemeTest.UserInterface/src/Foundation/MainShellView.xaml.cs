/*
 * Hosts the main shell, keeping the parent full-screen window in step with the view model's
 * KioskMode and rescaling the main grid whenever the rendered size changes.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Norlebex.Core;
using Norlebex.PhonemeTest.Library.Presentation.Common;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    public partial class MainShellView : UserControl
    {
        private readonly IMainShellViewModel _viewModel;

        public MainShellView() : this(null)
        {

        }

        /// <summary>
        /// DataContext and the PropertyChanged subscription are set before InitializeComponent, so
        /// bindings see the view model as the XAML loads.
        /// </summary>
        public MainShellView(MainShellViewModel viewModel)
        {
            DataContext = viewModel;
            _viewModel = Guard.ArgumentNotNull(viewModel, "viewModel");
            viewModel.PropertyChanged += ViewModelOnPropertyChanged;

            InitializeComponent();
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName.Equals("KioskMode"))
            {
                // Only a FullScreenChromeWindow parent is updated; with any other parent the
                // KioskMode change is ignored.
                var parentFullScreenChromeWindow = Parent as FullScreenChromeWindow;
                if (parentFullScreenChromeWindow != null)
                {
                    parentFullScreenChromeWindow.IsFullScreen = _viewModel.KioskMode;
                }
            }
        }

        protected override void OnRenderSizeChanged(System.Windows.SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Each size change passes the new size to WindowScaleHelper together with the grid and
            // its scale transform.
            WindowScaleHelper.ScaleSize(sizeInfo.NewSize, MainGrid, ScaleTransform);
        }
    }
}
