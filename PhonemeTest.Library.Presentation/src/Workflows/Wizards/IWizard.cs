/*
 * TWizard must itself be an IWizard<TWizard>, so steps stay typed to the concrete wizard; exposes
 * major steps, the current step and a change event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Norlebex.Core;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    public interface IWizard<TWizard> : IWizard, INotifyPropertyChanged where TWizard : IWizard<TWizard>
    {
        IEnumerable<IWizardStep<TWizard>> MajorSteps { get; }
        IWizardStep<TWizard> CurrentStep { get; }
        event EventHandler<EventArgs<IWizardStep<TWizard>>> CurrentStepChanged;
    }
}
