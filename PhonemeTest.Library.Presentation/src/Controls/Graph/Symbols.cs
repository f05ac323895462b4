/*
 * Defines a fixed catalogue of marker shapes. Each shape is a Symbol made from a name, a string in
 * WPF path markup and a brush; Cross passes a pen as well. Every shape except Empty lives in a
 * private static field that stays null until its property is first read. The getter then calls
 * LazyGet, which builds the Symbol once and returns the cached instance from then on. The All
 * iterator walks the shapes in a set order, so enumerating it to the end forces every one to be
 * created. Coordinates are centred on the origin, and y grows downward as in WPF.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Graph
{
    public static class Symbols
    {
        /// <summary>
        /// Cache fields for the lazily built shapes. Each stays null until its property is first
        /// read, and then holds the one instance that property returns from then on.
        /// </summary>
        private static Symbol _dot;
        private static Symbol _cross;

        private static Symbol _diamondEmpty;
        private static Symbol _diamondFilled;

        private static Symbol _squareEmpty;
        private static Symbol _squareFilled;

        private static Symbol _triangleEmpty;
        private static Symbol _triangleFilled;

        private static Symbol _bigDotEmpty;
        private static Symbol _bigDotFilled;


        /// <summary>
        /// Air-coupled shapes come in a Right set and a Left set of six: Regular, NoResponse,
        /// Unmeasurable and a masked form of each. The NoResponse and Unmeasurable variants reuse
        /// the base outline and add an arrow.
        /// </summary>
        private static Symbol _airCoupledRegularRight;
        private static Symbol _airCoupledNoResponseRight;
        private static Symbol _airCoupledUnmeasurableRight;
        private static Symbol _airCoupledMaskedRight;
        private static Symbol _airCoupledMaskedNoResponseRight;
        private static Symbol _airCoupledMaskedUnmeasurableRight;
        private static Symbol _airCoupledRegularLeft;
        private static Symbol _airCoupledNoResponseLeft;
        private static Symbol _airCoupledUnmeasurableLeft;
        private static Symbol _airCoupledMaskedLeft;
        private static Symbol _airCoupledMaskedNoResponseLeft;
        private static Symbol _airCoupledMaskedUnmeasurableLeft;



        /// <summary>
        /// The bone-coupled set is laid out the same way as the air-coupled set.
        /// </summary>
        private static Symbol _boneCoupledRegularRight;
        private static Symbol _boneCoupledNoResponseRight;
        private static Symbol _boneCoupledUnmeasurableRight;
        private static Symbol _boneCoupledMaskedRight;
        private static Symbol _boneCoupledMaskedNoResponseRight;
        private static Symbol _boneCoupledMaskedUnmeasurableRight;
        private static Symbol _boneCoupledRegularLeft;
        private static Symbol _boneCoupledNoResponseLeft;
        private static Symbol _boneCoupledUnmeasurableLeft;
        private static Symbol _boneCoupledMaskedLeft;
        private static Symbol _boneCoupledMaskedNoResponseLeft;
        private static Symbol _boneCoupledMaskedUnmeasurableLeft;


        /// <summary>
        /// The Ucl set has only Regular, NoResponse and Unmeasurable for each side, with no masked
        /// forms.
        /// </summary>
        private static Symbol _uclRegularRight;
        private static Symbol _uclNoResponseRight;
        private static Symbol _uclUnmeasurableRight;
        private static Symbol _uclRegularLeft;
        private static Symbol _uclNoResponseLeft;
        private static Symbol _uclUnmeasurableLeft;

        /// <summary>
        /// Built eagerly during type initialization from a name alone, with no geometry. Unlike the
        /// other members it never goes through LazyGet and is never null.
        /// </summary>
        public static readonly Symbol Empty = new Symbol("Empty");

        public static Symbol Dot
        {
            get
            {
                // A 0.3-unit vertical line from the origin, so a tiny mark rather than a closed
                // outline. It is passed a dark gray brush and no pen.
                return LazyGet(ref _dot, () =>
                {
                    return new Symbol("Dot", "M0 0 L 0 0.3", Brushes.DarkGray);
                });
            }
        }

        public static Symbol Cross
        {
            get
            {
                // Freezing makes the pen read-only in WPF, so one instance can be shared wherever
                // the symbol is drawn. A pen is built on each read of Cross, but the lambda only
                // runs on the first read, so only that first pen reaches the cached Symbol.
                var pen = new Pen(Brushes.DarkGray, 1.0);
                pen.Freeze();
                
                return LazyGet(ref _cross, () =>
                {
                    // Four strokes run from 1 to 4 units out along each axis, leaving a 2-unit gap
                    // at the centre. The brush argument is null, and the gray pen supplies the
                    // colour.
                    return new Symbol("Cross", "M1,0 L 4,0 M-1,0 L -4 0 M0 1 L 0 4 M0 -1 L 0 -4", null, pen);
                });
            }
        }

        public static Symbol DiamondEmpty
        {
            get
            {
                return LazyGet(ref _diamondEmpty, () =>
                {
                    // Closed diamond with its corners 4 units out on each axis.
                    return new Symbol("DiamondEmpty", "M -4,0 L 0,4 L 4,0 L 0,-4 Z", Brushes.White);
                });
            }
        }

        public static Symbol DiamondFilled
        {
            get
            {
                return LazyGet(ref _diamondFilled, () =>
                {
                    // Starts with the DiamondEmpty outline and adds concentric diamonds of
                    // half-width 3, 2 and 1. The filled look comes from these nested outlines
                    // drawn with the same white brush, not from a different brush.
                    return new Symbol("DiamondFilled", "M -4,0 L 0,4 L 4,0 L 0,-4 Z M -3,0 L 0,3 L 3,0 L 0,-3 Z M -2,0 L 0,2 L 2,0 L 0,-2 Z M -1,0 L 0,1 L 1,0 L 0,-1 Z", Brushes.White);
                });
            }
        }

        public static Symbol SquareEmpty
        {
            get
            {
                return LazyGet(ref _squareEmpty, () =>
                {
                    // Closed square spanning -3 to 3 on both axes, 6 units wide.
                    return new Symbol("SquareEmpty", "M -3,-3 L 3,-3 L 3,3 L -3,3 Z", Brushes.White);
                });
            }
        }

        public static Symbol SquareFilled
        {
            get
            {
                return LazyGet(ref _squareFilled, () =>
                {
                    // Same nesting approach as DiamondFilled: the 6-unit square plus 4-unit and
                    // 2-unit squares inside it.
                    return new Symbol("SquareFilled", "M -3,-3 L 3,-3 L 3,3 L -3,3 Z M -2,-2 L 2,-2 L 2,2 L -2,2 Z M -1,-1 L 1,-1 L 1,1 L -1,1 Z", Brushes.White);
                });
            }
        }

        public static Symbol TriangleEmpty
        {
            get
            {
                return LazyGet(ref _triangleEmpty, () =>
                {
                    // Base at y = 3.5 and apex at y = -3.5. Because y grows downward, the apex
                    // points up.
                    return new Symbol("TriangleEmpty", "M -3.5,3.5 L 3.5,3.5 L 0,-3.5 Z", Brushes.White);
                });
            }
        }

        public static Symbol TriangleFilled
        {
            get
            {
                return LazyGet(ref _triangleFilled, () =>
                {
                    // The TriangleEmpty outline followed by four smaller triangles nested inside
                    // it.
                    return new Symbol("TriangleFilled", "M -3.5,3.5 L 3.5,3.5 L 0,-3.5 Z M -3,3 L 3,3 L 0,-3 Z M -3,3 L 3,3 L 0,-2 Z M -2,2 L 2,2 L 0,-2 Z M -1,1 L 1,1 L 0,-1 Z", Brushes.White);
                });
            }
        }

        public static Symbol BigDotEmpty
        {
            get
            {
                return LazyGet(ref _bigDotEmpty, () =>
                {
                    // A large arc of radius 3.5 joins two points 3.5 units apart on the line y =
                    // 3.5, and Z closes it. The outline is therefore a near-circle cut by a short
                    // straight chord.
                    return new Symbol("BigDotEmpty", "M 1.75,3.5 A 3.5,3.5 0 1 0 -1.75,3.5 Z", Brushes.White);
                });
            }
        }

        public static Symbol BigDotFilled
        {
            get
            {
                return LazyGet(ref _bigDotFilled, () =>
                {
                    // Repeats the BigDotEmpty figure at radii 2.5, 1.5 and 0.5. Each arc endpoint
                    // scales in the same ratio (x = ±r/2, y = r), so for r = 2.5 they are (±1.25,
                    // 2.5), giving nested rings.
                    return new Symbol("BigDotFilled", "M 1.75,3.5 A 3.5,3.5 0 1 0 -1.75,3.5 Z M 1.25,2.5 A 2.5,2.5 0 1 0 -1.25,2.5 Z M 0.75,1.5 A 1.5,1.5 0 1 0 -0.75,1.5 Z M 0.25,0.5 A 0.5,0.5 0 1 0 -0.25,0.5 Z", Brushes.White);
                });
            }
        }


        public static Symbol AirCoupledRegularRight
        {
            get
            {
                return LazyGet(ref _airCoupledRegularRight, () =>
                {
                    // Two half-circle arcs of radius 3, from (-3,0) to (3,0) and back, together
                    // draw a full circle of radius 3 centred on the origin.
                    return new Symbol("AirCoupledRegularRight", "M-3,0 A3 3 0 0 1 3 0 A3 3 0 0 1 -3 0", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledNoResponseRight
        {
            get
            {
                return LazyGet(ref _airCoupledNoResponseRight, () =>
                {
                    // The same circle plus a shaft from its bottom edge (0,3) to (0,13), with
                    // barbs back to (-5,7) and (5,7). Together they form an arrow pointing down
                    // below the shape.
                    return new Symbol("AirCoupledNoResponseRight", "M-3,0 A3 3 0 0 1 3 0 A3 3 0 0 1 -3 0 M 0 3 L 0 13 M 0 13 L -5 7 M 0 13 L 5 7", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledUnmeasurableRight
        {
            get
            {
                return LazyGet(ref _airCoupledUnmeasurableRight, () =>
                {
                    // The circle plus a shaft from (-2.5,-2.5) to (-9,-9), with barbs along the
                    // axes to (-9,-3) and (-3,-9). The arrow points up and to the left.
                    return new Symbol("AirCoupledUnmeasurableRight", "M-3,0 A3 3 0 0 1 3 0 A3 3 0 0 1 -3 0 M -2.5 -2.5 L -9 -9 M -9 -9 L -9 -3 M -9 -9 L -3 -9", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledMaskedRight
        {
            get
            {
                return LazyGet(ref _airCoupledMaskedRight, () =>
                {
                    // Closed triangle with its apex at y = -4.5 and its base at y = 2.5, so the
                    // apex points up.
                    return new Symbol("AirCoupledMaskedRight", "M 0 -4.5 L 4 2.5 L -4 2.5 z", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledMaskedNoResponseRight
        {
            get
            {
                return LazyGet(ref _airCoupledMaskedNoResponseRight, () =>
                {
                    // The masked triangle with the same down arrow as AirCoupledNoResponseRight,
                    // starting at y = 3 just below the base.
                    return new Symbol("AirCoupledMaskedNoResponseRight", "M 0 -4.5 L 4 2.5 L -4 2.5 z M 0 3 L 0 13 M 0 13 L -5 7 M 0 13 L 5 7", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledMaskedUnmeasurableRight
        {
            get
            {
                return LazyGet(ref _airCoupledMaskedUnmeasurableRight, () =>
                {
                    // The masked triangle with the up-left arrow used by
                    // AirCoupledUnmeasurableRight.
                    return new Symbol("AirCoupledMaskedUnmeasurableRight", "M 0 -4.5 L 4 2.5 L -4 2.5 z M -2.5 -2 L -9 -9 M -9 -9 L -9 -3 M -9 -9 L -3 -9", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledRegularLeft
        {
            get
            {
                return LazyGet(ref _airCoupledRegularLeft, () =>
                {
                    // An X made of the two diagonals of a 7-unit box centred on the origin.
                    return new Symbol("AirCoupledRegularLeft", "M -3.5 -3.5 L 3.5 3.5 M -3.5 3.5 L 3.5 -3.5", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledNoResponseLeft
        {
            get
            {
                return LazyGet(ref _airCoupledNoResponseLeft, () =>
                {
                    // The X plus a down arrow. Its shaft starts at the origin, where the diagonals
                    // cross, rather than at an edge.
                    return new Symbol("AirCoupledNoResponseLeft", "M -3.5 -3.5 L 3.5 3.5 M -3.5 3.5 L 3.5 -3.5 M 0 0 L 0 13 M 0 13 L -5 7 M 0 13 L 5 7", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledUnmeasurableLeft
        {
            get
            {
                return LazyGet(ref _airCoupledUnmeasurableLeft, () =>
                {
                    // Mirror of the right-side Unmeasurable arrow: it leaves the X toward (9,-9),
                    // pointing up and to the right.
                    return new Symbol("AirCoupledUnmeasurableLeft", "M -3.5 -3.5 L 3.5 3.5 M -3.5 3.5 L 3.5 -3.5 M 2.5 -2.5 L 9 -9 M 9 -9 L 9 -3 M 9 -9 L 3 -9", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledMaskedLeft
        {
            get
            {
                return LazyGet(ref _airCoupledMaskedLeft, () =>
                {
                    // Closed square with its corners at ±3.
                    return new Symbol("AirCoupledMaskedLeft", "M -3 -3 L -3 3 L 3 3 L 3 -3 z", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledMaskedNoResponseLeft
        {
            get
            {
                return LazyGet(ref _airCoupledMaskedNoResponseLeft, () =>
                {
                    // The square with the down arrow starting at its bottom edge, y = 3.
                    return new Symbol("AirCoupledMaskedNoResponseLeft", "M -3 -3 L -3 3 L 3 3 L 3 -3 z M 0 3 L 0 13 M 0 13 L -5 7 M 0 13 L 5 7", Brushes.White);
                });
            }
        }

        public static Symbol AirCoupledMaskedUnmeasurableLeft
        {
            get
            {
                return LazyGet(ref _airCoupledMaskedUnmeasurableLeft, () =>
                {
                    // The square with an up-right arrow. Here the shaft and first barb are one
                    // continuous figure, (2.5,-2.5) to (9,-9) to (9,-3); the second barb is a
                    // separate move.
                    return new Symbol("AirCoupledMaskedUnmeasurableLeft", "M -3 -3 L -3 3 L 3 3 L 3 -3 z M 2.5 -2.5 L 9 -9 L 9 -3 M 9 -9 L 3 -9", Brushes.White);
                });
            }
        }


        public static Symbol BoneCoupledRegularRight
        {
            get
            {
                return LazyGet(ref _boneCoupledRegularRight, () =>
                {
                    // An open angle whose two strokes meet at (-3,0), coming from (2,-5) and going
                    // to (2,5), so the point faces left.
                    return new Symbol("BoneCoupledRegularRight", "M 2 -5 L -3 0 M -3 0 L 2 5", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledNoResponseRight
        {
            get
            {
                return LazyGet(ref _boneCoupledNoResponseRight, () =>
                {
                    // The angle plus an arrow from (-1,2) to (-8,9), with barbs to (-8,3) and
                    // (-2,9), pointing down and to the left.
                    return new Symbol("BoneCoupledNoResponseRight", "M 2 -5 L -3 0 M -3 0 L 2 5 M -1 2 L -8 9 M -8 9 L -8 3 M -8 9 L -2 9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledUnmeasurableRight
        {
            get
            {
                return LazyGet(ref _boneCoupledUnmeasurableRight, () =>
                {
                    // The angle drawn in the opposite stroke order, with an arrow from (-1,-2) to
                    // (-8,-9) pointing up and to the left.
                    return new Symbol("BoneCoupledUnmeasurableRight", "M 2 5 L -3 0 M -3 0 L 2 -5 M -1 -2 L -8 -9 M -8 -9 L -8 -3 M -8 -9 L -2 -9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledMaskedRight
        {
            get
            {
                return LazyGet(ref _boneCoupledMaskedRight, () =>
                {
                    // Bracket open to the right: bars at y = -4 and y = 4 joined by a side at x =
                    // -3.
                    return new Symbol("BoneCoupledMaskedRight", "M -3 -4 L 3 -4 M -3 -4 L -3 4 M -3 4 L 3 4", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledMaskedNoResponseRight
        {
            get
            {
                return LazyGet(ref _boneCoupledMaskedNoResponseRight, () =>
                {
                    // The bracket arms are shortened to x = 2, and the arrow starts at the
                    // bottom-left corner (-3,4). The " " between the joined string halves keeps
                    // the path tokens separated by whitespace.
                    return new Symbol("BoneCoupledMaskedNoResponseRight", "M -3 -4 L 2 -4 M -3 -4 L -3 4 M -3 4 L 2 4"
                        + " " + " M -3 4 L -8 9 M -8 9 L -8 3 M -8 9 L -2 9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledMaskedUnmeasurableRight
        {
            get
            {
                return LazyGet(ref _boneCoupledMaskedUnmeasurableRight, () =>
                {
                    // Vertical mirror of BoneCoupledMaskedNoResponseRight: the arrow leaves the
                    // top-left corner (-3,-4) toward (-8,-9).
                    return new Symbol("BoneCoupledMaskedUnmeasurableRight", "M -3 4 L 2 4 M -3 4 L -3 -4 M -3 -4 L 2 -4"
                        + " " + " M -3 -4 L -8 -9 M -8 -9 L -8 -3 M -8 -9 L -2 -9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledRegularLeft
        {
            get
            {
                return LazyGet(ref _boneCoupledRegularLeft, () =>
                {
                    // Horizontal mirror of BoneCoupledRegularRight, with the point at (3,0) facing
                    // right.
                    return new Symbol("BoneCoupledRegularLeft", "M -2 -5 L 3 0 M 3 0 L -2 5", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledNoResponseLeft
        {
            get
            {
                return LazyGet(ref _boneCoupledNoResponseLeft, () =>
                {
                    // Mirror of the right-side NoResponse arrow, pointing down and to the right
                    // toward (8,9).
                    return new Symbol("BoneCoupledNoResponseLeft", "M -2 -5 L 3 0 M 3 0 L -2 5 M 1 2 L 8 9 M 8 9 L 8 3 M 8 9 L 2 9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledUnmeasurableLeft
        {
            get
            {
                return LazyGet(ref _boneCoupledUnmeasurableLeft, () =>
                {
                    // Mirror of the right-side Unmeasurable arrow, pointing up and to the right
                    // toward (8,-9).
                    return new Symbol("BoneCoupledUnmeasurableLeft", "M -2 5 L 3 0 M 3 0 L -2 -5 M 1 -2 L 8 -9 M 8 -9 L 8 -3 M 8 -9 L 2 -9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledMaskedLeft
        {
            get
            {
                return LazyGet(ref _boneCoupledMaskedLeft, () =>
                {
                    // Bracket open to the left, with its side at x = 3.
                    return new Symbol("BoneCoupledMaskedLeft", "M 3 -4 L -3 -4 M 3 -4 L 3 4 M 3 4 L -3 4", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledMaskedNoResponseLeft
        {
            get
            {
                return LazyGet(ref _boneCoupledMaskedNoResponseLeft, () =>
                {
                    // Left-facing bracket with its arms shortened to x = -2, and an arrow from
                    // (3,4) down-right to (8,9).
                    return new Symbol("BoneCoupledMaskedNoResponseLeft", "M 3 -4 L -2 -4 M 3 -4 L 3 4 M 3 4 L -2 4" 
                        + " " + " M 3 4 L 8 9 M 8 9 L 8 3 M 8 9 L 2 9", Brushes.White);
                });
            }
        }

        public static Symbol BoneCoupledMaskedUnmeasurableLeft
        {
            get
            {
                return LazyGet(ref _boneCoupledMaskedUnmeasurableLeft, () =>
                {
                    // Left-facing bracket with an arrow from the top-right corner (3,-4) up-right
                    // to (8,-9).
                    return new Symbol("BoneCoupledMaskedUnmeasurableLeft", "M 3 4 L -2 4 M 3 4 L 3 -4 M 3 -4 L -2 -4"
                        + " " + " M 3 -4 L 8 -9 M 8 -9 L 8 -3 M 8 -9 L 2 -9", Brushes.White);
                });
            }
        }


        public static Symbol UclRegularRight
        {
            get
            {
                return LazyGet(ref _uclRegularRight, () =>
                {
                    // A top bar from (-4,-4) to (4,-4), with legs down to y = 4 at both ends and a
                    // shorter middle leg ending at y = 2.
                    return new Symbol("UclRegularRight", "M -4 -4 L 4 -4 M -4 -4 L -4 4 M 0 -4 L 0 2 M 4 -4 L 4 4", Brushes.White);
                });
            }
        }

        public static Symbol UclNoResponseRight
        {
            get
            {
                return LazyGet(ref _uclNoResponseRight, () =>
                {
                    // The right leg is extended to y = 13 and capped with barbs from (-0.5,8) and
                    // (9,8), so the arrow runs down from the shape's right edge.
                    return new Symbol("UclNoResponseRight", "M -4 -4 L 4 -4 M -4 -4 L -4 4 M 0 -4 L 0 2 M 4 -4 L 4 13"
                        + " " + "M -0.5 8 L 4 13 M 4 13 L 9 8", Brushes.White);
                });
            }
        }

        public static Symbol UclUnmeasurableRight
        {
            get
            {
                return LazyGet(ref _uclUnmeasurableRight, () =>
                {
                    // The regular outline plus an arrow leaving the top-left corner toward
                    // (-9,-9), with barbs to (-9,-3) and (-3,-9).
                    return new Symbol("UclUnmeasurableRight", "M -4 -4 L 4 -4 M -4 -4 L -4 4 M 0 -4 L 0 2 M 4 -4 L 4 4"
                        + " " + "M -4 -4 L -9 -9 M -9 -9 L -9 -3 M -9 -9 L -3 -9", Brushes.White);
                });
            }
        }

        public static Symbol UclRegularLeft
        {
            get
            {
                return LazyGet(ref _uclRegularLeft, () =>
                {
                    // Uses exactly the same path string as UclRegularRight. Only the name differs,
                    // so the two draw identically.
                    return new Symbol("UclRegularLeft", "M -4 -4 L 4 -4 M -4 -4 L -4 4 M 0 -4 L 0 2 M 4 -4 L 4 4", Brushes.White);
                });
            }
        }

        public static Symbol UclNoResponseLeft
        {
            get
            {
                return LazyGet(ref _uclNoResponseLeft, () =>
                {
                    // Mirror of UclNoResponseRight: the left leg at x = -4 becomes the arrow
                    // shaft, with barbs from (0.5,8) and (-9,8).
                    return new Symbol("UclNoResponseLeft", "M 4 -4 L -4 -4 M 4 -4 L 4 4 M 0 -4 L 0 2 M -4 -4 L -4 13"
                        + " " + "M 0.5 8 L -4 13 M -4 13 L -9 8", Brushes.White);
                });
            }
        }

        public static Symbol UclUnmeasurableLeft
        {
            get
            {
                return LazyGet(ref _uclUnmeasurableLeft, () =>
                {
                    // The arrow leaves the top-right corner toward (9,-9). The shaft and one barb
                    // are a single continuous figure, as in AirCoupledMaskedUnmeasurableLeft.
                    return new Symbol("UclUnmeasurableLeft", "M 4 -4 L -4 -4 M 4 -4 L 4 4 M 0 -4 L 0 2 M -4 -4 L -4 4"
                        + " " + "M 4 -4 L 9 -9 L 9 -3 M 9 -9 L 3 -9", Brushes.White);
                });
            }
        }

        /// <summary>
        /// Yields the symbols in a fixed order, creating each one the first time the enumeration
        /// reaches it. Empty comes first and is the only entry not built lazily.
        /// </summary>
        internal static IEnumerable<Symbol> All
        {
            // As an iterator, this reads each property only when MoveNext reaches it. Stopping
            // early leaves the later caches null, and a new enumeration yields the same cached
            // instances again. A full pass yields 41 entries.
            get
            {
                yield return Empty;

                yield return Dot;
                yield return Cross;

                yield return DiamondEmpty;
                yield return DiamondFilled;

                yield return SquareEmpty;
                yield return SquareFilled;

                yield return TriangleEmpty;
                yield return TriangleFilled;

                yield return BigDotEmpty;
                yield return BigDotFilled;


                // Twelve air-coupled entries: the six right-side shapes, then the six left-side
                // ones, each set in Regular, NoResponse, Unmeasurable, Masked, MaskedNoResponse,
                // MaskedUnmeasurable order.
                yield return AirCoupledRegularRight;
                yield return AirCoupledNoResponseRight;
                yield return AirCoupledUnmeasurableRight;
                yield return AirCoupledMaskedRight;
                yield return AirCoupledMaskedNoResponseRight;
                yield return AirCoupledMaskedUnmeasurableRight;

                yield return AirCoupledRegularLeft;
                yield return AirCoupledNoResponseLeft;
                yield return AirCoupledUnmeasurableLeft;
                yield return AirCoupledMaskedLeft;
                yield return AirCoupledMaskedNoResponseLeft;
                yield return AirCoupledMaskedUnmeasurableLeft;


                yield return BoneCoupledRegularRight;
                yield return BoneCoupledNoResponseRight;
                yield return BoneCoupledUnmeasurableRight;
                yield return BoneCoupledMaskedRight;
                yield return BoneCoupledMaskedNoResponseRight;
                yield return BoneCoupledMaskedUnmeasurableRight;

                yield return BoneCoupledRegularLeft;
                yield return BoneCoupledNoResponseLeft;
                yield return BoneCoupledUnmeasurableLeft;
                yield return BoneCoupledMaskedLeft;
                yield return BoneCoupledMaskedNoResponseLeft;
                yield return BoneCoupledMaskedUnmeasurableLeft;


                // The Ucl block has three entries per side, right first.
                yield return UclRegularRight;
                yield return UclNoResponseRight;
                yield return UclUnmeasurableRight;

                yield return UclRegularLeft;
                yield return UclNoResponseLeft;
                yield return UclUnmeasurableLeft;
            }
        }

        /// <summary>
        /// Passing the field by ref lets this one helper fill any of the cache fields: the
        /// callback's result is written straight into the caller's static field.
        /// </summary>
        private static Symbol LazyGet(ref Symbol symbol, Func<Symbol> creationCallback)
        {
            // Null is the only sign of "not yet built". A callback that returned null would leave
            // the field null, so it would run again on the next read.
            if (symbol == null)
            {
                symbol = creationCallback();
            }

            return symbol;
        }
    }

}
