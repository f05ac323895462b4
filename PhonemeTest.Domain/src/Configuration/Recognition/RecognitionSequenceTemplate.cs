using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;

namespace Norlebex.PhonemeTest.Domain.Configuration.Recognition
{
    [ModelNode]
    public partial class RecognitionSequenceTemplate : EntityBase, IModelNode, IRecognitionSequenceTemplate, IXmlSerializable, ICloneable
    {
        private const string __introLogatomesInternalPropertyName = "IntroLogatomesInternal";
        private const string __logatomesInternalPropertyName = "LogatomesInternal";

        private ObservableCollection<IRecognitionLogatomeInfo> _introLogatomes;

        private ObservableCollection<IRecognitionLogatomeInfo> _logatomes;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key => ModelFramework.Services.Key.Empty;

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__introLogatomesInternalPropertyName, 0, PropertyType.NodeArray, IntroLogatomesInternal);
            yield return new NamedProperty(__logatomesInternalPropertyName, 1, PropertyType.NodeArray, LogatomesInternal);
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual void SetProperty(INamedProperty namedProperty)
        {
            if (namedProperty.Id == null)
                throw new ArgumentException("Property id is missing.", nameof(namedProperty));

            switch (namedProperty.Id.Value)
            {
                case 0:
                    IntroLogatomesInternal = ValueExtractor.GetNodeArray<IRecognitionLogatomeInfo>(namedProperty);
                    break;
                case 1:
                    LogatomesInternal = ValueExtractor.GetNodeArray<IRecognitionLogatomeInfo>(namedProperty);
                    break;
                default:
                    throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (propertyId == null)
                throw new ArgumentException("Property id is missing.", nameof(propertyId));

            switch (propertyId.Value)
            {
                case 0:
                    return CreateIntroLogatomesInternalEntry(key);
                case 1:
                    return CreateLogatomesInternalEntry(key);
                default:
                    throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        public RecognitionSequenceTemplate(List<IRecognitionLogatomeInfo> introLogatomeInfos, List<IRecognitionLogatomeInfo> testLogatomeInfos)
        {
            this._introLogatomes = new ObservableCollection<IRecognitionLogatomeInfo>(introLogatomeInfos);
            this._logatomes = new ObservableCollection<IRecognitionLogatomeInfo>(testLogatomeInfos);
        }

        public ObservableCollection<IRecognitionLogatomeInfo> IntroLogatomes
        {
            get { return _introLogatomes; }
        }

        public ObservableCollection<IRecognitionLogatomeInfo> Logatomes
        {
            get { return this._logatomes; }
        }

        public List<IRecognitionLogatomeInfo> GetItems(PhonemeType phonemeType)
        {
            return Logatomes.Where(logatomeInfo => logatomeInfo.LogatomeType == (LogatomeType)phonemeType).ToList();
        }

        public List<IRecognitionLogatomeInfo> GetIntroItems(PhonemeType phonemeType)
        {
            return IntroLogatomes.Where(logatomeInfo => logatomeInfo.LogatomeType == (LogatomeType)phonemeType).ToList();
        }

        public object Clone()
        {
            var result = (RecognitionSequenceTemplate)this.MemberwiseClone();

            if (_introLogatomes != null)
            {
                var items = new List<IRecognitionLogatomeInfo>(this._introLogatomes.Count);
                foreach (var v in _introLogatomes)
                    items.Add((IRecognitionLogatomeInfo)v.CloneOrNull());
                result._introLogatomes = new ObservableCollection<IRecognitionLogatomeInfo>(items);
            }
            
            if (_logatomes != null)
            {
                var items = new List<IRecognitionLogatomeInfo>(this._logatomes.Count);
                foreach (var v in _logatomes)
                    items.Add((IRecognitionLogatomeInfo)v.CloneOrNull());
                result._logatomes = new ObservableCollection<IRecognitionLogatomeInfo>(items);
            }

            return result;
        }
    }

    public partial class RecognitionSequenceTemplate
    {
        [ModelNodeProperty(Id = 0)]
        private IRecognitionLogatomeInfo[] IntroLogatomesInternal
        {
            get => _introLogatomes?.ToArray();
            set => _introLogatomes = value != null ? new ObservableCollection<IRecognitionLogatomeInfo>(value.ToList()) : null;
        }

        private RecognitionLogatomeInfo CreateIntroLogatomesInternalEntry(IKey key)
        {
            return new RecognitionLogatomeInfo();
        }

        [ModelNodeProperty(Id = 1)]
        private IRecognitionLogatomeInfo[] LogatomesInternal
        {
            get => _logatomes?.ToArray();
            set => _logatomes = value != null ? new ObservableCollection<IRecognitionLogatomeInfo>(value.ToList()) : null;
        }

        private RecognitionLogatomeInfo CreateLogatomesInternalEntry(IKey key)
        {
            return new RecognitionLogatomeInfo();
        }

        internal RecognitionSequenceTemplate()
        {
        }

        public override void ReadXml(System.Xml.XmlReader r)
        {
            r.ReadCollectionProperty("IntroLogatomes", ref _introLogatomes, "IntroLogatome", type => new RecognitionLogatomeInfo());

            r.ReadCollectionProperty("Logatomes", ref _logatomes, "Logatome", type => new RecognitionLogatomeInfo());
        }

        public override void WriteXml(System.Xml.XmlWriter w)
        {
            w.WriteCollectionProperty("IntroLogatomes", _introLogatomes, "IntroLogatome");
            w.WriteCollectionProperty("Logatomes", _logatomes, "Logatome");
        }
    }
}
