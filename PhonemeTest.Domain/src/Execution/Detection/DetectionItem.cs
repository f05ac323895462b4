using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Execution.Detection
{
	/// <summary>
	/// Amount and details of a presentation of a single phoneme type
	/// </summary>
	[ModelNode]
	public class DetectionItem : EntityBase, IDetectionItem, INotifyPropertyChanged, IModelNode
	{
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public DetectionItem(PhonemeType phonemeType, IScalarContinuousValueInfo<int> levelInfo, int volumeLevel, bool isToBePresented, int numOfPresentations)
		{
			PhonemeType = phonemeType;
			LevelInfo = levelInfo;
			VolumeLevel = volumeLevel;
			IsToBePresented = isToBePresented;
		    _numOfPresentations = numOfPresentations;
		}

		internal DetectionItem()
		{
		}

		#region IDetectionItem Members

		/// <summary>
		/// Phoneme type
		/// </summary>
		public PhonemeType PhonemeType
		{
			get { return _phonemeType; } 
			set { _phonemeType = value; }
		}

	    /// <summary>
		/// Info on presented level and user reaction
		/// </summary>
		public IScalarContinuousValueInfo<int> LevelInfo
		{
			get { return _levelInfo; } 
			set { _levelInfo = value; }
		}

		/// <summary>
		/// Flag
		/// </summary>
		public bool IsToBePresented
		{
			get { return _isToBePresented; }
			set { PropertyChanged.ChangeAndNotify(ref _isToBePresented, value, this, "IsToBePresented"); }
		}

		/// <summary>
		/// Volume level at which phoneme should be tested
		/// </summary>
		public int? VolumeLevel
		{
			get { return _volumeLevel; }
			set { PropertyChanged.ChangeAndNotify(ref _volumeLevel, value, this, __volumeLevelPropertyName); }
		}

		/// <summary>
		/// Info on result
		/// </summary>
		public IUserReaction UserReaction
		{
			get { return _userReaction; }
			private set { PropertyChanged.ChangeAndNotify(ref _userReaction, (UserReaction)value, this, __userReactionPropertyName); }
		}

		/// <summary>
		/// Sets the info on user's reaction on presented phoneme
		/// </summary>
		/// <param name="isDetected">True, if user heard the phoneme</param>
		/// <param name="elapsedMilliseconds">Time lapsed since the start of the presentation</param>
		/// <param name="numberOfPresentations">Amount of presentations of the phoneme</param>
		public void SetUserReaction(bool isDetected, int elapsedMilliseconds, int numberOfPresentations)
		{
			UserReaction = new UserReaction(this, isDetected, elapsedMilliseconds, numberOfPresentations);
		}

		/// <summary>
		/// Reason for last presentation of the phoneme
		/// </summary>
		public DetectionTerminationType TerminationReason
		{
			get { return _terminationReason; }
			set { PropertyChanged.ChangeAndNotify(ref _terminationReason, value, this, __terminationReasonPropertyName); }
		}

        public int NumOfPresentations
        {
            get
            {
                return _numOfPresentations;
            }
        }

		#endregion
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Raised when a property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	    #region Initialization

		private ScalarContinuousValueInfo<int> CreateLevelInfo(IKey key)
        {
			return new ScalarContinuousValueInfo<int>();
		}

		private UserReaction CreateUserReaction(IKey key)
		{
			return new UserReaction(this);
		}

		#endregion
		#region IXmlSerializable Members

		public override void ReadXml(XmlReader r)
		{
			r.ReadEnumProperty(__phonemeTypePropertyName, ref _phonemeType);
			r.ReadPrimitiveValueProperty(__volumeLevelPropertyName, ref _volumeLevel);
			r.ReadValueInfoProperty(__levelInfoPropertyName, ref _levelInfo);
			r.ReadObjectProperty(__userReactionPropertyName, ref _userReaction, type => new UserReaction(this));
			r.ReadEnumProperty(__terminationReasonPropertyName, ref _terminationReason);
		}

		public override void WriteXml(XmlWriter w)
		{
			w.WriteEnumProperty(__phonemeTypePropertyName, _phonemeType);
			w.WritePrimitiveValueProperty(__volumeLevelPropertyName, _volumeLevel);
			w.WriteValueInfoProperty(__levelInfoPropertyName, _levelInfo);
			w.WriteObjectProperty(__userReactionPropertyName, _userReaction);
			w.WriteEnumProperty(__terminationReasonPropertyName, _terminationReason);
		}

		#endregion
		#region IModelNode Members

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__phonemeTypePropertyName, 0, PropertyType.Enum, _phonemeType);
			yield return new NamedProperty(__levelInfoPropertyName, 1, PropertyType.Node, _levelInfo);
			yield return new NamedProperty(__volumeLevelPropertyName, 2, PropertyType.Int, _volumeLevel);
			yield return new NamedProperty(__userReactionPropertyName, 3, PropertyType.Node, _userReaction);
			yield return new NamedProperty(__terminationReasonPropertyName, 4, PropertyType.Enum, _terminationReason);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (!namedProperty.Id.HasValue)
				throw new ArgumentException("Property id is missing.", "namedProperty");

			switch (namedProperty.Id.Value)
			{
				case 0:
					_phonemeType = ValueExtractor.GetValue<PhonemeType>(namedProperty);
					return;
				case 1:
					_levelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<int>>(namedProperty);
					return;
				case 2:
					_volumeLevel = ValueExtractor.GetValue<int?>(namedProperty);
					return;
				case 3:
					_userReaction = ValueExtractor.GetNode<UserReaction>(namedProperty);
					return;
				case 4:
					_terminationReason = ValueExtractor.GetValue<DetectionTerminationType>(namedProperty);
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
				throw new ArgumentException("Property id is missing.", "propertyId");

			switch (propertyId.Value)
			{
				case 1:
					return CreateLevelInfo(key);
				case 3:
					return CreateUserReaction(key);
				default:
					throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", new object[] { propertyId.Value, propertyName }));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}

		#endregion
		#region Data Members
		#pragma warning disable 414

	    [ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
	    private PhonemeType _phonemeType;
	    [ModelNodeProperty(Id = 1)]
	    private IScalarContinuousValueInfo<int> _levelInfo;
	    [ModelNodeProperty(Id = 2)]
	    private int? _volumeLevel;
	    [ModelNodeProperty(Id = 3)]
	    private UserReaction _userReaction;
        [ModelNodeProperty(Id = 4,TypeHint =PropertyTypeHint.CustomEnum)]
        private DetectionTerminationType _terminationReason;

        private bool _isToBePresented;
	    private readonly int _numOfPresentations;

        #region Identifiers

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __phonemeTypePropertyName = "PhonemeType";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __levelInfoPropertyName = "LevelInfo";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __volumeLevelPropertyName = "VolumeLevel";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __userReactionPropertyName = "UserReaction";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __terminationReasonPropertyName = "TerminationReason";
        #endregion

		#pragma warning restore
		#endregion
	}
}
