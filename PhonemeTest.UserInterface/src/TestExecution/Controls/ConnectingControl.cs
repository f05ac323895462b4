/*
 * Publishes, in the coordinates of a chosen Canvas, a point just outside one side of this content
 * control, and recomputes it after layout passes. The constructor hooks LayoutUpdated. The handler
 * asks GetConnectingPoint for a point in the control's own space, built from ConnectingSide, the
 * optional fixed anchors and Padding. It then transforms that point into DrawingSurface's
 * coordinates and stores it in AnchorPoint. Nothing is computed while DrawingSurface is unset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class ConnectingControl : ContentControl
  {
    public static readonly DependencyProperty FixXAnchorProperty = DependencyProperty.
      Register("FixXAnchor", typeof (double?), typeof (ConnectingControl), new PropertyMetadata(null));

    public static readonly DependencyProperty FixYAnchorProperty = DependencyProperty.
      Register("FixYAnchor", typeof (double?), typeof (ConnectingControl), new PropertyMetadata(null));

    public static readonly DependencyProperty ConnectingSideProperty = DependencyProperty.
      Register("ConnectingSide", typeof (ConnectingSide), typeof (ConnectingControl),
        new PropertyMetadata(ConnectingSide.Top));

    public static readonly DependencyProperty AnchorPointProperty = DependencyProperty.
      Register("AnchorPoint", typeof (Point), typeof (ConnectingControl), new PropertyMetadata(new Point()));

    public static readonly DependencyProperty DrawingSurfaceProperty = DependencyProperty.Register(
      "DrawingSurface", typeof (Canvas), typeof (ConnectingControl), new PropertyMetadata(null));

    public ConnectingControl()
    {
      // LayoutUpdated is raised after any layout pass on the dispatcher, not only this control's,
      // so AnchorPoint follows moves as well as resizes.
      LayoutUpdated += OnLayoutUpdated;
    }

    private void OnLayoutUpdated(object sender, System.EventArgs eventArgs)
    {
      if (!IsDrawingSurfaceAttached)
      {
        return;
      }
      var connectingPoint = GetConnectingPoint();
      // TransformToVisual needs the canvas and this control in one visual tree. Example: a 200x80
      // control at (50,30) on the canvas, with padding 10 and side Top, gives local (100,-10) and
      // AnchorPoint (150,20).
      AnchorPoint = TransformToVisual(DrawingSurface).Transform(connectingPoint);
    }

    private bool IsDrawingSurfaceAttached
    {
      get { return DrawingSurface != null; }
    }

    private Point GetConnectingPoint()
    {
      var renderSize = RenderSize;
      var connectingPoint = new Point();

      // The point lies on the centre line of the chosen side unless a fixed anchor replaces the
      // coordinate along that side: FixXAnchor for Top and Bottom, FixYAnchor for Left and Right.
      // The point is pushed outward by that side's padding. Any other enum value leaves (0,0).
      switch (ConnectingSide)
      {
        case ConnectingSide.Top:
          connectingPoint = new Point(FixXAnchor ?? renderSize.Width/2, -Padding.Top);
          break;
        case ConnectingSide.Left:
          connectingPoint = new Point(-Padding.Left, FixYAnchor ?? renderSize.Height/2);
          break;
        case ConnectingSide.Bottom:
          connectingPoint = new Point(FixXAnchor ?? renderSize.Width/2, renderSize.Height + Padding.Bottom);
          break;
        case ConnectingSide.Right:
          connectingPoint = new Point(renderSize.Width + Padding.Right, FixYAnchor ?? renderSize.Height/2);
          break;
      }
      return connectingPoint;
    }

    public double? FixXAnchor
    {
      private get { return (double?) GetValue(FixXAnchorProperty); }
      set { SetValue(FixXAnchorProperty, value); }
    }

    public double? FixYAnchor
    {
      private get { return (double?) GetValue(FixYAnchorProperty); }
      set { SetValue(FixYAnchorProperty, value); }
    }

    public ConnectingSide ConnectingSide
    {
      private get { return (ConnectingSide) GetValue(ConnectingSideProperty); }
      set { SetValue(ConnectingSideProperty, value); }
    }

    public Point AnchorPoint
    {
      get { return (Point) GetValue(AnchorPointProperty); }
      set { SetValue(AnchorPointProperty, value); }
    }

    public Canvas DrawingSurface
    {
      private get { return (Canvas) GetValue(DrawingSurfaceProperty); }
      set { SetValue(DrawingSurfaceProperty, value); }
    }
  }
}
