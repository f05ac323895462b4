using Norlebex.PhonemeTest.ApplicationServices.General;

namespace Norlebex.PhonemeTest.ApplicationServices.General
{
    /// <summary>
    /// The interface the controls shutting down the application.
    /// </summary>
    internal interface IApplicationExitServiceInternal
    {
        /// <summary>
        /// Sets the mode of the controlled termination as fromCloseWorkflow true 
        /// workflow is uninitialized, while fromCloseWorkflow false means workflow 
        /// has to be manually uninitialized.
        /// </summary>
        /// <returns>fromWorkflow</returns>
        bool CloseFromOtherCloseWorkflow();
    }
}
