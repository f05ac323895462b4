/*
 * Declares the distinction wizard that screens bind to. It exposes ten steps covering sequence
 * setup, training, testing and moving to the next sequence, plus the sequence infos with the
 * current one, block items and presented items. Commands cover marking the test phoneme, repeating
 * a block, changing speed for a given sequence info, cancelling and switching to the test. Further
 * properties describe feedback, training mode, progress and the second screen.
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

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard {
	public interface IDistinctionWizard : IWizard<IDistinctionWizard>, INotifyPropertyChanged
	{
		IInitializingSequencesStep InitializingSequencesStep { get; }
		ISequencesReadyStep SequencesReadyStep { get; }

		ITrainingReadyStep TrainingReadyStep { get; }
		ITrainingRunningStep TrainingRunningStep { get; }
		ITrainingCompletedStep TrainingCompletedStep { get; }

		ITestReadyStep TestReadyStep { get; }
		ITestRunningStep TestRunningStep { get; }
		ITestAbortingStep TestAbortingStep { get; }
		ITestCompletedStep TestCompletedStep { get; }

		INextSequenceStep NextSequenceStep { get; }

		IEnumerable<IDistinctionSequenceInfo> SequenceInfos { get; }
		IDistinctionSequenceInfo SequenceInfo { get; }

		/// <summary>
		/// An indexable IList rather than an observable collection.
		/// </summary>
		IList<IDistinctionSequenceBlockItem> DistinctionSequenceBlockItems { get; }

		Boolean IsNoTestAvailable { get; }
		Boolean IsTestCompleted { get; }

		/// <summary>
		/// Three states: true, false or null.
		/// </summary>
		Nullable<Boolean> IsActualUserReactionCorrect { get; }

		Boolean ShowFeedbackInTrainingMode { get; }
		Boolean IsInTrainingMode { get; }

		ListCollectionView<IPresentedDistincionItem> PresentedItems { get; }

		Dictionary<PhonemeType, Int32> SplOffsets { get; }

		ICommand MarkAsTestPhonemeCommand { get; }

		ICommand RepeatBlockCommand { get; }

		/// <summary>
		/// Speed commands take the sequence info they act on as their parameter.
		/// </summary>
		ICommand<IDistinctionSequenceInfo> IncreaseSpeedCommand { get; }

		ICommand<IDistinctionSequenceInfo> DecreaseSpeedCommand { get; }

		Command CancelCommand { get; }
		Command SwitchToTestCommand { get; }

		DistinctionButtonType PressedButtonType { get; set; }

		Boolean IsInstructorExpanderOpen { get; set; }
		Boolean IsInputDataExpanderOpen { get; set; }
		ICommand ToggleInputDataExpanderCommand { get; }

		String ActualDelay { get; }

		ObservableCollection<Int32> ProgressBarMinimum { get; }
		ObservableCollection<Int32> ProgressBarMaximum { get; }
		Int32 BlocksCounter { get; }

		Boolean HasSecondScreen { get; }
		Boolean IsProgressBarVisible { get; }
		Int32 SecondScreenTabletPortNumber { get; }
	}
}
