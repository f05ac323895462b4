/*
 * A Run whose Text follows the BoundText dependency property, so run text can come from a binding;
 * FlowContentUtilities.ConvertToBlock creates one for each binding it wraps in a paragraph.
 */
using System.Windows;
using System.Windows.Data;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;
using System.Windows.Documents;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.Controls
{
    public class BindableRun : Run
    {
        private static readonly Binding BindingTranslationContext;

        static BindableRun()
        {
            // One Binding object is shared by every instance, and through it each run takes the
            // translation context of its nearest FrameworkContentElement ancestor.
            BindingTranslationContext = new Binding
            {
                Path = new PropertyPath( TranslationContext.TranslationContextProperty ),
                RelativeSource = new RelativeSource( RelativeSourceMode.FindAncestor, typeof( FrameworkContentElement ), 1 )
            };
        }

        public static readonly DependencyProperty BoundTextProperty =
            DependencyProperty.Register( "BoundText", typeof( string ), typeof( BindableRun ),
            new PropertyMetadata( OnBoundTextChanged ) );

        public BindableRun( )
        {
            SetBinding( TranslationContext.TranslationContextProperty, BindingTranslationContext );
        }

        public string BoundText
        {
            get
            {
                return (string)GetValue( BoundTextProperty );
            }
            set
            {
                SetValue( BoundTextProperty, value );
            }
        }

        /// <summary>
        /// Raised only on an actual change, so assigning BoundText its current value leaves Text
        /// untouched.
        /// </summary>
        private static void OnBoundTextChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ( ( Run )d ).Text = ( string )e.NewValue;
        }
    }
}
