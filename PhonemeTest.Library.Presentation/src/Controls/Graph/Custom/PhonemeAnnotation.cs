/*
 * A fixed-size graph marker whose horizontal place is given directly in pixels through Left rather
 * than mapped from data, while its vertical place still comes from DataTop through the Y axis.
 * Title, Description and IsActive are plain dependency values that the positioning here does not
 * read.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    public class PhonemeAnnotation:Annotation
    {
        #region Static Fields

        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(PhonemeAnnotation), new PropertyMetadata(0.0));

        public static readonly DependencyProperty IsActiveProperty= DependencyProperty.Register("IsActive", typeof(bool), typeof(PhonemeAnnotation), new PropertyMetadata(false));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(PhonemeAnnotation), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(PhonemeAnnotation), new PropertyMetadata(string.Empty));

        #endregion

        #region Constructors

        public PhonemeAnnotation()
        {
            // Each assignment reaches RecalculatePosition through the base hooks, which returns
            // early until a graph control is attached; the defaults give a 20 by 20 box in front
            // of the data series.
            Layer = AnnotationLayer.InFrontDataSeries;
            Width = 20;
            Height = 20;
        }
        

        #endregion

        #region Properties

        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: Left 100, Padding.Left 2, centred content 16 wide gives a resolved left of 102
        /// - 8 = 94; width and height are copied from Width and Height, ignoring DataWidth,
        /// DataHeight and Stretch.
        /// </summary>
        public override void RecalculatePosition()
        {

            if (GraphControl == null || GraphControl.XAxis == null || GraphControl.YAxis == null) return;

            _left = Left + Padding.Left;
            _top = GraphControl.YAxis.GetPositionByValue(DataTop) + Padding.Top;

            var frameworkElement = Content as FrameworkElement;
            if (frameworkElement != null && HorizontalAlignment == HorizontalAlignment.Center)
                _left -= frameworkElement.ActualWidth / 2;
            
            _resolvedHeight = Height;
            _resolvedWidth = Width;

            NotifyResolveValuesChanged();
        }

        #endregion
    }
}
