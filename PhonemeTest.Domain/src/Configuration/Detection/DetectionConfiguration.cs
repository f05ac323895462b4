using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.ModelFramework.ValueRanges;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    [ModelNode]
    public class DetectionConfiguration : EntityBase, IModelNode, IDetectionConfiguration, ICloneable, INotifyPropertyChanged
    {
        #region Domain

        private ObservableCollection<IPhonemeInfo> _phonemes;
        [ModelNodeProperty(Id = 1)]
        private IScalarContinuousValueRange<int> _levelThresholdDefault;
        [ModelNodeProperty(Id = 2)]
        private int _volumeLevelSmallStep;
        [ModelNodeProperty(Id = 3)]
        private int _volumeLevelLargeStep;
        [ModelNodeProperty(Id = 4)]
        private int _timeExpenseEstimate = 5;
        [ModelNodeProperty(Id = 5)]
        private IDetectionSequenceConfiguration _testConfiguration;
        [ModelNodeProperty(Id = 6)]
        private int _numberOfPresentationsAllowed = 2;
        [ModelNodeProperty(Id = 7)]
        private int _phonemeToPhonemeDelayDefault = 200;
        [ModelNodeProperty(Id = 8)]
        private int _answerToNextOutputDelayDefault = 500;
        [ModelNodeProperty(Id = 9)]
        private int _numberOfPhonemesPerStimulus = 2;
        [ModelNodeProperty(Id = 10)]
        private int _relativeSpeedStep = 50;
        [ModelNodeProperty(Id = 11)]
        private int _relativeAnswerStep = 15;
        [ModelNodeProperty(Id = 12)]
        private int _minAnswToOutDelay = 200;
        [ModelNodeProperty(Id = 13)]
        private int _maxAnswToOutDelay = 2000;

        internal DetectionConfiguration()
        {
            
        }

        const string __levelThresholdDefaultPropertyName = @"LevelThresholdDefault";
      
        const string __volumeLevelSmallStepPropertyName = @"VolumeLevelSmallStep";
      
        const string __volumeLevelLargeStepPropertyName = @"VolumeLevelLargeStep";
      
        const string __timeExpenseEstimatePropertyName = @"TimeExpenseEstimate";
      
        const string __testConfigurationPropertyName = @"TestConfiguration";
      
        const string __numberOfPresentationsAllowedPropertyName = @"NumberOfPresentationsAllowed";
      
        const string __phonemeToPhonemeDelayDefaultPropertyName = @"PhonemeToPhonemeDelayDefault";
      
        const string __answerToNextOutputDelayDefaultPropertyName = @"AnswerToNextOutputDelayDefault";
      
        const string __numberOfPhonemesPerStimulusPropertyName = @"NumberOfPhonemesPerStimulus";
      
        const string __relativeSpeedStepPropertyName = @"RelativeSpeedStep";
      
        const string __relativeAnswerStepPropertyName = @"RelativeAnswerStep";
      
        const string __minAnswToOutDelayPropertyName = @"MinAnswToOutDelay";
      
        const string __maxAnswToOutDelayPropertyName = @"MaxAnswToOutDelay";
      
        const string __phonemesInternalPropertyName = @"PhonemesInternal";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key => ModelFramework.Services.Key.Empty;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual System.Collections.Generic.IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__levelThresholdDefaultPropertyName, 1, PropertyType.Node, this._levelThresholdDefault);
            yield return new NamedProperty(__volumeLevelSmallStepPropertyName, 2, PropertyType.Int, this._volumeLevelSmallStep);
            yield return new NamedProperty(__volumeLevelLargeStepPropertyName, 3, PropertyType.Int, this._volumeLevelLargeStep);
            yield return new NamedProperty(__timeExpenseEstimatePropertyName, 4, PropertyType.Int, this._timeExpenseEstimate);
            yield return new NamedProperty(__testConfigurationPropertyName, 5, PropertyType.Node, this._testConfiguration);
            yield return new NamedProperty(__numberOfPresentationsAllowedPropertyName, 6, PropertyType.Int, this._numberOfPresentationsAllowed);
            yield return new NamedProperty(__phonemeToPhonemeDelayDefaultPropertyName, 7, PropertyType.Int, this._phonemeToPhonemeDelayDefault);
            yield return new NamedProperty(__answerToNextOutputDelayDefaultPropertyName, 8, PropertyType.Int, this._answerToNextOutputDelayDefault);
            yield return new NamedProperty(__numberOfPhonemesPerStimulusPropertyName, 9, PropertyType.Int, this._numberOfPhonemesPerStimulus);
            yield return new NamedProperty(__relativeSpeedStepPropertyName, 10, PropertyType.Int, this._relativeSpeedStep);
            yield return new NamedProperty(__relativeAnswerStepPropertyName, 11, PropertyType.Int, this._relativeAnswerStep);
            yield return new NamedProperty(__minAnswToOutDelayPropertyName, 12, PropertyType.Int, this._minAnswToOutDelay);
            yield return new NamedProperty(__maxAnswToOutDelayPropertyName, 13, PropertyType.Int, this._maxAnswToOutDelay);
            yield return new NamedProperty(__phonemesInternalPropertyName, 0, PropertyType.NodeArray, this.PhonemesInternal);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            var id = namedProperty.Id;

            if (!id.HasValue)
            {
                throw new ArgumentException(@"Property id is missing.", nameof(namedProperty));
            }

            switch (id.Value)
            {
                case 1:
                    // @Name=LevelThresholdDefault @ValueType=IScalarContinuousValueRange`1 @Initialization=
                    this._levelThresholdDefault = ValueExtractor.GetNode<IScalarContinuousValueRange<int>>(namedProperty);
                    break;
                case 2:
                    // @Name=VolumeLevelSmallStep @ValueType=Int32 @Initialization=
                    this._volumeLevelSmallStep = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 3:
                    // @Name=VolumeLevelLargeStep @ValueType=Int32 @Initialization=
                    this._volumeLevelLargeStep = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 4:
                    // @Name=TimeExpenseEstimate @ValueType=Int32 @Initialization=5
                    this._timeExpenseEstimate = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 5:
                    // @Name=TestConfiguration @ValueType=IDetectionSequenceConfiguration @Initialization=
                    this._testConfiguration = ValueExtractor.GetNode<IDetectionSequenceConfiguration>(namedProperty);
                    break;
                case 6:
                    // @Name=NumberOfPresentationsAllowed @ValueType=Int32 @Initialization=2
                    this._numberOfPresentationsAllowed = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 7:
                    // @Name=PhonemeToPhonemeDelayDefault @ValueType=Int32 @Initialization=200
                    this._phonemeToPhonemeDelayDefault = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 8:
                    // @Name=AnswerToNextOutputDelayDefault @ValueType=Int32 @Initialization=500
                    this._answerToNextOutputDelayDefault = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 9:
                    // @Name=NumberOfPhonemesPerStimulus @ValueType=Int32 @Initialization=2
                    this._numberOfPhonemesPerStimulus = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 10:
                    // @Name=RelativeSpeedStep @ValueType=Int32 @Initialization=50
                    this._relativeSpeedStep = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 11:
                    // @Name=RelativeAnswerStep @ValueType=Int32 @Initialization=15
                    this._relativeAnswerStep = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 12:
                    // @Name=MinAnswToOutDelay @ValueType=Int32 @Initialization=200
                    this._minAnswToOutDelay = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 13:
                    // @Name=MaxAnswToOutDelay @ValueType=Int32 @Initialization=2000
                    this._maxAnswToOutDelay = ValueExtractor.GetValue<int>(namedProperty);
                    break;
                case 0:
                    // @Name=PhonemesInternal @ValueType=IPhonemeInfo[] @Initialization=
                    this.PhonemesInternal = ValueExtractor.GetNodeArray<IPhonemeInfo>(namedProperty);
                    break;
                default:
                    throw new ArgumentException(Format.Invariant(@"Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;

            if (!propertyId.HasValue)
            {
                throw new ArgumentException(@"Property id is missing.", nameof(propertyId));
            }

            switch (propertyId.Value)
            {
                case 1:
                    // @Name=LevelThresholdDefault @ValueType=IScalarContinuousValueRange`1 @Initialization=
                    return this.CreateLevelThresholdDefault(key);
                case 5:
                    // @Name=TestConfiguration @ValueType=IDetectionSequenceConfiguration @Initialization=
                    return this.CreateTestConfiguration(key);
                case 0:
                    // @Name=PhonemesInternal @ValueType=IPhonemeInfo[] @Initialization=
                    return this.CreatePhonemesInternalEntry(key);
                default:
                    throw new ArgumentException(Format.Invariant(@"Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual System.Collections.Generic.IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        public DetectionConfiguration(IDetectionSequenceConfiguration testConfiguration)
        {
            Guard.ArgumentNotNull(testConfiguration, nameof(testConfiguration));           
            _testConfiguration = testConfiguration;
            LevelThresholdDefaultWrapper = new ScalarContinuousValueRangeWrapper<DetectionConfiguration>(this, __levelThresholdDefaultPropertyName);
        }

        #endregion Domain

        #region XML
        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__volumeLevelSmallStepPropertyName, ref _volumeLevelSmallStep);
            r.ReadPrimitiveValueProperty(__volumeLevelLargeStepPropertyName, ref _volumeLevelLargeStep);
            r.ReadValueRangeProperty(__levelThresholdDefaultPropertyName, ref _levelThresholdDefault);
            // The DetectionConfiguration must at least be able to read the configuration XML files of former versions.
            // Thus reading of the following properties must always be in a try-catch block.
            try
            {
                r.ReadPrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, ref _numberOfPresentationsAllowed);
                r.ReadPrimitiveValueProperty(__phonemeToPhonemeDelayDefaultPropertyName, ref _phonemeToPhonemeDelayDefault);
                r.ReadPrimitiveValueProperty(__answerToNextOutputDelayDefaultPropertyName, ref _answerToNextOutputDelayDefault);
                r.ReadPrimitiveValueProperty(__numberOfPhonemesPerStimulusPropertyName, ref _numberOfPhonemesPerStimulus);
                r.ReadPrimitiveValueProperty(__relativeSpeedStepPropertyName, ref _relativeSpeedStep);
                r.ReadPrimitiveValueProperty(__relativeAnswerStepPropertyName, ref _relativeAnswerStep);
                r.ReadPrimitiveValueProperty(__minAnswToOutDelayPropertyName, ref _minAnswToOutDelay);
                r.ReadPrimitiveValueProperty(__maxAnswToOutDelayPropertyName, ref _maxAnswToOutDelay);
            }
            catch
            {
            }
            try
            {
                r.ReadPrimitiveValueProperty(__timeExpenseEstimatePropertyName, ref _timeExpenseEstimate);
            }
            catch
            {
            }
            r.ReadCollectionProperty("Phonemes", ref _phonemes, "Phoneme", t => new PhonemeInfo());
            try
            {
                r.ReadObjectProperty(__testConfigurationPropertyName, ref _testConfiguration, type =>
                {
                    return new DetectionSequenceConfiguration();
                });
            }
            catch
            {
            }
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__volumeLevelSmallStepPropertyName, _volumeLevelSmallStep);
            w.WritePrimitiveValueProperty(__volumeLevelLargeStepPropertyName, _volumeLevelLargeStep);
            w.WriteValueRangeProperty(__levelThresholdDefaultPropertyName, _levelThresholdDefault);
            w.WritePrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, _numberOfPresentationsAllowed);
            w.WritePrimitiveValueProperty(__phonemeToPhonemeDelayDefaultPropertyName, _phonemeToPhonemeDelayDefault);
            w.WritePrimitiveValueProperty(__answerToNextOutputDelayDefaultPropertyName, _answerToNextOutputDelayDefault);
            w.WritePrimitiveValueProperty(__numberOfPhonemesPerStimulusPropertyName, _numberOfPhonemesPerStimulus);
            w.WritePrimitiveValueProperty(__relativeSpeedStepPropertyName, _relativeSpeedStep);
            w.WritePrimitiveValueProperty(__relativeAnswerStepPropertyName, _relativeAnswerStep);
            w.WritePrimitiveValueProperty(__minAnswToOutDelayPropertyName, _minAnswToOutDelay);
            w.WritePrimitiveValueProperty(__maxAnswToOutDelayPropertyName, _maxAnswToOutDelay);
            w.WritePrimitiveValueProperty(__timeExpenseEstimatePropertyName, _timeExpenseEstimate);
            w.WriteCollectionProperty("Phonemes", _phonemes, "Phoneme");
            w.WriteObjectProperty(__testConfigurationPropertyName, _testConfiguration);
        }
        #endregion XML
        #region Properties

        #region INotifyPropertyChanged
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged

        public IScalarContinuousValueRange<int> LevelThresholdDefault
        {
            get { return _levelThresholdDefault; }
            set { PropertyChanged.ChangeAndNotify(ref _levelThresholdDefault, value, this, __levelThresholdDefaultPropertyName); }
        }
        public ObservableCollection<IPhonemeInfo> Phonemes => _phonemes;
        public int VolumeLevelSmallStep
        {
            get { return _volumeLevelSmallStep; }
            set { PropertyChanged.ChangeAndNotify(ref _volumeLevelSmallStep, value, this, __volumeLevelSmallStepPropertyName); }
        }
        public int VolumeLevelLargeStep
        {
            get { return _volumeLevelLargeStep; }
            set { PropertyChanged.ChangeAndNotify(ref _volumeLevelLargeStep, value, this, __volumeLevelLargeStepPropertyName); }
        }

        public int TimeExpenseEstimate
        {
            get { return _timeExpenseEstimate; }
            set { PropertyChanged.ChangeAndNotify(ref _timeExpenseEstimate, value, this, __timeExpenseEstimatePropertyName); }
        }
        public IDetectionSequenceConfiguration TestConfiguration => _testConfiguration;
        public int NumberOfPresentationsAllowed
        {
            get { return _numberOfPresentationsAllowed; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfPresentationsAllowed, value, this, __numberOfPresentationsAllowedPropertyName); }
        }

        public int PhonemeToPhonemeDelayDefault
        {
            get { return _phonemeToPhonemeDelayDefault; }
            set { PropertyChanged.ChangeAndNotify(ref _phonemeToPhonemeDelayDefault, value, this, __phonemeToPhonemeDelayDefaultPropertyName); }
        }

        public int AnswerToNextOutputDelayDefault
        {
            get { return _answerToNextOutputDelayDefault; }
            set { PropertyChanged.ChangeAndNotify(ref _answerToNextOutputDelayDefault, value, this, __answerToNextOutputDelayDefaultPropertyName); }
        }

        public int NumberOfPhonemesPerStimulus
        {
            get { return _numberOfPhonemesPerStimulus; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfPhonemesPerStimulus, value, this, __numberOfPhonemesPerStimulusPropertyName); }
        }

        public int RelativeSpeedStep
        {
            get { return _relativeSpeedStep; }
            set { PropertyChanged.ChangeAndNotify(ref _relativeSpeedStep, value, this, __relativeSpeedStepPropertyName); }
        }

        public int RelativeAnswerStep
        {
            get { return _relativeAnswerStep; }
            set { PropertyChanged.ChangeAndNotify(ref _relativeAnswerStep, value, this, __relativeAnswerStepPropertyName); }
        }

        public int MinAnswToOutDelay
        {
            get { return _minAnswToOutDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _minAnswToOutDelay, value, this, __minAnswToOutDelayPropertyName); }
        }

        public int MaxAnswToOutDelay
        {
            get { return _maxAnswToOutDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _maxAnswToOutDelay, value, this, __maxAnswToOutDelayPropertyName); }
        }

        [ModelNodeProperty(Id = 0)]
        IPhonemeInfo[] PhonemesInternal
        {
            get
            {
                return _phonemes?.ToArray();
            }
            set
            {
                _phonemes = value != null ? new ObservableCollection<IPhonemeInfo>(value.ToList()) : null;
            }
        }
        private PhonemeInfo CreatePhonemesInternalEntry(IKey key)
        {
            return new PhonemeInfo();
        }

        private Serialization.ModelNode.ScalarContinuousValueRange<int> CreateLevelThresholdDefault(IKey key)
        {
            return new Serialization.ModelNode.ScalarContinuousValueRange<int>();
        }

        private DetectionSequenceConfiguration CreateTestConfiguration(IKey key)
        {
            return new DetectionSequenceConfiguration();
        }

        #endregion Properties

        #region Methods

        public void RemovePhoneme(IPhonemeInfo phoneme)
        {
            this.Phonemes.Remove(phoneme);
        }

        public void ClonePhoneme(IPhonemeInfo phoneme)
        {
            if (!(phoneme.Clone() is IPhonemeInfo clonedPhoneme))
            {
                return;
            }
            int i = 0;
            foreach (IPhonemeInfo currentPhoneme in this.Phonemes)
            {
                if (currentPhoneme.PhonemeType == clonedPhoneme.PhonemeType)
                    break;

                i++;
            }

            this.Phonemes.Insert(i, clonedPhoneme);
        }

        public void RemoveSequencePhoneme(IDetectionPhonemeInfo phoneme)
        {
            bool found = false;

            foreach (IDetectionPhonemeInfo currentPhoneme in TestConfiguration.SequenceTemplate.Phonemes)
            {
                if (phoneme.PhonemeType == currentPhoneme.PhonemeType && phoneme.LevelInfo == currentPhoneme.LevelInfo && phoneme.NumberOfPresentations == currentPhoneme.NumberOfPresentations)
                {
                    found = true;
                    break;
                }
            }

            if (found && TestConfiguration.SequenceTemplate.Phonemes.Remove(phoneme))
            {
                return;
            }

            found = false;

            foreach (IDetectionPhonemeInfo currentPhoneme in TestConfiguration.SequenceTemplate.IntroPhonemes)
            {
                if (phoneme.PhonemeType == currentPhoneme.PhonemeType && phoneme.LevelInfo == currentPhoneme.LevelInfo && phoneme.NumberOfPresentations == currentPhoneme.NumberOfPresentations)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                TestConfiguration.SequenceTemplate.IntroPhonemes.Remove(phoneme);
            }
        }

        public void CloneSequencePhoneme(IDetectionPhonemeInfo phoneme)
        {
            if (!(phoneme.Clone() is IDetectionPhonemeInfo clonedPhoneme))
            {
                return;
            }

            bool found = false;
    
            int i = 0;

            foreach (IDetectionPhonemeInfo currentPhoneme in TestConfiguration.SequenceTemplate.Phonemes)
            {
                if (phoneme.PhonemeType == currentPhoneme.PhonemeType && phoneme.LevelInfo == currentPhoneme.LevelInfo && phoneme.NumberOfPresentations == currentPhoneme.NumberOfPresentations)
                {
                    found = true;
                    break;
                }

                i++;
            }

            if (found)
            {
                TestConfiguration.SequenceTemplate.Phonemes.Insert(i, clonedPhoneme);
                return;
            }

            i = 0;

            foreach (IDetectionPhonemeInfo currentPhoneme in TestConfiguration.SequenceTemplate.IntroPhonemes)
            {
                if (phoneme.PhonemeType == currentPhoneme.PhonemeType && phoneme.LevelInfo == currentPhoneme.LevelInfo && phoneme.NumberOfPresentations == currentPhoneme.NumberOfPresentations)
                {
                    found = true;
                    break;
                }

                i++;
            }

            if (found)
            {
                TestConfiguration.SequenceTemplate.IntroPhonemes.Insert(i, clonedPhoneme);
            }
        }

        public object Clone()
        {
            // make shallow copy of this
            var retVal = (DetectionConfiguration)this.MemberwiseClone();

            // deep-copy all members that are mutable and can not be cloned by design
            if (retVal._phonemes != null)
            {
                var clonedPhonemes = new System.Collections.Generic.List<IPhonemeInfo>(retVal._phonemes.Count);
                foreach (var phoneme in retVal._phonemes)
                {
                    clonedPhonemes.Add((IPhonemeInfo)phoneme.CloneOrNull());
                }
                retVal._phonemes = new ObservableCollection<IPhonemeInfo>(clonedPhonemes);
            }

            retVal._testConfiguration = (IDetectionSequenceConfiguration)retVal._testConfiguration.CloneOrNull();
            retVal.PropertyChanged = null;
            if (retVal.LevelThresholdDefaultWrapper != null)
            {
                retVal.LevelThresholdDefaultWrapper = new ScalarContinuousValueRangeWrapper<DetectionConfiguration>(retVal, __levelThresholdDefaultPropertyName);
            }

            return retVal;
        }
        #endregion Methods

        public ScalarContinuousValueRangeWrapper<DetectionConfiguration> LevelThresholdDefaultWrapper { get; set; }
    }
}
