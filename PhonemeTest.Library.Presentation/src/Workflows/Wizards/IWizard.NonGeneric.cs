using System;

namespace Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards
{
    /// <summary>
    /// Any wizard, as the wizard factory creates it; the workflow that created it disposes it when
    /// its run ends.
    /// </summary>
    public interface IWizard : IDisposable
    {
    }
}
