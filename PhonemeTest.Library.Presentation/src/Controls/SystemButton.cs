/*
 * Defines a Button subclass that carries a ButtonType dependency property, so that styles,
 * templates or bindings can tell which kind of system button each instance is.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public class SystemButton : Button
    {
        /// <summary>
        /// This is registered as a dependency property whose default is Close, so a button that
        /// never sets ButtonType reports Close.
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty = DependencyProperty.Register("ButtonType", typeof (SystemButtonType), typeof (SystemButton), new PropertyMetadata(SystemButtonType.Close));
        
        public SystemButtonType ButtonType
        {
            get
            {
                return (SystemButtonType) GetValue(ButtonTypeProperty);
            }
            set
            {
                SetValue(ButtonTypeProperty, value);
            }
        }
        
        public SystemButton()
        {
        }
    }
}
