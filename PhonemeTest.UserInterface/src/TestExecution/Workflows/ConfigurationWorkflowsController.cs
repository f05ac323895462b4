/*
 * Provides the user-interface side of the configuration workflows. It opens the edit-configuration
 * wizard in a workflow window and returns a screen handle whose disposal closes that window. It
 * also shows standard save and open file dialogs for picking a configuration file. Both browse
 * methods return the chosen full path, or null when the dialog is not confirmed.
 */
using System.IO;
using Norlebex.Core;
using Microsoft.Win32;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.EditConfiguration.Wizard;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.UserInterface.Window;
using System.Windows;
// ReSharper disable InconsistentNaming

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
	public class ConfigurationWorkflowsController : IEditConfigurationWorkflowController, ILoadConfigurationWorkflowController
	{
		private readonly IWindowService _windowService;
		private readonly ITranslationManager _translationManager;

		public ConfigurationWorkflowsController(IWindowService windowService, ITranslationManager translationManager)
		{
			_windowService = Guard.ArgumentNotNull(windowService, "windowService");
			_translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
		}

		public IWorkflowScreen CreateEditConfigurationScreen(IEditConfigurationWizard wizard)
		{
			var wizardView = new EditConfigurationWizardView(wizard);
			var window = _windowService.CreateWorkflowWindow();
			window.Title = _translationManager.Translate("PhonemeTest.UserInterface.TestExecution.Workflows.EditConfiguration.Title");
			// With a manual startup location, WPF places the window at its own Left and Top values
			// instead of centring it.
			window.WindowStartupLocation = WindowStartupLocation.Manual;
			window.ResizeMode = ResizeMode.NoResize;
			window.Content = wizardView;
			((System.Windows.Window)window).ShowModal();
			// The returned screen holds the window, so the caller closes the wizard by disposing
			// the screen.
			return new MyScreen(window);
		}

		/// <summary>
		/// Wraps the dialog window so that the workflow can close it through IDisposable; each
		/// Dispose call forwards to Close.
		/// </summary>
		private class MyScreen : IWorkflowScreen
		{
			private IDialogWindow _window;

			public MyScreen(IDialogWindow window)
			{
				_window = Guard.ArgumentNotNull(window, "window");
			}

			public void Dispose()
			{
				_window.Close();
			}
		}

		public string BrowseForSavingConfiguration(string filePath, string fileName)
		{
			// A missing target folder is created first, so the initial directory exists; a null
			// path skips this, and the dialog opens in its default folder.
			if (filePath != null && !Directory.Exists(filePath))
			{
				Directory.CreateDirectory(filePath);
			}

			// OverwritePrompt is false, so choosing an existing file asks for no confirmation
			// here.
			var dialog = new SaveFileDialog { Filter = "Configuration files (*.config, *.xml)|*.config;*.xml", OverwritePrompt = false, InitialDirectory = filePath, FileName = fileName };

			var result = dialog.ShowDialog();

			// ShowDialog returns a nullable bool, and only an explicit true yields the file name.
			return result.HasValue && result.Value ? dialog.FileName : null;
		}

		/// <summary>
		/// Only the folder is preset here; fileName is not used.
		/// </summary>
		public string BrowseForLoadingConfiguration(string filePath, string fileName)
		{
			var dialog = new OpenFileDialog
			{ Filter = "Configuration files (*.config, *.xml)|*.config;*.xml", InitialDirectory = filePath };

			var result = dialog.ShowDialog();

			return result.HasValue && result.Value ? dialog.FileName : null;
		}
	}
}
