namespace Norlebex.PhonemeTest.Domain
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Xml;
	using System.Xml.Serialization;
	using Norlebex.ModelFramework.ModelInfo;
	using Norlebex.ModelFramework.Services;
	using Norlebex.ModelFramework.Services.Control;
	using Norlebex.ModelFramework.ValueRanges;
	using Norlebex.PhonemeTest.Domain.Common;
	using Norlebex.PhonemeTest.Domain.Serialization.Model;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using Norlebex.Core;

	[ModelNode]
	public class Phoneme : EntityBase, IModelNode, IPhoneme, IXmlSerializable, INotifyPropertyChanged, ICloneable
	{		
		
		#region GeneratedCode
		
		[ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
		private PhonemeType _phonemeType;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __phonemeTypePropertyName = "PhonemeType";
		
		[ModelNodeProperty(Id = 1)]
		private PhonemeAudibilityBase _phonemeAudibility;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __phonemeAudibilityPropertyName = "PhonemeAudibility";
		
		[ModelNodeProperty(Id = 2)]
		private IScalarContinuousValueInfo<int> _levelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __levelInfoPropertyName = "LevelInfo";
		
		[ModelNodeProperty(Id = 3)]
		private int _levelSplOffset;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __levelSplOffsetPropertyName = "LevelSplOffset";
		
		[ModelNodeProperty(Id = 4)]
		private IScalarContinuousValueInfo<int> _loudLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __loudLevelInfoPropertyName = "LoudLevelInfo";
		
		[ModelNodeProperty(Id = 5)]
		private IScalarContinuousValueInfo<int> _moderateLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __moderateLevelInfoPropertyName = "ModerateLevelInfo";
		
		[ModelNodeProperty(Id = 6)]
		private IScalarContinuousValueInfo<int> _softLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __softLevelInfoPropertyName = "SoftLevelInfo";
		
		[ModelNodeProperty(Id = 7)]
		private bool _isFixedLevel;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __isFixedLevelPropertyName = "IsFixedLevel";
		
		[ModelNodeProperty(Id = 8)]
		private IScalarContinuousValueInfo<int> _expectedThresholdUnaidedMildLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __expectedThresholdUnaidedMildLevelInfoPropertyName = "ExpectedThresholdUnaidedMildLevelInfo";
		
		[ModelNodeProperty(Id = 9)]
		private IScalarContinuousValueInfo<int> _expectedThresholdUnaidedModerateLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __expectedThresholdUnaidedModerateLevelInfoPropertyName = "ExpectedThresholdUnaidedModerateLevelInfo";
		
		[ModelNodeProperty(Id = 10)]
		private IScalarContinuousValueInfo<int> _expectedThresholdUnaidedSevereLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __expectedThresholdUnaidedSevereLevelInfoPropertyName = "ExpectedThresholdUnaidedSevereLevelInfo";
		
		[ModelNodeProperty(Id = 11)]
		private IScalarContinuousValueInfo<int> _expectedThresholdAidedMildLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __expectedThresholdAidedMildLevelInfoPropertyName = "ExpectedThresholdAidedMildLevelInfo";
		
		[ModelNodeProperty(Id = 12)]
		private IScalarContinuousValueInfo<int> _expectedThresholdAidedModerateLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __expectedThresholdAidedModerateLevelInfoPropertyName = "ExpectedThresholdAidedModerateLevelInfo";
		
		[ModelNodeProperty(Id = 13)]
		private IScalarContinuousValueInfo<int> _expectedThresholdAidedSevereLevelInfo;
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __expectedThresholdAidedSevereLevelInfoPropertyName = "ExpectedThresholdAidedSevereLevelInfo";
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get
			{
				return global::Norlebex.ModelFramework.Services.Key.Empty;
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__phonemeTypePropertyName, 0, PropertyType.Enum, _phonemeType);
			yield return new NamedProperty(__phonemeAudibilityPropertyName, 1, PropertyType.Node, _phonemeAudibility);
			yield return new NamedProperty(__levelInfoPropertyName, 2, PropertyType.Node, _levelInfo);
			yield return new NamedProperty(__levelSplOffsetPropertyName, 3, PropertyType.Int, _levelSplOffset);
			yield return new NamedProperty(__loudLevelInfoPropertyName, 4, PropertyType.Node, _loudLevelInfo);
			yield return new NamedProperty(__moderateLevelInfoPropertyName, 5, PropertyType.Node, _moderateLevelInfo);
			yield return new NamedProperty(__softLevelInfoPropertyName, 6, PropertyType.Node, _softLevelInfo);
			yield return new NamedProperty(__isFixedLevelPropertyName, 7, PropertyType.Bool, _isFixedLevel);
			yield return new NamedProperty(__expectedThresholdUnaidedMildLevelInfoPropertyName, 8, PropertyType.Node, _expectedThresholdUnaidedMildLevelInfo);
			yield return new NamedProperty(__expectedThresholdUnaidedModerateLevelInfoPropertyName, 9, PropertyType.Node, _expectedThresholdUnaidedModerateLevelInfo);
			yield return new NamedProperty(__expectedThresholdUnaidedSevereLevelInfoPropertyName, 10, PropertyType.Node, _expectedThresholdUnaidedSevereLevelInfo);
			yield return new NamedProperty(__expectedThresholdAidedMildLevelInfoPropertyName, 11, PropertyType.Node, _expectedThresholdAidedMildLevelInfo);
			yield return new NamedProperty(__expectedThresholdAidedModerateLevelInfoPropertyName, 12, PropertyType.Node, _expectedThresholdAidedModerateLevelInfo);
			yield return new NamedProperty(__expectedThresholdAidedSevereLevelInfoPropertyName, 13, PropertyType.Node, _expectedThresholdAidedSevereLevelInfo);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			switch (namedProperty.Id ?? throw new ArgumentException("Property id is missing.", nameof(namedProperty)))
			{
				case 0:
					_phonemeType = ValueExtractor.GetValue<PhonemeType>(namedProperty);
					break;
				case 1:
					_phonemeAudibility = ValueExtractor.GetNode<PhonemeAudibilityBase>(namedProperty);
					break;
				case 2:
					_levelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 3:
					_levelSplOffset = ValueExtractor.GetValue<int>(namedProperty);
					break;
				case 4:
					_loudLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 5:
					_moderateLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 6:
					_softLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 7:
					_isFixedLevel = ValueExtractor.GetValue<bool>(namedProperty);
					break;
				case 8:
					_expectedThresholdUnaidedMildLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 9:
					_expectedThresholdUnaidedModerateLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 10:
					_expectedThresholdUnaidedSevereLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 11:
					_expectedThresholdAidedMildLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 12:
					_expectedThresholdAidedModerateLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				case 13:
					_expectedThresholdAidedSevereLevelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					break;
				default:
					throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;
			switch (propertyId ?? throw new ArgumentException("Property id is missing.", nameof(propertyId)))
			{
				case 1:
					return CreatePhonemeAudibility(key);
				case 2:
					return CreateLevelInfo(key);
				case 4:
					return CreateLoudLevelInfo(key);
				case 5:
					return CreateModerateLevelInfo(key);
				case 6:
					return CreateSoftLevelInfo(key);
				case 8:
					return CreateExpectedThresholdUnaidedMildLevelInfo(key);
				case 9:
					return CreateExpectedThresholdUnaidedModerateLevelInfo(key);
				case 10:
					return CreateExpectedThresholdUnaidedSevereLevelInfo(key);
				case 11:
					return CreateExpectedThresholdAidedMildLevelInfo(key);
				case 12:
					return CreateExpectedThresholdAidedModerateLevelInfo(key);
				case 13:
					return CreateExpectedThresholdAidedSevereLevelInfo(key);
				default:
					throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}
		#endregion

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}

		internal Phoneme()
		{
		}

		public Phoneme(PhonemeType phonemeType, PhonemeAudibilityBase phonemeAudibility, IScalarContinuousValueInfo<int> levelInfo, int levelSplOffset, IScalarContinuousValueInfo<int> loudLevelInfo, IScalarContinuousValueInfo<int> moderateLevelInfo, IScalarContinuousValueInfo<int> softLevelInfo, bool isFixedLevel, IScalarContinuousValueInfo<int> expectedThresholdUnaidedMildLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdUnaidedModerateLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdUnaidedSevereLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdAidedMildLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdAidedModerateLevelInfo, IScalarContinuousValueInfo<int> expectedThresholdAidedSevereLevelInfo)
		{
			Guard.ArgumentNotNull(phonemeAudibility, nameof(phonemeAudibility));
			this._phonemeType = phonemeType;
			this.PhonemeAudibility = phonemeAudibility;
			this._levelInfo = levelInfo;
			this._levelSplOffset = levelSplOffset;
			this._loudLevelInfo = loudLevelInfo;
			this._moderateLevelInfo = moderateLevelInfo;
			this._softLevelInfo = softLevelInfo;
			this._isFixedLevel = isFixedLevel;
			this._expectedThresholdUnaidedMildLevelInfo = expectedThresholdUnaidedMildLevelInfo;
			this._expectedThresholdUnaidedModerateLevelInfo = expectedThresholdUnaidedModerateLevelInfo;
			this._expectedThresholdUnaidedSevereLevelInfo = expectedThresholdUnaidedSevereLevelInfo;
			this._expectedThresholdAidedMildLevelInfo = expectedThresholdAidedMildLevelInfo;
			this._expectedThresholdAidedModerateLevelInfo = expectedThresholdAidedModerateLevelInfo;
			this._expectedThresholdAidedSevereLevelInfo = expectedThresholdAidedSevereLevelInfo;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#region IPhoneme

		public PhonemeType PhonemeType
		{
			get { return _phonemeType; }
		}

		public IPhonemeAudibility PhonemeAudibility
		{
			get
			{
				return _phonemeAudibility;
			}

			private set
			{
				if (Equals(_phonemeAudibility, value))
				{
					return;
				}

				_phonemeAudibility = (PhonemeAudibilityBase)value;
				this.PropertyChanged.Notify(this, __phonemeAudibilityPropertyName);
			}
		}

		public IScalarContinuousValueInfo<int> LevelInfo
		{
			get { return _levelInfo; }
		}

		public int LevelSplOffset
		{
			get { return _levelSplOffset; }
		}

		public IScalarContinuousValueInfo<int> LoudLevelInfo
		{
			get { return _loudLevelInfo; }
		}

		public IScalarContinuousValueInfo<int> ModerateLevelInfo
		{
			get { return _moderateLevelInfo; }
		}

		public IScalarContinuousValueInfo<int> SoftLevelInfo
		{
			get { return _softLevelInfo; }
		}

		public bool IsFixedLevel
		{
			get { return _isFixedLevel; }
		}

		public IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedMildLevelInfo
		{
			get
			{
				return _expectedThresholdUnaidedMildLevelInfo;
			}

			set
			{
				_expectedThresholdUnaidedMildLevelInfo = value;
			}
		}

		public IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedModerateLevelInfo
		{
			get
			{
				return _expectedThresholdUnaidedModerateLevelInfo;
			}

			set
			{
				_expectedThresholdUnaidedModerateLevelInfo = value;
			}
		}

		public IScalarContinuousValueInfo<int> ExpectedThresholdUnaidedSevereLevelInfo
		{
			get
			{
				return _expectedThresholdUnaidedSevereLevelInfo;
			}

			set
			{
				_expectedThresholdUnaidedSevereLevelInfo = value;
			}
		}

		public IScalarContinuousValueInfo<int> ExpectedThresholdAidedMildLevelInfo
		{
			get
			{
				return _expectedThresholdAidedMildLevelInfo;
			}

			set
			{
				_expectedThresholdAidedMildLevelInfo = value;
			}
		}

		public IScalarContinuousValueInfo<int> ExpectedThresholdAidedModerateLevelInfo
		{
			get
			{
				return _expectedThresholdAidedModerateLevelInfo;
			}

			set
			{
				_expectedThresholdAidedModerateLevelInfo = value;
			}
		}

		public IScalarContinuousValueInfo<int> ExpectedThresholdAidedSevereLevelInfo
		{
			get
			{
				return _expectedThresholdAidedSevereLevelInfo;
			}

			set
			{
				_expectedThresholdAidedSevereLevelInfo = value;
			}
		}

		public bool CanChangeHearingThresholdLevel(int levelDelta)
		{
			var audiblePhoneme = PhonemeAudibility as AudiblePhoneme;
			if (audiblePhoneme == null)
			{
				// The audibility is inaudible. Always allow the change.
				return true;
			}

			if (levelDelta == 0)
			{
				return false;
			}

			if (levelDelta > 0)
			{
				return audiblePhoneme.HearingThresholdLevel < this.LevelInfo.Range.MaxValue;
			}
			else
			{
				return audiblePhoneme.HearingThresholdLevel > this.LevelInfo.Range.MinValue;
			}
		}

		public bool ChangeHearingThresholdLevel(int levelDelta)
		{
			if (!this.CanChangeHearingThresholdLevel(levelDelta))
			{
				return false;
			}

			var audiblePhoneme = this.PhonemeAudibility as AudiblePhoneme;
			if (audiblePhoneme == null)
			{
				return false;
			}

			int level = audiblePhoneme.HearingThresholdLevel + levelDelta;
			bool forced;
			this.LevelInfo.Range.TryForceToRange(ref level, out forced);
			PhonemeAudibility = new AudiblePhoneme(false, level);

			return true;
		}

		public void SetInaudible()
		{
			PhonemeAudibility = InaudiblePhoneme.Unaccepted;
		}

		public void ResetMeasurementData()
		{
			if (LevelInfo.Default.HasValue)
			{
				PhonemeAudibility = new AudiblePhoneme(false, LevelInfo.Default.Value);
			}
			else
			{
				PhonemeAudibility = new AudiblePhoneme(false, 0);
			}
		}

		public void SetMeasurementData(int level)
		{
			int levelToSet = level;
			bool forced;
			
			LevelInfo.Range.TryForceToRange(ref levelToSet, out forced);
			PhonemeAudibility = new AudiblePhoneme(true, levelToSet);
		}

		public void AcceptMeasurementData()
		{
			if (!this.PhonemeAudibility.IsAccepted)
			{
				this.PhonemeAudibility = this.PhonemeAudibility.Accept();
			}
		}

		public void InvalidateMeasurementData()
		{
			if (this.PhonemeAudibility is AudiblePhoneme)
			{
				this.PhonemeAudibility = new AudiblePhoneme(false, ((AudiblePhoneme)this.PhonemeAudibility).HearingThresholdLevel);
			}
		}

		#endregion

		#region IClonable

		public object Clone()
		{
			Phoneme clone = (Phoneme)this.MemberwiseClone();
			clone.PropertyChanged = null;

			return clone;
		}
		#endregion

		private PhonemeAudibilityBase CreatePhonemeAudibility(IKey key)
		{
			var discriminator = ValueExtractor.GetValue<PhonemeAudibilityBase.TypeDiscriminator>(key.Value);
			switch (discriminator)
			{
				case PhonemeAudibilityBase.TypeDiscriminator.InaudiblePhoneme:
					return new InaudiblePhoneme();
				case PhonemeAudibilityBase.TypeDiscriminator.AudiblePhoneme:
					return new AudiblePhoneme();
				default:
					throw new ArgumentOutOfRangeException(nameof(key), "Unknown PhonemeAudibilityDiscriminator");
			}
		}

		private ScalarContinuousValueInfo<int> CreateLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateLoudLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateModerateLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateSoftLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateExpectedThresholdUnaidedMildLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateExpectedThresholdUnaidedModerateLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateExpectedThresholdUnaidedSevereLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateExpectedThresholdAidedMildLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateExpectedThresholdAidedModerateLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private ScalarContinuousValueInfo<int> CreateExpectedThresholdAidedSevereLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}
		
		public override void ReadXml(XmlReader r)
		{
			r.ReadEnumProperty<PhonemeType>("Type", ref this._phonemeType);
			r.ReadObjectProperty<PhonemeAudibilityBase>("Audibility", ref this._phonemeAudibility, type =>
			{
				if (string.Equals("AudiblePhoneme", type))
				{
					return new AudiblePhoneme(true, 0);
				}

				if (string.Equals("InaudiblePhoneme", type))
				{
					return new InaudiblePhoneme();
				}

				throw new ArgumentException("Unsupported type mapping.");
			});
			r.ReadValueInfoProperty<int>(__levelInfoPropertyName, ref this._levelInfo);
			r.ReadPrimitiveValueProperty<int>(__levelSplOffsetPropertyName, ref this._levelSplOffset);
			r.ReadValueInfoProperty<int>(__loudLevelInfoPropertyName, ref this._loudLevelInfo);
			r.ReadValueInfoProperty<int>(__moderateLevelInfoPropertyName, ref this._moderateLevelInfo);
			r.ReadValueInfoProperty<int>(__softLevelInfoPropertyName, ref this._softLevelInfo);
			r.ReadPrimitiveValueProperty<bool>(__isFixedLevelPropertyName, ref this._isFixedLevel);
			r.ReadValueInfoProperty<int>(__expectedThresholdUnaidedMildLevelInfoPropertyName, ref this._expectedThresholdUnaidedMildLevelInfo);
			r.ReadValueInfoProperty<int>(__expectedThresholdUnaidedModerateLevelInfoPropertyName, ref this._expectedThresholdUnaidedModerateLevelInfo);
			r.ReadValueInfoProperty<int>(__expectedThresholdUnaidedSevereLevelInfoPropertyName, ref this._expectedThresholdUnaidedSevereLevelInfo);
			r.ReadValueInfoProperty<int>(__expectedThresholdAidedMildLevelInfoPropertyName, ref this._expectedThresholdAidedMildLevelInfo);
			r.ReadValueInfoProperty<int>(__expectedThresholdAidedModerateLevelInfoPropertyName, ref this._expectedThresholdAidedModerateLevelInfo);
			r.ReadValueInfoProperty<int>(__expectedThresholdAidedSevereLevelInfoPropertyName, ref this._expectedThresholdAidedSevereLevelInfo);
		}

		public override void WriteXml(XmlWriter w)
		{
			w.WriteEnumProperty("Type", this._phonemeType);
			w.WriteObjectProperty("Audibility", _phonemeAudibility);
			w.WriteValueInfoProperty<int>(__levelInfoPropertyName, this._levelInfo);
			w.WritePrimitiveValueProperty<int>(__levelSplOffsetPropertyName, this._levelSplOffset);
			w.WriteValueInfoProperty<int>(__loudLevelInfoPropertyName, this._loudLevelInfo);
			w.WriteValueInfoProperty<int>(__moderateLevelInfoPropertyName, this._moderateLevelInfo);
			w.WriteValueInfoProperty<int>(__softLevelInfoPropertyName, this._softLevelInfo);
			w.WritePrimitiveValueProperty<bool>(__isFixedLevelPropertyName, this._isFixedLevel);
			w.WriteValueInfoProperty<int>(__expectedThresholdUnaidedMildLevelInfoPropertyName, this._expectedThresholdUnaidedMildLevelInfo);
			w.WriteValueInfoProperty<int>(__expectedThresholdUnaidedModerateLevelInfoPropertyName, this._expectedThresholdUnaidedModerateLevelInfo);
			w.WriteValueInfoProperty<int>(__expectedThresholdUnaidedSevereLevelInfoPropertyName, this._expectedThresholdUnaidedSevereLevelInfo);
			w.WriteValueInfoProperty<int>(__expectedThresholdAidedMildLevelInfoPropertyName, this._expectedThresholdAidedMildLevelInfo);
			w.WriteValueInfoProperty<int>(__expectedThresholdAidedModerateLevelInfoPropertyName, this._expectedThresholdAidedModerateLevelInfo);
			w.WriteValueInfoProperty<int>(__expectedThresholdAidedSevereLevelInfoPropertyName, this._expectedThresholdAidedSevereLevelInfo);
		}	
	}
}
