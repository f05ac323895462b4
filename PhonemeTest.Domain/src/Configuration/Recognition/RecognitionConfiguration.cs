/*
 * Stores the settings of a recognition test: an enable flag, integer timing, step and volume
 * values, and two child sequence configurations, one for training and one for test. Each scalar
 * setter goes through ChangeAndNotify with the same name constant that the generated half of this
 * partial class uses in GetProperties, so change notifications and serialized data use one set of
 * names. RemoveLogatome and CloneLogatome search three logatome lists in a fixed order and act
 * only on the first list that has a match. Clone copies the whole object and then gives the copy
 * its own child sequences. ReadXml and WriteXml walk the fields in the same order, with the two
 * child sequences last.
 */
namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Xml;
	using Norlebex.Core;
	using Norlebex.ModelFramework.Services;
	using Norlebex.ModelFramework.Services.Control;
	using Norlebex.PhonemeTest.Domain.Configuration;
	using Norlebex.PhonemeTest.Domain.Serialization.Model;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using Norlebex.ModelFramework.ModelInfo;
	using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

	/// <summary>
	/// This class stores all relations to logatome 
	/// </summary>
	[ModelNode]
	public partial class RecognitionConfiguration : EntityBase, IRecognitionConfiguration, INotifyPropertyChanged, ICloneable
	{
		/// <summary>
		/// flag indicating if number of presentations is configured and limited
		/// </summary>
		public bool IsEnabled
		{
			get { return this._isEnabled; }
			// The field is written only through ChangeAndNotify, which receives the event, the
			// sender and the property-name constant; the other scalar setters below follow the
			// same pattern.
			set { this.PropertyChanged.ChangeAndNotify(ref this._isEnabled, value, this, __isEnabledPropertyName); }
		}

		/// <summary>
		/// result of each test group (7 +/- 1)
		/// represents concurrently:
		///     max. total number of presentations for test
		///     min. number of presentations for every test group
		/// </summary>
		public int NumberOfPresentationsAllowed
		{
			get { return this._numberOfPresentationsAllowed; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._numberOfPresentationsAllowed, value, this, __numberOfPresentationsAllowedPropertyName); }
		}

		/// <summary>
		/// waiting delay u between logatomes
		/// </summary>
		public int LogatomeToLogatomeDelayDefault
		{
			get { return this._logatomeToLogatomeDelayDefault; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._logatomeToLogatomeDelayDefault, value, this, __logatomeToLogatomeDelayDefaultPropertyName); }
		}

		/// <summary>
		/// utterance + user answer duration of logotome
		/// </summary>
		public int AnswerToNextOutputDelayDefault
		{
			get { return this._answerToNextOutputDelayDefault; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._answerToNextOutputDelayDefault, value, this, __answerToNextOutputDelayDefaultPropertyName); }
		}

		/// <summary>
		/// number of logatomes per stimulus
		/// </summary>
		public int NumberOfLogatomesPerStimulus
		{
			get { return this._numberOfLogatomesPerStimulus; }
			// The backing field starts at 1 rather than 0, and ReadXml keeps that value if reading
			// this element throws.
			set { this.PropertyChanged.ChangeAndNotify(ref this._numberOfLogatomesPerStimulus, value, this, __numberOfLogatomesPerStimulusPropertyName); }
		}

		/// <summary>
		/// N-up/N-down step size for relative speed
		/// </summary>
		public int RelativeSpeedStep
		{
			get { return this._relativeSpeedStep; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._relativeSpeedStep, value, this, __relativeSpeedStepPropertyName); }
		}

		/// <summary>
		/// N-up/N-down step size for relative answer
		/// </summary>
		public int RelativeAnswerStep
		{
			get { return this._relativeAnswerStep; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._relativeAnswerStep, value, this, __relativeAnswerStepPropertyName); }
		}

		/// <summary>
		/// minimum answer to ouput delay
		/// </summary>
		public int MinAnswToOutDelay
		{
			get { return this._minAnswToOutDelay; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._minAnswToOutDelay, value, this, __minAnswToOutDelayPropertyName); }
		}

		/// <summary>
		/// maximum answer to ouput delay
		/// </summary>
		public int MaxAnswToOutDelay
		{
			get { return this._maxAnswToOutDelay; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._maxAnswToOutDelay, value, this, __maxAnswToOutDelayPropertyName); }
		}

		/// <summary>
		/// volume stepping in dB
		/// </summary>
		public int VolumeStep
		{
			get { return this._volumeStep; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._volumeStep, value, this, __volumeStepPropertyName); }
		}

		/// <summary>
		/// minimum volume offset
		/// </summary>
		public int MinVolumeOffset
		{
			get { return this._minVolumeOffset; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._minVolumeOffset, value, this, __minVolumeOffsetPropertyName); }
		}

		/// <summary>
		/// maximum volume offset
		/// </summary>
		public int MaxVolumeOffset
		{
			get { return this._maxVolumeOffset; }
			set { this.PropertyChanged.ChangeAndNotify(ref this._maxVolumeOffset, value, this, __maxVolumeOffsetPropertyName); }
		}

		/// <summary>
		/// timing expense estimation for one presentation in seconds
		/// </summary>
		public int TimeExpenseEstimate
		{
			get { return this._timeExpenseEstimate; }
			// The backing field starts at 10, and, like NumberOfLogatomesPerStimulus, it keeps its
			// current value if ReadXml fails to read it.
			set { this.PropertyChanged.ChangeAndNotify(ref this._timeExpenseEstimate, value, this, __timeExpenseEstimatePropertyName); }
		}

		/// <summary>
		/// Training logatome sequence definition
		/// </summary>
		public IRecognitionSequenceConfiguration TrainingConfiguration
		{
			// There is no setter; the field is assigned only by the public constructor,
			// SetProperty, ReadXml and Clone.
			get { return this._trainingConfiguration; }
		}

		/// <summary>
		/// Test logatome sequence definition
		/// </summary>
		public IRecognitionSequenceConfiguration TestConfiguration
		{
			get { return this._testConfiguration; }
		}

		/// <summary>
		/// Method to remove logatomes from configuration
		/// </summary>
		/// <param name="logatome">the logatome to remove</param>
		public void RemoveLogatome(IRecognitionLogatomeInfo logatome)
		{
			// Items are matched on six fields (logatome type, item type, level info, number of
			// presentations, offset info and volume level type), not by reference. Both child
			// configurations must be non-null, because TestConfiguration is dereferenced first and
			// TrainingConfiguration is reached when no test list matches.
			var remove = false;
			// The search order is test logatomes, then test intro logatomes, then training
			// logatomes. For example, if an equal item sits in both test intro and training lists,
			// only the test intro list gets the Remove call.
			foreach (var item in this.TestConfiguration.SequenceTemplate.Logatomes)
			{
				if (logatome.LogatomeType == item.LogatomeType &&
					logatome.ItemType == item.ItemType &&
					logatome.LevelInfo == item.LevelInfo &&
					logatome.NumberOfPresentations == item.NumberOfPresentations &&
					logatome.OffsetInfo == item.OffsetInfo &&
					logatome.VolumeLevelType == item.VolumeLevelType)
				{
					remove = true;
					break;
				}
			}

			if (remove)
			{
				// The search only picks the list; Remove is called with the argument itself, not
				// with the item found in the loop.
				this.TestConfiguration.SequenceTemplate.Logatomes.Remove(logatome);
				// Returning here keeps a single call from touching more than one list.
				return;
			}
			foreach (var item in this.TestConfiguration.SequenceTemplate.IntroLogatomes)
			{
				if (logatome.LogatomeType == item.LogatomeType &&
					logatome.ItemType == item.ItemType &&
					logatome.LevelInfo == item.LevelInfo &&
					logatome.NumberOfPresentations == item.NumberOfPresentations &&
					logatome.OffsetInfo == item.OffsetInfo &&
					logatome.VolumeLevelType == item.VolumeLevelType)
				{
					remove = true;
					break;
				}
			}

			// Reaching this check means the first loop found nothing, so remove is true only when
			// the intro list matched.
			if (remove)
			{
				this.TestConfiguration.SequenceTemplate.IntroLogatomes.Remove(logatome);
				return;
			}
			foreach (var item in this.TrainingConfiguration.SequenceTemplate.Logatomes)
			{
				if (logatome.LogatomeType == item.LogatomeType &&
					logatome.ItemType == item.ItemType &&
					logatome.LevelInfo == item.LevelInfo &&
					logatome.NumberOfPresentations == item.NumberOfPresentations &&
					logatome.OffsetInfo == item.OffsetInfo &&
					logatome.VolumeLevelType == item.VolumeLevelType)
				{
					remove = true;
					break;
				}
			}

			// When no list holds a matching item, the method ends without changing anything.
			if (remove)
			{
				this.TrainingConfiguration.SequenceTemplate.Logatomes.Remove(logatome);
			}
		}

		/// <summary>
		/// Method to clone logatomes in configuration
		/// </summary>
		/// <param name="logatome">the logatome to clone</param>
		public void CloneLogatome(IRecognitionLogatomeInfo logatome)
		{
			// The copy is made before searching, so the comparisons below use the copy's field
			// values. If Clone returns something that is not an IRecognitionLogatomeInfo, the
			// method does nothing.
			var clone = logatome.Clone() as IRecognitionLogatomeInfo;
			if (clone == null)
			{
				return;
			}

			var insert = false;
			// index counts the items before the first match, so Insert puts the copy directly in
			// front of that item. For example, a match at the third item gives index 2: the copy
			// lands at position 2 and the matched item moves to 3.
			var index = 0;
			foreach (var item in this.TestConfiguration.SequenceTemplate.Logatomes)
			{
				if (clone.LogatomeType == item.LogatomeType &&
					clone.ItemType == item.ItemType &&
					clone.LevelInfo == item.LevelInfo &&
					clone.NumberOfPresentations == item.NumberOfPresentations &&
					clone.OffsetInfo == item.OffsetInfo &&
					clone.VolumeLevelType == item.VolumeLevelType)
				{
					insert = true;
					break;
				}
				index++;
			}

			if (insert)
			{
				this.TestConfiguration.SequenceTemplate.Logatomes.Insert(index, clone);
				return;
			}

			// The counter restarts for each list because the position is relative to the list that
			// gets the insert. insert is still false here, since a match would already have
			// returned.
			index = 0;
			foreach (var item in this.TestConfiguration.SequenceTemplate.IntroLogatomes)
			{
				if (clone.LogatomeType == item.LogatomeType &&
					clone.ItemType == item.ItemType &&
					clone.LevelInfo == item.LevelInfo &&
					clone.NumberOfPresentations == item.NumberOfPresentations &&
					clone.OffsetInfo == item.OffsetInfo &&
					clone.VolumeLevelType == item.VolumeLevelType)
				{
					insert = true;
					break;
				}
				index++;
			}

			if (insert)
			{
				this.TestConfiguration.SequenceTemplate.IntroLogatomes.Insert(index, clone);
				return;
			}

			index = 0;
			foreach (var item in this.TrainingConfiguration.SequenceTemplate.Logatomes)
			{
				if (clone.LogatomeType == item.LogatomeType &&
					clone.ItemType == item.ItemType &&
					clone.LevelInfo == item.LevelInfo &&
					clone.NumberOfPresentations == item.NumberOfPresentations &&
					clone.OffsetInfo == item.OffsetInfo &&
					clone.VolumeLevelType == item.VolumeLevelType)
				{
					insert = true;
					break;
				}
				index++;
			}

			// If none of the three lists holds a matching item, the copy is dropped and the
			// configuration stays unchanged.
			if (insert)
			{
				this.TrainingConfiguration.SequenceTemplate.Logatomes.Insert(index, clone);
			}
		}

		#region PropertyChanged event

		/// <summary>
		/// PropertyChanged Event
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Method which performs a clone of the configuration. 
		/// </summary>
		/// <returns>the clone of the configuration</returns>
		public object Clone()
		{
			// MemberwiseClone copies the fields but shares the child sequences, so both are cloned
			// again below; without this, editing a clone's sequences would change the original.
			var result = (RecognitionConfiguration)this.MemberwiseClone();
			// MemberwiseClone also copies the event's delegate field, so without this the copy
			// would raise events to the original's subscribers.
			result.PropertyChanged = null;
			result._trainingConfiguration = (IRecognitionSequenceConfiguration)result._trainingConfiguration.CloneOrNull();
			result._testConfiguration = (IRecognitionSequenceConfiguration)result._testConfiguration.CloneOrNull();
			return result;
		}

		/// <summary>
		/// The key is ignored and a new, empty sequence is returned. CreateChild calls this for
		/// property id 5 and CreateTestConfiguration for id 6.
		/// </summary>
		private RecognitionSequenceConfiguration CreateTrainingConfiguration(IKey key)
		{
			return new RecognitionSequenceConfiguration();
		}

		private RecognitionSequenceConfiguration CreateTestConfiguration(IKey key)
		{
			return new RecognitionSequenceConfiguration();
		}

		/// <summary>
		/// Both children are checked by Guard before assignment. The scalar fields keep their
		/// initializer values: 1 logatome per stimulus, a 10-second estimate, and zero or false for
		/// the rest.
		/// </summary>
		public RecognitionConfiguration(IRecognitionSequenceConfiguration trainingConfiguration, IRecognitionSequenceConfiguration testConfiguration)
		{
			Guard.ArgumentNotNull(trainingConfiguration, "trainingConfiguration");
			Guard.ArgumentNotNull(testConfiguration, "testConfiguration");

			this._trainingConfiguration = trainingConfiguration;
			this._testConfiguration = testConfiguration;
		}

		/// <summary>
		/// Leaves both child configurations null until SetProperty or ReadXml assigns them, so the
		/// logatome methods and Clone must not run before then.
		/// </summary>
		internal RecognitionConfiguration()
		{ }

		#region ISerializable Members

		/// <summary>
		/// Fields are read in the order WriteXml writes them, with the two child objects after all
		/// scalars. Keep both methods in the same order when adding a property.
		/// </summary>
		public override void ReadXml(XmlReader r)
		{
			r.ReadPrimitiveValueProperty(__isEnabledPropertyName, ref this._isEnabled);
			r.ReadPrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, ref this._numberOfPresentationsAllowed);
			r.ReadPrimitiveValueProperty(__logatomeToLogatomeDelayDefaultPropertyName, ref this._logatomeToLogatomeDelayDefault);
			r.ReadPrimitiveValueProperty(__answerToNextOutputDelayDefaultPropertyName, ref this._answerToNextOutputDelayDefault);
			// Any exception from this read is swallowed, and the field keeps its value from before
			// the call.
			try
			{
				r.ReadPrimitiveValueProperty(__numberOfLogatomesPerStimulusPropertyName, ref this._numberOfLogatomesPerStimulus);
			}
			catch
			{
				;
			}
			r.ReadPrimitiveValueProperty(__relativeSpeedStepPropertyName, ref this._relativeSpeedStep);
			r.ReadPrimitiveValueProperty(__relativeAnswerStepPropertyName, ref this._relativeAnswerStep);
			r.ReadPrimitiveValueProperty(__minAnswToOutDelayPropertyName, ref this._minAnswToOutDelay);
			r.ReadPrimitiveValueProperty(__maxAnswToOutDelayPropertyName, ref this._maxAnswToOutDelay);
			r.ReadPrimitiveValueProperty(__volumeStepPropertyName, ref this._volumeStep);
			r.ReadPrimitiveValueProperty(__minVolumeOffsetPropertyName, ref this._minVolumeOffset);
			r.ReadPrimitiveValueProperty(__maxVolumeOffsetPropertyName, ref this._maxVolumeOffset);
			// Handled like NumberOfLogatomesPerStimulus: a failed read is ignored and the current
			// value, 10 on a fresh instance, remains.
			try
			{
				r.ReadPrimitiveValueProperty(__timeExpenseEstimatePropertyName, ref this._timeExpenseEstimate);
			}
			catch
			{
				;
			}
			// The factory ignores its type argument and always builds a
			// RecognitionSequenceConfiguration, the same type the CreateChild helpers return.
			r.ReadObjectProperty(__trainingConfigurationPropertyName, ref this._trainingConfiguration, type => { return new RecognitionSequenceConfiguration(); });
			r.ReadObjectProperty(__testConfigurationPropertyName, ref this._testConfiguration, type => { return new RecognitionSequenceConfiguration(); });
		}

		/// <summary>
		/// All thirteen scalar values are written every time, including the two that ReadXml reads
		/// inside try blocks, followed by the training and test sequences.
		/// </summary>
		public override void WriteXml(XmlWriter w)
		{
			w.WritePrimitiveValueProperty(__isEnabledPropertyName, this._isEnabled);
			w.WritePrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, this._numberOfPresentationsAllowed);
			w.WritePrimitiveValueProperty(__logatomeToLogatomeDelayDefaultPropertyName, this._logatomeToLogatomeDelayDefault);
			w.WritePrimitiveValueProperty(__answerToNextOutputDelayDefaultPropertyName, this._answerToNextOutputDelayDefault);
			w.WritePrimitiveValueProperty(__numberOfLogatomesPerStimulusPropertyName, this._numberOfLogatomesPerStimulus);
			w.WritePrimitiveValueProperty(__relativeSpeedStepPropertyName, this._relativeSpeedStep);
			w.WritePrimitiveValueProperty(__relativeAnswerStepPropertyName, this._relativeAnswerStep);
			w.WritePrimitiveValueProperty(__minAnswToOutDelayPropertyName, this._minAnswToOutDelay);
			w.WritePrimitiveValueProperty(__maxAnswToOutDelayPropertyName, this._maxAnswToOutDelay);
			w.WritePrimitiveValueProperty(__volumeStepPropertyName, this._volumeStep);
			w.WritePrimitiveValueProperty(__minVolumeOffsetPropertyName, this._minVolumeOffset);
			w.WritePrimitiveValueProperty(__maxVolumeOffsetPropertyName, this._maxVolumeOffset);
			w.WritePrimitiveValueProperty(__timeExpenseEstimatePropertyName, this._timeExpenseEstimate);
			w.WriteObjectProperty(__trainingConfigurationPropertyName, this._trainingConfiguration);
			w.WriteObjectProperty(__testConfigurationPropertyName, this._testConfiguration);
		}

		#endregion 
	}
}
