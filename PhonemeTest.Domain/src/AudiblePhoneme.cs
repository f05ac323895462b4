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
    [ModelNode(TypeDiscriminator = PhonemeAudibilityBase.TypeDiscriminator.AudiblePhoneme, IsDerivedClass = true)]
    public sealed class AudiblePhoneme : PhonemeAudibilityBase, IAudiblePhoneme, IModelNode
    {
        #region Generated members

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __hearingThresholdLevelPropertyName = "HearingThresholdLevel";

        [ModelNodeProperty(Id = 2)]
        private int _hearingThresholdLevel;
        
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IKey Key
        {
            get
            {
                return new ModelFramework.Services.Key(TypeDiscriminator.AudiblePhoneme, PropertyType.Enum);
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            foreach (INamedProperty namedProperty in base.GetProperties(customSelector))
            {
                yield return namedProperty;
            }

            yield return new NamedProperty(__hearingThresholdLevelPropertyName, 2, PropertyType.Int, _hearingThresholdLevel);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override void SetProperty(INamedProperty namedProperty)
        {
            if (!namedProperty.Id.HasValue)
            {
                throw new System.ArgumentException("Property id is missing.", "namedProperty");
            }

            switch (namedProperty.Id.Value)
            {
                case 2:
                    _hearingThresholdLevel = ValueExtractor.GetValue<int>(namedProperty);
                    break;

                default:
                    base.SetProperty(namedProperty);
                    break;
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (!propertyId.HasValue)
            {
                throw new System.ArgumentException("Property id is missing.", "propertyId");
            }

            switch (propertyId.Value)
            {
                default:
                    return base.CreateChild(propertyName, propertyId, key, out keyCompatibility);
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public override IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion

        internal AudiblePhoneme() : base() {}

        public AudiblePhoneme(bool isAccepted, int hearingThresholdLevel) : base(isAccepted)
        {
            HearingThresholdLevel = hearingThresholdLevel;
        }

        #region Properties

        public int HearingThresholdLevel
        {
            get { return _hearingThresholdLevel; }
            private set { _hearingThresholdLevel = value; }
        }

        public override bool IsAudible
        {
            get { return true; }
        }

        #endregion

        #region PhonemeAudibilityBase

        public override IPhonemeAudibility Accept()
        {
            return new AudiblePhoneme(true, HearingThresholdLevel);
        }

        #endregion

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            reader.ReadPrimitiveValueProperty(__hearingThresholdLevelPropertyName, ref _hearingThresholdLevel);
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("type", TypeDiscriminator.AudiblePhoneme.ToString());
            base.WriteXml(writer);
            writer.WritePrimitiveValueProperty(__hearingThresholdLevelPropertyName, _hearingThresholdLevel);
        }
    }
}
