using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
using System.Xml;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
	[ModelNode]
	public class DistinctionItem : EntityBase, IDistinctionItem, IModelNode
	{

		[ModelNodeProperty(Id = 0, TypeHint = PropertyTypeHint.CustomEnum)]
		private PhonemeType _phoneme;
		public PhonemeType Phoneme
		{
			get { return _phoneme; }
		}

        public DistinctionItemType ItemType
        {
            get { return _parent != null ? ( (_parent.CarrierPhoneme != Phoneme) ? DistinctionItemType.TestStimulus : DistinctionItemType.Carrier ) : DistinctionItemType.Carrier ; }
        }

		[ModelNodeProperty(Id = 1)]
		private int? _volumeLevel;
		public int? VolumeLevel
		{
			get { return _volumeLevel; }
			set
			{
				PropertyChanged.ChangeAndNotify(ref this._volumeLevel, value, this, __volumeLevelPropertyName);
			}
		}

        [ModelNodeProperty(Id = 2)]
        private UserReaction _userReaction;
        public IUserReaction UserReaction
        {
            get { return _userReaction; }
            private set
            {
                PropertyChanged.ChangeAndNotify(ref this._userReaction, (UserReaction)value, this, __userReactionPropertyName);
            }
        }

        public DistinctionItem(PhonemeType phoneme, int volumeLevel)
        {
            this._phoneme = phoneme;
            this._volumeLevel = volumeLevel;
        }

        public void SetUserReaction(int elapsedMilliseconds)
        {
            var userReaction = new UserReaction(elapsedMilliseconds);
            UserReaction = userReaction;
        }

        public void ResetUserReaction()
        {
            UserReaction = null;
        }

        private IDistinctionSequence _parent;

        public void SetParent(IDistinctionSequence sequence)
        {
            _parent = sequence;
        }

        #region IModelNode Members

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __phonemePropertyName = "Phoneme";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __volumeLevelPropertyName = "VolumeLevel";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __userReactionPropertyName = "UserReaction";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(
				__phonemePropertyName,
				0,
				PropertyType.Enum,
				this._phoneme);
			yield return new NamedProperty(
				__volumeLevelPropertyName,
				1,
				PropertyType.Int,
				this._volumeLevel);
            yield return new NamedProperty(
                __userReactionPropertyName,
                2,
                PropertyType.Node,
                this._userReaction);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (namedProperty.Id == null) throw new ArgumentException("Property id is missing.", "namedProperty");
			switch (namedProperty.Id.Value)
			{
				case 0:
					_phoneme = namedProperty.GetValue<PhonemeType>();
					break;
				case 1:
					_volumeLevel = namedProperty.GetValue<int?>();
					break;
                case 2:
                    _userReaction = namedProperty.GetNode<UserReaction>();
                    break;
                default: throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = KeyCompatibility.Full;
			if (propertyId == null) throw new ArgumentException("Property id is missing.", "propertyId");
			switch (propertyId.Value)
			{
				case 2:
					return this.CreateUserReaction(key);
				default: throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}

		private UserReaction CreateUserReaction(IKey key)
		{
			return new UserReaction();
		}

	    public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Serialization

        internal DistinctionItem() { }

        public override void ReadXml(XmlReader r)
        {
            r.ReadEnumProperty(__phonemePropertyName, ref _phoneme);
            r.ReadPrimitiveValueProperty(__volumeLevelPropertyName, ref _volumeLevel);
            r.ReadObjectProperty(__userReactionPropertyName, ref _userReaction, type => new UserReaction());
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WriteEnumProperty(__phonemePropertyName, _phoneme);
            w.WritePrimitiveValueProperty(__volumeLevelPropertyName, _volumeLevel);
            w.WriteObjectProperty(__userReactionPropertyName, _userReaction);
        }

        #endregion
    }
}
