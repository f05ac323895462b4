namespace Norlebex.PhonemeTest.Domain.Execution.Recognition
{
    using System.Collections.Generic;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.Core;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
    
    
    /// <summary>
    /// Represents the recognition phase
    /// </summary>
    public partial class RecognitionSequence : IModelNode
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __numberOfStimuliForResultPropertyName = "NumberOfStimuliForResult";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __useTurningPointsForResultPropertyName = "UseTurningPointsForResult";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __recognitionItemsInternalPropertyName = "RecognitionItemsInternal";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PhonemeTestModelNodeCodeGenerator", "1.0")]
        private const string __recognitionLogatomesInternalPropertyName = "RecognitionLogatomesInternal";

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
            yield return new NamedProperty(__numberOfStimuliForResultPropertyName, 2, PropertyType.Int, _numberOfStimuliForResult);
            yield return new NamedProperty(__useTurningPointsForResultPropertyName, 3, PropertyType.Bool, _useTurningPointsForResult);
            yield return new NamedProperty(__recognitionItemsInternalPropertyName, 0, PropertyType.NodeArray, RecognitionItemsInternal);
            yield return new NamedProperty(__recognitionLogatomesInternalPropertyName, 1, PropertyType.NodeArray, RecognitionLogatomesInternal);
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
                case 2:
                    _numberOfStimuliForResult = namedProperty.GetValue<System.Int32>();
                    break;
                case 3:
                    _useTurningPointsForResult = namedProperty.GetValue<System.Boolean>();
                    break;
                case 0:
                    RecognitionItemsInternal = namedProperty.GetNodeArray<IRecognitionItem>();
                    break;
                case 1:
                    RecognitionLogatomesInternal = namedProperty.GetNodeArray<IRecognitionLogatome>();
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
                case 0:
                    return CreateRecognitionItemsInternalEntry(key);
                case 1:
                    return CreateRecognitionLogatomesInternalEntry(key);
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
