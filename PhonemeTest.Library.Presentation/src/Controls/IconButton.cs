/*
 * Adds to CornerRadiusButton a ButtonType dependency property of type IconButtonType, defaulting
 * to Delete, for styles and bindings to read; the class has no other members or behavior.
 */
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using System.Windows.Controls.Primitives;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public class IconButton : CornerRadiusButton
    {
        public IconButtonType ButtonType
        {
            get { return (IconButtonType)GetValue(ButtonTypeProperty); }
            set { SetValue(ButtonTypeProperty, value); }
        }
        public static readonly DependencyProperty ButtonTypeProperty =
            DependencyProperty.Register("ButtonType", typeof(IconButtonType), typeof(IconButton), new FrameworkPropertyMetadata(IconButtonType.Delete));

    }
}
