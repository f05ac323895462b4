/*
 * Adds three answer-state flags on top of the remote pressing in RemotePressableButton. All three
 * default to false and have no change callbacks. DetectionButton, DistinctionButton and
 * RecognitionButton derive from it, so each of them carries these flags alongside its MyType and
 * RemoteType pair.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class TestButton : RemotePressableButton
  {
    public static readonly DependencyProperty IsWrongAnswerProperty =
      DependencyProperty.Register("IsWrongAnswer", typeof(bool), typeof(TestButton), new PropertyMetadata(false));
    public bool IsWrongAnswer
    {
      get { return (bool)GetValue(IsWrongAnswerProperty); }
      set { SetValue(IsWrongAnswerProperty, value); }
    }

    public static readonly DependencyProperty IsCorrectAnswerProperty =
      DependencyProperty.Register("IsCorrectAnswer", typeof (bool?), typeof (TestButton), new PropertyMetadata(false));
    public bool IsCorrectAnswer
    {
      get { return (bool)GetValue(IsCorrectAnswerProperty); }
      set { SetValue(IsCorrectAnswerProperty, value); }
    }

    public static readonly DependencyProperty IsHighlightedProperty = 
      DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(TestButton), new PropertyMetadata(false));
    public bool IsHighlighted
    {
      get { return (bool)GetValue(IsHighlightedProperty); }
      set { SetValue(IsHighlightedProperty, value); }
    }
  }
}
