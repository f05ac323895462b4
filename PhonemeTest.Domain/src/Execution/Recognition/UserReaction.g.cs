namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    using System.Collections.Generic;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.Core;
    using Norlebex.PhonemeTest.Domain.Configuration;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
    
    
    /// <summary>
    /// Represents a user reaction
    /// </summary>
    public partial class UserReaction : IModelNode
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __logatomeTypePropertyName = "LogatomeType";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __reactionDelayPropertyName = "ReactionDelay";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __presentationsCountPropertyName = "PresentationsCount";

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
            yield return new NamedProperty(__logatomeTypePropertyName, 0, PropertyType.Enum, _logatomeType);
            yield return new NamedProperty(__reactionDelayPropertyName, 1, PropertyType.Int, _reactionDelay);
            yield return new NamedProperty(__presentationsCountPropertyName, 2, PropertyType.Int, _presentationsCount);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
            {
                throw new System.ArgumentException("Property id is missing.", "namedProperty");
            }

            switch (namedProperty.Id.Value)
            {
                case 0:
                    _logatomeType = namedProperty.GetValue<System.Nullable<Norlebex.PhonemeTest.Domain.LogatomeType>>();
                    break;
                case 1:
                    _reactionDelay = namedProperty.GetValue<System.Int32>();
                    break;
                case 2:
                    _presentationsCount = namedProperty.GetValue<System.Int32>();
                    break;
                default:
                    throw new System.ArgumentException(Format.Invariant("Cannot set value of unknown property " +
                            "with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
            {
                throw new System.ArgumentException("Property id is missing.", "propertyId");
            }

            switch (propertyId.Value)
            {
                default:
                    throw new System.ArgumentException(Format.Invariant("Cannot create child for unknown property " +
                            "with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null; // all properties return their values
        }
    }
}
