using Norlebex.Core;
using System;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using System.Xml;
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.PhonemeTest.Domain.Configuration.Detection
{
    [ModelNode]
    public class DetectionAlgorithmConfiguration : EntityBase, IDetectionAlgorithmConfiguration, IXmlSerializable, ICloneable, INotifyPropertyChanged, IModelNode
    {
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __initialStepSizePropertyName = "InitialStepSize";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __stepUpAfterWrongAnswerPropertyName = "StepUpAfterWrongAnswer";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __stepDownAfterCorrectAnswerPropertyName = "StepDownAfterCorrectAnswer";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __equalAnswersUntilStepSizeDoublesPropertyName = "EqualAnswersUntilStepSizeDoubles";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __numberOfCorrectAnswersUntilDownPropertyName = "NumberOfCorrectAnswersUntilDown";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __stepDecreaseFactorOnTurningPointPropertyName = "StepDecreaseFactorOnTurningPoint";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxTrialsPerPhonemePropertyName = "MaxTrialsPerPhoneme";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __exactReversalsPerPhonemePropertyName = "ExactReversalsPerPhoneme";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __shortReversalsPerPhonemePropertyName = "ShortReversalsPerPhoneme";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxAtLowerLimitPropertyName = "MaxAtLowerLimit";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __maxAtUpperLimitPropertyName = "MaxAtUpperLimit";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __numberOfStimuliForResultPropertyName = "NumberOfStimuliForResult";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __minStepSizePropertyName = "MinStepSize";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __startVolumeOffsetPropertyName = "StartVolumeOffset";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __positionOfMuteAfterFirstDetectPropertyName = "PositionOfMuteAfterFirstDetect";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __positionOfMuteAfterLevelAtMinimumPropertyName = "PositionOfMuteAfterLevelAtMinimum";

        [ModelNodeProperty(Id = 0)]
        private int _initialStepSize = 20;
        [ModelNodeProperty(Id = 1)]
        private double _stepUpAfterWrongAnswer = 1;
        [ModelNodeProperty(Id = 2)]
        private double _stepDownAfterCorrectAnswer = 1;
        [ModelNodeProperty(Id = 3)]
        private int _equalAnswersUntilStepSizeDoubles = 5;
        [ModelNodeProperty(Id = 4)]
        private int _numberOfCorrectAnswersUntilDown = 1;
        [ModelNodeProperty(Id = 5)]
        private double _stepDecreaseFactorOnTurningPoint = 0.35;
        [ModelNodeProperty(Id = 6)]
        private int _maxTrialsPerPhoneme = 8;
        [ModelNodeProperty(Id = 7)]
        private int _exactReversalsPerPhoneme = 5;
        [ModelNodeProperty(Id = 8)]
        private int _shortReversalsPerPhoneme = 3;
        [ModelNodeProperty(Id = 9)]
        private int _maxAtLowerLimit = 2;
        [ModelNodeProperty(Id = 10)]
        private int _maxAtUpperLimit = 2;
        [ModelNodeProperty(Id = 11)]
        private int _numberOfStimuliForResult = 3;
        [ModelNodeProperty(Id = 12)]
        private int _minStepSize = 2;
        [ModelNodeProperty(Id = 13)]
        private int _startVolumeOffset = 10;
        [ModelNodeProperty(Id = 14)]
        private int _positionOfMuteAfterFirstDetect = 2;
        [ModelNodeProperty(Id = 15)]
        private int _positionOfMuteAfterLevelAtMinimum = 1;

        public int InitialStepSize
        {
            get
            {
                return _initialStepSize;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _initialStepSize, value, this, __initialStepSizePropertyName);
            }
        }
        public int MinStepSize
        {
            get
            {
                return _minStepSize;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _minStepSize, value, this, __minStepSizePropertyName);
            }
        }

        #region Post up - post down 

        public double StepUpAfterWrongAnswer
        {
            get
            {
                return _stepUpAfterWrongAnswer;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _stepUpAfterWrongAnswer, value, this, __stepUpAfterWrongAnswerPropertyName);
            }
        }
        public double StepDownAfterCorrectAnswer
        {
            get
            {
                return _stepDownAfterCorrectAnswer;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _stepDownAfterCorrectAnswer, value, this, __stepDownAfterCorrectAnswerPropertyName);
            }
        }
        public int EqualAnswersUntilStepSizeDoubles
        {
            get
            {
                return _equalAnswersUntilStepSizeDoubles;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _equalAnswersUntilStepSizeDoubles, value, this, __equalAnswersUntilStepSizeDoublesPropertyName);
            }
        }
        public int NumberOfCorrectAnswersUntilDown
        {
            get
            {
                return _numberOfCorrectAnswersUntilDown;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _numberOfCorrectAnswersUntilDown, value, this, __numberOfCorrectAnswersUntilDownPropertyName);
            }
        }

        public double StepDecreaseFactorOnTurningPoint
        {
            get
            {
                return _stepDecreaseFactorOnTurningPoint;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _stepDecreaseFactorOnTurningPoint, value, this, __stepDecreaseFactorOnTurningPointPropertyName);
            }
        }
        #endregion
        
        public int MaxTrialsPerPhoneme
        {
            get
            {
                return _maxTrialsPerPhoneme;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _maxTrialsPerPhoneme, value, this, __maxTrialsPerPhonemePropertyName);
            }
        }
        public int ExactReversalsPerPhoneme
        {
            get
            {
                return _exactReversalsPerPhoneme;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _exactReversalsPerPhoneme, value, this, __exactReversalsPerPhonemePropertyName);
            }
        }
        public int ShortReversalsPerPhoneme
        {
            get
            {
                return _shortReversalsPerPhoneme;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _shortReversalsPerPhoneme, value, this, __shortReversalsPerPhonemePropertyName);
            }
        }


        public int MaxAtLowerLimit
        {
            get
            {
                return _maxAtLowerLimit;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _maxAtLowerLimit, value, this, __maxAtLowerLimitPropertyName);
            }
        }
        public int MaxAtUpperLimit
        {
            get
            {
                return _maxAtUpperLimit;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _maxAtUpperLimit, value, this, __maxAtUpperLimitPropertyName);
            }
        }
        
        public int NumberOfStimuliForResult
        {
            get
            {
                return _numberOfStimuliForResult;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _numberOfStimuliForResult, value, this, __numberOfStimuliForResultPropertyName);
            }
        }

        public int StartVolumeOffset
        {
            get
            {
                return _startVolumeOffset;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _startVolumeOffset, value, this, __startVolumeOffsetPropertyName);
            }
        }
        public int PositionOfMuteAfterFirstDetect
        {
            get
            {
                return _positionOfMuteAfterFirstDetect;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _positionOfMuteAfterFirstDetect, value, this, __positionOfMuteAfterFirstDetectPropertyName);
            }
        }
        public int PositionOfMuteAfterLevelAtMinimum
        {
            get
            {
                return _positionOfMuteAfterLevelAtMinimum;
            }
            set
            {
                PropertyChanged.ChangeAndNotify(ref _positionOfMuteAfterLevelAtMinimum, value, this, __positionOfMuteAfterLevelAtMinimumPropertyName);
            }
        }

        #region ICloneable Members
        public object Clone()
        {
            DetectionAlgorithmConfiguration c = (DetectionAlgorithmConfiguration)MemberwiseClone();
            c.PropertyChanged = null;
            return c;
        }
        #endregion

        #region ReadXml from nested object graph

        public override void ReadXml(XmlReader r)
        {
            try
            {
                r.ReadPrimitiveValueProperty(__initialStepSizePropertyName, ref _initialStepSize);
                r.ReadPrimitiveValueProperty(__minStepSizePropertyName, ref _minStepSize);
                r.ReadPrimitiveValueProperty(__stepUpAfterWrongAnswerPropertyName, ref _stepUpAfterWrongAnswer);
                r.ReadPrimitiveValueProperty(__stepDownAfterCorrectAnswerPropertyName, ref _stepDownAfterCorrectAnswer);
                r.ReadPrimitiveValueProperty(__equalAnswersUntilStepSizeDoublesPropertyName, ref _equalAnswersUntilStepSizeDoubles);
                r.ReadPrimitiveValueProperty(__numberOfCorrectAnswersUntilDownPropertyName, ref _numberOfCorrectAnswersUntilDown);
                r.ReadPrimitiveValueProperty(__stepDecreaseFactorOnTurningPointPropertyName, ref _stepDecreaseFactorOnTurningPoint);
                r.ReadPrimitiveValueProperty(__maxTrialsPerPhonemePropertyName, ref _maxTrialsPerPhoneme);
                r.ReadPrimitiveValueProperty(__exactReversalsPerPhonemePropertyName, ref _exactReversalsPerPhoneme);
                r.ReadPrimitiveValueProperty(__shortReversalsPerPhonemePropertyName, ref _shortReversalsPerPhoneme);
                r.ReadPrimitiveValueProperty(__maxAtLowerLimitPropertyName, ref _maxAtLowerLimit);
                r.ReadPrimitiveValueProperty(__maxAtUpperLimitPropertyName, ref _maxAtUpperLimit);
                r.ReadPrimitiveValueProperty(__startVolumeOffsetPropertyName, ref _startVolumeOffset);
                r.ReadPrimitiveValueProperty(__positionOfMuteAfterFirstDetectPropertyName, ref _positionOfMuteAfterFirstDetect);
                r.ReadPrimitiveValueProperty(__positionOfMuteAfterLevelAtMinimumPropertyName, ref _positionOfMuteAfterLevelAtMinimum);
                r.ReadPrimitiveValueProperty(__numberOfStimuliForResultPropertyName, ref _numberOfStimuliForResult);
            }
            catch { }
        }
        #endregion

        #region IXmlSerializable Members
        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__initialStepSizePropertyName, _initialStepSize);
            w.WritePrimitiveValueProperty(__minStepSizePropertyName, _minStepSize);
            w.WritePrimitiveValueProperty(__stepUpAfterWrongAnswerPropertyName, _stepUpAfterWrongAnswer);
            w.WritePrimitiveValueProperty(__stepDownAfterCorrectAnswerPropertyName, _stepDownAfterCorrectAnswer);
            w.WritePrimitiveValueProperty(__equalAnswersUntilStepSizeDoublesPropertyName, _equalAnswersUntilStepSizeDoubles);
            w.WritePrimitiveValueProperty(__numberOfCorrectAnswersUntilDownPropertyName, _numberOfCorrectAnswersUntilDown);
            w.WritePrimitiveValueProperty(__stepDecreaseFactorOnTurningPointPropertyName, _stepDecreaseFactorOnTurningPoint);
            w.WritePrimitiveValueProperty(__maxTrialsPerPhonemePropertyName, _maxTrialsPerPhoneme);
            w.WritePrimitiveValueProperty(__exactReversalsPerPhonemePropertyName, _exactReversalsPerPhoneme);
            w.WritePrimitiveValueProperty(__shortReversalsPerPhonemePropertyName, _shortReversalsPerPhoneme);
            w.WritePrimitiveValueProperty(__maxAtLowerLimitPropertyName, _maxAtLowerLimit);
            w.WritePrimitiveValueProperty(__maxAtUpperLimitPropertyName, _maxAtUpperLimit);
            w.WritePrimitiveValueProperty(__startVolumeOffsetPropertyName, _startVolumeOffset);
            w.WritePrimitiveValueProperty(__positionOfMuteAfterFirstDetectPropertyName, _positionOfMuteAfterFirstDetect);
            w.WritePrimitiveValueProperty(__positionOfMuteAfterLevelAtMinimumPropertyName, _positionOfMuteAfterLevelAtMinimum);
            w.WritePrimitiveValueProperty(__numberOfStimuliForResultPropertyName, _numberOfStimuliForResult);
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IModelNode Members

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
            yield return new NamedProperty(__initialStepSizePropertyName, 0, PropertyType.Int, _initialStepSize);
            yield return new NamedProperty(__stepUpAfterWrongAnswerPropertyName, 1, PropertyType.Double, _stepUpAfterWrongAnswer);
            yield return new NamedProperty(__stepDownAfterCorrectAnswerPropertyName, 2, PropertyType.Double, _stepDownAfterCorrectAnswer);
            yield return new NamedProperty(__equalAnswersUntilStepSizeDoublesPropertyName, 3, PropertyType.Int, _equalAnswersUntilStepSizeDoubles);
            yield return new NamedProperty(__numberOfCorrectAnswersUntilDownPropertyName, 4, PropertyType.Int, _numberOfCorrectAnswersUntilDown);
            yield return new NamedProperty(__stepDecreaseFactorOnTurningPointPropertyName, 5, PropertyType.Double, _stepDecreaseFactorOnTurningPoint);
            yield return new NamedProperty(__maxTrialsPerPhonemePropertyName, 6, PropertyType.Int, _maxTrialsPerPhoneme);
            yield return new NamedProperty(__exactReversalsPerPhonemePropertyName, 7, PropertyType.Int, _exactReversalsPerPhoneme);
            yield return new NamedProperty(__shortReversalsPerPhonemePropertyName, 8, PropertyType.Int, _shortReversalsPerPhoneme);
            yield return new NamedProperty(__maxAtLowerLimitPropertyName, 9, PropertyType.Int, _maxAtLowerLimit);
            yield return new NamedProperty(__maxAtUpperLimitPropertyName, 10, PropertyType.Int, _maxAtUpperLimit);
            yield return new NamedProperty(__numberOfStimuliForResultPropertyName, 11, PropertyType.Int, _numberOfStimuliForResult);
            yield return new NamedProperty(__minStepSizePropertyName, 12, PropertyType.Int, _minStepSize);
            yield return new NamedProperty(__startVolumeOffsetPropertyName, 13, PropertyType.Int, _startVolumeOffset);
            yield return new NamedProperty(__positionOfMuteAfterFirstDetectPropertyName, 14, PropertyType.Int, _positionOfMuteAfterFirstDetect);
            yield return new NamedProperty(__positionOfMuteAfterLevelAtMinimumPropertyName, 15, PropertyType.Int, _positionOfMuteAfterLevelAtMinimum);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (!namedProperty.Id.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "namedProperty");
            }
            switch (namedProperty.Id.Value)
            {
                case 0:
                    _initialStepSize = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 1:
                    _stepUpAfterWrongAnswer = ValueExtractor.GetValue<double>(namedProperty);
                    return;
                case 2:
                    _stepDownAfterCorrectAnswer = ValueExtractor.GetValue<double>(namedProperty);
                    return;
                case 3:
                    _equalAnswersUntilStepSizeDoubles = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 4:
                    _numberOfCorrectAnswersUntilDown = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 5:
                    _stepDecreaseFactorOnTurningPoint = ValueExtractor.GetValue<double>(namedProperty);
                    return;
                case 6:
                    _maxTrialsPerPhoneme = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 7:
                    _exactReversalsPerPhoneme = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 8:
                    _shortReversalsPerPhoneme = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 9:
                    _maxAtLowerLimit = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 10:
                    _maxAtUpperLimit = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 11:
                    _numberOfStimuliForResult = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 12:
                    _minStepSize = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 13:
                    _startVolumeOffset = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 14:
                    _positionOfMuteAfterFirstDetect = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                case 15:
                    _positionOfMuteAfterLevelAtMinimum = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", new object[] { namedProperty.Id.Value, namedProperty.Name }));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = default(KeyCompatibility);
            if (!propertyId.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }
            throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", new object[] { propertyId.Value, propertyName }));
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion
    }
}
