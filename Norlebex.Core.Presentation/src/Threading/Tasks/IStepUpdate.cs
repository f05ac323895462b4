namespace Norlebex.Core.Presentation.Threading.Tasks
{
    /// <summary>
    /// Interface for notifying the progress of a background task
    /// </summary>
    public interface IStepUpdate : ITaskUpdate
    {
        /// <summary>
        /// notifies that the next step has been performed.
        /// </summary>
        void StepHasBeenPerformed();

        /// <summary>
        /// Sets the progress steps to a specific value. Useful if the step count dinamically deamand on specific user interaction.
        /// </summary>
        /// <param name="stepCount">the new step count.</param>
        void SetProgress(int stepCount);
    }
}
