/*
 * Declares the detection wizard that the test screens bind to. It exposes its seven steps, the
 * phoneme data points for the graph together with the selected one, and the state of a running
 * test: progress bounds, counters, presented items and the current sequence info. Most interaction
 * goes through commands. Plain ICommands handle replay and answers, speed commands take a sequence
 * info, and typed Command objects take a phoneme data point for audibility, playing, navigation
 * and volume changes in small and large steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard
{
	public interface IDetectionWizard : IWizard<IDetectionWizard>, INotifyPropertyChanged
	{
		IInitializingStartVolumesStep InitializingStartVolumesStep { get; }
		ITestReadyStep TestReadyStep { get; }
		ITestRunningStep TestRunningStep { get; }
		ITestAbortingStep TestAbortingStep { get; }
		ITestMuteAnsweredYesStep TestMuteAnsweredYesStep { get; }
		ITestCompletedStep TestCompletedStep { get; }
		IProfessionalTestRunningStep ProfessionalTestRunningStep { get; }
		ObservableCollection<IPhonemeInfoDataPoint> Phonemes { get; }
		Boolean IsTestCompleted { get; }
		/// <summary>
		/// Read-only Int32 values that sit beside the small-step and large-step volume command
		/// pairs.
		/// </summary>
		Int32 SmallStep { get; }
		Int32 LargeStep { get; }
		IPhonemeInfoDataPoint SelectedPhonemeInfo { get; set; }
		/// <summary>
		/// Two separate settable Booleans, so nothing in this contract stops both from being true
		/// at once.
		/// </summary>
		Boolean IsPlayingLoop { get; set; }
		Boolean IsPlayingOnce { get; set; }
		Dictionary<PhonemeType, Int32> SplOffsets { get; }
		Int32 MaxOutputLevel { get; }
		IDetectionSequenceInfo SequenceInfo { get; }
		Boolean IsExact { get; }
		ObservableCollection<Int32> ProgressBarMinimum { get; }
		ObservableCollection<Int32> ProgressBarMaximum { get; }
		Int32 StimulusCounter { get; }
		Boolean IsShortTestCompleted { get; }
		ListCollectionView<IPresentedDetectionItem> PresentedItems { get; }
		ObservableCollection<IDetectionPhonemeInfo> TestPhonemes { get; }
		ICommand ReplayPhonemeCommand { get; }
		ICommand SelectPhonemeDetectedCommand { get; }
		ICommand SelectPhonemeNotDetectedCommand { get; }
		/// <summary>
		/// Speed commands take the sequence info they act on as their parameter.
		/// </summary>
		ICommand<IDetectionSequenceInfo> IncreaseSpeedCommand { get; }
		ICommand<IDetectionSequenceInfo> DecreaseSpeedCommand { get; }
		DetectionButtonType PressedButtonType { get; set; }
		Boolean IsInstructorExpanderOpen { get; set; }
		Boolean IsInputDataExpanderOpen { get; set; }
		ICommand ToggleInputDataExpanderCommand { get; }
		String ActualDelay { get; }
		Boolean HasSecondScreen { get; }
		/// <summary>
		/// Three states: true, false or null.
		/// </summary>
		Nullable<Boolean> IsActualUserReactionCorrect { get; }
		Command<IPhonemeInfoDataPoint> SetInaudibleCommand { get; }
		Command<IPhonemeInfoDataPoint> SetAudibleCommand { get; }
		Command<IPhonemeInfoDataPoint> PlayCommand { get; }
		Command<IPhonemeInfoDataPoint> SelectPreviousCommand { get; }
		Command<IPhonemeInfoDataPoint> SelectNextCommand { get; }
		Command<IPhonemeInfoDataPoint> IncreaseVolumeLargeStepCommand { get; }
		/// <summary>
		/// FinishCommand and CancelCommand are parameterless Commands, unlike the phoneme commands
		/// around them.
		/// </summary>
		Command FinishCommand { get; }
		Command CancelCommand { get; }
		Command<IPhonemeInfoDataPoint> IncreaseVolumeSmallStepCommand { get; }
		Command<IPhonemeInfoDataPoint> DecreaseVolumeLargeStepCommand { get; }
		Command<IPhonemeInfoDataPoint> DecreaseVolumeSmallStepCommand { get; }
		Int32 SecondScreenTabletPortNumber { get; }
	}
}
