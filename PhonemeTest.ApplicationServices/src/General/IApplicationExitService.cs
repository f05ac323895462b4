/*
 * Starts the close workflow either through a bindable command or as a forced close. Events
 * announce when the workflow starts and when it finishes, and the service exposes its running
 * state.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.General
{
	using System;
	using System.Windows.Input;

	public interface IApplicationExitService
	{
		IApplicationExitInfo ApplicationExitInfo { get; }

		ICommand InitiateCloseWorkflowCommand { get; }

		event EventHandler StartingCloseApplicationWorkflow;

		event EventHandler CloseApplicationWorkflowFinished;

		void InitiateForcedClose();
	}
}
