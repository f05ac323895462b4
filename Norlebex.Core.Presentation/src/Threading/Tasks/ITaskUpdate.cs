namespace Norlebex.Core.Presentation.Threading.Tasks
{
    /// <summary>
    /// Interface for notifying the task status
    /// </summary>
    public interface ITaskUpdate : ITask
    {
        /// <summary>
        /// Updates the task status with info about the current step
        /// </summary>
        /// <param name="currentInfo">the step info</param>
        void UpdateCurrentInfo(object currentInfo);

        /// <summary>
        /// Initializes the steps with a parallel progress.
        /// </summary>
        /// <param name="stepCount">the count of steps.</param>
        /// <returns>the initialized progress step instance.</returns>
        IStepUpdate InitializeSteps(int stepCount);


        /// <summary>
        /// Sets the start percentage. Otherwise the task starts to send 0.00 percentage. This can be used to simulate a pre-percentage work.
        /// </summary>
        /// <param name="startPercentage">the start percentage of this step</param>
        void SetStartPercentage(double startPercentage);

        /// <summary>
        /// Sets the percentage primarly used for parallel steps of a procedure. Can be use by itself or deprecated progress steps of the sequential background service.
        /// </summary>
        /// <param name="percentage">the percentage</param>
        void SetPercentage(double percentage);

        /// <summary>
        /// Gets or sets a value indicating whether the task should be abort if a cancel is requested.
        /// </summary>
        bool AbortOnCancelRequest { get; set; }
    }

}
