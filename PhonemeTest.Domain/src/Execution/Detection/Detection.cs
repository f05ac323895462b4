using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using System.Xml;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Guard = Norlebex.Core.Guard;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
	/// <summary>
	///   Information about Detection data.
	/// </summary>
	[ModelNode]
	[SuppressMessage("ReSharper", "RedundantNameQualifier")]
	[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Prefixed by generated code.")]
	public class Detection : EntityBase, IDetection, INotifyPropertyChanged, ICloneable, IConfigurationTarget, IModelNode
	{
		#region Private Fields

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __phonemeToPhonemeDelayPropertyName = "PhonemeToPhonemeDelay";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __answerToNextOutputDelayPropertyName = "AnswerToNextOutputDelay";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __numberOfPresentationsAllowedPropertyName = "NumberOfPresentationsAllowed";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __numberOfPhonemesPerStimulusPropertyName = "NumberOfPhonemesPerStimulus";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __isExactPropertyName = "IsExact";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __isCompletedPropertyName = "IsCompleted";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __testSequencePropertyName = "TestSequence";
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __phonemesInternalPropertyName = "PhonemesInternal";

        [ModelNodeProperty(Id = 1)]
        private int _phonemeToPhonemeDelay;

        [ModelNodeProperty(Id = 2)]
        private int _answerToNextOutputDelay;

        [ModelNodeProperty(Id = 3)]
        private int _numberOfPresentationsAllowed;

        [ModelNodeProperty(Id = 4)]
        private int _numberOfPhonemesPerStimulus = 1;

        [ModelNodeProperty(Id = 5)]
        private bool _isExact;

        [ModelNodeProperty(Id = 6)]
        private bool _isCompleted;

        [ModelNodeProperty(Id = 7)]
        private IDetectionSequence _testSequence;

        private List<IPhoneme> _phonemes;
        private List<DetectionResultPreviewItem> _resultPreviewItems;

        #endregion

        /// <summary>
        /// Mandatory constructor that creates a Phonemes list.
        /// </summary>
        public Detection(IEnumerable<IPhoneme> phonemes)
        {
            Guard.ArgumentNotNull(phonemes, nameof(phonemes));
            _phonemes = new List<IPhoneme>(phonemes);
        }

        /// <summary>
        ///   Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///   Get a list of identifiers that shall be tested.
        /// </summary>
        /// <value>
        ///   A list of identifiers.
        /// </value>
        public IList<IPhoneme> Phonemes
        {
            get { return _phonemes; }
        }

        /// <summary>
        /// A delay, in [ms], in between two symbols that shall be played.
        /// </summary>
        /// <value>The delay in [ms].</value>
        public int PhonemeToPhonemeDelay
        {
            get { return _phonemeToPhonemeDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _phonemeToPhonemeDelay, value, this, __phonemeToPhonemeDelayPropertyName); }
        }

        /// <summary>
        /// A delay, in [ms], in between an answer and the next sound.
        /// </summary>
        /// <value>The delay in [ms].</value>
        public int AnswerToNextOutputDelay
        {
            get { return _answerToNextOutputDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _answerToNextOutputDelay, value, this, __answerToNextOutputDelayPropertyName); }
        }

        /// <summary>
        /// The number of allowed presentations for a certain symbol.
        /// </summary>
        /// <value>The number of presentations allowed.</value>
        public int NumberOfPresentationsAllowed
        {
            get { return _numberOfPresentationsAllowed; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfPresentationsAllowed, value, this, __numberOfPresentationsAllowedPropertyName); }
        }

        /// <summary>
        ///   The maximum number of phonemes per stimulus in the test execution.
        /// </summary>
        /// <value>The number of phonemes that are tested in parallel.</value>
        public int NumberOfPhonemesPerStimulus
        {
            get { return _numberOfPhonemesPerStimulus; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfPhonemesPerStimulus, value, this, __numberOfPhonemesPerStimulusPropertyName); }
        }

        /// <summary>
        /// Activates exact Phoneme Test
        /// </summary>
        /// <value>If exact Phoneme Test shall run, its <c>true</c>, otherwise <c>false</c>.</value>
        public bool IsExact
        {
            get { return _isExact; }
            set
            {
                if (_testSequence != null)
                    _testSequence.IsExact = value;
                PropertyChanged.ChangeAndNotify(ref _isExact, value, this, __isExactPropertyName);
            }
        }

        /// <summary>
        /// Checks if the detection has been completed since the last save.
        /// </summary>
        /// <value>Gets a value indicating whether detection has been completed.</value>
        public bool IsCompleted
        {
            get { return _isCompleted; }
            set
            {
                UpdateResultPreviewItems();
                PropertyChanged.ChangeAndNotify(ref _isCompleted, value, this, __isCompletedPropertyName);
            }
        }

        /// <summary>
        /// Contains all the data for one detection, the finished and the already performed one.
        /// </summary>
        /// <value>
        /// The detection sequence.
        /// </value>
        public IDetectionSequence TestSequence
        {
            get { return _testSequence; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _testSequence, value, this, __testSequencePropertyName);
            }
        }

        /// <summary>
        /// Gets the result preview items, only the Detection.UpdateResultPreviewItems() Method is allowed to change this value.
        /// </summary>
        public List<DetectionResultPreviewItem> ResultPreviewItems
        {
            get { return _resultPreviewItems; }
        }

        /// <summary>
        /// new values are written into ResultPreviewItems and are calculated out of TestSequence
        /// </summary>
        public void UpdateResultPreviewItems()
        {
            List<DetectionResultPreviewItem> resultPreviewItemsBuf = new List<DetectionResultPreviewItem>();
            if (TestSequence == null)
                return;
            Dictionary<PhonemeType, List<int>> detectionItemsInformation = new Dictionary<PhonemeType, List<int>>(); // contains all volumes in descending order, for one phoneme
            Dictionary<PhonemeType, DetectionTerminationType> terminatedDetectionInformation = new Dictionary<PhonemeType, DetectionTerminationType>();

            int numberOfAnswersUsed = TestSequence.NumberOfStimuliForResult > 0 ? TestSequence.NumberOfStimuliForResult : 1;

            foreach (var detectionItem in TestSequence.DetectionItems)
            {
                if (detectionItem.VolumeLevel != null && detectionItem.PhonemeType != PhonemeType.Empty)
                {
                    if (detectionItem.IsToBePresented == true && detectionItem.UserReaction == null) continue;{
                    //add volume-level to internal volume list for phoneme
                        if (!detectionItemsInformation.ContainsKey(detectionItem.PhonemeType))
                        {
                            List<int> volumeLevels = new List<int>(new int[] { (int)detectionItem.VolumeLevel });
                            detectionItemsInformation.Add(detectionItem.PhonemeType, volumeLevels);
                        }
                        else
                        {
                            detectionItemsInformation[(detectionItem.PhonemeType)].Add((int)detectionItem.VolumeLevel);
                        }
                    }
                }
                // add terminationInformation 
                if (detectionItem.TerminationReason != DetectionTerminationType.None
                    && !terminatedDetectionInformation.ContainsKey(detectionItem.PhonemeType))
                {
                    terminatedDetectionInformation.Add(detectionItem.PhonemeType, detectionItem.TerminationReason);
                }
            }

            foreach (var item in detectionItemsInformation)
            {   
                // has termination item?
                if (terminatedDetectionInformation.ContainsKey(item.Key) && (terminatedDetectionInformation[(item.Key)] == DetectionTerminationType.MaxAtUpperLimit ||
                        terminatedDetectionInformation[(item.Key)] == DetectionTerminationType.MaxAtLowerLimit))
                {
                    resultPreviewItemsBuf.Add(new DetectionResultPreviewItem(item.Key, item.Value[item.Value.Count - 1], null));
                    foreach (IPhoneme i in Phonemes)
                    {
                        if(item.Key == i.PhonemeType)
                        {
                            if(terminatedDetectionInformation[item.Key] == DetectionTerminationType.MaxAtLowerLimit){
                                i.SetMeasurementData(item.Value[item.Value.Count - 1]);
                            }else if(terminatedDetectionInformation[item.Key] == DetectionTerminationType.MaxAtUpperLimit){
                                i.SetInaudible();
                                i.AcceptMeasurementData();
                            }
                        }
                    }
                    continue;
                }

                // It's a normal item
                int sum = item.Value[item.Value.Count - 1];
                int sumcount = 1;          
                int reversals = 0;
                //calculate deleveation 
                if (item.Value.Count > 1) {
                    bool searchForMinimum = item.Value[item.Value.Count - 1] < item.Value[item.Value.Count - 2] ? true : false;
                    for (int i = item.Value.Count - 2; i > 0; i--)
                    {
                        if (searchForMinimum == true && item.Value[i + 1] <= item.Value[i] && item.Value[i - 1] < item.Value[i])
                        {
                            reversals++;
                            searchForMinimum = false;
                        }
                        else if (searchForMinimum == false && item.Value[i + 1] >= item.Value[i] && item.Value[i - 1] > item.Value[i])
                        {
                            reversals++;
                            searchForMinimum = true;
                        }
                    }
                    // it's a normal behaviour
                    for (int i = item.Value.Count - 2; i >= 0; i--)
                    {
                        sum += item.Value[i];
                        sumcount++;
                        if (sumcount >= numberOfAnswersUsed || (sumcount == 2 && terminatedDetectionInformation.ContainsKey(item.Key) &&
                            terminatedDetectionInformation[item.Key] == DetectionTerminationType.MaxAtLowerLimit))
                            break;
                    }
                }
                int mean = (int)((sum + 0.5 * sumcount) / sumcount);
                resultPreviewItemsBuf.Add(new DetectionResultPreviewItem(item.Key, mean, reversals));
                foreach (IPhoneme i in Phonemes)
                {
                    if (item.Key == i.PhonemeType && terminatedDetectionInformation.ContainsKey(item.Key))
                    {
                        i.SetMeasurementData(mean);
                    }
                }
            }
            resultPreviewItemsBuf.Sort((x,y) => ((PhonemeTypeExtensions.PhonemeFrequencyOrder)Enum.Parse(typeof(PhonemeTypeExtensions.PhonemeFrequencyOrder), x.Type.ToString())).CompareTo((PhonemeTypeExtensions.PhonemeFrequencyOrder)Enum.Parse(typeof(PhonemeTypeExtensions.PhonemeFrequencyOrder), y.Type.ToString())));
            _resultPreviewItems = resultPreviewItemsBuf;
            PropertyChanged.Notify(this, nameof(ResultPreviewItems));
        }

        #region IClonable stuff

        /// <summary>
        ///   Creates a <b>deep</b> clone of the object.
        /// </summary>
        /// <returns>A new instance of Detection that is set to the same data as this.</returns>
        public object Clone()
        {
            var clone = (Detection)MemberwiseClone();
            clone.PropertyChanged = null;
            if (_phonemes != null)
            {
                List<IPhoneme> list = new List<IPhoneme>(clone._phonemes.Count);
                foreach (var phoneme in clone._phonemes)
                {
                    list.Add((IPhoneme)phoneme.CloneOrNull());
                }
                clone._phonemes = list;
            }
            return clone;
        }

        #endregion

        [ModelNodeProperty(Id = 0)]
        private IPhoneme[] PhonemesInternal
        {
            get { return _phonemes == null ? null : _phonemes.ToArray(); }
            set
            {
                _phonemes = value == null ? null : value.ToList();
            }
        }

        private Phoneme CreatePhonemesInternalEntry(IKey key)
        {
            return new Phoneme();
        }

        private DetectionSequence CreateTestSequence(IKey key)
        {
            return new DetectionSequence();
        }

        public void BeginWrite(ITargetContext context)
        {
        }

        public void EndWrite(ITargetContext context)
        {
            UpdateResultPreviewItems();
        }

        #region Serialization

        public Detection()
        {
        }

		public override void ReadXml(XmlReader r)
		{
            r.ReadCollectionProperty("Phonemes", ref _phonemes, "Phoneme", type => new Phoneme());
            r.ReadPrimitiveValueProperty(__phonemeToPhonemeDelayPropertyName, ref _phonemeToPhonemeDelay);
            r.ReadPrimitiveValueProperty(__answerToNextOutputDelayPropertyName, ref _answerToNextOutputDelay);
            r.ReadPrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, ref _numberOfPresentationsAllowed);
            try { r.ReadPrimitiveValueProperty(__numberOfPhonemesPerStimulusPropertyName, ref _numberOfPhonemesPerStimulus); }catch { }
            r.ReadPrimitiveValueProperty(__isExactPropertyName, ref _isExact);
            r.ReadPrimitiveValueProperty(__isCompletedPropertyName, ref _isCompleted);
			r.ReadObjectProperty(__testSequencePropertyName, ref _testSequence, type => new DetectionSequence());
            UpdateResultPreviewItems();
		}

		public override void WriteXml(System.Xml.XmlWriter w)
		{
            w.WriteCollectionProperty("Phonemes", _phonemes, "Phoneme");
            w.WritePrimitiveValueProperty(__phonemeToPhonemeDelayPropertyName, _phonemeToPhonemeDelay);
            w.WritePrimitiveValueProperty(__answerToNextOutputDelayPropertyName, _answerToNextOutputDelay);
            w.WritePrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, _numberOfPresentationsAllowed);
            w.WritePrimitiveValueProperty(__numberOfPhonemesPerStimulusPropertyName, _numberOfPhonemesPerStimulus);
            w.WritePrimitiveValueProperty(__isExactPropertyName, _isExact);
            w.WritePrimitiveValueProperty(__isCompletedPropertyName, _isCompleted);
			w.WriteObjectProperty(__testSequencePropertyName, _testSequence);
		}
		#endregion

		#region Model Node Writing
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get
			{
				return Norlebex.ModelFramework.Services.Key.Empty;
			}
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__phonemeToPhonemeDelayPropertyName, 1, PropertyType.Int, this._phonemeToPhonemeDelay);
			yield return new NamedProperty(__answerToNextOutputDelayPropertyName, 2, PropertyType.Int, this._answerToNextOutputDelay);
			yield return new NamedProperty(__numberOfPresentationsAllowedPropertyName, 3, PropertyType.Int, this._numberOfPresentationsAllowed);
			yield return new NamedProperty(__numberOfPhonemesPerStimulusPropertyName, 4, PropertyType.Int, this._numberOfPhonemesPerStimulus);
			yield return new NamedProperty(__isExactPropertyName, 5, PropertyType.Bool, this._isExact);
			yield return new NamedProperty(__isCompletedPropertyName, 6, PropertyType.Bool, this._isCompleted);
			yield return new NamedProperty(__testSequencePropertyName, 7, PropertyType.Node, this._testSequence);
			yield return new NamedProperty(__phonemesInternalPropertyName, 0, PropertyType.NodeArray, this.PhonemesInternal);
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (!namedProperty.Id.HasValue) throw new ArgumentException("Property id is missing.", "namedProperty");
			switch (namedProperty.Id.Value)
			{
				case 1:
					this._phonemeToPhonemeDelay = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 2:
					this._answerToNextOutputDelay = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 3:
					this._numberOfPresentationsAllowed = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 4:
					this._numberOfPhonemesPerStimulus = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 5:
					this._isExact = ValueExtractor.GetValue<bool>(namedProperty);
					return;
				case 6:
					this._isCompleted = ValueExtractor.GetValue<bool>(namedProperty);
					return;
				case 7:
					this._testSequence = ValueExtractor.GetNode<IDetectionSequence>(namedProperty);
					return;
				case 0:
					this.PhonemesInternal = ValueExtractor.GetNodeArray<IPhoneme>(namedProperty);
					return;
			}
			throw new ArgumentException(Norlebex.Core.Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;
			if (!propertyId.HasValue) throw new ArgumentException("Property id is missing.", "propertyId");
			switch (propertyId.Value)
			{
				case 0:
					return this.CreatePhonemesInternalEntry(key);
				case 7:
					return this.CreateTestSequence(key);
			}
			throw new ArgumentException(Norlebex.Core.Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
        #endregion Model Node Writing
    }
}
