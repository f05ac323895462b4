/*
 * Draws a curved connector from StartPoint to EndPoint, with an open arrowhead at EndPoint, in the
 * Foreground brush. OnRender draws the line first and then the arrowhead over it. Both read the
 * same points. The arrowhead's wings are placed from ArrowSide, ArrowLength and ArrowSideDistance.
 * Changes to the two points, ArrowLength and ArrowSideDistance call InvalidateVisual, so the
 * control renders again with the new values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class ConnectingLinePath : Control
  {
    public static readonly DependencyProperty StartPointProperty = DependencyProperty.
      Register("StartPoint", typeof (Point), typeof (ConnectingLinePath),
        new PropertyMetadata(new Point(), OnPointChanged));

    public Point StartPoint
    {
      private get { return (Point) GetValue(StartPointProperty); }
      set { SetValue(StartPointProperty, value); }
    }

    /// <summary>
    /// Shared callback of StartPoint and EndPoint. A re-render is needed because OnRender draws
    /// directly instead of through child elements.
    /// </summary>
    private static void OnPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var line = (ConnectingLinePath) d;
      line.InvalidateVisual();
    }

    public static readonly DependencyProperty EndPointProperty = DependencyProperty.
      Register("EndPoint", typeof (Point), typeof (ConnectingLinePath),
        new PropertyMetadata(new Point(), OnPointChanged));

    public static readonly DependencyProperty ArrowSideProperty = DependencyProperty.
      Register("ArrowSide", typeof (ConnectingSide), typeof (ConnectingLinePath),
        new PropertyMetadata(ConnectingSide.Top));

    public ConnectingSide ArrowSide
    {
      get { return (ConnectingSide) GetValue(ArrowSideProperty); }
      set { SetValue(ArrowSideProperty, value); }
    }

    public Point EndPoint
    {
      private get { return (Point) GetValue(EndPointProperty); }
      set { SetValue(EndPointProperty, value); }
    }

    /// <summary>
    /// Sideways offset of each wing from the tip, across the ArrowSide direction. The default is 8.
    /// </summary>
    public static readonly DependencyProperty ArrowSideDistanceProperty = DependencyProperty.
      Register("ArrowSideDistance", typeof (double), typeof (ConnectingLinePath),
        new PropertyMetadata(8.0, OnArrowPropertyChanged));

    public double ArrowSideDistance
    {
      get { return (double) GetValue(ArrowSideDistanceProperty); }
      set { SetValue(ArrowSideDistanceProperty, value); }
    }

    /// <summary>
    /// How far the wings sit back from the tip along the ArrowSide direction. The default is 8.
    /// </summary>
    public static readonly DependencyProperty ArrowLengthProperty = DependencyProperty.
      Register("ArrowLength", typeof (double), typeof (ConnectingLinePath),
        new PropertyMetadata(8.0, OnArrowPropertyChanged));

    public double ArrowLength
    {
      get { return (double) GetValue(ArrowLengthProperty); }
      set { SetValue(ArrowLengthProperty, value); }
    }

    public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.
      Register("StrokeThickness", typeof (double), typeof (ConnectingLinePath), new PropertyMetadata(2.0));

    public double StrokeThickness
    {
      private get { return (double) GetValue(StrokeThicknessProperty); }
      set { SetValue(StrokeThicknessProperty, value); }
    }

    /// <summary>
    /// Only Dash gives a dashed pen; every other value draws solid. The dash applies to the line
    /// alone, because DrawArrow builds its own pen without it.
    /// </summary>
    public static readonly DependencyProperty DashStyleProperty = DependencyProperty.
      Register("DashStyle", typeof (DashStyleEnum), typeof (ConnectingLinePath), new PropertyMetadata(DashStyleEnum.Solid));

    public DashStyleEnum DashStyle
    {
      get { return (DashStyleEnum) GetValue(DashStyleProperty); }
      set { SetValue(DashStyleProperty, value); }
    }

    private static void OnArrowPropertyChanged(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      var line = (ConnectingLinePath) d;
      line.InvalidateVisual();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      DrawLine(drawingContext);
      DrawArrow(drawingContext);
    }

    private void DrawLine(DrawingContext drawingContext)
    {
      var pathGeometry = new PathGeometry();
      var pathFigure = new PathFigure {StartPoint = StartPoint, IsFilled = false};
      // The first control point equals the start and the second is the corner from
      // GetLineCenterPoint. The curve therefore leaves the start heading toward that corner and
      // arrives at the end along the line from the corner.
      var bezierSegment = new BezierSegment
      {
        Point1 = StartPoint,
        Point2 = GetLineCenterPoint(),
        Point3 = EndPoint
      };
      pathFigure.Segments.Add(bezierSegment);
      pathGeometry.Figures.Add(pathFigure);
      drawingContext.DrawGeometry(null, new Pen(Foreground, StrokeThickness) { DashStyle = GetDashStyle() }, pathGeometry);
    }

    private DashStyle GetDashStyle()
    {
      return (DashStyle == DashStyleEnum.Dash) ? DashStyles.Dash : DashStyles.Solid;
    }

    /// <summary>
    /// Picks the corner of the rectangle spanned by the two points that the curve bends through.
    /// Only when the end is right of and above the start, and ArrowSide is Bottom, is (End.X,
    /// Start.Y) used; that makes the curve arrive from straight below, matching a Bottom arrowhead.
    /// Example: Start (0,100) and End (50,20) give (50,100) with Bottom. Every other case gives
    /// (Start.X, End.Y), here (0,20).
    /// </summary>
    private Point GetLineCenterPoint()
    {
      double x, y;
      if (EndPoint.X > StartPoint.X && EndPoint.Y < StartPoint.Y)
      {
        if (ArrowSide == ConnectingSide.Bottom)
        {
          x = EndPoint.X;
          y = StartPoint.Y;
        }
        else
        {
          x = StartPoint.X;
          y = EndPoint.Y;
        }
      }
      else if (EndPoint.X <= StartPoint.X && EndPoint.Y <= StartPoint.Y)
      {
        x = StartPoint.X;
        y = EndPoint.Y;
      }
      else if (EndPoint.X >= StartPoint.X && EndPoint.Y >= StartPoint.Y)
      {
        x = StartPoint.X;
        y = EndPoint.Y;
      }
      else if (EndPoint.X <= StartPoint.X && EndPoint.Y >= StartPoint.Y)
      {
        x = StartPoint.X;
        y = EndPoint.Y;
      }
      else
      {
        return new Point();
      }
      return new Point(x, y);
    }

    /// <summary>
    /// The arrowhead is an open polyline from the right wing to the tip to the left wing. It uses
    /// the line's brush and thickness but no dash style.
    /// </summary>
    private void DrawArrow(DrawingContext drawingContext)
    {
      var rightPoint = GetRightPoint();
      var leftPoint = GetLeftPoint();
      var pathGeometry = new PathGeometry();
      var pathFigure = new PathFigure { StartPoint = rightPoint, IsFilled = false };
      pathFigure.Segments.Add(new LineSegment(EndPoint, true));
      pathFigure.Segments.Add(new LineSegment(leftPoint, true));
      pathGeometry.Figures.Add(pathFigure);
      drawingContext.DrawGeometry(null, new Pen(Foreground, StrokeThickness), pathGeometry);
    }

    /// <summary>
    /// ArrowSide names the side of the tip that the wings open toward. Example with tip (100,50)
    /// and both distances 8: Top gives (92,42) here and (108,42) in GetLeftPoint. Right gives
    /// (108,58) here and (108,42) there. Any other enum value leaves the wing at (0,0).
    /// </summary>
    private Point GetRightPoint()
    {
      var point = new Point();
      switch (ArrowSide)
      {
        case ConnectingSide.Top:
          point.X = EndPoint.X - ArrowSideDistance;
          point.Y = EndPoint.Y - ArrowLength;
          break;
        case ConnectingSide.Left:
          point.X = EndPoint.X - ArrowLength;
          point.Y = EndPoint.Y - ArrowSideDistance;
          break;
        case ConnectingSide.Bottom:
          point.X = EndPoint.X + ArrowSideDistance;
          point.Y = EndPoint.Y + ArrowLength;
          break;
        case ConnectingSide.Right:
          point.X = EndPoint.X + ArrowLength;
          point.Y = EndPoint.Y + ArrowSideDistance;
          break;
      }
      return point;
    }

    private Point GetLeftPoint()
    {
      var point = new Point();
      switch (ArrowSide)
      {
        case ConnectingSide.Top:
          point.X = EndPoint.X + ArrowSideDistance;
          point.Y = EndPoint.Y - ArrowLength;
          break;
        case ConnectingSide.Left:
          point.X = EndPoint.X - ArrowLength;
          point.Y = EndPoint.Y + ArrowSideDistance;
          break;
        case ConnectingSide.Bottom:
          point.X = EndPoint.X - ArrowSideDistance;
          point.Y = EndPoint.Y + ArrowLength;
          break;
        case ConnectingSide.Right:
          point.X = EndPoint.X + ArrowLength;
          point.Y = EndPoint.Y - ArrowSideDistance;
          break;
      }
      return point;
    }
  }
}
