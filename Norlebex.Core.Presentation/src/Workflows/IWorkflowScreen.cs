namespace Norlebex.Core.Presentation.Workflows
{
    using System;

    /// <summary>
    /// A screen shown by a workflow; disposing it closes the screen.
    /// </summary>
    public interface IWorkflowScreen : IDisposable
    {
    }
}
