/*
 * Combines several ICommands into one. The group can execute only when every child can, and
 * executing it runs, in collection order, each child that can execute at that moment. Children are
 * held in an observable collection whose change handler subscribes to new children's
 * CanExecuteChanged and unsubscribes removed ones. As a result, a change in any child, or in the
 * set of children, raises the group's CanExecuteChanged. Children can be declared directly as XAML
 * content.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using System.Windows.Markup;

namespace Norlebex.Core.Presentation.Commands
{
    [ContentProperty("Commands")]
    public sealed class CommandGroup : ICommand, IRaiseCanExecuteChanged, IDisposable
    {
        private readonly ObservableCollection<ICommand> _commands = new ObservableCollection<ICommand>();

        public CommandGroup()
            : this(null)
        {
        }

        public CommandGroup(params ICommand[] commands)
        {
            // Subscribed before the initial commands are added, so they are hooked up in the same
            // way as later additions.
            _commands.CollectionChanged += OnCommandsCollectionChanged;

            if (commands == null)
            {
                return;
            }

            foreach (var item in commands)
            {
                _commands.Add(item);
            }
        }

        public event EventHandler CanExecuteChanged;

        public Boolean CanExecute(Object parameter)
        {
            // An empty group can always execute.
            foreach (var command in _commands)
            {
                if (!command.CanExecute(parameter))
                {
                    return false;
                }
            }
            return true;
        }

        public void Execute(Object parameter)
        {
            foreach (var command in _commands)
            {
                // Each child is checked again here, so a child that cannot run is skipped and does
                // not stop the others.
                if (command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged.Notify(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Only the children still in the collection are unhooked; the collection's own
                // handler stays attached.
                foreach (var command in _commands)
                {
                    command.CanExecuteChanged -= OnChildCommandCanExecuteChanged;
                }
            }
        }

        public ObservableCollection<ICommand> Commands
        {
            get
            {
                return _commands;
            }
        }

        private void OnCommandsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised first because adding or removing a child can change the combined CanExecute
            // result.
            CanExecuteChanged.Notify(this, EventArgs.Empty);

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (ICommand command in e.NewItems)
                {
                    command.CanExecuteChanged += OnChildCommandCanExecuteChanged;
                }
            }

            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (ICommand command in e.OldItems)
                {
                    command.CanExecuteChanged -= OnChildCommandCanExecuteChanged;
                }
            }
        }

        private void OnChildCommandCanExecuteChanged(Object sender, EventArgs e)
        {
            CanExecuteChanged.Notify(this, EventArgs.Empty);
        }
    }
}
