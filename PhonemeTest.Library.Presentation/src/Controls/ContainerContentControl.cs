/*
 * Content control with extra dependency properties for a header, a footer and the content area:
 * templates for header and footer, a visibility for each of the three parts, a footer height and a
 * ShowAnyContent switch. Nothing in this class reads these values; it only declares them with
 * their defaults so they can be set in XAML, bound or styled.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public class ContainerContentControl : ContentControl
    {
        /// <summary>
        /// Defaults to null, so there is no header template unless one is set.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(ContainerContentControl), new PropertyMetadata(null));
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Like the header template, null by default.
        /// </summary>
        public static readonly DependencyProperty FooterTemplateProperty =
            DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(ContainerContentControl), new PropertyMetadata(null));
        public DataTemplate FooterTemplate
        {
            get { return (DataTemplate)GetValue(FooterTemplateProperty); }
            set { SetValue(FooterTemplateProperty, value); }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly DependencyProperty ShowAnyContentProperty =
            DependencyProperty.Register("ShowAnyContent", typeof(bool), typeof(ContainerContentControl), new PropertyMetadata(true));

        public bool ShowAnyContent
        {
            get { return (bool)GetValue(ShowAnyContentProperty); }
            set { SetValue(ShowAnyContentProperty, value); }
        }

        /// <summary>
        /// Visibility defaults to Visible for the footer, header and content alike; Collapsed and
        /// Hidden are the other values a caller may set.
        /// </summary>
        public static readonly DependencyProperty FooterVisibilityProperty =
            DependencyProperty.Register("FooterVisibility", typeof (Visibility), typeof (ContainerContentControl),
                                        new PropertyMetadata(Visibility.Visible));
        
        /// <summary>
        /// The default is a fixed 45 pixels; a GridLength can also be Auto or star-sized if one of
        /// those is assigned instead.
        /// </summary>
        public static readonly DependencyProperty FooterHeightProperty =
            DependencyProperty.Register("FooterHeight", typeof(GridLength), typeof(ContainerContentControl),
            new PropertyMetadata(new GridLength(45, GridUnitType.Pixel)));

        public GridLength FooterHeight
        {
            get { return (GridLength)GetValue(FooterHeightProperty); }
            set { SetValue(FooterHeightProperty, value); }
        }

        public Visibility FooterVisibility
        {
            get { return (Visibility)GetValue(FooterVisibilityProperty); }
            set { SetValue(FooterVisibilityProperty, value); }
        }

        public static readonly DependencyProperty HeaderVisibilityProperty =
            DependencyProperty.Register("HeaderVisibility", typeof (Visibility), typeof (ContainerContentControl),
                                        new PropertyMetadata(Visibility.Visible));

        public Visibility HeaderVisibility
        {
            get { return (Visibility) GetValue(HeaderVisibilityProperty); }
            set { SetValue(HeaderVisibilityProperty, value); }
        }

        public static readonly DependencyProperty ContentVisibilityProperty =
            DependencyProperty.Register("ContentVisibility", typeof (Visibility), typeof (ContainerContentControl),
                                        new PropertyMetadata(Visibility.Visible));

        public Visibility ContentVisibility
        {
            get { return (Visibility) GetValue(ContentVisibilityProperty); }
            set { SetValue(ContentVisibilityProperty, value); }
        }
    }
}
