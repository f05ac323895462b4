namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
	using System;
	using System.Collections.Generic;
	using Norlebex.ModelFramework.Services;
	using Norlebex.ModelFramework.Services.Control;
	using Norlebex.PhonemeTest.Domain.Serialization.Model;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using Norlebex.ModelFramework.ModelInfo;
	using Norlebex.Core;

	public partial class RecognitionConfiguration : IModelNode
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __isEnabledPropertyName = "IsEnabled";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __numberOfPresentationsAllowedPropertyName = "NumberOfPresentationsAllowed";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __logatomeToLogatomeDelayDefaultPropertyName = "LogatomeToLogatomeDelayDefault";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __answerToNextOutputDelayDefaultPropertyName = "AnswerToNextOutputDelayDefault";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __numberOfLogatomesPerStimulusPropertyName = "NumberOfLogatomesPerStimulus";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __trainingConfigurationPropertyName = "TrainingConfiguration";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __testConfigurationPropertyName = "TestConfiguration";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __relativeSpeedStepPropertyName = "RelativeSpeedStep";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __relativeAnswerStepPropertyName = "RelativeAnswerStep";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __minAnswToOutDelayPropertyName = "MinAnswToOutDelay";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __maxAnswToOutDelayPropertyName = "MaxAnswToOutDelay";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __volumeStepPropertyName = "VolumeStep";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __minVolumeOffsetPropertyName = "MinVolumeOffset";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __maxVolumeOffsetPropertyName = "MaxVolumeOffset";
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __timeExpenseEstimatePropertyName = "TimeExpenseEstimate";
		[ModelNodeProperty(Id = 0)]
		private bool _isEnabled;
		[ModelNodeProperty(Id = 1)]
		private int _numberOfPresentationsAllowed;
		[ModelNodeProperty(Id = 2)]
		private int _logatomeToLogatomeDelayDefault;
		[ModelNodeProperty(Id = 3)]
		private int _answerToNextOutputDelayDefault;
		[ModelNodeProperty(Id = 4)]
		private int _numberOfLogatomesPerStimulus = 1;
		[ModelNodeProperty(Id = 5)]
		private IRecognitionSequenceConfiguration _trainingConfiguration;
		[ModelNodeProperty(Id = 6)]
		private IRecognitionSequenceConfiguration _testConfiguration;
		[ModelNodeProperty(Id = 7)]
		private int _relativeSpeedStep;
		[ModelNodeProperty(Id = 8)]
		private int _relativeAnswerStep;
		[ModelNodeProperty(Id = 9)]
		private int _minAnswToOutDelay;
		[ModelNodeProperty(Id = 10)]
		private int _maxAnswToOutDelay;
		[ModelNodeProperty(Id = 11)]
		private int _volumeStep;
		[ModelNodeProperty(Id = 12)]
		private int _minVolumeOffset;
		[ModelNodeProperty(Id = 13)]
		private int _maxVolumeOffset;
		[ModelNodeProperty(Id = 14)]
		private int _timeExpenseEstimate = 10;

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get
			{
				return Norlebex.ModelFramework.Services.Key.Empty;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__isEnabledPropertyName, 0, PropertyType.Bool, this._isEnabled);
			yield return new NamedProperty(__numberOfPresentationsAllowedPropertyName, 1, PropertyType.Int, this._numberOfPresentationsAllowed);
			yield return new NamedProperty(__logatomeToLogatomeDelayDefaultPropertyName, 2, PropertyType.Int, this._logatomeToLogatomeDelayDefault);
			yield return new NamedProperty(__answerToNextOutputDelayDefaultPropertyName, 3, PropertyType.Int, this._answerToNextOutputDelayDefault);
			yield return new NamedProperty(__numberOfLogatomesPerStimulusPropertyName, 4, PropertyType.Int, this._numberOfLogatomesPerStimulus);
			yield return new NamedProperty(__trainingConfigurationPropertyName, 5, PropertyType.Node, this._trainingConfiguration);
			yield return new NamedProperty(__testConfigurationPropertyName, 6, PropertyType.Node, this._testConfiguration);
			yield return new NamedProperty(__relativeSpeedStepPropertyName, 7, PropertyType.Int, this._relativeSpeedStep);
			yield return new NamedProperty(__relativeAnswerStepPropertyName, 8, PropertyType.Int, this._relativeAnswerStep);
			yield return new NamedProperty(__minAnswToOutDelayPropertyName, 9, PropertyType.Int, this._minAnswToOutDelay);
			yield return new NamedProperty(__maxAnswToOutDelayPropertyName, 10, PropertyType.Int, this._maxAnswToOutDelay);
			yield return new NamedProperty(__volumeStepPropertyName, 11, PropertyType.Int, this._volumeStep);
			yield return new NamedProperty(__minVolumeOffsetPropertyName, 12, PropertyType.Int, this._minVolumeOffset);
			yield return new NamedProperty(__maxVolumeOffsetPropertyName, 13, PropertyType.Int, this._maxVolumeOffset);
			yield return new NamedProperty(__timeExpenseEstimatePropertyName, 14, PropertyType.Int, this._timeExpenseEstimate);
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (!namedProperty.Id.HasValue)
			{
				throw new System.ArgumentException("Property id is missing.", "namedProperty");
			}
			switch (namedProperty.Id.Value)
			{ 
				case 0:
					this._isEnabled = ValueExtractor.GetValue<bool>(namedProperty);
					return;
				case 1:
					this._numberOfPresentationsAllowed = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 2:
					this._logatomeToLogatomeDelayDefault = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 3:
					this._answerToNextOutputDelayDefault = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 4:
					this._numberOfLogatomesPerStimulus = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 5:
					this._trainingConfiguration = ValueExtractor.GetNode<IRecognitionSequenceConfiguration>(namedProperty);
					return;
				case 6:
					this._testConfiguration = ValueExtractor.GetNode<IRecognitionSequenceConfiguration>(namedProperty);
					return;
				case 7:
					this._relativeSpeedStep = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 8:
					this._relativeAnswerStep = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 9:
					this._minAnswToOutDelay = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 10:
					this._maxAnswToOutDelay = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 11:
					this._volumeStep = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 12:
					this._minVolumeOffset = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 13:
					this._maxVolumeOffset = ValueExtractor.GetValue<int>(namedProperty);
					return;
				case 14:
					this._timeExpenseEstimate = ValueExtractor.GetValue<int>(namedProperty);
					return;
				default:
					throw new System.ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;
			if (!propertyId.HasValue)
			{
				throw new System.ArgumentException("Property id is missing.", "propertyId");
			}
			switch (propertyId.Value)
			{ 
				case 5:
					return this.CreateTrainingConfiguration(key);
				case 6:
					return this.CreateTestConfiguration(key);
				default:
					throw new System.ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
	}
}
