#region Using Directives
using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
using Norlebex.Core;
using Norlebex.ModelFramework.ModelInfo;
using Norlebex.ModelFramework.Services;
using Norlebex.ModelFramework.Services.Control;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Execution.Distinction;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using Norlebex.PhonemeTest.Domain.Execution.TestSelection;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Serialization.ModelNode;
#endregion

namespace Norlebex.PhonemeTest.Domain.Session
{
	[ModelNode]
	[XmlRoot("Session", Namespace = "http://phonemeTest.norlebex.com/2011/01/Session")]
	public class Session : EntityBase, IModelNode, ISession
	{
		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __appNameAndVersionPropertyName = "AppNameAndVersion";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __testConditionsPropertyName = "TestConditions";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __configurationPropertyName = "Configuration";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __detectionPropertyName = "Detection";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __distinctionPropertyName = "Distinction";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __recognitionPropertyName = "Recognition";

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		private const string __uniqueIdPropertyName = "UniqueId";

		[ModelNodeProperty(Id = 0)]
		private string _appNameAndVersion;

		[ModelNodeProperty(Id = 1)]
		private ITestConditions _testConditions = new Execution.TestConditions.TestConditions();

		[ModelNodeProperty(Id = 2)]
		private ISessionTemplateConfiguration _configuration = new SessionTemplateConfiguration();

		[ModelNodeProperty(Id = 3)]
		private IDetection _detection;

		[ModelNodeProperty(Id = 4)]
		private IDistinction _distinction;

		[ModelNodeProperty(Id = 5)]
		private IRecognition _recognition;
		[ModelNodeProperty(Id = 6)]
		private string _uniqueId = Guid.NewGuid().ToString("B");
		
		#region Model node methods

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual IKey Key { get { return Norlebex.ModelFramework.Services.Key.Empty; } }

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual System.Collections.Generic.IEnumerable<INamedProperty> GetProperties(ICustomSelector customSelector)
		{
			yield return new NamedProperty(__appNameAndVersionPropertyName, 0, PropertyType.String, _appNameAndVersion);
			yield return new NamedProperty(__testConditionsPropertyName, 1, PropertyType.Node, _testConditions);
			yield return new NamedProperty(__configurationPropertyName, 2, PropertyType.Node, _configuration);
			yield return new NamedProperty(__detectionPropertyName, 3, PropertyType.Node, _detection);
			yield return new NamedProperty(__distinctionPropertyName, 4, PropertyType.Node, _distinction);
			yield return new NamedProperty(__recognitionPropertyName, 5, PropertyType.Node, _recognition);
			yield return new NamedProperty(__uniqueIdPropertyName, 6, PropertyType.String, _uniqueId);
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
				case 0 :
					_appNameAndVersion = ValueExtractor.GetValue<string>(namedProperty);
					break;
				case 1 :
					_testConditions = ValueExtractor.GetNode<ITestConditions>(namedProperty);
					break;
				case 2 :
					_configuration = ValueExtractor.GetNode<ISessionTemplateConfiguration>(namedProperty);
					break;
				case 3 :
					_detection = ValueExtractor.GetNode<IDetection>(namedProperty);
					break;
				case 4 :
					_distinction = ValueExtractor.GetNode<IDistinction>(namedProperty);
					break;
				case 5 :
					_recognition = ValueExtractor.GetNode<IRecognition>(namedProperty);
					break;
                case 6:
                    _uniqueId = ValueExtractor.GetValue<string>(namedProperty);
                    break;
				default:
					throw new ArgumentException(Format.Invariant("Cannot set value of unknown property with id={0}, name={1}.", namedProperty.Id.Value, namedProperty.Name));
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
				case 1 :
					return CreateTestConditions(key);
				case 2 :
					return CreateConfiguration(key);
				case 3 :
					return CreateDetection(key);
				case 4 :
					return CreateDistinction(key);
				case 5 :
					return CreateRecognition(key);
				default:
					throw new ArgumentException(Format.Invariant("Cannot create child for unknown property with id={0}, name={1}.", propertyId.Value, propertyName));
			}
		}

		[GeneratedCode("PhonemeTestModelNodeCodeGenerator", "1.0")]
		public virtual System.Collections.Generic.IList<SelectedPropertyInfo> GetPropertyInfos(ICustomSelector customSelector)
		{
			return null;
		}
		
		#endregion
		public Session()
		{
		}

		public override void ReadXml(XmlReader r)
		{
			if (r.Name == __appNameAndVersionPropertyName)
			{
				r.ReadStringProperty(__appNameAndVersionPropertyName, ref _appNameAndVersion);
			}
			else
			{
				_appNameAndVersion = "n/a";
			}

			r.ReadObjectProperty(__testConditionsPropertyName, ref _testConditions, type => new Execution.TestConditions.TestConditions());

			// This workaround is needed for obsolete "Session" object. Cals generated for Session templates does not have Property-Configuration.
			try
			{
				r.ReadObjectProperty(__configurationPropertyName, ref _configuration, type => new SessionTemplateConfiguration());
			}
			catch { }

			// This workaround is needed for obsolete "TestSelection" object. Cals generated for Session templates does not have Property-Configuration.
			try
			{
				ITestSelection testSelection = null;
				r.ReadObjectProperty("TestSelection", ref testSelection, type => new TestSelection());
				_configuration = testSelection.Configuration;
			}
			catch { }

			r.ReadObjectProperty(__detectionPropertyName, ref _detection, type => new Execution.Detection.Detection());
			r.ReadObjectProperty(__distinctionPropertyName, ref _distinction, type => new Execution.Distinction.Distinction());
			r.ReadObjectProperty(__recognitionPropertyName, ref _recognition, type => new Execution.Recognition.Recognition());
		}

		public override void WriteXml(XmlWriter w)
		{
			w.WriteStringProperty(__appNameAndVersionPropertyName, _appNameAndVersion);
			
			w.WriteObjectProperty(__testConditionsPropertyName, _testConditions);
			w.WriteObjectProperty(__configurationPropertyName, _configuration);
			w.WriteObjectProperty(__detectionPropertyName, _detection);
			w.WriteObjectProperty(__distinctionPropertyName, _distinction);
			w.WriteObjectProperty(__recognitionPropertyName, _recognition);
		}

		
		public string AppNameAndVersion
		{
			get { return _appNameAndVersion; }
		}

		public ITestConditions TestConditions
		{
			get { return _testConditions; }
		}

		public ISessionTemplateConfiguration Configuration
		{
			get { return _configuration; }
		}

		public IDetection Detection
		{
			get { return _detection; }
		}

		public IDistinction Distinction
		{
			get { return _distinction; }
		}

		public IRecognition Recognition
		{
			get { return _recognition; }
		}

		public string UniqueId
		{
			get { return _uniqueId; }
			set { _uniqueId = value; }
		}
		
		public void SetAppNameAndVersion(string appNameAndVersion)
		{
			Guard.ArgumentNotNull(appNameAndVersion, "appNameAndVersion");

			_appNameAndVersion = appNameAndVersion;
		}

		public void SetTestConditions(ITestConditions testConditions)
		{
			Guard.ArgumentNotNull(testConditions, "testConditions");

			_testConditions = testConditions;
		}

		public void SetConfiguration(ISessionTemplateConfiguration configuration)
		{
			Guard.ArgumentNotNull(configuration, "configuration");

			_configuration = configuration;
		}

		public void SetDetection(IDetection detection)
		{
			Guard.ArgumentNotNull(detection, "detection");

			_detection = detection;
		}

		public void SetDistinction(IDistinction distinction)
		{
			Guard.ArgumentNotNull(distinction, "distinction");
            
			_distinction = distinction;
		}

		public void SetRecognition(IRecognition recognition)
		{
			Guard.ArgumentNotNull(recognition, "recognition");

			_recognition = recognition;
		}

		private Execution.TestConditions.TestConditions CreateTestConditions(IKey key)
		{
			return new Execution.TestConditions.TestConditions();
		}

		private SessionTemplateConfiguration CreateConfiguration(IKey key)
		{
			return new SessionTemplateConfiguration();
		}

		private Execution.Detection.Detection CreateDetection(IKey key)
		{
			return new Execution.Detection.Detection();
		}

		private Execution.Distinction.Distinction CreateDistinction(IKey key)
		{
			return new Execution.Distinction.Distinction();
		}

		private Execution.Recognition.Recognition CreateRecognition(IKey key)
		{
			return new Execution.Recognition.Recognition();
		}
	}
}
