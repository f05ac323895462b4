/*
 * An invisible element that watches an IDataRefresh source and asks it to reload data when its
 * IsDataRefreshRequired flag is set. Assigning DataRefresh moves the PropertyChanged subscription
 * from the old source to the new one. A relevant change invalidates the element's visual; the next
 * render pass posts a dispatcher callback, and that callback calls RefreshData if the flag is
 * still set. Because refreshing waits for this element to render, data reloads only as part of a
 * render cycle of the containing view.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Common;


namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Helper element to refresh data of the containing presenter which have <see cref="IDataRefresh"/> interface declared
    /// </summary>
    public class DataRefreshTriggerControl : FrameworkElement
    {
        #region DataRefresh Property
        /// <summary>
        /// Backing field of <see cref="DataRefresh"/>.
        /// </summary>
        public static readonly DependencyProperty DataRefreshProperty =
          DependencyProperty.Register("DataRefresh", typeof(IDataRefresh), typeof(DataRefreshTriggerControl), new PropertyMetadata(null, OnDataRefreshChanged));

        /// <summary>
        /// Element providing the data to be refreshed
        /// </summary>
        public IDataRefresh DataRefresh { get { return (IDataRefresh)GetValue(DataRefreshProperty); } set { SetValue(DataRefreshProperty, value); } }

        /// <summary>
        /// Static callback required by the property metadata; it forwards the old and new sources
        /// to the instance method.
        /// </summary>
        private static void OnDataRefreshChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DataRefreshTriggerControl)sender).OnDataRefreshChanged(e.OldValue as IDataRefresh, e.NewValue as IDataRefresh);
        }
        #endregion // DataRefresh Property

        private void OnDataRefreshChanged(IDataRefresh oldDataRefresh, IDataRefresh newDataRefresh)
        {
            // Unsubscribing keeps a replaced source from invalidating this element later.
            if (oldDataRefresh != null)
                oldDataRefresh.PropertyChanged -= OnDataRefresh_PropertyChanged;

            if (newDataRefresh != null)
            {
                newDataRefresh.PropertyChanged += OnDataRefresh_PropertyChanged;
                // A new source that already needs a refresh is handled at once instead of waiting
                // for its next change notification.
                InvalidateIfDataRefreshRequired();
            }
        }

        private void OnDataRefresh_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // An empty or null property name is the INotifyPropertyChanged convention for all
            // properties changed, so it counts as a change of IsDataRefreshRequired.
            if (e.PropertyName == "IsDataRefreshRequired" || String.IsNullOrEmpty(e.PropertyName))
                InvalidateIfDataRefreshRequired();
        }

        private void InvalidateIfDataRefreshRequired()
        {
            var dataRefresh = DataRefresh;
            // Only schedules a render pass; the refresh itself happens later via OnRender.
            if (dataRefresh != null && dataRefresh.IsDataRefreshRequired)
                this.InvalidateVisual(); // TriggerDataRefreshIfRequired() is called in OnRender()
        }

        private void TriggerDataRefreshIfRequired()
        {
            // Trigger DataRefreshCommand instead of directly calling DataRefreshCommand.Execute() to avoid recursive call stack.
            // The refresh operation must be performed after current rendering pass.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                var dataRefresh = DataRefresh;
                // The flag is read again because the source may have been replaced or already
                // refreshed between posting and running the callback.
                if (dataRefresh != null && dataRefresh.IsDataRefreshRequired)
                    dataRefresh.RefreshData();
            }),
            DispatcherPriority.Loaded);
        }

        #region Implementation details

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Every render of this element posts a check, not only the ones it requested; the flag
            // test inside the callback stops needless refreshes.
            TriggerDataRefreshIfRequired();
            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Zero size keeps the element from taking any space in its container's layout.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return new Size(0, 0);
        }

        protected override IEnumerator LogicalChildren { get { yield break; } }

        /// <summary>
        /// With VisualChildrenCount at zero there is no valid index, so any call here is an error.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            throw new InvalidOperationException();
        }

        protected override int VisualChildrenCount { get { return 0; } }
        #endregion // Implementation details
    }
}
