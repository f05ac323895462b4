using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace Norlebex.PhonemeTest.UserInterface.Controls
{
    /// <summary>
    /// Represents a button with content that points in a particular direction with a filled triangle (i.e. arrow).
    /// </summary>
    public class ArrowButton : ContentControl
    {
        /// <summary>
        /// Dependency property backing field: <see cref="ArrowButton.Command"/>
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
          ButtonBase.CommandProperty.AddOwner(typeof(ArrowButton));

        /// <summary>
        /// Dependency property backing field: <see cref="ArrowButton.CommandParameter"/>
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            ButtonBase.CommandParameterProperty.AddOwner(typeof(ArrowButton));

        /// <summary>
        /// Dependency property backing field: <see cref="ArrowButton.ArrowDirection"/>
        /// </summary>
        public static readonly DependencyProperty ArrowDirectionProperty =
        DependencyProperty.Register("ArrowDirection", typeof(ArrowDirection), typeof(ArrowButton),
        new FrameworkPropertyMetadata(ArrowDirection.Right));

        /// <summary>
        /// Gets or sets a command to execute when the button is pressed.
        /// </summary>
        public ICommand Command
        {
            // AddOwner reuses the ButtonBase property, so Command is set and bound the same way as
            // on a Button. This class never invokes the command itself; the template that hosts
            // the arrow has to do that.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parameter to be passed to the underlying command (see <see cref="ArrowButton.Command"/>).
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="ArrowDirection"/> for the arrow displayed on the button.
        /// </summary>
        public ArrowDirection ArrowDirection
        {
            // Defaults to Right when not set.
            get { return (ArrowDirection)GetValue(ArrowDirectionProperty); }
            set { SetValue(ArrowDirectionProperty, value); }
        }
    }
}
