namespace Norlebex.PhonemeTest.Domain.Execution.TestSelection
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Xml;
    
    using Norlebex.Core;
    using Norlebex.ModelFramework.ModelInfo;
    using Norlebex.ModelFramework.Services;
    using Norlebex.ModelFramework.Services.Control;
    using Norlebex.PhonemeTest.Domain;
    using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
    using Norlebex.PhonemeTest.Domain.Serialization.Model;

    [ModelNode]
    public class TestSelection : EntityBase, ITestSelection, INotifyPropertyChanged, ICloneable, IModelNode
    {
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __configurationPropertyName = "Configuration";
        
        [ModelNodeProperty(Id=0)]
        Norlebex.PhonemeTest.Domain.Configuration.ISessionTemplateConfiguration _configuration;

        /// <summary>
        /// Constructor for model generated classes. Validates arguments.
        /// </summary>
        public TestSelection(Norlebex.PhonemeTest.Domain.Configuration.ISessionTemplateConfiguration configuration)
        {
            _configuration = Guard.ArgumentNotNull(configuration, "configuration");
        }

        public TestSelection()
        {
        }

        public Norlebex.PhonemeTest.Domain.Configuration.ISessionTemplateConfiguration Configuration
        {
            get { return _configuration; }
            set 
            {
                PropertyChanged.ChangeAndNotify(ref _configuration, value, this, __configurationPropertyName); 			
			}
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A clone of this instance.
        /// </returns>
        public object Clone()
        {
            var c = (TestSelection)this.MemberwiseClone();
            c.PropertyChanged = null;
            c._configuration = (Norlebex.PhonemeTest.Domain.Configuration.ISessionTemplateConfiguration)c._configuration.CloneOrNull();
            return c;
        }

        private Norlebex.PhonemeTest.Domain.Configuration.SessionTemplateConfiguration CreateConfiguration(IKey key)
        {
            return new Norlebex.PhonemeTest.Domain.Configuration.SessionTemplateConfiguration();
        }

		#region Implementation of our specific serialization code

        public override void ReadXml(XmlReader r)
        {
            r.ReadObjectProperty<Norlebex.PhonemeTest.Domain.Configuration.ISessionTemplateConfiguration>(
                "SessionTemplateConfiguration",
                ref _configuration,
                type => new Norlebex.PhonemeTest.Domain.Configuration.SessionTemplateConfiguration());
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WriteObjectProperty("SessionTemplateConfiguration", _configuration);
        }

		#endregion

        #region Implementation of the model framework

        #region ModelNode

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IKey Key
        {
            get
            {
                return Norlebex.ModelFramework.Services.Key.Empty;
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
        {
            yield return new NamedProperty(__configurationPropertyName, 0, PropertyType.Node, _configuration);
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
                case 0: _configuration = ValueExtractor.GetNode<Norlebex.PhonemeTest.Domain.Configuration.ISessionTemplateConfiguration>(namedProperty); break;
                default: throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
        {
            keyCompatibility = KeyCompatibility.Full;
            if (!propertyId.HasValue)
            {
                throw new ArgumentException("Property id is missing.", "propertyId");
            }
            switch (propertyId.Value)
            {
                case 0: return CreateConfiguration(key);
                default: throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
            }
        }

        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
        {
            return null;
        }

        #endregion

        #endregion
    }
}
