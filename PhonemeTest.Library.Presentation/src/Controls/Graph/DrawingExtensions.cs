/*
 * Static WPF drawing helpers that each work alone, with no shared state: they shrink a rect by a
 * thickness, take the larger of two sizes, find a rect's center, build frozen pens, shift a solid
 * brush's brightness, and draw a rectangle with individually rounded corners on a DrawingContext.
 * The rounded rectangle helper builds a StreamGeometry path of four lines and four quarter arcs
 * and hands it to DrawGeometry, after clamping the corner radii so that opposite corners never
 * overlap.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    /// <summary>
    /// Drawing extensions
    /// </summary>
    public static class DrawingExtensions
    {
        /// <summary>
        /// Subtracts a <see cref="Thickness"/> from a <see cref="Rect"/>.
        /// </summary>
        /// <param name="outer"></param>
        /// <param name="subtrahend"></param>
        /// <returns></returns>
        public static Rect Subtract(this Rect outer, Thickness subtrahend)
        {
            // Each side moves inward by its thickness, for example Rect(0,0,100,50) minus
            // Thickness(10,5,10,5) gives Rect(10,5,80,40); a thickness larger than the rect makes
            // the width or height negative, which the Rect constructor rejects with an exception.
            return new Rect(outer.Left + subtrahend.Left, outer.Top + subtrahend.Top, outer.Width - (subtrahend.Left + subtrahend.Right), outer.Height - (subtrahend.Top + subtrahend.Bottom));
        }

        /// <summary>
        /// Extends two sizes so the every attribute will be the larger of the two.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>A new <see cref="Size"/> object</returns>
        public static Size Extend(this Size a, Size b)
        {
            // Width and height are compared independently, so (100,20) and (50,40) give (100,40).
            return new Size(Math.Max(a.Width, b.Width), Math.Max(a.Height, b.Height));
        }

        /// <summary>
        /// Finds the center of a <see cref="Rect"/>.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns>The center <see cref="Point"/></returns>
        public static Point Center(this Rect rect)
        {
            // Half the size is added to the top-left corner, so Rect(10,20,100,50) gives
            // Point(60,45).
            return new Point(rect.Left + rect.Width / 2d, rect.Top + rect.Height / 2d);
        }

        /// <summary>
        /// Reteturns a new <see cref="Pen"/> object and freezes it so it can be used as much as you want.
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="thickness"></param>
        /// <returns></returns>
        public static Pen GetFrozenPen(this Brush brush, double thickness)
        {
            var result = new Pen(brush, thickness);
            // A frozen pen can no longer be changed, can be shared across threads and needs no
            // change tracking when it is rendered repeatedly.
            result.Freeze();
            return result;
        }

        public static SolidColorBrush ChangeBrightness(this SolidColorBrush brush, int amount)
        {
            // The same amount is added to every channel, so a negative amount darkens; the sums
            // are kept in int so they can pass 255 or go below 0 before clamping.
            int red = brush.Color.R + amount;
            int green = brush.Color.G + amount;
            int blue = brush.Color.B + amount;

            // Channels are clamped to the byte range, so R=250 with amount 10 gives 260, which
            // becomes 255.
            if (red > 255) red = 255;
            if (green > 255) green = 255;
            if (blue > 255) blue = 255;

            if (red < 0) red = 0;
            if (green < 0) green = 0;
            if (blue < 0) blue = 0;

            // Alpha is always set to 255 here, whatever the alpha of the source brush was.
            return
                new SolidColorBrush(
                    Color.FromArgb((byte)255, (byte)red, (byte)green, (byte)blue));
        }

        /// <summary>
        /// DrawRoundedRectangle method for DrawingContext that takes CornerRadius as parameter.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="brush"></param>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        public static void DrawRoundedRectangle(this DrawingContext dc, Brush brush, Pen pen, Rect rect,
            CornerRadius cornerRadius)
        {
            var streamGeometry = new StreamGeometry();
            using (StreamGeometryContext stream = streamGeometry.Open())
            {
                // Line and arc segments are stroked only when a pen is given, so without a pen
                // only the fill is drawn.
                bool close = pen != null;
                // The first pass fits the radii to the height, comparing each corner with the
                // other corner on the same side; for example, with height 10 and
                // TopLeft=BottomLeft=8, the sum 16 exceeds 10, so both become min(8,5)=5.
                double topLeftRadius = rect.Height < cornerRadius.TopLeft + cornerRadius.BottomLeft
                    ? Math.Min(cornerRadius.TopLeft, rect.Height/2)
                    : cornerRadius.TopLeft;
                double topRightRadius = rect.Height < cornerRadius.TopRight + cornerRadius.BottomRight
                    ? Math.Min(cornerRadius.TopRight, rect.Height/2)
                    : cornerRadius.TopRight;
                double bottomLeftRadius = rect.Height < cornerRadius.TopLeft + cornerRadius.BottomLeft
                    ? Math.Min(cornerRadius.BottomLeft, rect.Height/2)
                    : cornerRadius.BottomLeft;
                double bottomRightRadius = rect.Height < cornerRadius.TopRight + cornerRadius.BottomRight
                    ? Math.Min(cornerRadius.BottomRight, rect.Height/2)
                    : cornerRadius.BottomRight;

                // The second pass applies the same rule to the width, comparing top-left with
                // top-right and bottom-left with bottom-right, using the radii already fitted to
                // the height.
                double tl = rect.Width < topLeftRadius + topRightRadius
                    ? Math.Min(topLeftRadius, rect.Width/2)
                    : topLeftRadius;
                double tr = rect.Width < topLeftRadius + topRightRadius
                    ? Math.Min(topRightRadius, rect.Width/2)
                    : topRightRadius;
                double bl = rect.Width < bottomLeftRadius + bottomRightRadius
                    ? Math.Min(bottomLeftRadius, rect.Width/2)
                    : bottomLeftRadius;
                double br = rect.Width < bottomLeftRadius + bottomRightRadius
                    ? Math.Min(bottomRightRadius, rect.Width/2)
                    : bottomRightRadius;

                // The figure starts on the left edge just below the top-left corner and runs
                // clockwise through each corner; it is filled only when a brush is given and is
                // always closed.
                stream.BeginFigure(rect.TopLeft + new Vector(0, tl), brush != null, true);
                stream.ArcTo(new Point(rect.TopLeft.X + tl, rect.TopLeft.Y), new Size(tl, tl), 90, false,
                    SweepDirection.Clockwise, close, true);
                stream.LineTo(rect.TopRight - new Vector(tr, 0), close, true);
                stream.ArcTo(new Point(rect.TopRight.X, rect.TopRight.Y + tr), new Size(tr, tr), 90, false,
                    SweepDirection.Clockwise, close, true);
                stream.LineTo(rect.BottomRight - new Vector(0, br), close, true);
                stream.ArcTo(new Point(rect.BottomRight.X - br, rect.BottomRight.Y), new Size(br, br), 90, false,
                    SweepDirection.Clockwise, close, true);
                stream.LineTo(rect.BottomLeft + new Vector(bl, 0), close, true);
                stream.ArcTo(new Point(rect.BottomLeft.X, rect.BottomLeft.Y - bl), new Size(bl, bl), 90, false,
                    SweepDirection.Clockwise, close, true);
                stream.Close();
            }
            // DrawGeometry accepts the null brush or null pen that the flags above allow for.
            dc.DrawGeometry(brush, pen, streamGeometry);
        }
    }
}
