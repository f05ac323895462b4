/*
 * Declares a workflow that callers can ask to try shutting down.
 */
using Norlebex.Core.Presentation.Workflows;


namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
   public interface IShutdownSupportedWorkflow:IWorkflow
    {
       void TryShutdownWorkflow(); 
    }
}
