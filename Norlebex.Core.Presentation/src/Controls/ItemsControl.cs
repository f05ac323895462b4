/*
 * An ItemsControl that wraps every item in a new ContentPresenter when AlwaysCreateItemsContainer
 * is true, even an item that is itself a UIElement. Otherwise it keeps the base container rules.
 * As in ExtendedListBox, item changes go to LogicalChildrenHelper after the base handling.
 */
namespace Norlebex.Core.Presentation.Controls
{
    using System.Collections;
    using System.Windows;

    public class ItemsControl : System.Windows.Controls.ItemsControl
    {
        /// <summary>
        /// Defaults to false, which leaves standard WPF container behaviour unchanged.
        /// </summary>
        public static readonly DependencyProperty AlwaysCreateItemsContainerProperty = DependencyProperty.Register("AlwaysCreateItemsContainer", typeof (bool), typeof (ItemsControl), new FrameworkPropertyMetadata(false));

        public bool AlwaysCreateItemsContainer
        {
            get { return (bool) GetValue(AlwaysCreateItemsContainerProperty); }
            set { SetValue(AlwaysCreateItemsContainerProperty, value); }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Returning false makes WPF ask GetContainerForItemOverride for a container, even for
            // an item that is already a UIElement.
            if (AlwaysCreateItemsContainer)
                return false;
            return base.IsItemItsOwnContainerOverride(item);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            if (AlwaysCreateItemsContainer)
                return new System.Windows.Controls.ContentPresenter();
            return base.GetContainerForItemOverride();
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            LogicalChildrenHelper.AddOrRemoveLogicalChildren(this, e, AddLogicalChild, RemoveLogicalChild);
        }
        protected override IEnumerator LogicalChildren
        {
            get { return LogicalChildrenHelper.GetLogicalChildren(this, base.LogicalChildren); }
        }
    }
}
