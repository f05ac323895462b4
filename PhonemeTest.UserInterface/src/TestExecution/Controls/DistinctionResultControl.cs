/*
 * Defines a lookless result display that carries data only for its default style: a percentage, a
 * result brush and two flags. None of the four properties has a change callback, coercion or
 * validation, so each value reaches the template exactly as set.
 */
using System.Windows;
using System.Windows.Media;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class DistinctionResultControl : System.Windows.Controls.ContentControl
  {
    /// <summary>
    /// The template is the default style under this type's own key in Themes/Generic.xaml.
    /// </summary>
    static DistinctionResultControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DistinctionResultControl),
        new FrameworkPropertyMetadata(typeof(DistinctionResultControl)));
    }

    #region Properties

    /// <summary>
    /// No range is enforced: negative values or values above any expected maximum are stored
    /// unchanged. The default is 0.0.
    /// </summary>
    public static readonly DependencyProperty PercentProperty =
      DependencyProperty.Register("Percent", typeof(double), typeof(DistinctionResultControl),
        new PropertyMetadata(0.0));

    public double Percent
    {
      get { return (double)GetValue(PercentProperty); }
      set { SetValue(PercentProperty, value); }
    }

    /// <summary>
    /// Defaults to null, so the template gets no brush until one is assigned.
    /// </summary>
    public static readonly DependencyProperty ResultsBrushProperty =
      DependencyProperty.Register("ResultsBrush", typeof(Brush), typeof(DistinctionResultControl),
        new PropertyMetadata(null));

    public Brush ResultsBrush
    {
      get { return (Brush)GetValue(ResultsBrushProperty); }
      set { SetValue(ResultsBrushProperty, value); }
    }

    /// <summary>
    /// NoDistinctionAvailable and ShowLightsOnly both default to false. How either one changes the
    /// display is decided by the template.
    /// </summary>
    public static readonly DependencyProperty NoDistinctionAvailableProperty =
      DependencyProperty.Register("NoDistinctionAvailable", typeof(bool), typeof(DistinctionResultControl),
        new PropertyMetadata(false));

    public bool NoDistinctionAvailable
    {
      get { return (bool)GetValue(NoDistinctionAvailableProperty); }
      set { SetValue(NoDistinctionAvailableProperty, value); }
    }

    public static readonly DependencyProperty ShowLightsOnlyProperty =
      DependencyProperty.Register(
      "ShowLightsOnly",
      typeof(bool),
      typeof(DistinctionResultControl),
      new PropertyMetadata(false));

    public bool ShowLightsOnly
    {
      get { return (bool)GetValue(ShowLightsOnlyProperty); }
      set { SetValue(ShowLightsOnlyProperty, value); }
    }
    #endregion
  }
}
