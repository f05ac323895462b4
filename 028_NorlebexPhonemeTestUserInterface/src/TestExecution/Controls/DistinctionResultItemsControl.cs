using System.Windows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  /// <summary>
  /// Carries one ITestResultInfo for its template to display. It stays null until a value is set or
  /// bound.
  /// </summary>
  public class DistinctionResultItemsControl : System.Windows.Controls.ContentControl
  {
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
