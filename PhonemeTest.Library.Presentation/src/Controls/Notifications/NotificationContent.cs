using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Commands;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls.Notifications
{
    /// <summary>
    /// Content control represents a notification in <see cref="NotificationList"/> control.
    /// </summary>
    [System.Windows.Markup.ContentProperty("Description")]
    public class NotificationContent : FrameworkElement
    {

        #region Dependecy Properties

        /// <summary>
        /// Gets or sets the inner value content.
        /// </summary>
        /// <value>The inner value.</value>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(object), typeof(NotificationContent),
                new FrameworkPropertyMetadata(null, OnDescriptionPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="CommandTitle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty CommandTitleProperty = DependencyProperty.Register("CommandTitle", typeof(object), typeof(NotificationContent),
    new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identfies the <see cref="CommandType"/> dependency property
        /// </summary>
        public static readonly DependencyProperty CommandTypeProperty = DependencyProperty.Register("CommandType", typeof(CommandType), typeof(NotificationContent),
    new FrameworkPropertyMetadata(CommandType.Link));

        /// <summary>
        /// Identifies the <see cref="NotificationContent.Command"/> dependency property
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
    ButtonBase.CommandProperty.AddOwner(typeof(NotificationContent), new FrameworkPropertyMetadata(
        null, new PropertyChangedCallback(OnCommandChanged)));

        /// <summary>
        /// Identifies the dependency property key of the <see cref="NotificationContent.WrappedCommand"/> dependency property
        /// </summary>
        public static readonly DependencyPropertyKey WrappedCommandPropertyKey =
    DependencyProperty.RegisterReadOnly("WrappedCommand", typeof(ICommand), typeof(NotificationContent), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="NotificationContent.WrappedCommand"/> dependency property
        /// </summary>
        public static readonly DependencyProperty WrappedCommandProperty = WrappedCommandPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="NotificationContent.CommandParameter"/> dependency property
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = ButtonBase.CommandParameterProperty.AddOwner(typeof(NotificationContent),
    new FrameworkPropertyMetadata(null));

        #endregion


        /// <summary>
        /// Gets or sets the inner value content.
        /// </summary>
        /// <value>The inner value.</value>
        public object Description
        {
            get { return GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title which will be shown within the notification content.
        /// </summary>
        /// <value>The inner value.</value>
        public object CommandTitle
        {
            get { return GetValue(CommandTitleProperty); }
            set { SetValue(CommandTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value which specifies how the command should be displayed
        /// </summary>
        public CommandType CommandType
        {
            get { return (CommandType)GetValue(CommandTypeProperty); }
            set { SetValue(CommandTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command presented to end users as an actionable item
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Handles changes of the <see cref="NotificationContent.Command"/> dependency property
        /// </summary>
        private static void OnCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs dpcea)
        {
            // Command is registered through AddOwner, so this callback can fire for any owner
            // type; only a NotificationContent rebuilds its wrapped command.
            var notificationContent = sender as NotificationContent;
            if (notificationContent == null) return;

            notificationContent.UpdateWrappedCommand();
        }

        /// <summary>
        /// Gets or sets the command that is actually executed when the control is activated
        /// </summary>
        public ICommand WrappedCommand
        {
            get { return (ICommand)GetValue(WrappedCommandProperty); }
            private set { SetValue(WrappedCommandPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets optional parameter to be provided to the command
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #region Visual Logical Tree does not allow hover on mouse over control

        /// <summary>
        /// Description is held only as a dependency property value, so it is reported here as a
        /// logical child as well. Without it, a FrameworkElement description would have no logical
        /// parent, and inherited values and routed input would not reach it.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                var baseEnumerator = GetLogicalChildren();
                if (baseEnumerator != null)
                {
                    while (baseEnumerator.MoveNext())
                    {
                        // Children from the base class come first, so whatever FrameworkElement
                        // already reports is kept.
                        yield return baseEnumerator.Current;
                    }
                }

                // Only FrameworkElement descriptions are logical children; a string or other plain
                // value is left to the template to show.
                if (Description is FrameworkElement)
                {
                    yield return Description;
                }
            }
        }

        /// <summary>
        /// An iterator block cannot call base members directly, so the base enumerator is fetched
        /// through this helper.
        /// </summary>
        private IEnumerator GetLogicalChildren()
        {
            return base.LogicalChildren;
        }


        /// <summary>
        /// The logical child list must match the current Description. The old element is detached
        /// before the new one is attached, so an element is never parented twice when it is
        /// swapped.
        /// </summary>
        private static void OnDescriptionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = sender as NotificationContent;
            if (ctrl == null) return;

            var oldElem = e.OldValue as FrameworkElement;
            if (oldElem != null)
            {
                ctrl.RemoveLogicalChild(oldElem);
            }

            var newElem = e.NewValue as FrameworkElement;
            if (newElem != null)
            {
                ctrl.AddLogicalChild(newElem);
            }
        }

        #endregion

        private NotificationHost _notificationHost;

        /// <summary>
        /// Updates the <see cref="NotificationContent.WrappedCommand"/> dependency property
        /// </summary>
        private void UpdateWrappedCommand()
        {
            // Without a command there is nothing to show or run, so the wrapped command is cleared
            // instead of keeping a stale wrapper.
            if (Command == null)
            {
                WrappedCommand = null;
                return;
            }

            // The host is looked up only when Command changes. If the content is not yet in a
            // host's logical tree at that moment, the plain command is used and the popup will not
            // close on use.
            _notificationHost = this.FindLogicalAncestor<NotificationHost>();
            if (_notificationHost == null)
            {
                WrappedCommand = Command;
                return;
            }

            // The wrapper ignores the parameter it is given and always passes CommandParameter, so
            // bindings on WrappedCommand need not supply one.
            var command = new Command(parameter => Command.Execute(CommandParameter), parameter => Command.CanExecute(CommandParameter));
            // Forwards availability changes so the displayed action enables and disables along
            // with the inner command. A handler is added on each rebuild and is never removed.
            Command.CanExecuteChanged += (s, e) => command.RaiseCanExecuteChanged();
            // The wrapper runs ClosePopup when the command is used, so an action from the popup
            // also closes it.
            WrappedCommand = new DisposableWrappedCommand(command, ClosePopup);
        }

        /// <summary>
        /// Closes the popup.
        /// </summary>
        private IDisposable ClosePopup()
        {
            // Relies on the host having applied its template; before OnApplyTemplate,
            // PopupContentControl is null.
            _notificationHost.PopupContentControl.ClosePopup();
            // Closing needs no undo, so the returned disposable does nothing.
            return new DelegateDisposable(() => { });
        }
    }
}
