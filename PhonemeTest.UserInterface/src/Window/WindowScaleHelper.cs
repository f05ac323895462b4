/*
 * Sizes a presenter and a uniform scale transform so that content laid out at no more than
 * 1128×776 fills a larger area while keeping its aspect ratio.
 */
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public static class WindowScaleHelper
    {
        private const double MaxWindowWidth = 1128;
        private const double MaxWindowHeight = 776;

        public static void ScaleSize(Size size, FrameworkElement mainPresenter, ScaleTransform scaleTransform)
        {
            var adjustedSize = new Size(size.Width, size.Height);
            var dynMaxHScale = 1d;
            // Scaling applies only when both dimensions exceed the maximum; otherwise the
            // presenter takes the size as given at scale 1.
            if (size.Width > MaxWindowWidth && size.Height > MaxWindowHeight)
            {
                var ratio = size.Width/size.Height;
                var dynMaxWScale = size.Width/MaxWindowWidth;
                var dynMaxHScaleLocal = size.Height/MaxWindowHeight;
                // Example: 2256×1164 gives scales 2 and 1.5; height limits, so the presenter
                // becomes 1504×776 at scale 1.5, which maps back to 2256×1164.
                if (dynMaxWScale > dynMaxHScaleLocal)
                {
                    adjustedSize.Width = MaxWindowHeight*ratio;
                    adjustedSize.Height = MaxWindowHeight;
                    dynMaxHScale = dynMaxHScaleLocal;
                }
                else
                {
                    adjustedSize.Width = MaxWindowWidth;
                    adjustedSize.Height = MaxWindowWidth/ratio;
                    dynMaxHScale = dynMaxWScale;
                }
            }

            mainPresenter.Width = adjustedSize.Width;
            mainPresenter.Height = adjustedSize.Height;

            scaleTransform.ScaleX = dynMaxHScale;
            scaleTransform.ScaleY = dynMaxHScale;
        }
    }
}
