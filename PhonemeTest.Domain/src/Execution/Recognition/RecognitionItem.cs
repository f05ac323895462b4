using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel;

using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Common;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using System.Collections.Generic;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;

namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
	[ModelNode]
	public class RecognitionItem 
		: EntityBase
		, IModelNode
		, IRecognitionItem
		, ILogatomeInfo
		, INotifyPropertyChanged
		, IXmlSerializable
    {
		#region Persitent properties

		[ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
		LogatomeType _logatomeType;

		[ModelNodeProperty(Id = 1)]
		IScalarContinuousValueInfo<Int32> _levelInfo;

		[ModelNodeProperty(Id = 2, TypeHint = PropertyTypeHint.CustomEnum)]
		RecognitionVolumeLevelType _levelType;
		
		[ModelNodeProperty(Id = 3)]
		int? _volumeLevel;

		[ModelNodeProperty(Id = 4)]
		bool _isTestItem;

		[ModelNodeProperty(Id = 5)]
		UserReaction _userReaction;

		[ModelNodeProperty(Id = 6, TypeHint = PropertyTypeHint.CustomEnum)]
		RecognitionTerminationType _terminationReason;
		
		#endregion

		private bool _isToBePresented;
		private readonly int _numOfPresentations;
	    
	    
		#region IModelNode members

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__logatomeTypePropertyName, 0, PropertyType.Enum, _logatomeType);
			yield return new NamedProperty(__levelInfoPropertyName, 1, PropertyType.Node, _levelInfo);
			yield return new NamedProperty(__levelTypePropertyName, 2, PropertyType.Enum, _levelType);
			yield return new NamedProperty(__volumeLevelPropertyName, 3, PropertyType.Int, _volumeLevel);
			yield return new NamedProperty(__isTestItemPropertyName, 4, PropertyType.Bool, _isTestItem);
			yield return new NamedProperty(__userReactionPropertyName, 5, PropertyType.Node, _userReaction);
			yield return new NamedProperty(__terminationReasonPropertyName, 6, PropertyType.Enum, _terminationReason);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if(!namedProperty.Id.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "namedProperty");
			}
	
			switch(namedProperty.Id.Value)
			{
				case 0:
				
					_logatomeType = ValueExtractor.GetValue<LogatomeType>(namedProperty);
					break;
	
				case 1:
				
					_levelInfo = ValueExtractor.GetNode<IScalarContinuousValueInfo<Int32>>(namedProperty);
					break;
	
				case 2:
				
					_levelType = ValueExtractor.GetValue<RecognitionVolumeLevelType>(namedProperty);
					break;
	
				case 3:
				
					_volumeLevel = ValueExtractor.GetValue<int?>(namedProperty);
					break;
	
				case 4:
				
					_isTestItem = ValueExtractor.GetValue<bool>(namedProperty);
					break;

				case 5:
				
					_userReaction = ValueExtractor.GetNode<UserReaction>(namedProperty);
					break;

				case 6:
				
					_terminationReason = ValueExtractor.GetValue<RecognitionTerminationType>(namedProperty);
					break;

				default:
					throw new ArgumentException(Core.Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;

			if(!propertyId.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "propertyId");
			}

			switch(propertyId.Value)
			{
				case 1:
					return CreateLevelInfo(key);

				case 5:
					return CreateUserReaction(key);

				default:
					throw new ArgumentException(Core.Format.Invariant( "Cannot create child for unknown property with id={0}, name={1}.",propertyId.Value, propertyName));
			}
		}
		
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
		
		#endregion


		internal RecognitionItem() { }
		
		public override void ReadXml(XmlReader r)
		{
			r.ReadEnumProperty<LogatomeType>(__logatomeTypePropertyName, ref _logatomeType);
			r.ReadEnumProperty<RecognitionVolumeLevelType>(__levelTypePropertyName, ref _levelType);		
			r.ReadPrimitiveValueProperty<Int32>(__volumeLevelPropertyName, ref _volumeLevel);
			r.ReadPrimitiveValueProperty<bool>(__isTestItemPropertyName, ref _isTestItem);
			r.ReadValueInfoProperty<Int32>(__levelInfoPropertyName, ref _levelInfo);	
			r.ReadObjectProperty(__userReactionPropertyName, ref _userReaction, (type) => new UserReaction(this));
			r.ReadEnumProperty<RecognitionTerminationType>(__terminationReasonPropertyName, ref _terminationReason);
		}
		
		public override void WriteXml(XmlWriter w)
		{
			w.WriteEnumProperty(__logatomeTypePropertyName, _logatomeType);
			w.WriteEnumProperty(__levelTypePropertyName, _levelType);
			w.WritePrimitiveValueProperty(__volumeLevelPropertyName, _volumeLevel);
			w.WritePrimitiveValueProperty(__isTestItemPropertyName, _isTestItem);
			w.WriteValueInfoProperty(__levelInfoPropertyName, _levelInfo);	
			w.WriteObjectProperty(__userReactionPropertyName, _userReaction);
			w.WriteEnumProperty(__terminationReasonPropertyName, _terminationReason);
		}


		public RecognitionItem(LogatomeType logatomeType, IScalarContinuousValueInfo<Int32> levelInfo,
			RecognitionVolumeLevelType levelType, bool isTestItem, Int32 volumeLevel, 
			bool isToBePresented, Int32 numOfPresentations)
		{
			this.LogatomeType = logatomeType;
			this.LevelType = levelType;
			this.LevelInfo = levelInfo;
			this.IsTestItem = isTestItem;
			this.VolumeLevel = volumeLevel;
			this.IsToBePresented = isToBePresented;
			this._numOfPresentations = numOfPresentations;
		}

		public LogatomeType LogatomeType 
		{
			get { return this._logatomeType; }
			set { _logatomeType = value; }
		}															     
		
		public IScalarContinuousValueInfo<Int32> LevelInfo 
		{
			get { return this._levelInfo; }
			set { _levelInfo = value; }
		}
		
		public bool IsToBePresented 
		{
			get { return this._isToBePresented; }
			set { this.PropertyChanged.ChangeAndNotify(ref _isToBePresented, value, this, "IsToBePresented"); }
		}

		public RecognitionVolumeLevelType LevelType 
		{
			get { return this._levelType; }
			private set { (this)._levelType = value; }
		}
		
		public int? VolumeLevel 
		{
			get { return this._volumeLevel; }
			set { this.PropertyChanged.ChangeAndNotify(ref _volumeLevel, value, this, __volumeLevelPropertyName); }
		}
		
		public bool IsTestItem 
		{
			get { return this._isTestItem; }
			private set { this._isTestItem = value; }
		}
		
		public IUserReaction UserReaction 
		{
			get { return this._userReaction; }
			private set { this.PropertyChanged.ChangeAndNotify(ref _userReaction, (UserReaction)value, this, __userReactionPropertyName); }
		}

		public void SetUserReaction(LogatomeType? logatomeType, Int32 elapsedMilliseconds, Int32 numberOfPresentations)
		{
			(this).UserReaction = new UserReaction(this,logatomeType,elapsedMilliseconds,numberOfPresentations);
		}
		
		public RecognitionTerminationType TerminationReason 
		{
			get { return this._terminationReason; }
			set { this.PropertyChanged.ChangeAndNotify(ref _terminationReason, value, this, __terminationReasonPropertyName); }
		}

		public int NumOfPresentations
		{
			get { return _numOfPresentations; }
		}
		
		public event PropertyChangedEventHandler PropertyChanged;

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __logatomeTypePropertyName = "LogatomeType";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __levelInfoPropertyName = "LevelInfo";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __levelTypePropertyName = "LevelType";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __volumeLevelPropertyName = "VolumeLevel";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __isTestItemPropertyName = "IsTestItem";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __userReactionPropertyName = "UserReaction";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __terminationReasonPropertyName = "TerminationReason";

		private ScalarContinuousValueInfo<int> CreateLevelInfo(IKey key)
		{
			return new ScalarContinuousValueInfo<int>();
		}

		private UserReaction CreateUserReaction(IKey key)
		{
			return new UserReaction(this);
		}
	}
}
