/*
 * A TestButton tagged with a DetectionButtonType in MyType that shares its pressed state through
 * RemoteType. Pressing it writes its own type to RemoteType, and releasing it writes Undefined.
 * Any change of RemoteType, local or through its default two-way binding, sets IsRemotePressed to
 * whether the new value equals MyType.
 */
using System.Windows;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class DetectionButton : TestButton
  {
    public static readonly DependencyProperty MyTypeProperty =
      DependencyProperty.Register("MyType", typeof(DetectionButtonType), typeof(DetectionButton),
        new FrameworkPropertyMetadata(DetectionButtonType.Undefined));
    public DetectionButtonType MyType
    {
      get { return (DetectionButtonType)GetValue(MyTypeProperty); }
      set { SetValue(MyTypeProperty, value); }
    }

    public static readonly DependencyProperty RemoteTypeProperty =
      DependencyProperty.Register("RemoteType", typeof(DetectionButtonType), typeof(DetectionButton),
        new FrameworkPropertyMetadata(DetectionButtonType.Undefined, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRemoteTypeChanged));
    public DetectionButtonType RemoteType
    {
      get { return (DetectionButtonType)GetValue(RemoteTypeProperty); }
      set { SetValue(RemoteTypeProperty, value); }
    }

    /// <summary>
    /// True only while OnRemoteTypeChanged writes IsRemotePressed. During that time
    /// OnIsPressedChanged leaves RemoteType untouched, so the remote update is not written back.
    /// </summary>
    private bool _isUpdating;

    private static void OnRemoteTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var mySender = (DetectionButton)sender;
      mySender._isUpdating = true;
      mySender.IsRemotePressed = mySender.MyType == (DetectionButtonType)e.NewValue;
      mySender._isUpdating = false;
    }

    protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnIsPressedChanged(e);
      if (_isUpdating)
        return;
      // The base call has already copied the pressed state into IsRemotePressed. Writing
      // RemoteType then runs OnRemoteTypeChanged, but only if the value actually changes.
      if ((bool)e.NewValue)
        RemoteType = MyType;
      else
        RemoteType = DetectionButtonType.Undefined;
    }
  }
}
