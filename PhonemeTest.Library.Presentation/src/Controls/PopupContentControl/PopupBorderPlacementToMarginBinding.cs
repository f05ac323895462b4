/*
 * Computes the margin that keeps a popup's content clear of the border's nose, so the content sits
 * inside the body drawn by PopupBorderPlacementToGeometryBinding. Like that class, it is a one-way
 * MultiBinding that acts as its own converter over properties of the templated parent. The order
 * of its Bindings.Add calls fixes the indices Convert reads.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.PopupContentControl
{
    /// <summary>
    ///     Converts popup's preset placement to a margin where popup's edge can be placed.
    /// </summary>
    public sealed class PopupBorderPlacementToMarginBinding : MultiBinding, IMultiValueConverter
    {
        /// <summary>
        /// Static bindings to the templated parent, shared by every instance of this converter.
        /// </summary>
        private static readonly Binding UsedPlacementBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.UsedPlacementProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };
        private static readonly Binding BorderNoseWidthBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.BorderNoseWidthProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };
        private static readonly Binding BorderNoseHeightBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.BorderNoseHeightProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };
        private static readonly Binding TypeBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.TypeProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };
        private static readonly Binding ShiftValueBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.ShiftValueProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };
        
        public PopupBorderPlacementToMarginBinding()
        {
            Converter = this;
            // The order of the Add calls fixes Convert's indices: 0 placement, 1 nose width, 2
            // nose height, 3 type, 4 shift.
            Bindings.Add(UsedPlacementBinding);
            Bindings.Add(BorderNoseWidthBinding);
            Bindings.Add(BorderNoseHeightBinding);
            Bindings.Add(TypeBinding);
            Bindings.Add(ShiftValueBinding);
        }

        /// <summary>
        ///     Converts several border data into a resulting margin the content should have.
        /// </summary>
        /// <param name="values">
        ///     <list type="bullet">
        ///         <item>
        ///             <description> Preset placement of content,</description>
        ///         </item>
        ///         <item>
        ///             <description> Nose width,</description>
        ///         </item>
        ///         <item>
        ///             <description> Nose height.</description>
        ///         </item>
        ///     </list>
        /// </param>
        /// <param name="targetType"> Type of target.</param>
        /// <param name="parameter"> Additional parameter.</param>
        /// <param name="culture"> Converting culture.</param>
        /// <returns> New margin of the content.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values are unboxed by index to exact types, so a source not yet holding such a value
            // throws InvalidCastException.
            var placement = (ContextualPlacement) values[0];
            var noseWidth = (double) values[1];
            var noseHeight = (double) values[2];

            var type = (PopupBorder.BorderType)values[3];
            // A Rectangle border has no nose, so the content gets no margin.
            if (type == PopupBorder.BorderType.Rectangle)
                return default(Thickness);

            // The margin matches the geometry's inset: top and bottom placements reserve
            // noseHeight on the nose side, and left and right placements reserve noseWidth.
            // Example: RightTop with noseWidth 10 gives Thickness(10, 0, 0, 0), matching a body
            // that starts at x = 10.
            switch (placement)
            {
                case ContextualPlacement.Bottom:
                case ContextualPlacement.BottomLeft:
                case ContextualPlacement.BottomRight:
                    return new Thickness(0, noseHeight, 0, 0);
                case ContextualPlacement.Right:
                case ContextualPlacement.RightTop:
                case ContextualPlacement.RightBottom:
                    return new Thickness(noseWidth, 0, 0, 0);
                case ContextualPlacement.Left:
                case ContextualPlacement.LeftTop:
                case ContextualPlacement.LeftBottom:
                    return new Thickness(0, 0, noseWidth, 0);
                case ContextualPlacement.Top:
                case ContextualPlacement.TopLeft:
                case ContextualPlacement.TopRight:
                    return new Thickness(0, 0, 0, noseHeight);
                // Any other placement value gets a zero margin on all sides.
                default:
                    return new Thickness(0);
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            // A margin cannot be split back into its sources, so this binding works only one way.
            throw new NotSupportedException();
        }
    }
}
