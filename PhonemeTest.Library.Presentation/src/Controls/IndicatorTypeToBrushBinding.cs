/*
 * A concrete indicator brush binding: placed on a brush property in XAML, it picks a resource
 * brush for an IndicatorType. The base class passes it the target element and the type, and
 * GetBrush looks up either a SolidColorBrush or a LinearGradientBrush by resource key from that
 * element, depending on TypeOfBrush. The indicator binding is supplied as XAML content, since the
 * constructor passes none.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    /// <summary>
    /// Lets the inner Binding be written as element content; it arrives through the
    /// IndicatorBinding setter.
    /// </summary>
    [ContentProperty("IndicatorBinding")]
    public sealed class IndicatorTypeToBrushBinding : IndicatorTypeToBrushBindingBase
    {
        /// <summary>
        /// Passing null adds no indicator binding yet, because the base setter ignores null, so the
        /// content property can supply it later.
        /// </summary>
        public IndicatorTypeToBrushBinding()
            : base(null)
        {
        }

        public override Brush GetBrush(BrushType brushType, IndicatorType indicatorType, FrameworkElement frameworkElement)
        {
            // Any value other than NormalBrush, i.e. GradientBrush, uses the gradient table.
            if (brushType == BrushType.NormalBrush)
            {
                return GetNormalBrushes(indicatorType, frameworkElement);
            }
            return GetGradientBrushes(indicatorType, frameworkElement);
        }

        #region Private methods

        /// <summary>
        /// TryFindResource searches upward from frameworkElement and returns null when the key is
        /// missing; the as-cast also yields null if the resource is not a SolidColorBrush.
        /// </summary>
        private SolidColorBrush GetNormalBrushes(IndicatorType indicatorType, FrameworkElement frameworkElement)
        {
            switch (indicatorType)
            {
                case IndicatorType.Checked:
                    return frameworkElement.TryFindResource("AcknowledgeNotificationBrush") as SolidColorBrush;
                // The checked side types share the side brush with plain Left and Right rather
                // than the acknowledge brush used by Checked.
                case IndicatorType.CheckedLeft:
                case IndicatorType.Left:
                    return frameworkElement.TryFindResource("LeftWith20WhiteBrush") as SolidColorBrush;
                case IndicatorType.CheckedRight:
                case IndicatorType.Right:
                    return frameworkElement.TryFindResource("RightWith20WhiteBrush") as SolidColorBrush;
                case IndicatorType.Information:
                case IndicatorType.Question:
                    return frameworkElement.TryFindResource("InformationNotificationBrush") as SolidColorBrush;
                case IndicatorType.Exclamation:
                    return frameworkElement.TryFindResource("ExclamationNotificationBrush") as SolidColorBrush;
                case IndicatorType.Error:
                    return frameworkElement.TryFindResource("ErrorNotificationBrush") as SolidColorBrush;
                case IndicatorType.ProgressRunning:
                case IndicatorType.ProgressRunningUp:
                case IndicatorType.ProgressRunningDown:
                    return frameworkElement.TryFindResource("ActiveNotificationBrush") as SolidColorBrush;
                case IndicatorType.ProgressFinished:
                    return frameworkElement.TryFindResource("AcknowledgeNotificationBrush") as SolidColorBrush;
                // None, ProgressNotStarted and any unlisted value fall back to the inactive brush.
                case IndicatorType.None:
                default:
                    return frameworkElement.TryFindResource("InactiveNotificationBrush") as SolidColorBrush;
            }
        }

        private LinearGradientBrush GetGradientBrushes(IndicatorType indicatorType, FrameworkElement frameworkElement)
        {
            switch (indicatorType)
            {
                // Unlike the solid table, None maps to the acknowledge gradient here, and
                // ProgressNotStarted to the active one.
                case IndicatorType.None:
                case IndicatorType.Checked:
                case IndicatorType.CheckedLeft:
                case IndicatorType.CheckedRight:
                    return frameworkElement.TryFindResource("AcknowledgeNotificationGradientBrush") as LinearGradientBrush;
                case IndicatorType.Information:
                case IndicatorType.Question:
                    return frameworkElement.TryFindResource("InformationNotificationGradientBrush") as LinearGradientBrush;
                case IndicatorType.Exclamation:
                    return frameworkElement.TryFindResource("ExclamationNotificationGradientBrush") as LinearGradientBrush;
                case IndicatorType.Error:
                    return frameworkElement.TryFindResource("ErrorNotificationGradientBrush") as LinearGradientBrush;
                case IndicatorType.ProgressNotStarted:
                case IndicatorType.ProgressRunning:
                case IndicatorType.ProgressRunningUp:
                case IndicatorType.ProgressRunningDown:
                    return frameworkElement.TryFindResource("ActiveNotificationGradientBrush") as LinearGradientBrush;
                case IndicatorType.ProgressFinished:
                    return frameworkElement.TryFindResource("AcknowledgeNotificationGradientBrush") as LinearGradientBrush;
                // Left, Right and unlisted values fall back to the inactive gradient.
                default:
                    return frameworkElement.TryFindResource("InactiveNotificationGradientBrush") as LinearGradientBrush;
            }
        }

        #endregion
    }
}
