/*
 * Mirrors the inherited IsPressed, which is read-only, into the settable IsPushed so the pressed
 * state can be bound. Changes are observed through a DependencyPropertyDescriptor subscription
 * held while the button is loaded.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
  public class PushButton : System.Windows.Controls.Button
  {
    public static readonly DependencyProperty IsPushedProperty =
      DependencyProperty.Register("IsPushed", typeof(bool), typeof(PushButton), new FrameworkPropertyMetadata(false));

    public bool IsPushed
    {
      get { return (bool)GetValue(IsPushedProperty); }
      set { SetValue(IsPushedProperty, value); }
    }

    public PushButton()
    {
      var descriptor = DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(PushButton));
      descriptor.AddValueChanged(this, OnIsPressedChanged);
      // Removing before adding leaves exactly one handler after any sequence of loads. Unloaded
      // drops the handler because a descriptor subscription keeps the button referenced until it
      // is removed.
      Loaded += (s, e) =>
      {
        descriptor.RemoveValueChanged(this, OnIsPressedChanged);
        descriptor.AddValueChanged(this, OnIsPressedChanged);
      };
      Unloaded += (s, e) => descriptor.RemoveValueChanged(this, OnIsPressedChanged);
    }

    private void OnIsPressedChanged(object sender, System.EventArgs e)
    {
      var button = sender as PushButton;
      if (button != null)
        button.SetValue(IsPushedProperty, IsPressed);
    }

  }
}
