/*
 * Button that carries a CornerRadius by adding itself as an owner of Border's CornerRadius
 * property, so it shares that property's identifier and value type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public class CornerRadiusButton : Button
    {
        /// <summary>
        /// The default, new CornerRadius(), is zero on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            Border.CornerRadiusProperty.AddOwner(typeof(CornerRadiusButton), new FrameworkPropertyMetadata(new CornerRadius()));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
