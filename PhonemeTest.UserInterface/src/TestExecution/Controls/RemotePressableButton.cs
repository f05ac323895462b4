/*
 * Copies every change of the button's own IsPressed into IsRemotePressed. That property binds
 * two-way by default, so a bound source learns of presses and can also set the flag from outside.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class RemotePressableButton : Button
  {
    public static readonly DependencyProperty IsRemotePressedProperty =
      DependencyProperty.Register("IsRemotePressed", typeof(bool), typeof(RemotePressableButton),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public bool IsRemotePressed
    {
      get { return (bool)GetValue(IsRemotePressedProperty); }
      set { SetValue(IsRemotePressedProperty, value); }
    }

    protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnIsPressedChanged(e);
      IsRemotePressed = (bool)e.NewValue;
    }
  }
}
