/*
 * Builds the outline geometry of a popup border from properties of its templated parent, as a
 * one-way binding inside a control template. The constructor makes the object its own converter
 * and attaches seven bindings to the templated parent, and the order of those bindings fixes the
 * indices that Convert reads. Convert unboxes placement, size, nose size, border type and shift.
 * It then returns either a plain rounded rectangle or, through BuildTriOutline, one closed figure:
 * a rounded body with a triangular nose on the side the placement names. Whenever a bound property
 * changes, the MultiBinding calls Convert again and a new geometry replaces the old one.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.PopupContentControl
{
    public sealed class PopupBorderPlacementToGeometryBinding : MultiBinding, IMultiValueConverter
    {
        /// <summary>
        /// Each binding below reads a property of the templated parent, so it resolves only inside
        /// a control template whose templated parent owns that property. The Binding instances are
        /// static and shared by every instance of this class.
        /// </summary>
        private static readonly Binding UsedPlacementBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.UsedPlacementProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };

        /// <summary>
        /// Rendered width of the templated parent. It is 0 until the first layout pass, so an early
        /// conversion can produce points with negative coordinates, such as width - cornerRadius =
        /// -2.8.
        /// </summary>
        private static readonly Binding ActualWidthBinding = new Binding
        {
            Path = new PropertyPath(FrameworkElement.ActualWidthProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };

        /// <summary>
        /// Rendered height, used like the width for the vertical extent of the outline.
        /// </summary>
        private static readonly Binding ActualHeightBinding = new Binding
        {
            Path = new PropertyPath(FrameworkElement.ActualHeightProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };

        /// <summary>
        /// Nose size on the horizontal axis; what it means depends on the placement, as traced in
        /// BuildTriOutline.
        /// </summary>
        private static readonly Binding BorderNoseWidthBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.BorderNoseWidthProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };

        /// <summary>
        /// Nose size on the vertical axis; for left and right noses it is half the base, for top
        /// and bottom noses it is the depth.
        /// </summary>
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

        /// <summary>
        /// Multiplied by the edge length in the Bottom, Top, Right and Left cases to place the nose
        /// tip, so 0.5 centres the nose; the corner placements ignore it.
        /// </summary>
        private static readonly Binding ShiftValueBinding = new Binding
        {
            Path = new PropertyPath(PopupBorder.ShiftValueProperty),
            RelativeSource = RelativeSource.TemplatedParent
        };

        /// <summary>
        /// Both constants are passed to two kinds of calls. In BeginFigure they fill the figure and
        /// close it back to its start point. In LineTo and BezierTo they make each segment stroked
        /// with a smooth join.
        /// </summary>
        private const bool IsStroked = true;
        private const bool IsSmooth = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupBorderPlacementToGeometryBinding"/> class.
        /// </summary>
        public PopupBorderPlacementToGeometryBinding()
        {
            // The same instance is both the MultiBinding and the converter that combines its
            // values.
            Converter = this;
            // The order of these Add calls fixes the value indices in Convert: 0 placement, 1
            // width, 2 height, 3 nose width, 4 nose height, 5 type, 6 shift. Reordering them
            // without changing Convert breaks the casts.
            Bindings.Add(UsedPlacementBinding);
            Bindings.Add(ActualWidthBinding);
            Bindings.Add(ActualHeightBinding);
            Bindings.Add(BorderNoseWidthBinding);
            Bindings.Add(BorderNoseHeightBinding);
            Bindings.Add(TypeBinding);
            Bindings.Add(ShiftValueBinding);
        }

        /// <summary>
        /// Converts the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each value is unboxed straight to its exact type. A source that has not produced
            // such a value yet, for example DependencyProperty.UnsetValue, throws
            // InvalidCastException here.
            var placement = (ContextualPlacement)values[0];
            var width = (double)values[1];
            var height = (double)values[2];

            var noseWidth = (double)values[3];
            var noseHeight = (double)values[4];

            var getType = (PopupBorder.BorderType)values[5];
            var shift = (double)values[6];

            // One corner radius, in device-independent units, used for both the nose outline and
            // the plain rectangle.
            const double radius = 2.8;
            // Only the border type whose underlying value is 0, the enum's default, gets the
            // outline with a nose; every other type gets the rounded rectangle.
            if (getType == default(PopupBorder.BorderType))
            {
                return BuildTriOutline(noseWidth, noseHeight, width, height, radius, shift, placement);
            }

            // Rectangle from the origin to (width, height) with both corner radii 2.8; placement,
            // nose size and shift have no effect on this shape.
            return new RectangleGeometry(new Rect(default(Point), new Point(width, height)), radius, radius);
        }

        /// <summary>
        /// Not supported
        /// convert back to multiple source
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // A geometry cannot be split back into its seven sources, so this binding works only
            // one way.
            throw new NotSupportedException("Not supported");
        }

        /// <summary>
        /// Draws one closed figure clockwise around a width by height box. The body is inset by the
        /// nose size on the nose side and has corners rounded by cornerRadius. The Bottom, Top,
        /// Right and Left cases put the nose tip at shift times the edge length. The corner cases
        /// put the tip on or near a corner of the box and leave that corner unrounded. A placement
        /// with no case leaves the geometry empty.
        /// </summary>
        private static StreamGeometry BuildTriOutline(double noseWidth, double noseHeight, 
            double width, double height, double cornerRadius, double shift, ContextualPlacement placement)
        {
            // ContextualPlacement - represents the exact direction of the popup displaying at the page
            var streamGeometry = new StreamGeometry();
            // Each case opens the geometry once. Closing the context at the end of its using block
            // commits the path to the geometry.
            switch (placement)
            {
                // Popup below its target: the body starts at y = noseHeight and the nose points up
                // to (width * shift, 0). Example: width 200, shift 0.5 and noseWidth 8 give a base
                // from x 92 to 108 and a tip at x 100, so noseWidth here is half the width of the
                // base.
                case ContextualPlacement.Bottom:
                    using (var context = streamGeometry.Open())
                    {
                        // Starts just right of the top-left corner; the last BezierTo of this case
                        // rounds that corner back to this point.
                        context.BeginFigure(new Point(cornerRadius, noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width * shift - noseWidth, noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width * shift, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width * shift + noseWidth, noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - cornerRadius, noseHeight), IsStroked, IsSmooth);
                        // The first control point equals the current point and the second is the
                        // box corner, so the curve bends through the corner and ends cornerRadius
                        // along the next edge. Every other BezierTo rounds its corner the same
                        // way.
                        context.BezierTo(new Point(width - cornerRadius, noseHeight), new Point(width, noseHeight),
                            new Point(width, noseHeight + cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius), new Point(width, height),
                            new Point(width - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height), new Point(0, height),
                            new Point(0, height - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius + noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius + noseHeight), new Point(0, noseHeight),
                            new Point(cornerRadius, noseHeight), IsStroked, IsSmooth);
                    }
                    break;
                // Nose tip at the top-right corner (width, 0). The top edge runs to width -
                // noseWidth and rises to the tip, then the right edge drops straight from the tip,
                // so that corner is not rounded.
                case ContextualPlacement.BottomLeft:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - noseWidth, noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width, 0), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius), new Point(width, height),
                            new Point(width - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height), new Point(0, height),
                            new Point(0, height - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius + noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius + noseHeight), new Point(0, noseHeight),
                            new Point(cornerRadius, noseHeight), IsStroked, IsSmooth);
                    }
                    break;
                // Mirror of BottomLeft with the tip at (0, 0): the figure starts at the tip, and
                // the final LineTo climbs the unrounded left edge back to it.
                case ContextualPlacement.BottomRight:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(0, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(noseWidth, noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - cornerRadius, noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, noseHeight), new Point(width, noseHeight),
                            new Point(width, noseHeight + cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius), new Point(width, height),
                            new Point(width - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height), new Point(0, height),
                            new Point(0, height - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Popup to the right of its target: the body starts at x = noseWidth and the nose
                // points left to (0, shift * height). Here noseWidth is the nose's depth and
                // noseHeight is half its base, the reverse of the top and bottom cases. With
                // height 100, shift 0.5 and noseHeight 6, the base runs from y 44 to 56.
                case ContextualPlacement.Right:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius + noseWidth, 0), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, 0), new Point(width, 0),
                            new Point(width, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius), new Point(width, height),
                            new Point(width - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius + noseWidth, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius + noseWidth, height), new Point(noseWidth, height),
                            new Point(noseWidth, height - cornerRadius), IsStroked, IsSmooth);

                        // The left edge is traced upward, so the lower base point comes before the
                        // tip.
                        context.LineTo(new Point(noseWidth, shift * height + noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(0, shift * height), IsStroked, IsSmooth);
                        context.LineTo(new Point(noseWidth, shift * height - noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(noseWidth, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(noseWidth, cornerRadius), new Point(noseWidth, 0),
                            new Point(noseWidth + cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Nose tip at the bottom-left corner (0, height). The bottom edge runs straight to
                // it with no rounding, then the upper side of the nose rises to (noseWidth, height
                // - noseHeight) before the left edge continues up.
                case ContextualPlacement.RightTop:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius + noseWidth, 0), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, 0), new Point(width, 0),
                            new Point(width, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius), new Point(width, height),
                            new Point(width - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, height), IsStroked, IsSmooth);
                        context.LineTo(new Point(noseWidth, height - noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(noseWidth, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(noseWidth, cornerRadius), new Point(noseWidth, 0),
                            new Point(noseWidth + cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Tip at (0, noseHeight + cornerRadius), near the top-left, with its base on x =
                // noseWidth from y = cornerRadius to 2 * noseHeight + cornerRadius, so the tip
                // sits at the middle of the base. The figure starts at the tip and first draws the
                // upper side of the nose.
                case ContextualPlacement.RightBottom:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(0, noseHeight + cornerRadius), IsStroked, IsSmooth);
                        context.LineTo(new Point(noseWidth, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(noseWidth, cornerRadius), new Point(noseWidth, 0),
                            new Point(noseWidth + cornerRadius, 0), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, 0), new Point(width, 0),
                            new Point(width, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius), new Point(width, height),
                            new Point(width - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(noseWidth + cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(noseWidth + cornerRadius, height), new Point(noseWidth, height),
                            new Point(noseWidth, height - cornerRadius), IsStroked, IsSmooth);
                        // The figure ends at the lower base point, and closing the figure draws
                        // the last side of the nose back to the tip.
                        context.LineTo(new Point(noseWidth, 2 * noseHeight + cornerRadius), IsStroked, IsSmooth);
                    }
                    break;
                // Mirror of Right: the body ends at x = width - noseWidth and the nose points
                // right to (width, shift * height). The edge is traced downward, so the upper base
                // point comes first.
                case ContextualPlacement.Left:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - cornerRadius - noseWidth, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius - noseWidth, 0),
                            new Point(width - noseWidth, 0),
                            new Point(width - noseWidth, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - noseWidth, shift * height - noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width, shift * height), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - noseWidth, shift * height + noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - noseWidth, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - noseWidth, height - cornerRadius),
                            new Point(width - noseWidth, height),
                            new Point(width - noseWidth - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height),
                            new Point(0, height),
                            new Point(0, height - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius),
                            new Point(0, 0),
                            new Point(cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Tip at the bottom-right corner (width, height). The right edge goes down to
                // height - noseHeight and out to the tip, then the bottom edge runs straight left,
                // leaving that corner unrounded.
                case ContextualPlacement.LeftTop:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - cornerRadius - noseWidth, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius - noseWidth, 0),
                            new Point(width - noseWidth, 0),
                            new Point(width - noseWidth, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - noseWidth, height - noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height),
                            new Point(0, height),
                            new Point(0, height - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius),
                            new Point(0, 0),
                            new Point(cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Tip at (width, noseHeight + cornerRadius), with its base on x = width -
                // noseWidth from y = cornerRadius to 2 * noseHeight + cornerRadius. This mirrors
                // RightBottom, but both sides of the nose are drawn explicitly.
                case ContextualPlacement.LeftBottom:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - noseWidth - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - noseWidth - cornerRadius, 0),
                            new Point(width - noseWidth, 0),
                            new Point(width - noseWidth, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, noseHeight + cornerRadius), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - noseWidth, 2 * noseHeight + cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width - noseWidth, height - cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - noseWidth, height - cornerRadius),
                            new Point(width - noseWidth, height),
                            new Point(width - noseWidth - cornerRadius, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height),
                            new Point(0, height),
                            new Point(0, height - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius),
                            new Point(0, 0),
                            new Point(cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Popup above its target: the body ends at y = height - noseHeight and the nose
                // points down to (width * shift, height). The bottom edge is traced right to left,
                // so the right base point comes first.
                case ContextualPlacement.Top:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, 0), new Point(width, 0),
                            new Point(width, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius - noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius - noseHeight),
                            new Point(width, height - noseHeight),
                            new Point(width - cornerRadius, height - noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(width * shift + noseWidth, height - noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(width * shift, height), IsStroked, IsSmooth);
                        context.LineTo(new Point(width * shift - noseWidth, height - noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height - noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height - noseHeight),
                            new Point(0, height - noseHeight),
                            new Point(0, height - noseHeight - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius), new Point(0, 0),
                            new Point(cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Tip at the bottom-right corner (width, height). The right edge drops straight
                // from the top-right rounding to the tip, then returns to the body's bottom edge
                // at width - noseWidth.
                case ContextualPlacement.TopLeft:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, 0), new Point(width, 0),
                            new Point(width, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - noseWidth, height - noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(cornerRadius, height - noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(cornerRadius, height - noseHeight),
                            new Point(0, height - noseHeight),
                            new Point(0, height - noseHeight - cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius), new Point(0, 0),
                            new Point(cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
                // Tip at the bottom-left corner (0, height). The body's bottom edge runs left to x
                // = noseWidth and then to the tip, and the left edge rises straight from there.
                case ContextualPlacement.TopRight:
                    using (var context = streamGeometry.Open())
                    {
                        context.BeginFigure(new Point(cornerRadius, 0), IsStroked, IsSmooth);
                        context.LineTo(new Point(width - cornerRadius, 0), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width - cornerRadius, 0), new Point(width, 0),
                            new Point(width, cornerRadius), IsStroked, IsSmooth);

                        context.LineTo(new Point(width, height - cornerRadius - noseHeight), IsStroked, IsSmooth);
                        context.BezierTo(new Point(width, height - cornerRadius - noseHeight),
                            new Point(width, height - noseHeight),
                            new Point(width - cornerRadius, height - noseHeight), IsStroked, IsSmooth);

                        context.LineTo(new Point(noseWidth, height - noseHeight), IsStroked, IsSmooth);
                        context.LineTo(new Point(0, height), IsStroked, IsSmooth);

                        context.LineTo(new Point(0, cornerRadius), IsStroked, IsSmooth);
                        context.BezierTo(new Point(0, cornerRadius), new Point(0, 0),
                            new Point(cornerRadius, 0), IsStroked, IsSmooth);
                    }
                    break;
            }

            // Freezing makes the geometry read-only, which lets WPF skip change tracking and
            // allows use from other threads. An unmatched placement reaches this line too and
            // returns an empty frozen geometry.
            streamGeometry.Freeze();
            return streamGeometry;
        }
    }
}
