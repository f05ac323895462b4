/*
 * Switches the application's main content and overlay regions between views and keeps related
 * state in step: the sound mixer's calibrated settings, the second-screen content, kiosk mode and
 * a set of flags describing the current screen. The view-switching methods record an analytics
 * screen name, resolve a view from the container and route it through ActivateView. ActivateView
 * tracks one view per region and removes it before adding the next one. Opening a main view also
 * closes the current overlay. IsCalibratedSoundActive is where mixer settings are backed up,
 * applied and restored, and HideOverlay switches it back on when _wasInitialSoundCalibrationActive
 * is set. CurrentViewChanged is raised after each change, often several times in one call.
 */
using System;
using System.Windows;
using Norlebex.Core;
using Norlebex.Core.Presentation.Composite;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.RemoteInterface;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.SoundSystem;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;
using Norlebex.PhonemeTest.UserInterface.About;
using Norlebex.PhonemeTest.UserInterface.Calibration;
using Norlebex.PhonemeTest.UserInterface.ConfusionMatrix;
using Norlebex.PhonemeTest.UserInterface.Empty;
using Norlebex.PhonemeTest.UserInterface.Eula;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Norlebex.PhonemeTest.UserInterface.InitialInstruction;
using Norlebex.PhonemeTest.UserInterface.NoahNewSession;
using Norlebex.PhonemeTest.UserInterface.PatientManagement;
using Norlebex.PhonemeTest.UserInterface.Session;
using Norlebex.PhonemeTest.UserInterface.SecondScreenTablet;
using Norlebex.PhonemeTest.UserInterface.TestConditions;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Detection;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Distinction;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Recognition;
using Norlebex.PhonemeTest.UserInterface.TestResultsPreview;

namespace Norlebex.PhonemeTest.UserInterface
{
	public class ViewsController : IViewsController, IInitializeApplicationWorkflowController
	{
		#region Fields

		private readonly IContainer _container;
		private readonly IRegionManager _regionManager;
		private readonly ISecondScreenInfoService _secondScreenInfoService;
		private readonly ISoundMixerService _soundMixerService;
		private readonly IApplicationStateService _applicationStateService;
		private readonly IAnalyticsSessionManager _analyticsSessionManager;
		private readonly IEnvironment _environment;
		private readonly IGlobalSettings _globalSettings;

		/// <summary>
		/// Backing field for IsCalibratedSoundActive; the setter compares against it so the mixer
		/// is called only on a real change.
		/// </summary>
		private bool _isCalibratedSoundActive;
		/// <summary>
		/// When true, HideOverlay switches calibrated sound back on after closing an overlay.
		/// ShowView and ShowTestOverview clear it, while the calibration views and the session-quit
		/// overlay set it.
		/// </summary>
		private bool _wasInitialSoundCalibrationActive;
		private bool _isPrintResultsActive;
		/// <summary>
		/// The overlay and main view last added by ActivateView. These are what get removed from
		/// their region before the next view is added, and HideOverlay clears the overlay one.
		/// </summary>
		private object _currentVisibleOverlay;
		private object _currentVisibleView;

		#endregion

		#region Constructors

		public ViewsController(IRegionManager regionManager, IContainer container, ISecondScreenInfoService secondScreenInfoService, ISoundMixerService soundMixerService, IApplicationStateService applicationStateService, IAnalyticsSessionManager analyticsSessionManager, IEnvironment environment, IGlobalSettings globalSettings)
		{
			_regionManager = Guard.ArgumentNotNull(regionManager, "regionManager");
			_container = Guard.ArgumentNotNull(container, "container");
			_secondScreenInfoService = Guard.ArgumentNotNull(secondScreenInfoService, "secondScreenInfoService");
			_soundMixerService = Guard.ArgumentNotNull(soundMixerService, "soundMixerService");
			_applicationStateService = Guard.ArgumentNotNull(applicationStateService, "applicationStateService");
			_analyticsSessionManager = Guard.ArgumentNotNull(analyticsSessionManager, "analyticsSessionManager");
			_environment = Guard.ArgumentNotNull(environment, "environment");
			_globalSettings = Guard.ArgumentNotNull(globalSettings, "globalSettings");
		}

		#endregion

		#region Implementations of IApplicationWorkflowController

		/// <summary>
		/// Skips the instruction screen and goes straight to initial calibration once the global
		/// setting says the initial instruction has been seen.
		/// </summary>
		public void ShowInitialViews()
		{
			if (_globalSettings.IsInitialInstructionHasBeenSeenChecked)
			{
				ShowView(ViewType.CalibrationInitial);
			}
			else
			{
				ShowView(ViewType.InstructionInitial);
			}
		}

		#endregion

		#region Implementation of IViewsController

		/// <summary>
		/// Set true only while a detection, distinction or recognition wizard view is shown. The
		/// other view-switching methods clear it, and overlays leave it as it is.
		/// </summary>
		public bool KioskMode { get; private set; }
		public bool IsSessionManagementActive { get; private set; }
		public bool IsOverlayVisible { get; private set; }
		public bool IsRunningSessionActive { get; set; }
		public bool IsTestResultsActive { get; set; }
		public bool TabClientWasSelected { get; set; }
		public bool TabResultsWasSelected { get; set; }
		public bool IsInitialInstructionActive { get; set; }

		/// <summary>
		/// Unlike the other flags, setting this raises CurrentViewChanged, even when the value does
		/// not change.
		/// </summary>
		public bool IsPrintResultsActive {
			get { return _isPrintResultsActive; }
			set
			{
				_isPrintResultsActive = value;
				CurrentViewChanged.Notify(this, EventArgs.Empty);
			}
		}
		
		public ViewType RelevantTestForResults { get; private set; }

		/// <summary>
		/// Only a change touches the mixer. False to true backs up the current mixer settings
		/// before applying the calibrated ones; true to false restores that backup. Setting the
		/// same value twice makes no mixer call, so the backup taken on the first switch is kept.
		/// </summary>
		public bool IsCalibratedSoundActive
		{
			get { return _isCalibratedSoundActive; }
			set
			{
				if (value != _isCalibratedSoundActive)
				{
					if (value)
					{
						_soundMixerService.BackupCurrentSettings();
						_soundMixerService.ApplySettings();
					}
					else
					{
						_soundMixerService.RestoreSettings();
					}
				}
				
				_isCalibratedSoundActive = value;
			}
		}

		public event EventHandler CurrentViewChanged;

		/// <summary>
		/// Every call starts from a reset state: the second screen gets the default view and every
		/// screen flag is cleared, then the chosen case sets its own flags. ActivateView runs
		/// HideOverlay first, so any open overlay closes too. CurrentViewChanged fires from
		/// HideOverlay, from ActivateView and again at the end.
		/// </summary>
		public void ShowView(ViewType view)
		{
			// Always hide secondscreen and deactivate kiosk mode

			_secondScreenInfoService.Info.IsSecondScreenShown = false;
			var defaultSecondScreenView = _container.Resolve<DefaultSecondScreenView>();
			_secondScreenInfoService.UpdateSecondScreenContent(defaultSecondScreenView);

			KioskMode = false;
			// Cleared before the switch so that HideOverlay, run inside ActivateView, does not
			// turn calibrated sound back on for non-calibration views. The calibration cases set
			// it again before calling ActivateView.
			_wasInitialSoundCalibrationActive = false;
			IsSessionManagementActive = false;
			IsRunningSessionActive = false;
			IsTestResultsActive = false;
			IsInitialInstructionActive = false;

			switch (view)
			{
				case ViewType.SessionManagament:
					if (_environment.IsRunningInNoah)
					{
						_analyticsSessionManager.ActualScreenChanged("NoahNewSession");
						ActivateView(_container.Resolve<NoahNewSessionView>(), "region://MainShell/MainContent");
					}
					else
					{
						_analyticsSessionManager.ActualScreenChanged("PatientManagament");
						ActivateView(_container.Resolve<PatientManagementView>(), "region://MainShell/MainContent");
					}
					// Set after ActivateView, so the mixer backup is restored once the session
					// management view is in place.
					IsCalibratedSoundActive = false;
					IsSessionManagementActive = true;

					break;
				case ViewType.InstructionInitial:
					
					_analyticsSessionManager.ActualScreenChanged("InstructionInitial");
					
					IsInitialInstructionActive = true;
					IsCalibratedSoundActive = false;
					ActivateView(_container.Resolve<InitialInstructionView>(), "region://MainShell/MainContent");
					break;
				// Both calibration cases turn calibrated sound on and set the flag before
				// ActivateView, so closing later overlays returns to calibrated playback. They
				// differ only in which calibration view is shown.
				case ViewType.CalibrationInitial:

					_analyticsSessionManager.ActualScreenChanged("CalibrationInitial");
					
					IsCalibratedSoundActive = true;
					_wasInitialSoundCalibrationActive = true;
					ActivateView(_container.Resolve<CalibrationSettingsView>(), "region://MainShell/MainContent");

					break;
				case ViewType.Calibration:
					
					_analyticsSessionManager.ActualScreenChanged("Calibration");
					
					IsCalibratedSoundActive = true;
					_wasInitialSoundCalibrationActive = true;
					ActivateView(_container.Resolve<CalibrationSettingsOverlayView>(), "region://MainShell/MainContent");

					break;

				case ViewType.TestResults:

					_analyticsSessionManager.ActualScreenChanged("TestResults");

					IsCalibratedSoundActive = false;
					ActivateView(_container.Resolve<TestResultsView>(), "region://MainShell/MainContent");

					IsTestResultsActive = true;
					break;
				default:
					// Any ViewType not listed, including the test views, throws
					// NotSupportedException; the test views are opened through the wizard
					// overload.
					throw new NotSupportedException("View is not supported");
			}

			CurrentViewChanged.Notify(this, EventArgs.Empty);
		}

		/// <summary>
		/// Opens a wizard-driven screen and marks a running session. Calibrated sound is first
		/// turned off and then on again for the test cases. Moving from one test to another
		/// therefore restores the mixer backup, then takes a fresh one before reapplying. The
		/// second-screen content is replaced by the private ShowView with the test's own
		/// second-screen view.
		/// </summary>
		public void ShowView<TWizard>(ViewType viewType, IWizard<TWizard> wizard) where TWizard : IWizard<TWizard>
		{
			// Always hide secondscreen
			_secondScreenInfoService.Info.IsSecondScreenShown = false;

			IsCalibratedSoundActive = false;
			_wasInitialSoundCalibrationActive = false;
			IsSessionManagementActive = false;
			IsRunningSessionActive = true;

			switch (viewType)
			{
				case ViewType.DetectionProfessional:

					_analyticsSessionManager.ActualScreenChanged("DetectionProfessional");

					IsCalibratedSoundActive = true;
					_secondScreenInfoService.Info.IsSecondScreenShown = false;

					KioskMode = true;
					ShowView<DetectionWizardView, DetectionSecondScreenView, TWizard>(wizard);
					break;
				case ViewType.Detection:

					_analyticsSessionManager.ActualScreenChanged("DetectionTest");

					IsCalibratedSoundActive = true;

					// Analytics hears about the tablet only when one is connected; nothing is
					// reported otherwise.
					if (_applicationStateService.IsConnectionToTabletActive)
					{
						_analyticsSessionManager.UpdateTabletConnectionState(true, _applicationStateService.ConnectedTabletInfo);
					}

					// Shown only when the second screen is enabled and no tablet is connected. For
					// example, EnableSecondScreen true with a tablet connected gives false, and
					// without a tablet gives true.
					_secondScreenInfoService.Info.IsSecondScreenShown = _secondScreenInfoService.Info.EnableSecondScreen && !_applicationStateService.IsConnectionToTabletActive;

					KioskMode = true;
					ShowView<DetectionWizardView, DetectionSecondScreenView, TWizard>(wizard);
					break;
				case ViewType.Distinction:

					_analyticsSessionManager.ActualScreenChanged("DistinctionTest");

					IsCalibratedSoundActive = true;

					if (_applicationStateService.IsConnectionToTabletActive)
					{
						_analyticsSessionManager.UpdateTabletConnectionState(true, _applicationStateService.ConnectedTabletInfo);
					}

					_secondScreenInfoService.Info.IsSecondScreenShown = _secondScreenInfoService.Info.EnableSecondScreen && !_applicationStateService.IsConnectionToTabletActive;

					KioskMode = true;
					ShowView<DistinctionWizardView, DistinctionSecondScreenView, TWizard>(wizard);
					break;
				case ViewType.Recognition:
					
					_analyticsSessionManager.ActualScreenChanged("RecognitionTest");
					
					IsCalibratedSoundActive = true;

					if (_applicationStateService.IsConnectionToTabletActive)
					{
						_analyticsSessionManager.UpdateTabletConnectionState(true, _applicationStateService.ConnectedTabletInfo);
					}

					_secondScreenInfoService.Info.IsSecondScreenShown = _secondScreenInfoService.Info.EnableSecondScreen && !_applicationStateService.IsConnectionToTabletActive;

					KioskMode = true;
					ShowView<RecognitionWizardView, RecognitionSecondScreenView, TWizard>(wizard);

					break;
				case ViewType.TestResults:

					_analyticsSessionManager.ActualScreenChanged("TestResults");
					
					KioskMode = false;
					// The private ShowView casts TestResultsView to IInitialize<TWizard>, so it
					// has to accept this wizard type.
					ShowView<TestResultsView, DefaultSecondScreenView, TWizard>(wizard);

					break;
			}

			CurrentViewChanged.Notify(this, EventArgs.Empty);
		}

		/// <summary>
		/// The overview view is initialized with the session wizard before it is added to the main
		/// region. Clearing _wasInitialSoundCalibrationActive first keeps HideOverlay, run inside
		/// ActivateView, from switching calibrated sound back on.
		/// </summary>
		public void ShowTestOverview(ISessionWizard wizard)
		{
			// Always hide secondscreen and deactivate kiosk mode

			_secondScreenInfoService.Info.IsSecondScreenShown = false;
			IsTestResultsActive = false;
			var defaultSecondScreenView = _container.Resolve<DefaultSecondScreenView>();
			_secondScreenInfoService.UpdateSecondScreenContent(defaultSecondScreenView);

			_analyticsSessionManager.ActualScreenChanged("TestOverview");

			IsCalibratedSoundActive = false;
			_wasInitialSoundCalibrationActive = false;
			IsSessionManagementActive = false;
			IsRunningSessionActive = true;

			var testOverviewView = _container.Resolve<TestOverviewView>();
			testOverviewView.Initialize(wizard);

			ActivateView(testOverviewView, "region://MainShell/MainContent");
			KioskMode = false;

			CurrentViewChanged.Notify(this, EventArgs.Empty);
		}

		/// <summary>
		/// Each case resolves its view and assigns the DataContext before showing it, so the view
		/// is bound when it enters the overlay region. Overlay types without a data context fall to
		/// the default and throw; they belong to ShowOverlay(OverlayType).
		/// </summary>
		public void ShowOverlay(OverlayType type, object dataContext)
		{
			switch (type)
			{
				case OverlayType.ConfustionMatrix:
					var confusionMatrixView = _container.Resolve<ConfusionMatrixView>();
					confusionMatrixView.DataContext = dataContext;
					ShowOverlay(confusionMatrixView);
					break;
				case OverlayType.DetectionHelp:
					var detectionHelpView = _container.Resolve<DetectionHelpView>();
					detectionHelpView.DataContext = dataContext;
					ShowOverlay(detectionHelpView);
					break;
				case OverlayType.DistinctionHelp:
					var distinctionHelpView = _container.Resolve<DistinctionHelpView>();
					distinctionHelpView.DataContext = dataContext;
					ShowOverlay(distinctionHelpView);
					break;
				case OverlayType.RecognitionHelp:
					var recognitionView = _container.Resolve<RecognitionHelpView>();
					recognitionView.DataContext = dataContext;
					ShowOverlay(recognitionView);
					break;
				case OverlayType.DetectionDeleteResults:
					var detectionDeleteResultsView = _container.Resolve<DetectionDeleteResultsView>();
					detectionDeleteResultsView.DataContext = dataContext;
					ShowOverlay(detectionDeleteResultsView);
					break;
				case OverlayType.DistinctionDeleteResults:
					var distinctionDeleteResultsView = _container.Resolve<DistinctionDeleteResultsView>();
					distinctionDeleteResultsView.DataContext = dataContext;
					ShowOverlay(distinctionDeleteResultsView);
					break;
				case OverlayType.RecognitionDeleteResults:
					var recognitionDeleteResultsView = _container.Resolve<RecognitionDeleteResultsView>();
					recognitionDeleteResultsView.DataContext = dataContext;
					ShowOverlay(recognitionDeleteResultsView);
					break;
				case OverlayType.EditNotes:
					var editNotesView = _container.Resolve<TestOverviewEditNotesView>();
					editNotesView.DataContext = dataContext;
					ShowOverlay(editNotesView);
					break;
				case OverlayType.QuitSession:
					var quitSessionView = _container.Resolve<TestOverviewQuitSessionView>();
					quitSessionView.DataContext = dataContext;
					ShowOverlay(quitSessionView);
					break;

				case OverlayType.LinkForSecondScreenTablet:
					var linkForSecondScreenTabletView = _container.Resolve<LinkForSecondScreenTabletView>();
					linkForSecondScreenTabletView.DataContext = dataContext;
					ShowOverlay(linkForSecondScreenTabletView);
					break;
			
				default:
					throw new InvalidOperationException("This Overlaytype does not need a datacontext. Use ShowOverlay(OverlayType) instead!");
			}
		}

		public void UpdateIsSecondScreenShown(bool isSecondScreenShown)
		{
			_secondScreenInfoService.Info.IsSecondScreenShown = isSecondScreenShown;
		}

		/// <summary>
		/// Every overlay but the calibration one turns calibrated sound off while open. Whether it
		/// comes back on depends on _wasInitialSoundCalibrationActive when HideOverlay runs. The
		/// session-quit case sets that flag, so closing it reapplies calibrated sound.
		/// </summary>
		public void ShowOverlay(OverlayType type)
		{
			if (type != OverlayType.Calibration)
			{
				IsCalibratedSoundActive = false; // Deactivate calibrated sound
			}

			switch (type)
			{
				case OverlayType.Calibration:
					ShowOverlay(_container.Resolve<SpectralCheckDetailsView>());
					break;

				case OverlayType.TestConditions:
					ShowOverlay(_container.Resolve<TestConditionsView>());
					break;

				case OverlayType.TestConditionsNoah:

					ShowOverlay(_container.Resolve<NoahNewSessionView>());

					break;

				case OverlayType.About:

					ShowOverlay(_container.Resolve<AboutView>());
					break;

				case OverlayType.SessionQuitNotAllowedView:

					// Remember state so sound can be played again correctly when returning to session management (settings changed again)
					_wasInitialSoundCalibrationActive = true;
					ShowOverlay(_container.Resolve<SessionQuitNotAllowedView>());
					break;

				case OverlayType.Eula:

					ShowOverlay(_container.Resolve<EulaView>());
					break;

				case OverlayType.Empty:

					ShowOverlay(_container.Resolve<EmptyView>());
					break;
			}
		}

		/// <summary>
		/// Stores which test the results preview belongs to, then shows the preview as an overlay
		/// with calibrated sound off.
		/// </summary>
		public void ShowTestResultsOverlay(OverlayType type, ViewType relevantTestForResults)
		{
			IsCalibratedSoundActive = false; // Deactivate calibrated sound

			RelevantTestForResults = relevantTestForResults;

			ShowOverlay(_container.Resolve<TestResultsPreviewView>());
		}

		/// <summary>
		/// Replaces the current overlay only; the main view and the second screen stay as they are.
		/// </summary>
		public void ShowOverlay(object view)
		{
			ActivateView(view, "region://Overlay/Content");
		}

		/// <summary>
		/// Removes the tracked overlay only if the region still holds it, so with no overlay open
		/// no removal is tried. ActivateView relies on this before every main view, and the call
		/// then just resets the state and raises CurrentViewChanged. The calibrated-sound check
		/// comes last, after listeners have been notified.
		/// </summary>
		public void HideOverlay()
		{
			IViewsCollection overlayViews = _regionManager.Regions["region://Overlay/Content"].Views;

			if (overlayViews.Contains(_currentVisibleOverlay))
			{
				_regionManager.Regions["region://Overlay/Content"].Remove(_currentVisibleOverlay);
			}

			IsOverlayVisible = false;
			_currentVisibleOverlay = null;

			CurrentViewChanged.Notify(this, EventArgs.Empty);

			if (_wasInitialSoundCalibrationActive)
			{
				IsCalibratedSoundActive = true;
			}
		}

		/// <summary>
		/// Same removal as HideOverlay, but calibrated sound is left as it is, so closing this
		/// overlay never reapplies the mixer settings.
		/// </summary>
		public void HideCalibrationOverlay()
		{
			IViewsCollection overlayViews = _regionManager.Regions["region://Overlay/Content"].Views;

			if (overlayViews.Contains(_currentVisibleOverlay))
			{
				_regionManager.Regions["region://Overlay/Content"].Remove(_currentVisibleOverlay);
			}

			IsOverlayVisible = false;
			_currentVisibleOverlay = null;
			CurrentViewChanged.Notify(this, EventArgs.Empty);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Hands the second-screen view to the second-screen service and initializes it with the
		/// wizard if it implements IInitialize&lt;TWizard&gt;. Then it initializes the main view
		/// and activates it. The main view's cast is unconditional: a main view without
		/// IInitialize&lt;TWizard&gt; throws InvalidCastException, and so does a wizard that is not
		/// a TWizard.
		/// </summary>
		private void ShowView<TMainScreenView, TSecondScreenView, TWizard>(IWizard<TWizard> wizard) where TWizard: IWizard<TWizard>
			where TMainScreenView : UIElement
			where TSecondScreenView : UIElement
		{
			var secondScreenView = _container.Resolve<TSecondScreenView>() as UIElement;
			_secondScreenInfoService.UpdateSecondScreenContent(secondScreenView);

			var secondScreenInitialize = secondScreenView as IInitialize<TWizard>;
			if (secondScreenInitialize != null)
			{
				secondScreenInitialize.Initialize((TWizard)wizard);
			}

			var viewInitialize = (IInitialize<TWizard>)_container.Resolve<TMainScreenView>();
			viewInitialize.Initialize((TWizard)wizard);
			ActivateView(viewInitialize, "region://MainShell/MainContent");
		}

		/// <summary>
		/// The main-region branch closes the overlay first, then swaps the tracked main view. The
		/// overlay branch swaps only the tracked overlay and marks it visible. Any other region
		/// string changes nothing but still raises CurrentViewChanged.
		/// </summary>
		private void ActivateView(object view, string regionIdentifier = "region://MainShell/MainContent")
		{
			if (regionIdentifier == "region://MainShell/MainContent")
			{
				HideOverlay();

				var mainRegion = _regionManager.Regions[regionIdentifier];

				if (_currentVisibleView != null)
				{
					mainRegion.Remove(_currentVisibleView);
				}

				// New views being dynamically added to a region are activated by default, but due
				// to prism issue 531, Subsequent aren't activated themselves

				mainRegion.AddAndActivate(view);
				_currentVisibleView = view;
			}
			else if (regionIdentifier == "region://Overlay/Content")
			{
				var overlayRegion = _regionManager.Regions[regionIdentifier];

				if (_currentVisibleOverlay != null)
				{
					overlayRegion.Remove(_currentVisibleOverlay);
				}

				// New views being dynamically added to a region are activated by default, but due
				// to prism issue 531, Subsequent aren't activated themselves

				overlayRegion.AddAndActivate(view);
				_currentVisibleOverlay = view;
				IsOverlayVisible = true;
			}

			CurrentViewChanged.Notify(this, EventArgs.Empty);
		}

		#endregion
	}
}
