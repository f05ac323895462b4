/*
 * Adds a check for whether a task's state is exactly CancelRequested.
 */
namespace Norlebex.Core.Presentation.Threading.Tasks
{
  public static class TaskExtensions
  {
      public static bool IsCancelRequested(this ITask task)
      {
          Guard.ArgumentNotNull(task, "task");
          
          return task.State == TaskState.CancelRequested;
      }
  }
}
