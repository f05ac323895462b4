/*
 * Remote-press test button keyed by RecognitionButtonType. Example: pressing a button with MyType
 * X sets RemoteType to X, and each button sharing that RemoteType source with MyType X then gets
 * IsRemotePressed true. Releasing sets Undefined, which clears IsRemotePressed on the X buttons.
 */
using System.Windows;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class RecognitionButton : TestButton
  {
    public static readonly DependencyProperty MyTypeProperty =
      DependencyProperty.Register("MyType", typeof(RecognitionButtonType), typeof(RecognitionButton),
        new FrameworkPropertyMetadata(RecognitionButtonType.Undefined));
    public RecognitionButtonType MyType
    {
      get { return (RecognitionButtonType)GetValue(MyTypeProperty); }
      set { SetValue(MyTypeProperty, value); }
    }

    public static readonly DependencyProperty RemoteTypeProperty =
      DependencyProperty.Register("RemoteType", typeof(RecognitionButtonType), typeof(RecognitionButton),
        new FrameworkPropertyMetadata(RecognitionButtonType.Undefined, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRemoteTypeChanged));
    public RecognitionButtonType RemoteType
    {
      get { return (RecognitionButtonType)GetValue(RemoteTypeProperty); }
      set { SetValue(RemoteTypeProperty, value); }
    }

    /// <summary>
    /// Guard flag, true only inside OnRemoteTypeChanged. It stops OnIsPressedChanged from writing
    /// RemoteType while IsRemotePressed is being set from it.
    /// </summary>
    private bool _isUpdating;

    private static void OnRemoteTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var mySender = (RecognitionButton)sender;
      mySender._isUpdating = true;
      // The callback runs only when RemoteType actually changes, so pressing a button whose type
      // is already in RemoteType does not run it again.
      mySender.IsRemotePressed = mySender.MyType == (RecognitionButtonType)e.NewValue;
      mySender._isUpdating = false;
    }

    protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnIsPressedChanged(e);
      if (_isUpdating)
        return;
      if ((bool)e.NewValue)
        RemoteType = MyType;
      else
        RemoteType = RecognitionButtonType.Undefined;
    }
  }
}
