using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain
{
    [ModelNode]
    public abstract class PhonemeAudibilityBase : EntityBase, IModelNode, IPhonemeAudibility
    {
        #region Generated members

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __isAcceptedPropertyName = "IsAccepted";

        [ModelNodeProperty(Id = 1)]
        private bool _isAccepted;
        
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get
            {
                return ModelFramework.Services.Key.Empty;
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__isAcceptedPropertyName, new Int32?(1), PropertyType.Bool, _isAccepted);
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
                case 1:
                    _isAccepted = ValueExtractor.GetValue<bool>(namedProperty);
                    break;

                default:
                    throw new ArgumentException(Core.Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, Int32? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (!propertyId.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }

            switch (propertyId.Value)
            {
                default:
                    throw new ArgumentException(Core.Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion

        public enum TypeDiscriminator
        {
            InaudiblePhoneme,
            AudiblePhoneme
        }

        protected PhonemeAudibilityBase()
            : this(false)
        {
        }

        protected PhonemeAudibilityBase(bool isAccepted)
        {
            _isAccepted = isAccepted;
        }

        #region Properties

        public virtual bool IsAccepted
        {
            get { return _isAccepted; }
        }

        public abstract bool IsAudible { get; }

        #endregion

        #region IPhonemeAudibility

        public abstract IPhonemeAudibility Accept();

        #endregion

        #region EntityBase override

        public override void ReadXml(XmlReader reader)
        {
            reader.ReadPrimitiveValueProperty(__isAcceptedPropertyName, ref _isAccepted);
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WritePrimitiveValueProperty(__isAcceptedPropertyName, _isAccepted);
        }

        #endregion
    }
}
