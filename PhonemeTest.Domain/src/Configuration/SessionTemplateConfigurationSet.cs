#pragma warning disable 1591

namespace Norlebex.PhonemeTest.Domain.Configuration
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using System.Linq;
	using System.Collections.ObjectModel;
	using System.Xml;
	using Norlebex.Core;
	using Norlebex.PhonemeTest.Domain.Serialization.Model;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using Norlebex.ModelFramework.ModelInfo;
	using Norlebex.ModelFramework.Services.Control;
	using Norlebex.ModelFramework.Services;
	using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
	using System.CodeDom.Compiler;

	[XmlRoot("SessionTemplateConfigurationSet", Namespace="http://phonemeTest.norlebex.com/2011/01/SessionTemplateConfiguration")]
	[ModelNode]
	public class SessionTemplateConfigurationSet : EntityBase, ISessionTemplateConfigurationSet, IModelNode
	{
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		const string __sessionTemplateConfigurationsInternalPropertyName = "SessionTemplateConfigurationsInternal";

		ObservableCollection<ISessionTemplateConfiguration> _sessionTemplateConfigurations;

		/// <summary>
		///     Initializes a new instance of the <see cref="SessionTemplateConfigurationSet" /> class.
		/// </summary>
        internal SessionTemplateConfigurationSet(List<ISessionTemplateConfiguration> sessionTemplateConfigurations)
        {
            Guard.ArgumentNotNull(sessionTemplateConfigurations, nameof(sessionTemplateConfigurations));
            _sessionTemplateConfigurations = new ObservableCollection<ISessionTemplateConfiguration>(sessionTemplateConfigurations);
        }

		public ObservableCollection<ISessionTemplateConfiguration> SessionTemplateConfigurations
		    => _sessionTemplateConfigurations;

		[ModelNodeProperty(Id = 0)]
		ISessionTemplateConfiguration[] SessionTemplateConfigurationsInternal
		{
		    get
		    {
		        if (_sessionTemplateConfigurations == null) return null;
		        return _sessionTemplateConfigurations.ToArray();
		    }
		    set
		    {
		        _sessionTemplateConfigurations = value != null ? new ObservableCollection<ISessionTemplateConfiguration>(value.ToList()) : null;
            }
        }

		/// <summary>
		///     Creates a new <see cref="SessionTemplateConfiguration"/>.
		/// </summary>
		/// <param name="key"> The key instance to create a child from. </param>
		/// <returns> The newly created child instance. </returns>
		SessionTemplateConfiguration CreateSessionTemplateConfigurationsInternalEntry(IKey key)
		{
			return new SessionTemplateConfiguration();
		}

		public SessionTemplateConfigurationSet()
		{
		}

		public override void ReadXml(System.Xml.XmlReader r)
		{
			r.ReadCollectionProperty<ISessionTemplateConfiguration>("SessionTemplateConfigurations", ref _sessionTemplateConfigurations, "SessionTemplateConfiguration", t => new SessionTemplateConfiguration());
		}

		public override void WriteXml(System.Xml.XmlWriter w)
		{
			w.WriteAttributeString(null, "xmlns", null, "http://phonemeTest.norlebex.com/2011/01/SessionTemplateConfiguration");
			w.WriteCollectionProperty("SessionTemplateConfigurations", SessionTemplateConfigurations, "SessionTemplateConfiguration");
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key
		{
			get { return Norlebex.ModelFramework.Services.Key.Empty; }
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__sessionTemplateConfigurationsInternalPropertyName, 0, PropertyType.NodeArray, SessionTemplateConfigurationsInternal);
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual void SetProperty(INamedProperty namedProperty)
		{
			if (!namedProperty.Id.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "namedProperty");
			}
			if (namedProperty.Id.Value == 0)
			{
				SessionTemplateConfigurationsInternal = ValueExtractor.GetNodeArray<ISessionTemplateConfiguration>(namedProperty);
				return;
			}
			throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", new object[] { namedProperty.Id.Value, namedProperty.Name }));
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IModelNode CreateChild(string propertyName, int? propertyId, IKey key, out KeyCompatibility keyCompatibility)
		{
			keyCompatibility = default(KeyCompatibility);
			if (!propertyId.HasValue)
			{
				throw new ArgumentException("Property id is missing.", "propertyId");
			}
			if (propertyId.Value == 0)
			{
				return CreateSessionTemplateConfigurationsInternalEntry(key);
			}
			throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", new object[] { propertyId.Value, propertyName }));
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
	}
}

#pragma warning restore 1591
