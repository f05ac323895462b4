/*
 * Same remote-press scheme as the other typed test buttons, keyed by DistinctionButtonType. MyType
 * identifies this button. RemoteType binds two-way by default and carries the type of whichever
 * button is currently pressed, or Undefined. IsRemotePressed follows whether the two match.
 */
using System.Windows;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class DistinctionButton : TestButton
  {
    public static readonly DependencyProperty MyTypeProperty =
      DependencyProperty.Register("MyType", typeof(DistinctionButtonType), typeof(DistinctionButton),
        new FrameworkPropertyMetadata(DistinctionButtonType.Undefined));
    public DistinctionButtonType MyType
    {
      get { return (DistinctionButtonType)GetValue(MyTypeProperty); }
      set { SetValue(MyTypeProperty, value); }
    }

    public static readonly DependencyProperty RemoteTypeProperty =
      DependencyProperty.Register("RemoteType", typeof(DistinctionButtonType), typeof(DistinctionButton),
        new FrameworkPropertyMetadata(DistinctionButtonType.Undefined, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRemoteTypeChanged));
    public DistinctionButtonType RemoteType
    {
      get { return (DistinctionButtonType)GetValue(RemoteTypeProperty); }
      set { SetValue(RemoteTypeProperty, value); }
    }

    /// <summary>
    /// Set around the IsRemotePressed write in OnRemoteTypeChanged, so that a pressed-state change
    /// arriving in that window does not overwrite RemoteType.
    /// </summary>
    private bool _isUpdating;

    private static void OnRemoteTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var mySender = (DistinctionButton)sender;
      mySender._isUpdating = true;
      // The comparison also means a button whose MyType is Undefined reports IsRemotePressed true
      // whenever RemoteType changes back to Undefined.
      mySender.IsRemotePressed = mySender.MyType == (DistinctionButtonType)e.NewValue;
      mySender._isUpdating = false;
    }

    protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnIsPressedChanged(e);
      if (_isUpdating)
        return;
      // Press and release write RemoteType, in that order, after the base class has set
      // IsRemotePressed from the new pressed state.
      if ((bool)e.NewValue)
        RemoteType = MyType;
      else
        RemoteType = DistinctionButtonType.Undefined;
    }
  }
}
