using System;

namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Defines a workflow factory and life time provider for multiple involved workflows
    /// </summary>
    public interface IChildWorkflowContext : IDisposable, IChildWorkflowFactory
    {
        /// <summary>
        /// navigation service as postfix of the workflow life time. can be called after a successful run of the workflow!
        /// </summary>
        /// <typeparam name="TController">type of the controller</typeparam>
        /// <param name="controller">controller instance</param>
        void RegisterController<TController>(TController controller);
    }
}
