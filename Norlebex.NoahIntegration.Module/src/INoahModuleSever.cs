/*
 * Entry point to the host server: change notifications for actions, a cancellable closing event,
 * this module's own identity, the list of manufacturers, and the current patient, session and
 * action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Norlebex.NoahIntegration.Module
{
    public interface INoahModuleSever
    {
        event EventHandler<ActionNotifyEventArgs> ActionNotify;
        event CancelEventHandler OnClosing;
        INoahModule Self { get; }
        IEnumerable<INoahManufacturer> Manufacturers { get; }
        INoahPatient CurrentPatient { get; }
        INoahSession CurrentSession { get; }
        INoahAction CurrentAction { get; }
    }
}
