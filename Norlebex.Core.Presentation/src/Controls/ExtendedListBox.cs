/*
 * A ListBox subclass that adds three dependency properties and keeps the WPF logical tree in step
 * with its items. The three properties are an Orientation that defaults to Vertical, an untyped
 * Value1 and a Drawing named Image1. On each change to the items, the base handling runs first.
 * LogicalChildrenHelper then adds or removes logical children through this control's own methods,
 * and the same helper supplies the enumeration of logical children.
 */
namespace Norlebex.Core.Presentation.Controls
{
    using System.Collections;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;


    /// <summary>
    /// Needed for now to build UI using list boxes with dependency properties in the data templates
    /// </summary>
    public class ExtendedListBox: ListBox
    {
        public static readonly DependencyProperty OrientationProperty;
        public static readonly DependencyProperty Value1Property;
        public static readonly DependencyProperty Image1Property;

        static ExtendedListBox()
        {

            OrientationProperty = DependencyProperty.Register(
                    "Orientation",
                    typeof(Orientation),
                    typeof(ExtendedListBox),
                    new PropertyMetadata(Orientation.Vertical));

            // Value1 is registered without a change callback, so setting it only stores the value.
            // Image1 below is registered the same way.
            Value1Property = DependencyProperty.Register(
                "Value1",
                typeof(object),
                typeof(ExtendedListBox),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));

            Image1Property = DependencyProperty.Register(
                "Image1",
                typeof(Drawing),
                typeof(ExtendedListBox),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));

            // The default style is looked up by the ExtendedListBox key instead of ListBox's, so
            // the control's template comes from a style keyed to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExtendedListBox), new FrameworkPropertyMetadata(typeof(ExtendedListBox)));

        }
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public object Value1
        {
            get { return GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        public Drawing Image1
        {
            get { return (Drawing)GetValue(Image1Property); }
            set { SetValue(Image1Property, value); }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {            
            base.OnItemsChanged(e);
            // The protected AddLogicalChild and RemoveLogicalChild are passed as delegates so that
            // the helper can call them.
            LogicalChildrenHelper.AddOrRemoveLogicalChildren(this, e, AddLogicalChild, RemoveLogicalChild);
        }
        
        protected override IEnumerator LogicalChildren
        {
            // The base enumeration goes to the helper, and WPF walks whatever the helper returns.
            get { return LogicalChildrenHelper.GetLogicalChildren(this, base.LogicalChildren); }
        }

    }

}
