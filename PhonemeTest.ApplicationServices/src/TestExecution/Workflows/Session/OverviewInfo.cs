/*
 * Holds the overview settings and estimates for detection, recognition and distinction tests in
 * one object that implements all three overview interfaces, so a single instance can be handed to
 * each. Every property is a plain field behind a getter. Every setter goes through
 * PropertyChanged.ChangeAndNotify with the backing field by ref, the new value, this as sender and
 * a lambda naming the property. The collection fields start as empty ObservableCollections, so
 * readers see an empty list rather than null until a setter replaces them.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
	internal class OverviewInfo : IDetectionOverviewInfo, IRecognitionOverviewInfo, IDistinctionOverviewInfo
	{
		#region IDetectionOverviewInfo Members

		/// <summary>
		/// Adding to or removing from these collections raises their own CollectionChanged; only
		/// assigning a new collection through the property setter goes through ChangeAndNotify.
		/// </summary>
		private ObservableCollection<IPhonemeInfo> _detectionPhonemes = new ObservableCollection<IPhonemeInfo>();
		private ObservableCollection<IPhonemeInfo> _detectionNotAcceptedPhonemes = new ObservableCollection<IPhonemeInfo>();

		private bool _isSkipTestAllowed;

		private int _detectionTimeExpenseEstimate;

		#endregion

		#region IRecognitionOverviewInfo Members

		/// <summary>
		/// Start-mode flags for recognition; nothing in this class ties them to StartInTrainingMode
		/// or to each other, so any combination can be set.
		/// </summary>
		private bool _startInSelfTestMode;
		private bool _startInShortTestMode;

		private ObservableCollection<IRecognitionLogatomeInfo> _recognitionLogatomes = new ObservableCollection<IRecognitionLogatomeInfo>();
		private ObservableCollection<IRecognitionLogatomeInfo> _recognitionNotContainedLogatomes = new ObservableCollection<IRecognitionLogatomeInfo>();

		private int _recognitionTimeExpenseEstimate;

		#endregion

		#region IDistinctionOverviewInfo Members

		private ObservableCollection<IDistinctionSequenceTemplate> _distinctionSequences = new ObservableCollection<IDistinctionSequenceTemplate>();

		private int _distinctionTimeExpenseEstimate;

		#endregion

		#region IOverviewInfo Members

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Passed to ChangeAndNotify even while it has no subscribers and is null, which an
		/// extension-method call permits.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Backing fields for the two properties in the IOverviewInfo region, kept apart from the
		/// three per-test groups.
		/// </summary>
		private bool _startInTrainingMode;

		private bool _isTestCompleted;

		public bool StartInTrainingMode
		{
			get { return _startInTrainingMode; }
			// The property is given as a lambda rather than a string, so the compiler checks the
			// name on a rename.
			set { PropertyChanged.ChangeAndNotify(ref _startInTrainingMode, value, this, () => StartInTrainingMode); }
		}

		public bool IsTestCompleted
		{
			get { return _isTestCompleted; }
			set { PropertyChanged.ChangeAndNotify(ref _isTestCompleted, value, this, () => IsTestCompleted); }
		}

		#endregion

		#region IDetectionOverviewInfo Members

		public ObservableCollection<IPhonemeInfo> DetectionPhonemes
		{
			get { return _detectionPhonemes; }
			set { PropertyChanged.ChangeAndNotify(ref _detectionPhonemes, value, this, () => DetectionPhonemes); }
		}

		public ObservableCollection<IPhonemeInfo> DetectionNotAcceptedPhonemes
		{
			get { return _detectionNotAcceptedPhonemes; }
			set { PropertyChanged.ChangeAndNotify(ref _detectionNotAcceptedPhonemes, value, this, () => DetectionNotAcceptedPhonemes); }
		}

		public bool IsSkipTestAllowed
		{
			get { return _isSkipTestAllowed; }
			set { PropertyChanged.ChangeAndNotify(ref _isSkipTestAllowed, value, this, () => IsSkipTestAllowed); }
		}

		/// <summary>
		/// The three time estimates are independent ints; nothing here sums, scales or checks them.
		/// </summary>
		public int DetectionTimeExpenseEstimate
		{
			get { return _detectionTimeExpenseEstimate; }
			set { PropertyChanged.ChangeAndNotify(ref _detectionTimeExpenseEstimate, value, this, () => DetectionTimeExpenseEstimate); }
		}

		#endregion

		#region IRecognitionOverviewInfo Members

		public bool StartInSelfTestMode
		{
			get { return _startInSelfTestMode; }
			set { PropertyChanged.ChangeAndNotify(ref _startInSelfTestMode, value, this, () => StartInSelfTestMode); }
		}

		public ObservableCollection<IRecognitionLogatomeInfo> RecognitionLogatomes
		{
			get { return _recognitionLogatomes; }
			set { PropertyChanged.ChangeAndNotify(ref _recognitionLogatomes, value, this, () => RecognitionLogatomes); }
		}

		public ObservableCollection<IRecognitionLogatomeInfo> RecognitionNotContainedLogatomes
		{
			get { return _recognitionNotContainedLogatomes; }
			set { PropertyChanged.ChangeAndNotify(ref _recognitionNotContainedLogatomes, value, this, () => RecognitionNotContainedLogatomes); }
		}

		public int RecognitionTimeExpenseEstimate
		{
			get { return _recognitionTimeExpenseEstimate; }
			set { PropertyChanged.ChangeAndNotify(ref _recognitionTimeExpenseEstimate, value, this, () => RecognitionTimeExpenseEstimate); }
		}

		public bool StartInShortTestMode
		{
			get { return _startInShortTestMode; }
			set { PropertyChanged.ChangeAndNotify(ref _startInShortTestMode, value, this, () => StartInShortTestMode); }
		}

		#endregion

		#region IDistinctionOverviewInfo Members

		/// <summary>
		/// Unlike detection and recognition, distinction keeps one collection of sequence templates
		/// and no list of excluded entries.
		/// </summary>
		public ObservableCollection<IDistinctionSequenceTemplate> DistinctionSequences
		{
			get { return _distinctionSequences; }
			set { PropertyChanged.ChangeAndNotify(ref _distinctionSequences, value, this, () => DistinctionSequences); }
		}

		public int DistinctionTimeExpenseEstimate
		{
			get { return _distinctionTimeExpenseEstimate; }
			set { PropertyChanged.ChangeAndNotify(ref _distinctionTimeExpenseEstimate, value, this, () => DistinctionTimeExpenseEstimate); }
		}

		#endregion
	}
}
