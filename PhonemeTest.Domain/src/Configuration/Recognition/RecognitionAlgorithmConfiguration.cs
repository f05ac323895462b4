namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
  using System;
  using System.CodeDom.Compiler;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using Norlebex.Core;
  using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
  using Norlebex.PhonemeTest.Domain.Serialization.Model;
  using Norlebex.ModelFramework.Services;
  using Norlebex.ModelFramework.Services.Control;
  using Norlebex.ModelFramework.ModelInfo;


  [ModelNode]
  public class RecognitionAlgorithmConfiguration : EntityBase, IModelNode, IRecognitionAlgorithmConfiguration, IXmlSerializable, ICloneable, INotifyPropertyChanged
  {
    [ModelNodeProperty(Id = 0x0000)]
    int _initialStepSize;
    [ModelNodeProperty(Id = 0x0001)]
    double _stepUpAfterWrongAnswer;
    [ModelNodeProperty(Id = 0x0002)]
    double _stepDownAfterCorrectAnswer;
    [ModelNodeProperty(Id = 0x0003)]
    int _equalAnswersUntilStepSizeDoubles;
    [ModelNodeProperty(Id = 0x0004)]
    int _numberOfCorrectAnswersUntilDown;
    [ModelNodeProperty(Id = 0x0005)]
    double _stepDecreaseFactorOnTurningPoint;
    [ModelNodeProperty(Id = 0x0006)]
    int _maxTrialsPerLogatome;
    [ModelNodeProperty(Id = 0x0007)]
    int _exactReversalsPerLogatome;
    [ModelNodeProperty(Id = 0x0008)]
    int _shortReversalsPerLogatome;
    [ModelNodeProperty(Id = 0x0009)]
    int _maxAtLimit;
    [ModelNodeProperty(Id = 0x000A)]
    int _maxVolumeLevelDifferenceToLastStimulus;
    [ModelNodeProperty(Id = 0x000B)]
    int _numberOfStimuliForResult;
    [ModelNodeProperty(Id = 0x000C)]
    int _minStepSize;
    [ModelNodeProperty(Id = 0x000D)]
    bool _useTurningPointsForResult;

    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __initialStepSizePropertyName = "InitialStepSize";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __stepUpAfterWrongAnswerPropertyName = "StepUpAfterWrongAnswer";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __stepDownAfterCorrectAnswerPropertyName = "StepDownAfterCorrectAnswer";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __equalAnswersUntilStepSizeDoublesPropertyName = "EqualAnswersUntilStepSizeDoubles";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __numberOfCorrectAnswersUntilDownPropertyName = "NumberOfCorrectAnswersUntilDown";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __stepDecreaseFactorOnTurningPointPropertyName = "StepDecreaseFactorOnTurningPoint";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __maxTrialsPerLogatomePropertyName = "MaxTrialsPerLogatome";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __exactReversalsPerLogatomePropertyName = "ExactReversalsPerLogatome";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __shortReversalsPerLogatomePropertyName = "ShortReversalsPerLogatome";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __maxAtLimitPropertyName = "MaxAtLimit";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __maxVolumeLevelDifferenceToLastStimulusPropertyName = "MaxVolumeLevelDifferenceToLastStimulus";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __numberOfStimuliForResultPropertyName = "NumberOfStimuliForResult";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __minStepSizePropertyName = "MinStepSize";
    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    const string __useTurningPointsForResultPropertyName = "UseTurningPointsForResult";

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
      yield return new NamedProperty("InitialStepSize", 0x0000, PropertyType.Int, _initialStepSize);

      yield return new NamedProperty("StepUpAfterWrongAnswer", 0x0001, PropertyType.Double, _stepUpAfterWrongAnswer);

      yield return new NamedProperty("StepDownAfterCorrectAnswer", 0x0002, PropertyType.Double, _stepDownAfterCorrectAnswer);

      yield return new NamedProperty("EqualAnswersUntilStepSizeDoubles", 0x0003, PropertyType.Int, _equalAnswersUntilStepSizeDoubles);

      yield return new NamedProperty("NumberOfCorrectAnswersUntilDown", 0x0004, PropertyType.Int, _numberOfCorrectAnswersUntilDown);

      yield return new NamedProperty("StepDecreaseFactorOnTurningPoint", 0x0005, PropertyType.Double, _stepDecreaseFactorOnTurningPoint);

      yield return new NamedProperty("MaxTrialsPerLogatome", 0x0006, PropertyType.Int, _maxTrialsPerLogatome);

      yield return new NamedProperty("ExactReversalsPerLogatome", 0x0007, PropertyType.Int, _exactReversalsPerLogatome);

      yield return new NamedProperty("ShortReversalsPerLogatome", 0x0008, PropertyType.Int, _shortReversalsPerLogatome);

      yield return new NamedProperty("MaxAtLimit", 0x0009, PropertyType.Int, _maxAtLimit);

      yield return new NamedProperty("MaxVolumeLevelDifferenceToLastStimulus", 0x000A, PropertyType.Int, _maxVolumeLevelDifferenceToLastStimulus);

      yield return new NamedProperty("NumberOfStimuliForResult", 0x000B, PropertyType.Int, _numberOfStimuliForResult);

      yield return new NamedProperty("MinStepSize", 0x000C, PropertyType.Int, _minStepSize);

      yield return new NamedProperty("UseTurningPointsForResult", 0x000D, PropertyType.Bool, _useTurningPointsForResult);

    }

    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    public virtual void SetProperty(INamedProperty namedProperty)
    {
      if (namedProperty.Id == null)
      {
        throw new ArgumentException("Property id is missing.", "namedProperty");
      }

      switch (namedProperty.Id.Value)
      {
        case 0x0000:
          _initialStepSize = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x0001:
          _stepUpAfterWrongAnswer = ValueExtractor.GetValue<double>(namedProperty);
          break;
        case 0x0002:
          _stepDownAfterCorrectAnswer = ValueExtractor.GetValue<double>(namedProperty);
          break;
        case 0x0003:
          _equalAnswersUntilStepSizeDoubles = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x0004:
          _numberOfCorrectAnswersUntilDown = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x0005:
          _stepDecreaseFactorOnTurningPoint = ValueExtractor.GetValue<double>(namedProperty);
          break;
        case 0x0006:
          _maxTrialsPerLogatome = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x0007:
          _exactReversalsPerLogatome = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x0008:
          _shortReversalsPerLogatome = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x0009:
          _maxAtLimit = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x000A:
          _maxVolumeLevelDifferenceToLastStimulus = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x000B:
          _numberOfStimuliForResult = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x000C:
          _minStepSize = ValueExtractor.GetValue<int>(namedProperty);
          break;
        case 0x000D:
          _useTurningPointsForResult = ValueExtractor.GetValue<bool>(namedProperty);
          break;
        default:
          throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
      }
    }

    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    public virtual IModelNode CreateChild(String propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
    {
      keyCompatibility = KeyCompatibility.Full;
      if (propertyId == null)
      {
        throw new ArgumentException("Property id is missing.", "propertyId");
      }

      throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
    }

    [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
    public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
    {
      return null;
    }

    public override void ReadXml(XmlReader r)
    {
      r.ReadPrimitiveValueProperty<int>(__initialStepSizePropertyName, ref _initialStepSize);
      r.ReadPrimitiveValueProperty<int>(__minStepSizePropertyName, ref _minStepSize);
      r.ReadPrimitiveValueProperty<double>(__stepUpAfterWrongAnswerPropertyName, ref _stepUpAfterWrongAnswer);
      r.ReadPrimitiveValueProperty<double>(__stepDownAfterCorrectAnswerPropertyName, ref _stepDownAfterCorrectAnswer);
      r.ReadPrimitiveValueProperty<int>(__equalAnswersUntilStepSizeDoublesPropertyName, ref _equalAnswersUntilStepSizeDoubles);
      r.ReadPrimitiveValueProperty<int>(__numberOfCorrectAnswersUntilDownPropertyName, ref _numberOfCorrectAnswersUntilDown);
      r.ReadPrimitiveValueProperty<double>(__stepDecreaseFactorOnTurningPointPropertyName, ref _stepDecreaseFactorOnTurningPoint);
      r.ReadPrimitiveValueProperty<int>(__maxTrialsPerLogatomePropertyName, ref _maxTrialsPerLogatome);
      r.ReadPrimitiveValueProperty<int>(__exactReversalsPerLogatomePropertyName, ref _exactReversalsPerLogatome);
      r.ReadPrimitiveValueProperty<int>(__shortReversalsPerLogatomePropertyName, ref _shortReversalsPerLogatome);
      r.ReadPrimitiveValueProperty<int>(__maxAtLimitPropertyName, ref _maxAtLimit);
      r.ReadPrimitiveValueProperty<int>(__maxVolumeLevelDifferenceToLastStimulusPropertyName, ref _maxVolumeLevelDifferenceToLastStimulus);
      r.ReadPrimitiveValueProperty<int>(__numberOfStimuliForResultPropertyName, ref _numberOfStimuliForResult);
      r.ReadPrimitiveValueProperty<bool>(__useTurningPointsForResultPropertyName, ref _useTurningPointsForResult);
    }

    public override void WriteXml(XmlWriter w)
    {
      w.WritePrimitiveValueProperty<int>(__initialStepSizePropertyName, _initialStepSize);
      w.WritePrimitiveValueProperty<int>(__minStepSizePropertyName, _minStepSize);
      w.WritePrimitiveValueProperty<double>(__stepUpAfterWrongAnswerPropertyName, _stepUpAfterWrongAnswer);
      w.WritePrimitiveValueProperty<double>(__stepDownAfterCorrectAnswerPropertyName, _stepDownAfterCorrectAnswer);
      w.WritePrimitiveValueProperty<int>(__equalAnswersUntilStepSizeDoublesPropertyName, _equalAnswersUntilStepSizeDoubles);
      w.WritePrimitiveValueProperty<int>(__numberOfCorrectAnswersUntilDownPropertyName, _numberOfCorrectAnswersUntilDown);
      w.WritePrimitiveValueProperty<double>(__stepDecreaseFactorOnTurningPointPropertyName, _stepDecreaseFactorOnTurningPoint);
      w.WritePrimitiveValueProperty<int>(__maxTrialsPerLogatomePropertyName, _maxTrialsPerLogatome);
      w.WritePrimitiveValueProperty<int>(__exactReversalsPerLogatomePropertyName, _exactReversalsPerLogatome);
      w.WritePrimitiveValueProperty<int>(__shortReversalsPerLogatomePropertyName, _shortReversalsPerLogatome);
      w.WritePrimitiveValueProperty<int>(__maxAtLimitPropertyName, _maxAtLimit);
      w.WritePrimitiveValueProperty<int>(__maxVolumeLevelDifferenceToLastStimulusPropertyName, _maxVolumeLevelDifferenceToLastStimulus);
      w.WritePrimitiveValueProperty<int>(__numberOfStimuliForResultPropertyName, _numberOfStimuliForResult);
      w.WritePrimitiveValueProperty<bool>(__useTurningPointsForResultPropertyName, _useTurningPointsForResult);
    }



    public int InitialStepSize
    {
      get { return _initialStepSize; }
      set { PropertyChanged.ChangeAndNotify(ref _initialStepSize, value, this, __initialStepSizePropertyName); }
    }

    public int MinStepSize
    {
      get { return _minStepSize; }
      set { PropertyChanged.ChangeAndNotify(ref _minStepSize, value, this, __minStepSizePropertyName); }
    }

    public double StepUpAfterWrongAnswer
    {
      get { return _stepUpAfterWrongAnswer; }
      set { PropertyChanged.ChangeAndNotify(ref _stepUpAfterWrongAnswer, value, this, __stepUpAfterWrongAnswerPropertyName); }
    }

    public double StepDownAfterCorrectAnswer
    {
      get { return _stepDownAfterCorrectAnswer; }
      set { PropertyChanged.ChangeAndNotify(ref _stepDownAfterCorrectAnswer, value, this, __stepDownAfterCorrectAnswerPropertyName); }
    }

    public int EqualAnswersUntilStepSizeDoubles
    {
      get { return _equalAnswersUntilStepSizeDoubles; }
      set { PropertyChanged.ChangeAndNotify(ref _equalAnswersUntilStepSizeDoubles, value, this, __equalAnswersUntilStepSizeDoublesPropertyName); }
    }

    public int NumberOfCorrectAnswersUntilDown
    {
      get { return _numberOfCorrectAnswersUntilDown; }
      set { PropertyChanged.ChangeAndNotify(ref _numberOfCorrectAnswersUntilDown, value, this, __numberOfCorrectAnswersUntilDownPropertyName); }
    }

    public double StepDecreaseFactorOnTurningPoint
    {
      get { return _stepDecreaseFactorOnTurningPoint; }
      set { PropertyChanged.ChangeAndNotify(ref _stepDecreaseFactorOnTurningPoint, value, this, __stepDecreaseFactorOnTurningPointPropertyName); }
    }

    public int MaxTrialsPerLogatome
    {
      get { return _maxTrialsPerLogatome; }
      set { PropertyChanged.ChangeAndNotify(ref _maxTrialsPerLogatome, value, this, __maxTrialsPerLogatomePropertyName); }
    }

    public int ExactReversalsPerLogatome
    {
      get { return _exactReversalsPerLogatome; }
      set { PropertyChanged.ChangeAndNotify(ref _exactReversalsPerLogatome, value, this, __exactReversalsPerLogatomePropertyName); }
    }

    public int ShortReversalsPerLogatome
    {
      get { return _shortReversalsPerLogatome; }
      set { PropertyChanged.ChangeAndNotify(ref _shortReversalsPerLogatome, value, this, __shortReversalsPerLogatomePropertyName); }
    }

    public int MaxAtLimit
    {
      get { return _maxAtLimit; }
      set { PropertyChanged.ChangeAndNotify(ref _maxAtLimit, value, this, __maxAtLimitPropertyName); }
    }

    public int MaxVolumeLevelDifferenceToLastStimulus
    {
      get { return _maxVolumeLevelDifferenceToLastStimulus; }
      set { PropertyChanged.ChangeAndNotify(ref _maxVolumeLevelDifferenceToLastStimulus, value, this, __maxVolumeLevelDifferenceToLastStimulusPropertyName); }
    }

    public int NumberOfStimuliForResult
    {
      get { return _numberOfStimuliForResult; }
      set { PropertyChanged.ChangeAndNotify(ref _numberOfStimuliForResult, value, this, __numberOfStimuliForResultPropertyName); }
    }

    public bool UseTurningPointsForResult
    {
      get { return _useTurningPointsForResult; }
      set { PropertyChanged.ChangeAndNotify(ref _useTurningPointsForResult, value, this, __useTurningPointsForResultPropertyName); }
    }

    public object Clone()
    {
      var clone = (RecognitionAlgorithmConfiguration)MemberwiseClone();
      clone.PropertyChanged = null;
      return clone;
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
