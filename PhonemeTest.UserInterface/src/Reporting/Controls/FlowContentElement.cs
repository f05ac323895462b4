/*
 * A FrameworkElement that holds one FrameworkContentElement as its XAML content;
 * FlowContentUtilities.LoadDataTemplate returns that Content from a loaded data template.
 */
using System.Windows;
using System.Windows.Markup;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.Controls
{
    [ContentProperty( "Content" )]
    public class FlowContentElement : FrameworkElement
    {
        private static readonly DependencyProperty ContentProperty = DependencyProperty.Register( "Content", typeof( FrameworkContentElement ), typeof( FlowContentElement ) );

        public FrameworkContentElement Content { get { return ( FrameworkContentElement )GetValue( ContentProperty ); } set { SetValue( ContentProperty, value ); } }
    }
}
