/*
 * A HeaderedContentControl with a registered Buttons dependency property, which styles and
 * bindings can set to choose the dialog buttons.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.UserInterface.Window.Controls
{
	public class SimpleDialogHeaderedContentControl : HeaderedContentControl
	{
		#region Dependency Properties

		/// <summary>
		/// Defaults to DialogWindowButton.Ok when nothing sets the property.
		/// </summary>
		public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(DialogWindowButton), typeof(SimpleDialogHeaderedContentControl), new FrameworkPropertyMetadata(DialogWindowButton.Ok));

		#endregion

		#region Properties

		public DialogWindowButton Buttons
		{
			get { return (DialogWindowButton)GetValue(ButtonsProperty); }
			set { SetValue(ButtonsProperty, value); }
		}

		#endregion
	}
}
