/*
 * A RepeatButton with two extra dependency properties, Drawing and Text, both null by default, for
 * styles and bindings to read; the repeating click behavior comes unchanged from RepeatButton.
 */
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using System.Windows.Controls.Primitives;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public class IconRepeatButton : RepeatButton
    {
        public Drawing Drawing
        {
            get { return (Drawing)GetValue(DrawingProperty); }
            set { SetValue(DrawingProperty, value); }
        }
        public static readonly DependencyProperty DrawingProperty =
            DependencyProperty.Register("Drawing", typeof(Drawing), typeof(IconRepeatButton), new PropertyMetadata(null));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Registered with plain PropertyMetadata, so a change carries no layout or render flags.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(IconRepeatButton), new PropertyMetadata(null));

    }
}
