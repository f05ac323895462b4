/*
 * List view that turns clicks on grid column headers into a sort command, and moves a margin so
 * that an element follows horizontal scrolling. A header click is resolved to a binding path,
 * taken from the column's DisplayMemberBinding or else from a TextBlock binding in its cell
 * template. That path is sent to SortCommand with a direction that flips on each click of the same
 * header. The clicked header's direction and sorted flag are stored as attached properties, and
 * the previously sorted header is cleared through _lastSortedColumn.
 */
#region Imports

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

using Norlebex.Core;

#endregion

namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Very like a ListView, with the code to make it sortable.
    /// <Code>
    /// SortingListView is derived from <see cref="ListView"/>.
    /// sortedDirection : ListSortDirection property that is automatically assigned to the column header of the clicked column. 
    ///                   It can be used in combination with an converter to show the sorting arrow.
    /// </Code>
    /// </summary>
    public class SortingListView : ListView
    {
        #region Constants and Fields

        /// <summary>
        /// OnScrollChanged recomputes only Left; Top, Right and Bottom keep whatever value is set.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollOffsetMarginProperty =
            DependencyProperty.Register(
                "HorizontalScrollOffsetMargin",
                typeof(Thickness),
                typeof(SortingListView),
                new FrameworkPropertyMetadata(new Thickness(4.0, 0, 4.0, 0)));

        /// <summary>
        /// The delete and edit commands and their help texts are stored for binding only; this
        /// class never reads them.
        /// </summary>
        public static DependencyProperty DeleteItemCommandProperty = DependencyProperty.Register(
            "DeleteItemCommand",
            typeof(ICommand),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(null));

        public static DependencyProperty DeleteItemHelpTextProperty = DependencyProperty.Register(
            "DeleteItemHelpText",
            typeof(string),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(null));

        public static DependencyProperty EditItemCommandProperty = DependencyProperty.Register(
            "EditItemCommand",
            typeof(ICommand),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(null));

        public static DependencyProperty EditItemHelpTextProperty = DependencyProperty.Register(
            "EditItemHelpText",
            typeof(string),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(null));

        public static DependencyProperty SortCommandProperty = DependencyProperty.Register(
            "SortCommand",
            typeof(ICommand),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Attached to column headers. The default of Ascending means a header that was never
        /// clicked sorts Descending on its first click.
        /// </summary>
        public static readonly DependencyProperty SortedDirectionProperty = DependencyProperty.RegisterAttached(
            "SortedDirection",
            typeof(ListSortDirection),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(ListSortDirection.Ascending));

        /// <summary>
        /// Attached to column headers. ClickedHandler sets it on the header it just sorted and
        /// clears it on the header sorted before.
        /// </summary>
        public static readonly DependencyProperty IsColumnSortedProperty = DependencyProperty.RegisterAttached(
            "IsColumnSorted",
            typeof(bool),
            typeof(SortingListView),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Holds the last sorted column.
        /// </summary>
        private GridViewColumnHeader _lastSortedColumn;

        #endregion

        #region Constructors and Destructors

        public SortingListView()
        {
            // handledEventsToo is true, so header clicks and inner scroll changes still arrive
            // after a control along the route marks them handled.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ClickedHandler), true);
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged), true);
        }

        #endregion

        #region Public Properties

        public Thickness HorizontalScrollOffsetMargin
        {
            get
            {
                return (Thickness)GetValue(HorizontalScrollOffsetMarginProperty);
            }

            set
            {
                SetValue(HorizontalScrollOffsetMarginProperty, value);
            }
        }

        public ICommand DeleteItemCommand
        {
            get
            {
                return GetValue(DeleteItemCommandProperty) as ICommand;
            }

            set
            {
                SetValue(DeleteItemCommandProperty, value);
            }
        }

        public string DeleteItemHelpText
        {
            get
            {
                return (string)GetValue(DeleteItemHelpTextProperty);
            }

            set
            {
                SetValue(DeleteItemHelpTextProperty, value);
            }
        }

        public ICommand EditItemCommand
        {
            get
            {
                return GetValue(EditItemCommandProperty) as ICommand;
            }

            set
            {
                SetValue(EditItemCommandProperty, value);
            }
        }

        public string EditItemHelpText
        {
            get
            {
                return (string)GetValue(EditItemHelpTextProperty);
            }

            set
            {
                SetValue(EditItemHelpTextProperty, value);
            }
        }

        public ICommand SortCommand
        {
            get
            {
                return GetValue(SortCommandProperty) as ICommand;
            }

            set
            {
                SetValue(SortCommandProperty, value);
            }
        }

        public static ListSortDirection GetSortedDirection(UIElement element)
        {
            Guard.ArgumentNotNull(element, "element");
            return (ListSortDirection)element.GetValue(SortedDirectionProperty);
        }

        public static void SetSortedDirection(UIElement element, ListSortDirection sortedDirection)
        {
            Guard.ArgumentNotNull(element, "element");
            element.SetValue(SortedDirectionProperty, sortedDirection);
        }

        public static bool GetIsColumnSorted(UIElement element)
        {
            Guard.ArgumentNotNull(element, "element");
            return (bool)element.GetValue(IsColumnSortedProperty);
        }

        public static void SetIsColumnSorted(UIElement element, bool sorted)
        {
            Guard.ArgumentNotNull(element, "element");
            element.SetValue(IsColumnSortedProperty, sorted);
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="Binding"/> the given column header is bound to.
        /// </summary>
        /// <param name="header">header to check for binding</param>
        /// <returns><see cref="Binding"/> on success; null otherwise</returns>
        protected virtual Binding GetColumnBinding(GridViewColumnHeader header)
        {
            var binding = header.Column.DisplayMemberBinding as Binding;

            if (binding == null)
            {
                // Without a DisplayMemberBinding, one instance of the cell template is built and
                // searched with TreeHelper for a binding on TextBlock.Text. A column whose
                // template has no such binding yields null and cannot be sorted.
                DataTemplate template = header.Column.CellTemplate;
                if (template != null)
                {
                    var loaded = template.LoadContent() as FrameworkElement;
                    if (loaded != null)
                    {
                        BindingExpression expression = TreeHelper.FindBindingExpression(
                            loaded,
                            TextBlock.TextProperty);
                        if (expression != null)
                        {
                            binding = expression.ParentBinding;
                        }
                    }
                }
            }

            return binding;
        }

        /// <summary>
        /// Contains the reaction on clicking a header. Column should be bound to some field.
        /// </summary>
        /// <param name="sender">clicked sorting control</param>
        /// <param name="e">clicking event args</param>
        public void ClickedHandler(object sender, RoutedEventArgs e)
        {
            // The handler is attached to this list view, so sender is the view. OriginalSource is
            // the header, because GridViewColumnHeader raises ButtonBase.Click.
            var view = sender as SortingListView;
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null && headerClicked.Column != null && view != null && view.SortCommand != null)
            {
                Binding binding = GetColumnBinding(headerClicked);
                if (binding == null)
                {
                    return;
                }

                // CanExecute is asked with Ascending, before the real direction is chosen below.
                var sortParameter = new SortColumnParameter()
                {
                    Header = binding.Path.Path,
                    Direction = ListSortDirection.Ascending,
                };

                // Padding headers fill the space to the right of the last column and never trigger
                // a sort.
                if (view.SortCommand.CanExecute(sortParameter) &&
                    headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    // Flips the stored direction. A fresh header stores Ascending, so successive
                    // clicks give Descending, Ascending, Descending.
                    ListSortDirection direction = (GetSortedDirection(headerClicked) != ListSortDirection.Descending)
                                                      ? ListSortDirection.Descending
                                                      : ListSortDirection.Ascending;

                    sortParameter.Direction = direction;

                    view.SortCommand.Execute(sortParameter);

                    // The earlier header loses its sorted flag before the new one gains it. Its
                    // stored direction stays, so clicking it again continues its own toggle.
                    if (_lastSortedColumn != null)
                    {
                        SetIsColumnSorted(_lastSortedColumn, false);
                    }

                    _lastSortedColumn = headerClicked;
                    SetIsColumnSorted(_lastSortedColumn, true);
                    SetSortedDirection(headerClicked, direction);
                }
            }
        }

        /// <summary>
        /// Example with extent 800 and viewport 500: at offset 100, Left = 500 - 60 + 100 = 540. At
        /// offset 300 the value 740 reaches 800 - 61 = 739, so Left is capped at 736. With no
        /// horizontal overflow, offset 0 and a 500 viewport, Left = 500 - 64 = 436.
        /// </summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // link the scrollbar to the text shown on bottom of the list
            Thickness margin = HorizontalScrollOffsetMargin;
            if (e.ExtentWidth > e.ViewportWidth)
            {
                // 'Control Bar' width = 60
                margin.Left = e.ViewportWidth - 60 + e.HorizontalOffset;
                if (margin.Left >= e.ExtentWidth - 61)
                {
                    // 'Control Bar' width = 60 + some distance from the scrollbar ~ 3
                    margin.Left = e.ExtentWidth - 61 - 3;
                }
            }
            else
            {
                // * with 'Control Bar' width = 60 and some distance from the scroll bar * is ~ 64
                margin.Left = e.ViewportWidth - 64 + e.HorizontalOffset;
            }

            // Thickness is a struct, so the local copy is changed and then written back through
            // the property to take effect.
            HorizontalScrollOffsetMargin = margin;
        }

        #region Fields

        /// <summary>
        /// Argument passed to SortCommand. Header holds the column's binding path, not its display
        /// text.
        /// </summary>
        public class SortColumnParameter
        {
            #region Public Properties
            public IEnumerable<SortDescription> ToSortDescriptions()
            {
                // Gives a single SortDescription, ready to be added to a collection view's
                // SortDescriptions.
                return new[] { new SortDescription(this.Header, this.Direction) };
            }
            public ListSortDirection Direction
            {
                get;
                set;
            }

            public string Header
            {
                get;
                set;
            }

            #endregion
        }
        #endregion
    }
}
