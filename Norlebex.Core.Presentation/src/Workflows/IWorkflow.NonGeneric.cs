namespace Norlebex.Core.Presentation.Workflows
{
    /// <summary>
    /// Non generic base interface of all workflows (used to register and list running workflows).
    /// </summary>
    public interface IWorkflow
    {
    }
}
