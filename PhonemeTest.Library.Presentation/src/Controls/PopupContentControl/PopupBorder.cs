/*
 * Computes where a popup-style content control should sit next to a target element, and on which
 * side, for two hosts: a WPF Popup with custom placement, checked against screen bounds, and an
 * overlay layer, checked against the layer's own size. Both public methods first let
 * FindPlacementType adjust the requested ContextualPlacement to the available bounds according to
 * Replacement. They store the result in UsedPlacement and then turn it into an offset from the
 * target's top-left corner. Type selects the offset formula: Triangle offsets often align a popup
 * edge with the target's center, while Rectangle offsets align with the target's edges.
 * FindPlacementType may also write ShiftValue, which the overlay Right case reads, so one instance
 * carries state from call to call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.PopupContentControl
{
    /// <summary>
    /// The nose sizes feed both the overflow checks and the offsets of the bottom-anchored side
    /// placements, so changing them moves the popup as well as its outline.
    /// </summary>
    public class PopupBorder : ContentControl
    {
        #region Properties

        /// <summary>
        /// Added to the horizontal extent when Wrap tests the Right and RightBottom placements
        /// against the right bound; defaults to 10.
        /// </summary>
        public double BorderNoseWidth
        {
            get { return (double)GetValue(BorderNoseWidthProperty); }
            set { SetValue(BorderNoseWidthProperty, value); }
        }

        /// <summary>
        /// Used in the Bottom and BottomRight overflow tests, in the Shift calculation, and in the
        /// Triangle y offset of RightBottom and LeftBottom; defaults to 10.
        /// </summary>
        public double BorderNoseHeight
        {
            get { return (double)GetValue(BorderNoseHeightProperty); }
            set { SetValue(BorderNoseHeightProperty, value); }
        }

        /// <summary>
        /// Overwritten by every call to CreatePlacement or CreateOverlayPlacement with the
        /// placement actually chosen, which may differ from the requested one; it is registered
        /// with AffectsRender, so each change invalidates rendering.
        /// </summary>
        public ContextualPlacement UsedPlacement
        {
            get { return (ContextualPlacement)GetValue(UsedPlacementProperty); }
            set { SetValue(UsedPlacementProperty, value); }
        }
        
        /// <summary>
        /// Fraction of the popup height by which the overlay Right placement lifts the popup
        /// relative to the target's vertical center; 0.5 centers it. Only the Shift strategy writes
        /// it, and nothing resets it, so a value set by one call stays for later ones.
        /// </summary>
        public double ShiftValue
        {
            get { return (double)GetValue(ShiftValueProperty); }
            set { SetValue(ShiftValueProperty, value); }
        }
        
        /// <summary>
        /// Selects how FindPlacementType reacts to overflow: Wrap moves to the opposite side or
        /// corner, Shift slides the popup along the side; defaults to Wrap.
        /// </summary>
        public ReplacementStrategy Replacement
        {
            get { return (ReplacementStrategy)GetValue(ReplacementProperty); }
            set { SetValue(ReplacementProperty, value); }
        }

        /// <summary>
        /// Selects between the two offset formulas in each placement case; defaults to Triangle.
        /// </summary>
        public BorderType Type
        {
            get { return (BorderType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        #endregion
        #region Dependency Properties

        public static readonly System.Windows.DependencyProperty BorderNoseWidthProperty = System.Windows.DependencyProperty.Register("BorderNoseWidth", typeof(double), typeof(PopupBorder), new PropertyMetadata(10.0));

        public static readonly System.Windows.DependencyProperty BorderNoseHeightProperty = System.Windows.DependencyProperty.Register("BorderNoseHeight", typeof(double), typeof(PopupBorder), new PropertyMetadata(10.0));

        public static readonly System.Windows.DependencyProperty UsedPlacementProperty = System.Windows.DependencyProperty.Register("UsedPlacement", typeof(ContextualPlacement), typeof(PopupBorder), new FrameworkPropertyMetadata(ContextualPlacement.Bottom, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The null second argument registers no change callback; new values only take effect when
        /// code such as CreateOverlayPlacement reads them.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ShiftValueProperty = System.Windows.DependencyProperty.Register("ShiftValue", typeof(double), typeof(PopupBorder), new PropertyMetadata(0.5, null));
        
        public static readonly System.Windows.DependencyProperty ReplacementProperty = System.Windows.DependencyProperty.Register("Replacement", typeof(ReplacementStrategy), typeof(PopupBorder), new PropertyMetadata(ReplacementStrategy.Wrap));

        public static readonly System.Windows.DependencyProperty TypeProperty = System.Windows.DependencyProperty.Register("Type", typeof(BorderType), typeof(PopupBorder), new PropertyMetadata(BorderType.Triangle));

        #endregion

        /// <summary>
        /// Builds a CustomPopupPlacement whose Point is the popup's top-left offset from the
        /// target's top-left, as a WPF CustomPopupPlacementCallback expects, and whose PrimaryAxis
        /// tells WPF along which axis it may still flip the popup. topleftAtScreen is the target's
        /// screen position and decides which screen's bounds limit the choice.
        /// </summary>
        public CustomPopupPlacement CreatePlacement(ContextualPlacement placement, Point topleftAtScreen, Size popupSize, Size targetSize, Point offset)
        {
            var customPlacement = new CustomPopupPlacement();
            // Only the target's top-left point is passed to ScreenInfo as a 1×1 rectangle, so the
            // screen is chosen from that point rather than from the whole target; its bounds
            // become the limits FindPlacementType tests.
            var screen = Norlebex.Core.Presentation.Windows.ScreenInfo.FromRectangle(new Rect(topleftAtScreen.X, topleftAtScreen.Y, 1, 1));
            var displayDim = new Rect(screen.Bounds.X, screen.Bounds.Y, screen.Bounds.Width, screen.Bounds.Height);

            // Must run before the switch, because the switch reads UsedPlacement and not the
            // requested placement.
            UsedPlacement = FindPlacementType(placement, displayDim, topleftAtScreen, popupSize, targetSize);

            switch(UsedPlacement)
            {
                case ContextualPlacement.Bottom:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Vertical;
                    // Centers the popup under the target: popup 200×100 and target 50×20 give
                    // (-100 + 25, 20) = (-75, 20). There is no Type test here.
                    customPlacement.Point = new Point(popupSize.Width * -0.5 + 0.5 * targetSize.Width, targetSize.Height);
                    break;
                case ContextualPlacement.BottomLeft:                
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Vertical;
                    // Rectangle aligns the popup's right edge with the target's right edge,
                    // Triangle with the target's horizontal center: popup width 200 and target
                    // width 50 give x = -150 versus -175.
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(-popupSize.Width + targetSize.Width, targetSize.Height);
                    else
                        customPlacement.Point = new Point(-popupSize.Width + 0.5 * targetSize.Width, targetSize.Height);
                    break;
                case ContextualPlacement.BottomRight:                
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Vertical;
                    // The popup's left edge starts at the target's left edge for Rectangle and at
                    // the target's center for Triangle.
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(0, targetSize.Height);
                    else
                        customPlacement.Point = new Point(0.5 * targetSize.Width, targetSize.Height);
                    break;
                case ContextualPlacement.Top:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Vertical;
                    // Both branches compute the same point: centered horizontally, with the
                    // popup's bottom edge on the target's top edge.
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(popupSize.Width * -0.5 + 0.5*targetSize.Width, -popupSize.Height);
                    else
                        customPlacement.Point = new Point(popupSize.Width * -0.5 + 0.5 * targetSize.Width, -popupSize.Height);
                    break;
                case ContextualPlacement.TopLeft:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Vertical;
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(-popupSize.Width + targetSize.Width, -popupSize.Height);
                    else
                        customPlacement.Point = new Point(-popupSize.Width + 0.5 * targetSize.Width, -popupSize.Height);
                    break;
                case ContextualPlacement.TopRight:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Vertical;
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(0, -popupSize.Height);
                    else
                        customPlacement.Point = new Point(0.5 * targetSize.Width, -popupSize.Height);
                    break;
                case ContextualPlacement.Right:
                    // Side placements use the horizontal primary axis, so WPF may flip them left
                    // and right instead of up and down. This version centers vertically without
                    // reading ShiftValue.
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Horizontal;
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(targetSize.Width, -popupSize.Height * 0.5 + 0.5 * targetSize.Height);
                    else
                        customPlacement.Point = new Point(targetSize.Width, -popupSize.Height * 0.5 + 0.5 * targetSize.Height);
                    break;
                case ContextualPlacement.RightTop:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Horizontal;
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(targetSize.Width, -popupSize.Height + targetSize.Height);
                    else
                        customPlacement.Point = new Point(targetSize.Width, -popupSize.Height + 0.5 * targetSize.Height);
                    break;
                case ContextualPlacement.RightBottom:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Horizontal;
                    // Triangle puts the popup top at the target's vertical center minus
                    // BorderNoseHeight and a further 2.8: target height 20 and nose 10 give y = 10
                    // - 12.8 = -2.8.
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(targetSize.Width, 0);
                    else
                        customPlacement.Point = new Point(targetSize.Width, 0.5*targetSize.Height - (BorderNoseHeight + 2.8));
                    break;
                case ContextualPlacement.Left:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Horizontal;
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(-popupSize.Width, targetSize.Height * 0.5 - popupSize.Height * 0.5);
                    else
                        customPlacement.Point = new Point(-popupSize.Width, targetSize.Height * 0.5 - popupSize.Height * 0.5);
                    break;
                case ContextualPlacement.LeftTop:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Horizontal;
                    // Rectangle aligns the popup's bottom edge with the target's bottom edge;
                    // Triangle puts it at the target's vertical center.
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(-popupSize.Width, (targetSize.Height - popupSize.Height));
                    else
                        customPlacement.Point = new Point(-popupSize.Width, 0.5*targetSize.Height - popupSize.Height);
                    break;
                case ContextualPlacement.LeftBottom:
                    customPlacement.PrimaryAxis = PopupPrimaryAxis.Horizontal;
                    if (Type == BorderType.Rectangle)
                        customPlacement.Point = new Point(-popupSize.Width, 0);
                    else
                        customPlacement.Point = new Point(-popupSize.Width, 0.5 * targetSize.Height - (BorderNoseHeight + 2.8));
                    break;
            }

            // A placement not listed in the switch returns the default CustomPopupPlacement, a
            // zero offset with PrimaryAxis None.
            return customPlacement;
        }

        /// <summary>
        /// Chooses a placement like CreatePlacement, but inside an overlay layer whose coordinates
        /// start at (0, 0), so topleftAtLayer must be given in layer coordinates. Returns only the
        /// popup's top-left offset from the target's top-left, with no axis.
        /// </summary>
        public Point CreateOverlayPlacement(ContextualPlacement placement, Size layerSize, Point topleftAtLayer, Size popupSize, Size targetSize)
        {
            var overlayPoint = new Point(0, 0);

            // Bounds of the layer defines range of the border's position
            var layerDim = new Rect(0, 0, layerSize.Width, layerSize.Height);

            // Writes UsedPlacement, and under Shift possibly ShiftValue, before the switch below
            // reads them.
            UsedPlacement = FindPlacementType(placement, layerDim, topleftAtLayer, popupSize, targetSize);

            switch (UsedPlacement)
            {
                case ContextualPlacement.Bottom:
                    // In the overlay, Rectangle offsets overlap the target instead of sitting
                    // beside it: here the popup's top edge lies on the target's top edge (y = 0),
                    // while Triangle places the popup below the target.
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(popupSize.Width * -0.5 + 0.5 * targetSize.Width, 0);
                    else
                        overlayPoint = new Point(popupSize.Width * -0.5 + 0.5 * targetSize.Width, targetSize.Height);
                    break;

                case ContextualPlacement.BottomLeft:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(-popupSize.Width + targetSize.Width, 0);
                    else
                        overlayPoint = new Point(-popupSize.Width + 0.5 * targetSize.Width, targetSize.Height);
                    break;

                case ContextualPlacement.BottomRight:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(0, 0);
                    else
                        overlayPoint = new Point(0.5 * targetSize.Width, targetSize.Height);
                    break;

                case ContextualPlacement.Top:
                    // Rectangle aligns the popup's bottom edge with the target's bottom edge:
                    // popup height 100 and target height 20 give y = -80, where Triangle gives
                    // -100.
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(popupSize.Width * -0.5 + 0.5*targetSize.Width, -popupSize.Height + targetSize.Height);
                    else
                        overlayPoint = new Point(popupSize.Width * -0.5 + 0.5 * targetSize.Width, -popupSize.Height);
                    break;

                case ContextualPlacement.TopLeft:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(-popupSize.Width + targetSize.Width, -popupSize.Height + targetSize.Height);
                    else
                        overlayPoint = new Point(-popupSize.Width + 0.5 * targetSize.Width, -popupSize.Height);
                    break;

                case ContextualPlacement.TopRight:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(0, -popupSize.Height + targetSize.Height);
                    else
                        overlayPoint = new Point(0.5 * targetSize.Width, -popupSize.Height);
                    break;

                case ContextualPlacement.Right:
                    // ShiftValue sets how far the popup rises: popup height 100, target height 20
                    // and ShiftValue 0.5 give y = -50 + 10 = -40 (centered), while 0.6 from the
                    // Shift strategy gives -50. Rectangle keeps x = 0, aligning left edges.
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(0, (-popupSize.Height * ShiftValue + 0.5 * targetSize.Height));
                    else
                        overlayPoint = new Point(targetSize.Width, -popupSize.Height * ShiftValue + 0.5 * targetSize.Height);
                    break;

                case ContextualPlacement.RightTop:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(0, -popupSize.Height + targetSize.Height);
                    else
                        overlayPoint = new Point(targetSize.Width, -popupSize.Height + 0.5 * targetSize.Height);
                    break;

                case ContextualPlacement.RightBottom:
                    // Rectangle puts the popup's top-left on the target's top-left.
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(0, 0);
                    else
                        overlayPoint = new Point(targetSize.Width, (0.5 * targetSize.Height - (BorderNoseHeight + 2.8)));
                    break;

                case ContextualPlacement.Left:
                    // Rectangle aligns right edges and Triangle places the popup fully left of the
                    // target; both center it vertically.
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(-popupSize.Width + targetSize.Width, ((targetSize.Height * 0.5) - (popupSize.Height * 0.5)));
                    else
                        overlayPoint = new Point(-popupSize.Width, ((targetSize.Height * 0.5) - (popupSize.Height * 0.5)));
                    break;

                case ContextualPlacement.LeftTop:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(-popupSize.Width + targetSize.Width, (targetSize.Height - popupSize.Height));
                    else
                        overlayPoint = new Point(-popupSize.Width, (0.5 * targetSize.Height - popupSize.Height));
                    break;

                case ContextualPlacement.LeftBottom:
                    if (Type == BorderType.Rectangle)
                        overlayPoint = new Point(-popupSize.Width + targetSize.Width, 0);
                    else
                        overlayPoint = new Point(-popupSize.Width, (0.5 * targetSize.Height - (BorderNoseHeight + 2.8)));
                    break;
            }

            // A placement not listed in the switch returns (0, 0), the target's own top-left.
            return overlayPoint;
        }

        /// <summary>
        /// Defines depending on target position, size of the layer and popupSize which placement is of most sense.
        /// </summary>
        private ContextualPlacement FindPlacementType(ContextualPlacement placement, Rect layerBounds, Point topleftAtScreen, Size popupSize, Size targetSize)
        {
            // Starts from the requested placement, which is returned unchanged for every strategy
            // and placement pair not handled below. Wrap adjusts only Right, RightBottom, Bottom
            // and BottomRight, and Shift only RightBottom.
            var usedPlacement = placement;

            // Edges of the allowed area: the screen in CreatePlacement, the layer in
            // CreateOverlayPlacement.
            var xLeft = layerBounds.X;
            var yTop = layerBounds.Y;
            var xRight = layerBounds.X + layerBounds.Width;
            var yBottom = layerBounds.Y + layerBounds.Height;

            if (Replacement == ReplacementStrategy.Wrap)
            {
                switch (placement)
                {
                    case ContextualPlacement.Right:
                        {
                            // Far edge of a Right popup plus nose: target at x 800 with width 50,
                            // popup width 200 and nose 10 give 1060, which beyond a right bound of
                            // 1000 flips the choice to Left.
                            var right = topleftAtScreen.X + targetSize.Width + popupSize.Width + BorderNoseWidth;
                            // Top and bottom of a popup centered on the target vertically, as the
                            // Right and Left offsets place it.
                            var top = topleftAtScreen.Y + 0.5 * targetSize.Height - 0.5 * popupSize.Height;
                            var bottom = topleftAtScreen.Y + 0.5 * targetSize.Height + 0.5 * popupSize.Height;

                            if (right > xRight)
                                usedPlacement = ContextualPlacement.Left;
                            // The vertical check runs after the side flip and keeps the chosen
                            // side. Bottom overflow moves to the Top variant, otherwise top
                            // overflow moves to the Bottom variant, so bottom overflow wins when
                            // both occur.
                            if (bottom > yBottom)
                            {
                                if (usedPlacement == ContextualPlacement.Right)
                                    usedPlacement = ContextualPlacement.RightTop;
                                else if (usedPlacement == ContextualPlacement.Left)
                                    usedPlacement = ContextualPlacement.LeftTop;
                            }
                            else if (top < yTop)
                            {
                                if (usedPlacement == ContextualPlacement.Right)
                                    usedPlacement = ContextualPlacement.RightBottom;
                                else if (usedPlacement == ContextualPlacement.Left)
                                    usedPlacement = ContextualPlacement.LeftBottom;
                            }
                        }
                        break;

                    case ContextualPlacement.RightBottom:
                        {
                            // A RightBottom popup hangs down from the target's vertical center, so
                            // its bottom is measured from there.
                            var right = topleftAtScreen.X + targetSize.Width + popupSize.Width + BorderNoseWidth;
                            var bottom = topleftAtScreen.Y + 0.5 * targetSize.Height + popupSize.Height;

                            if (right > xRight)
                                usedPlacement = ContextualPlacement.LeftBottom;
                            if (bottom > yBottom)
                            {
                                if (usedPlacement == ContextualPlacement.RightBottom)
                                    usedPlacement = ContextualPlacement.RightTop;
                                else if (usedPlacement == ContextualPlacement.LeftBottom)
                                    usedPlacement = ContextualPlacement.LeftTop;
                            }
                        }
                        break;

                    case ContextualPlacement.Bottom:
                        {
                            // Mirrors the Right case on the other axis: vertical overflow flips to
                            // Top, then overflow past the right bound picks the Left variant,
                            // otherwise overflow past the left bound picks the Right variant.
                            var bottom = topleftAtScreen.Y + targetSize.Height + popupSize.Height + BorderNoseHeight;
                            var left = topleftAtScreen.X + 0.5 * targetSize.Width - 0.5 * popupSize.Width;
                            var right = topleftAtScreen.X + 0.5 * targetSize.Width + 0.5 * popupSize.Width;

                            if (bottom > yBottom)
                                usedPlacement = ContextualPlacement.Top;
                            if (right > xRight)
                            {
                                if (usedPlacement == ContextualPlacement.Bottom)
                                    usedPlacement = ContextualPlacement.BottomLeft;
                                else if (usedPlacement == ContextualPlacement.Top)
                                    usedPlacement = ContextualPlacement.TopLeft;
                            }
                            else if (left < xLeft)
                            {
                                if (usedPlacement == ContextualPlacement.Bottom)
                                    usedPlacement = ContextualPlacement.BottomRight;
                                else if (usedPlacement == ContextualPlacement.Top)
                                    usedPlacement = ContextualPlacement.TopRight;
                            }
                        }
                        break;

                    case ContextualPlacement.BottomRight:
                        {
                            var bottom = topleftAtScreen.Y + targetSize.Height + popupSize.Height + BorderNoseHeight;
                            // The popup starts at the target's center and extends right, so only
                            // the right edge is tested here.
                            var right = topleftAtScreen.X + 0.5 * targetSize.Width + popupSize.Width;

                            if (bottom > yBottom)
                                usedPlacement = ContextualPlacement.TopRight;
                            if (right > xRight)
                            {
                                if (usedPlacement == ContextualPlacement.BottomRight)
                                    usedPlacement = ContextualPlacement.BottomLeft;
                                else if (usedPlacement == ContextualPlacement.TopRight)
                                    usedPlacement = ContextualPlacement.TopLeft;
                            }
                        }
                        break;
                }
            }
            else if(Replacement == ReplacementStrategy.Shift)
            {
                switch (placement)
                {
                    case ContextualPlacement.RightBottom:
                        {
                            // Bottom of the popup measured from the target's top rather than its
                            // center, plus the nose height.
                            var bottom = topleftAtScreen.Y + popupSize.Height + BorderNoseHeight;

                            if (bottom > yBottom)
                            {
                                // Switches to Right, whose overlay offset lifts the popup by
                                // ShiftValue times its height. The overflow becomes that fraction,
                                // clamped to nose/height and 1 - nose/height: height 100 and nose
                                // 10 give 0.6 for overflow 60, 0.9 for overflow 95 and 0.1 for
                                // overflow 5. A zero popup height makes these double divisions
                                // yield infinity or NaN instead of throwing.
                                usedPlacement = ContextualPlacement.Right;
                                if ((bottom - yBottom) > (popupSize.Height - BorderNoseHeight))
                                {
                                    ShiftValue = 1 - (BorderNoseHeight / popupSize.Height);
                                }
                                else if ((bottom - yBottom) < BorderNoseHeight)
                                {
                                    ShiftValue = BorderNoseHeight / popupSize.Height;
                                }
                                else
                                {
                                    ShiftValue = (bottom - yBottom)/popupSize.Height;
                                }
                            }
                        }
                        break;
                }
            }
            return usedPlacement;
        }

        /// <summary>
        /// Triangle is the default Type; Rectangle switches each case to the edge-aligned offsets.
        /// </summary>
        public enum BorderType
        {
            Triangle,
            Rectangle
        }

        /// <summary>
        /// Wrap is the default strategy; Shift is only acted on for a requested RightBottom
        /// placement.
        /// </summary>
        public enum ReplacementStrategy
        {
            Wrap,
            Shift
        }
    }
}
