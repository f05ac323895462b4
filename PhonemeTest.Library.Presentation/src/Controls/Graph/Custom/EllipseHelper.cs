/*
 * Computes the two points where lines from an outside point touch a circle, by intersecting the
 * circle with a second circle centred on the outside point whose radius is the tangent length.
 */
using System;
using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom
{
    public static class EllipseHelper
    {
        /// <summary>
        /// Returns false with both points at (-1, -1) when the outside point lies strictly inside
        /// the circle. Example: centre (0,0), radius 3, outside point (5,0): dsq 25, tangent length
        /// sqrt(25-9) = 4, and the intersection yields (1.8, -2.4) and (1.8, 2.4).
        /// </summary>
        public static bool FindTangents(Point center, double radius, Point externalPoint, out Point pt1, out Point pt2)
        {
            var dx0 = center.X - externalPoint.X;
            var dy0 = center.Y - externalPoint.Y;

            var dsq = dx0 * dx0 + dy0 * dy0;
            if (dsq < radius * radius)
            {
                //point lies inside the circle
                pt1 = new Point(-1, -1);
                pt2 = new Point(-1, -1);
                return false;
            }

            // Radius and tangent meet at a right angle, so the tangent length follows from
            // Pythagoras; a point exactly on the circle gives 0 and both results collapse onto
            // that point.
            var arcRadius = Math.Sqrt(dsq - radius * radius);

            FindCircleCircleIntersections(
                center.X, center.Y, radius,
                externalPoint.X, externalPoint.Y, arcRadius,
                out pt1, out pt2);

            return true;
        }

        // Find the points where the two circles intersect.
        private static void FindCircleCircleIntersections(
            double cx0, double cy0, double radius0,
            double cx1, double cy1, double radius1,
            out Point intersection1, out Point intersection2)
        {
            // Find the distance between the centers.
            var dx = cx0 - cx1;
            var dy = cy0 - cy1;
            var dist = Math.Sqrt(dx * dx + dy * dy);

            // See how many solutions there are.
            if (dist > radius0 + radius1)
            {
                // No solutions, the circles are too far apart.
                intersection1 = new Point(double.NaN, double.NaN);
                intersection2 = new Point(double.NaN, double.NaN);
                return;
            }

            if (dist < Math.Abs(radius0 - radius1))
            {
                // No solutions, one circle contains the other.
                intersection1 = new Point(double.NaN, double.NaN);
                intersection2 = new Point(double.NaN, double.NaN);
                return;
            }

            if ((dist == 0) && (radius0 == radius1))
            {
                // No solutions, the circles coincide.
                intersection1 = new Point(double.NaN, double.NaN);
                intersection2 = new Point(double.NaN, double.NaN);
                return;
            }

            // Find a and h.
            var a = (radius0 * radius0 -
                     radius1 * radius1 + dist * dist) / (2 * dist);
            // a is the distance from the first centre to the chord midpoint P2 along the line of
            // centres and h is half the chord; in the example above a = (9-16+25)/10 = 1.8, so h =
            // sqrt(9-3.24) = 2.4.
            var h = Math.Sqrt(radius0 * radius0 - a * a);

            // Find P2.
            var cx2 = cx0 + a * (cx1 - cx0) / dist;
            var cy2 = cy0 + a * (cy1 - cy0) / dist;

            // Get the points P3.
            var intersectionx1 = (float)(cx2 + h * (cy1 - cy0) / dist);
            var intersectiony1 = (float)(cy2 - h * (cx1 - cx0) / dist);
            intersection1 = new Point(intersectionx1, intersectiony1);

            var intersectionx2 = (float)(cx2 - h * (cy1 - cy0) / dist);
            var intersectiony2 = (float)(cy2 + h * (cx1 - cx0) / dist);
            intersection2 = new Point(intersectionx2, intersectiony2);
        }
    }
}
