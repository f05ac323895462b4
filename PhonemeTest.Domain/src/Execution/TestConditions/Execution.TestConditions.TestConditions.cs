namespace Norlebex.PhonemeTest.Domain.Execution.TestConditions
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
    public class TestConditions : EntityBase, ITestConditions, INotifyPropertyChanged, ICloneable, IModelNode
    {
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __isAidedPropertyName = "IsAided";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __hearingAidPropertyName = "HearingAid";
        [GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
        const string __settingsPropertyName = "Settings";
        
        [ModelNodeProperty(Id=0)]
        bool _isAided;
        [ModelNodeProperty(Id=1)]
        string _hearingAid;
        [ModelNodeProperty(Id=2)]
        string _settings;

        /// <summary>
        /// Constructor for model generated classes. Validates arguments.
        /// </summary>
        public TestConditions(bool isAided, string hearingAid, string settings)
        {
            _isAided = isAided;
            _settings = Guard.ArgumentNotNull(settings, "settings");
            _hearingAid = Guard.ArgumentNotNull(hearingAid, "hearingAid");
        }

        public TestConditions()
        {
        }

        public bool IsAided
        {
            get { return _isAided; }
            set 
            {
                PropertyChanged.ChangeAndNotify(ref _isAided, value, this, __isAidedPropertyName);
                if(!_isAided) 
                {
                    HearingAid = string.Empty; 
                }            
			}
        }
        public string HearingAid
        {
            get { return _hearingAid; }
            set 
            {
                PropertyChanged.ChangeAndNotify(ref _hearingAid, value, this, __hearingAidPropertyName); 			
			}
        }
        public string Settings
        {
            get { return _settings; }
            set 
            {
                PropertyChanged.ChangeAndNotify(ref _settings, value, this, __settingsPropertyName); 			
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
            var c = (TestConditions)this.MemberwiseClone();
            c.PropertyChanged = null;
            return c;
        }

		#region Implementation of our specific serialization code

        public override void ReadXml(XmlReader r)
        {
            r.ReadPrimitiveValueProperty(__isAidedPropertyName, ref _isAided);
            r.ReadStringProperty(__hearingAidPropertyName, ref _hearingAid);
            r.ReadStringProperty(__settingsPropertyName, ref _settings);
        }

        public override void WriteXml(XmlWriter w)
        {
            w.WritePrimitiveValueProperty(__isAidedPropertyName, _isAided);
            w.WriteStringProperty(__hearingAidPropertyName, _hearingAid);
            w.WriteStringProperty(__settingsPropertyName, _settings);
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
            yield return new NamedProperty(__isAidedPropertyName, 0, PropertyType.Bool, _isAided);
            yield return new NamedProperty(__hearingAidPropertyName, 1, PropertyType.String, _hearingAid);
            yield return new NamedProperty(__settingsPropertyName, 2, PropertyType.String, _settings);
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
                case 0: _isAided = ValueExtractor.GetValue<System.Boolean>(namedProperty); break;
                case 1: _hearingAid = ValueExtractor.GetValue<System.String>(namedProperty); break;
                case 2: _settings = ValueExtractor.GetValue<System.String>(namedProperty); break;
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
