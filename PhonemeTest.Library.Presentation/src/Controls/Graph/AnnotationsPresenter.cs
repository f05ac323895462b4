/*
 * Shows graph annotations on a Canvas, one presenter per annotation layer. When an Annotations
 * collection is assigned, it is wrapped in a filtered view that keeps only the annotations whose
 * Layer matches this presenter's Layer. Each annotation that is prepared as an item gets the
 * surrounding GraphControl. Its Margin, Width and Height are bound to its resolved values. Its
 * position is recalculated whenever the presenter arranges or resizes, and any property change on
 * an annotation invalidates the presenter's rendering.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Norlebex.Core.Presentation;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.ValueConverters;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public class AnnotationsPresenter : ItemsControl
    {
        /// <summary>
        /// Defaults to InFrontDataSeries, so a presenter with no Layer set shows only the
        /// annotations on that layer.
        /// </summary>
        public static readonly DependencyProperty LayerProperty =
            DependencyProperty.Register("Layer", typeof (AnnotationLayer), typeof (AnnotationsPresenter),
                new FrameworkPropertyMetadata(AnnotationLayer.InFrontDataSeries));

        /// <summary>
        /// Setting this rebuilds ItemsSource through OnAnnotationsChanged; the collection itself is
        /// never assigned to ItemsSource directly.
        /// </summary>
        public static readonly DependencyProperty AnnotationsProperty =
            DependencyProperty.Register("Annotations", typeof (ObservableCollection<Annotation>),
                typeof (AnnotationsPresenter), new FrameworkPropertyMetadata(null, OnAnnotationsChanged));

        public AnnotationLayer Layer
        {
            get { return (AnnotationLayer) GetValue(LayerProperty); }
            set { SetValue(LayerProperty, value); }
        }

        public ObservableCollection<Annotation> Annotations
        {
            get { return (ObservableCollection<Annotation>) GetValue(AnnotationsProperty); }
            set { SetValue(AnnotationsProperty, value); }
        }

        static AnnotationsPresenter()
        {
            // Every presenter lays out its items on a Canvas. Each annotation is then placed by
            // its own Margin, Width and Height rather than by a stacking panel.
            var itemPanelTemplate = new ItemsPanelTemplate(new FrameworkElementFactory(typeof (Canvas)));
            // Sealing makes the template read-only, so this one instance can serve as the shared
            // default for every AnnotationsPresenter.
            itemPanelTemplate.Seal();

            ItemsPanelProperty.OverrideMetadata(typeof (AnnotationsPresenter),
                new FrameworkPropertyMetadata(itemPanelTemplate));
        }

        public AnnotationsPresenter()
        {
            Focusable = false;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var annotation = item as Annotation;
            if (annotation == null)
            {
                return;
            }

            // The GraphControl is looked up from this presenter's position in the visual tree and
            // handed to the annotation before its first RecalculatePosition call.
            annotation.GraphControl = this.FindVisualAncestor<GraphControl>();
            // This subscription is removed in ClearContainerForItemOverride, so the annotation
            // stops calling back into this presenter once it is no longer shown.
            annotation.PropertyChanged += OnAnnotationPropertyChanged;
            annotation.RecalculatePosition();

            // The Canvas child is positioned through its Margin. For example, ResolvedLeft 40 and
            // ResolvedTop 12 become Margin (40,12,0,0).
            var multibinding = new MultiBinding {Converter = new AnnotationMargingConverter()};
            multibinding.Bindings.Add(new Binding("ResolvedLeft") {Source = annotation});
            multibinding.Bindings.Add(new Binding("ResolvedTop") {Source = annotation});
            annotation.SetBinding(MarginProperty, multibinding);
            annotation.SetBinding(WidthProperty, new Binding("ResolvedWidth") {Source = annotation});
            annotation.SetBinding(HeightProperty, new Binding("ResolvedHeight") {Source = annotation});
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var annotation = item as Annotation;
            if (annotation != null)
            {
                annotation.PropertyChanged -= OnAnnotationPropertyChanged;
            }
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Resolved positions depend on the current size. They are refreshed before the base
            // arrange places the children, so the bound margins are current for this pass.
            foreach (Annotation annotation in Items)
            {
                annotation.RecalculatePosition();
            }

            return base.ArrangeOverride(arrangeBounds);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            foreach (Annotation annotation in Items)
            {
                annotation.RecalculatePosition();
            }

            base.OnRenderSizeChanged(sizeInfo);
        }

        private void OnAnnotationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }

        private static void OnAnnotationsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var presenter = sender as AnnotationsPresenter;
            if (e.NewValue != null && presenter != null)
            {
                // A separate ListCollectionView per presenter lets several presenters share one
                // Annotations collection while each filters to its own layer.
                var view = new ListCollectionView((IList) e.NewValue) {Filter = presenter.FilterAnnotations};
                presenter.ItemsSource = view;
            }
        }

        private bool FilterAnnotations(object item)
        {
            var annotation = item as Annotation;
            // Non-Annotation items and annotations on other layers are left out.
            return annotation != null && annotation.Layer == Layer;
        }
    }
}
