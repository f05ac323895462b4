using System.CodeDom.Compiler;
using System.Collections.Generic;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Execution.Distinction
{
    [ModelNode]
    public class UserReaction : EntityBase, IUserReaction, IModelNode
    {
        public UserReaction(int reactionDelay)
        {
            _reactionDelay = reactionDelay;
        }

        public int ReactionDelay => _reactionDelay;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __reactionDelayPropertyName = nameof(ReactionDelay);

        [ModelNodeProperty(Id = 0)]
        private int _reactionDelay;

        internal UserReaction()
        { }

        public override void ReadXml(System.Xml.XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__reactionDelayPropertyName, ref _reactionDelay);
        }

        public override void WriteXml(System.Xml.XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__reactionDelayPropertyName, _reactionDelay);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key => Norlebex.ModelFramework.Services.Key.Empty;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__reactionDelayPropertyName,
                                           0,
                                           PropertyType.Int,
                                           _reactionDelay);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (!namedProperty.Id.HasValue)
            {
                throw new System.ArgumentException("Property id is missing.", nameof(namedProperty));
            }

            switch (namedProperty.Id.Value)
            {
                case 0 :
                    _reactionDelay = ValueExtractor.GetValue<int>(namedProperty);
                    return;
                default :
                    throw new System.ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;

            if (!propertyId.HasValue)
            {
                throw new System.ArgumentException("Property id is missing.", nameof(propertyId));
            }

            switch (propertyId.Value)
            {
                default :
                    throw new System.ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }
    }
}
