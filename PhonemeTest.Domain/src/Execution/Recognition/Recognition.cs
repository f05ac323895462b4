using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

using Norlebex.PhonemeTest.Domain.Serialization.Model;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    [ModelNode]
    public class Recognition : Norlebex.PhonemeTest.Domain.EntityBase, IModelNode, IRecognition, INotifyPropertyChanged, IXmlSerializable, IConfigurationTarget
    {
        [ModelNodeProperty(Id = 0)]
        private Int32 _volumeLevelOffset;

        [ModelNodeProperty(Id = 1)]
        private Int32 _logatomeToLogatomeDelay;

        [ModelNodeProperty(Id = 2)]
        private Int32 _answerToNextOutputDelay;

        [ModelNodeProperty(Id = 3)]
        private Int32 _numberOfPresentationsAllowed;

        [ModelNodeProperty(Id = 4)]
        private Int32 _numberOfLogatomesPerStimulus = 1;

        [ModelNodeProperty(Id = 5)]
        private Boolean _isExact;

        [ModelNodeProperty(Id = 6)]
        private Boolean _isCompleted;

        [ModelNodeProperty(Id = 7)]
        private IRecognitionSequence _trainingSequence;

        [ModelNodeProperty(Id = 8)]
        private IRecognitionSequence _testSequence;

        private List<RecognitionResultPreviewItem> _resultPreviewItems;

        private Boolean _isCreationOfTestSequencePossible;

        public Recognition()
            : base()
        {
        }

        public Int32 VolumeLevelOffset
        {
            get { return _volumeLevelOffset; }
            set { PropertyChanged.ChangeAndNotify(ref _volumeLevelOffset, value, this, __volumeLevelOffsetPropertyName); }
        }

        public Int32 LogatomeToLogatomeDelay
        {
            get { return _logatomeToLogatomeDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _logatomeToLogatomeDelay, value, this, __logatomeToLogatomeDelayPropertyName); }
        }

        public Int32 AnswerToNextOutputDelay
        {
            get { return _answerToNextOutputDelay; }
            set { PropertyChanged.ChangeAndNotify(ref _answerToNextOutputDelay, value, this, __answerToNextOutputDelayPropertyName); }
        }

        public Int32 NumberOfPresentationsAllowed
        {
            get { return _numberOfPresentationsAllowed; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfPresentationsAllowed, value, this, __numberOfPresentationsAllowedPropertyName); }
        }

        public Int32 NumberOfLogatomesPerStimulus
        {
            get { return _numberOfLogatomesPerStimulus; }
            set { PropertyChanged.ChangeAndNotify(ref _numberOfLogatomesPerStimulus, value, this, __numberOfLogatomesPerStimulusPropertyName); }
        }

        public Boolean IsExact
        {
            get { return _isExact; }
            set 
            {
                if (_testSequence != null)
                    _testSequence.IsExact = value;
                PropertyChanged.ChangeAndNotify(ref _isExact, value, this, __isExactPropertyName); 
            }
        }

        public Boolean IsCompleted
        {
            get { return _isCompleted; }

            set
            {
                if (value)
                {
                    UpdateResultPreviewItems();
                }
                else
                {
                    _resultPreviewItems = new List<RecognitionResultPreviewItem>();
                    PropertyChanged.Notify(this, "ResultPreviewItems");
                }

                PropertyChanged.ChangeAndNotify(ref _isCompleted, value, this, __isCompletedPropertyName); 
            }
        }

        public IRecognitionSequence TestSequence
        {
            get { return _testSequence; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _testSequence, value, this, __testSequencePropertyName);
            }
        }

        public IRecognitionSequence TrainingSequence
        {
            get
            {
                return _trainingSequence;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _trainingSequence, value, this, __trainingSequencePropertyName);
            }
        }

        /// <summary>
        /// Gets a list of <see cref="RecognitionResultPreviewItem"/>, which results are available only, when all runs (<see cref="IRecognitionSequence"/>.<see cref="IRecognitionSequence.NumberOfRepetitions"/>) have finished.
        /// </summary>
        public List<RecognitionResultPreviewItem> ResultPreviewItems
        {
            get { return _resultPreviewItems; }
        }

        /// <summary>
        /// Gets/sets whether a test sequence can be created yet (depending of a completed training).
        /// </summary>
        public Boolean IsCreationOfTestSequencePossible
        {
            get { return _isCreationOfTestSequencePossible; }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _isCreationOfTestSequencePossible, value, this, "IsCreationOfTestSequencePossible");
            }
        }

        private void UpdateResultPreviewItems()
        {
            List<RecognitionResultPreviewItem> previewItems = new List<RecognitionResultPreviewItem>();

            if (TestSequence != null)
            {
                Dictionary<LogatomeType, List<int>> actualLevelsOfTestItems = new Dictionary<LogatomeType, List<int>>();
                Dictionary<LogatomeType, RecognitionTerminationType> terminationReasons = new Dictionary<LogatomeType, RecognitionTerminationType>();
                Dictionary<LogatomeType, Dictionary<LogatomeType, int>> wrongChoicesOfTestItems = new Dictionary<LogatomeType, Dictionary<LogatomeType, int>>();

                int distinctNumberOfStimuliForResult = ((TestSequence.NumberOfStimuliForResult > 0) ? TestSequence.NumberOfStimuliForResult : 1);

                foreach (IRecognitionItem item in TestSequence.RecognitionItems)
                {
                    if (item.VolumeLevel != null && item.IsTestItem)
                    {
                        if (!actualLevelsOfTestItems.ContainsKey(item.LogatomeType))
                        {
                            actualLevelsOfTestItems.Add(item.LogatomeType, new List<Int32>() { item.VolumeLevel.Value });
                        }
                        else
                        {
                            actualLevelsOfTestItems[item.LogatomeType].Add(item.VolumeLevel.Value);
                        }

                        if (item.UserReaction != null &&
                            item.UserReaction.LogatomeType != null &&
                            (item.LogatomeType.GetBaseLogatome() != item.UserReaction.LogatomeType ||
                             item.UserReaction.LogatomeType == null))
                        {
                            if (!wrongChoicesOfTestItems.ContainsKey(item.LogatomeType))
                            {
                                wrongChoicesOfTestItems.Add(item.LogatomeType, new Dictionary<LogatomeType, Int32>() { { item.UserReaction.LogatomeType.Value, 1 } });
                            }
                            else if(!wrongChoicesOfTestItems[item.LogatomeType].ContainsKey(item.UserReaction.LogatomeType.Value))
                            {
                                 wrongChoicesOfTestItems[item.LogatomeType].Add(item.UserReaction.LogatomeType.Value, 1 );
                            }
                            else 
                            {
                                LogatomeType selectedLogatome = item.UserReaction.LogatomeType.Value;
                                Int32 val = 0;
                                wrongChoicesOfTestItems[item.LogatomeType].TryGetValue(selectedLogatome, out val);
                                val++;
                                wrongChoicesOfTestItems[item.LogatomeType].Remove(selectedLogatome);
                                wrongChoicesOfTestItems[item.LogatomeType].Add(selectedLogatome, val);
                            }
                        }
                    }

                    if (item.TerminationReason != RecognitionTerminationType.None && !terminationReasons.ContainsKey(item.LogatomeType))
                    {
                        terminationReasons.Add(item.LogatomeType, item.TerminationReason);
                    }
                 }

                if (TestSequence.UseTurningPointsForResult)
                {
                    // calculate a result from the actual levels of test items for each phoneme using rules of turning points
                    foreach (KeyValuePair<LogatomeType, List<int>> valuePair in actualLevelsOfTestItems)
                    {
                        if (terminationReasons.ContainsKey(valuePair.Key) &&
                             (terminationReasons[valuePair.Key] == RecognitionTerminationType.TurningPointShort ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.MaxAtLowerLimit ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.DetectedForSure ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.NotEnoughBaseLogatomesCorrect ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.NotEnoughLogatomesCorrect))
                        {
                            // test was terminated due to a test rule in which we can not calculate a valid result -> use last actual level for result
                            previewItems.Add(new RecognitionResultPreviewItem(valuePair.Key,
                                                                            valuePair.Value[valuePair.Value.Count - 1],
                                                                            null,
                                                                            wrongChoicesOfTestItems.ContainsKey(valuePair.Key) ? wrongChoicesOfTestItems[valuePair.Key] : null));
                        }
                        else
                        {
                            Int32 resultSum = valuePair.Value[valuePair.Value.Count - 1];
                            Int32 count = 1;
                            Boolean countLevels = true;

                            Int32 turningPoints = 0;
                            Boolean descending = valuePair.Value.Count > 1 && (valuePair.Value[valuePair.Value.Count - 1] < valuePair.Value[valuePair.Value.Count - 2]);

                            for (Int32 i = valuePair.Value.Count - 2; i > 0; i--)
                            {
                                if (descending &&
                                         valuePair.Value[i + 1] <= valuePair.Value[i] &&
                                         valuePair.Value[i - 1] < valuePair.Value[i])
                                {
                                    turningPoints++;

                                    if (countLevels)
                                    {
                                        resultSum += valuePair.Value[i];
                                        count++;
                                    }

                                    descending = false;
                                }
                                else if (!descending &&
                                            valuePair.Value[i + 1] >= valuePair.Value[i] &&
                                            valuePair.Value[i - 1] > valuePair.Value[i])
                                {
                                    turningPoints++;

                                    if (countLevels)
                                    {
                                        resultSum += valuePair.Value[i];
                                        count++;
                                    }

                                    descending = true;
                                }

                                if (count >= distinctNumberOfStimuliForResult)
                                {
                                    countLevels = false;
                                }
                            }

                            Int32 result = (Int32)((resultSum + 0.5 * count) / count);

                            previewItems.Add(new RecognitionResultPreviewItem(valuePair.Key,
                                                                    result,
                                                                    turningPoints,
                                                                    wrongChoicesOfTestItems.ContainsKey(valuePair.Key) ? wrongChoicesOfTestItems[valuePair.Key] : null));
                        }
                    }
                }
                else
                {
                    // calculate a result from the actual levels of test items for each phoneme using rules of rudimentary way
                    foreach (KeyValuePair<LogatomeType, List<int>> valuePair in actualLevelsOfTestItems)
                    {
                        if (terminationReasons.ContainsKey(valuePair.Key) &&
                             (terminationReasons[valuePair.Key] == RecognitionTerminationType.TurningPointShort ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.MaxAtLowerLimit ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.DetectedForSure ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.NotEnoughBaseLogatomesCorrect ||
                              terminationReasons[valuePair.Key] == RecognitionTerminationType.NotEnoughLogatomesCorrect))
                        {
                            // test was terminated due to a test rule in which we can not calculate a valid result -> use last actual level for result
                            previewItems.Add(new RecognitionResultPreviewItem(valuePair.Key,
                                                                            valuePair.Value[valuePair.Value.Count - 1],
                                                                            null,
                                                                            wrongChoicesOfTestItems.ContainsKey(valuePair.Key) ? wrongChoicesOfTestItems[valuePair.Key] : null));
                        }
                        else
                        {
                            Int32 resultSum = valuePair.Value[valuePair.Value.Count - 1];
                            Int32 count = 1;

                            Int32 turningPoints = 0;

                            if (valuePair.Value.Count > 1)
                            {
                                Boolean descending = (valuePair.Value[valuePair.Value.Count - 1] < valuePair.Value[valuePair.Value.Count - 2]);

                                for (Int32 i = valuePair.Value.Count - 2; i > 0; i--)
                                {
                                    if (descending &&
                                             valuePair.Value[i + 1] <= valuePair.Value[i] &&
                                             valuePair.Value[i - 1] < valuePair.Value[i])
                                    {
                                        turningPoints++;
                                        descending = false;
                                    }
                                    else if (!descending &&
                                             valuePair.Value[i + 1] >= valuePair.Value[i] &&
                                             valuePair.Value[i - 1] > valuePair.Value[i])
                                    {
                                        turningPoints++;
                                        descending = true;
                                    }
                                }

                                for (Int32 i = valuePair.Value.Count - 2; i >= 0; i--)
                                {
                                    resultSum += valuePair.Value[i];
                                    count++;

                                    if (count >= distinctNumberOfStimuliForResult)
                                    {
                                        break;
                                    }
                                }
                            }

                            Int32 result = (Int32)((resultSum + 0.5 * count) / count);

                            previewItems.Add(new RecognitionResultPreviewItem(valuePair.Key,
                                                                    result,
                                                                    turningPoints,
                                                                    wrongChoicesOfTestItems.ContainsKey(valuePair.Key) ? wrongChoicesOfTestItems[valuePair.Key] : null));
                        }
                    }
                }
            }

            // sort by LogatomeFrequencyOrder
            previewItems.Sort(delegate(RecognitionResultPreviewItem x, RecognitionResultPreviewItem y) { return ((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), x.Type.ToString())).CompareTo((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), y.Type.ToString())); });

            _resultPreviewItems = previewItems;
            PropertyChanged.Notify(this, "ResultPreviewItems");
        }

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
            yield return new NamedProperty(__volumeLevelOffsetPropertyName, 0, PropertyType.Int, _volumeLevelOffset);
            yield return new NamedProperty(__logatomeToLogatomeDelayPropertyName, 1, PropertyType.Int, _logatomeToLogatomeDelay);
            yield return new NamedProperty(__answerToNextOutputDelayPropertyName, 2, PropertyType.Int, _answerToNextOutputDelay);
            yield return new NamedProperty(__numberOfPresentationsAllowedPropertyName, 3, PropertyType.Int, _numberOfPresentationsAllowed);
            yield return new NamedProperty(__numberOfLogatomesPerStimulusPropertyName, 4, PropertyType.Int, _numberOfLogatomesPerStimulus);
            yield return new NamedProperty(__isExactPropertyName, 5, PropertyType.Bool, _isExact);
            yield return new NamedProperty(__isCompletedPropertyName, 6, PropertyType.Bool, _isCompleted);
            yield return new NamedProperty(__trainingSequencePropertyName, 7, PropertyType.Node, _trainingSequence);
            yield return new NamedProperty(__testSequencePropertyName, 8, PropertyType.Node, _testSequence);
            yield break;
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
            {
                throw new ArgumentException("Property id is missing.", "namedProperty");
            }

            switch ((Int32)namedProperty.Id)
            {
                case 0:
                    _volumeLevelOffset = namedProperty.GetValue<Int32>();
                    break;
                case 1:
                    _logatomeToLogatomeDelay = namedProperty.GetValue<Int32>();
                    break;
                case 2:
                    _answerToNextOutputDelay = namedProperty.GetValue<Int32>();
                    break;
                case 3:
                    _numberOfPresentationsAllowed = namedProperty.GetValue<Int32>();
                    break;
                case 4:
                    _numberOfLogatomesPerStimulus = namedProperty.GetValue<Int32>();
                    break;
                case 5:
                    _isExact = namedProperty.GetValue<Boolean>();
                    break;
                case 6:
                    _isCompleted = namedProperty.GetValue<Boolean>();
                    break;
                case 7:
                    _trainingSequence = namedProperty.GetNode<IRecognitionSequence>();
                    break;
                case 8:
                    _testSequence = namedProperty.GetNode<IRecognitionSequence>();
                    break;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(String propertyName, Int32? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;

            if (propertyId == null)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }

            switch (propertyId.Value)
            {
                case 7:
                    return CreateTrainingSequence(key);
                case 8:
                    return CreateTestSequence(key);
                default:
                    throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        private RecognitionSequence CreateTrainingSequence(IKey key)
        {
            return new RecognitionSequence();
        }

        private RecognitionSequence CreateTestSequence(IKey key)
        {
            return new RecognitionSequence();
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __volumeLevelOffsetPropertyName = "VolumeLevelOffset";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __logatomeToLogatomeDelayPropertyName = "LogatomeToLogatomeDelay";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __answerToNextOutputDelayPropertyName = "AnswerToNextOutputDelay";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __numberOfPresentationsAllowedPropertyName = "NumberOfPresentationsAllowed";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __numberOfLogatomesPerStimulusPropertyName = "NumberOfLogatomesPerStimulus";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __isExactPropertyName = "IsExact";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __isCompletedPropertyName = "IsCompleted";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __trainingSequencePropertyName = "TrainingSequence";

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const String __testSequencePropertyName = "TestSequence";

        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__volumeLevelOffsetPropertyName, ref _volumeLevelOffset);

            r.ReadPrimitiveValueProperty(__logatomeToLogatomeDelayPropertyName, ref _logatomeToLogatomeDelay);

            r.ReadPrimitiveValueProperty(__answerToNextOutputDelayPropertyName, ref _answerToNextOutputDelay);

            r.ReadPrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, ref _numberOfPresentationsAllowed);

            try
            {
                r.ReadPrimitiveValueProperty(__numberOfLogatomesPerStimulusPropertyName, ref _numberOfLogatomesPerStimulus);
            }
            catch
            {
            }

            r.ReadPrimitiveValueProperty(__isExactPropertyName, ref _isExact);

            r.ReadPrimitiveValueProperty(__isCompletedPropertyName, ref _isCompleted);

            r.ReadObjectProperty<IRecognitionSequence>(__trainingSequencePropertyName, ref _trainingSequence, type => new RecognitionSequence());

            r.ReadObjectProperty<IRecognitionSequence>(__testSequencePropertyName, ref _testSequence, type => new RecognitionSequence());

            UpdateResultPreviewItems();
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__volumeLevelOffsetPropertyName, _volumeLevelOffset);

            w.WritePrimitiveValueProperty(__logatomeToLogatomeDelayPropertyName, _logatomeToLogatomeDelay);

            w.WritePrimitiveValueProperty(__answerToNextOutputDelayPropertyName, _answerToNextOutputDelay);

            w.WritePrimitiveValueProperty(__numberOfPresentationsAllowedPropertyName, _numberOfPresentationsAllowed);

            w.WritePrimitiveValueProperty(__numberOfLogatomesPerStimulusPropertyName, _numberOfLogatomesPerStimulus);

            w.WritePrimitiveValueProperty(__isExactPropertyName, _isExact);

            w.WritePrimitiveValueProperty(__isCompletedPropertyName, _isCompleted);

            w.WriteObjectProperty(__trainingSequencePropertyName, _trainingSequence);

            w.WriteObjectProperty(__testSequencePropertyName, _testSequence);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IConfigurationTarget Member

        public void BeginWrite(ITargetContext context)
        {
        }

        public void EndWrite(ITargetContext context)
        {
            UpdateResultPreviewItems();
        }

        #endregion
    }
}
