/*
 * Declares the test controller that wizards see, a management extension and the observable test
 * state. Wizards get the test info, a factory for test screens that returns an IDisposable, and
 * commands to abort the session, skip the test and show help. The management side registers
 * callbacks for those three actions, each registration returning an IDisposable. It also switches
 * content between running and not running.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows
{
	public interface ITestController
	{
		ITestInfo TestInfo { get; }

		/// <summary>
		/// The constraint makes the wizard type refer to itself, so the screen receives a strongly
		/// typed wizard.
		/// </summary>
		IDisposable CreateTestScreen<TWizard>(ViewType test, IWizard<TWizard> wizard) where TWizard : IWizard<TWizard>;

		ICommand AbortSessionCommand { get; }
		ICommand SkipTestCommand { get; }
		ICommand ShowHelpCommand { get; }
	}

	public interface ITestControllerManagement : ITestController
	{
		IDisposable RegisterAbortSessionCallback(Action abortSessionCallback);
		IDisposable RegisterSkipTestCallback(Action skipTestCallback);
		IDisposable RegisterShowHelpCallback(Action showHelpCallback);

		void SetContentTestRunning();
		void SetContentNoTestRunning();
	}

	public interface ITestInfo : INotifyPropertyChanged
	{
		ViewType? ActiveTest { get; }
		Boolean IsTestOrTrainingRunning { get; }
	}
}
