/*
 * Defines a lookless content control whose one dependency property, TestResults, hands an
 * ITestResultInfo to its default style. It adds no behaviour beyond that.
 */
using System.Windows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class DistinctionResultItemsControl : System.Windows.Controls.ContentControl
  {
    /// <summary>
    /// The template is the default style under this type's own key in Themes/Generic.xaml.
    /// </summary>
    static DistinctionResultItemsControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DistinctionResultItemsControl),
        new FrameworkPropertyMetadata(typeof(DistinctionResultItemsControl)));
    }

    /// <summary>
    /// Defaults to null and has no change callback, so the template sees null until a result is
    /// assigned.
    /// </summary>
    public static readonly DependencyProperty TestResultsProperty =
      DependencyProperty.Register("TestResults", typeof(ITestResultInfo), typeof(DistinctionResultItemsControl),
        new PropertyMetadata(null));

    public ITestResultInfo TestResults
    {
      get { return (ITestResultInfo)GetValue(TestResultsProperty); }
      set { SetValue(TestResultsProperty, value); }
    }
  }
}
