/*
 * Stands in for the host's container while the domain is tested. The domain's configurator records
 * interface-to-implementation pairs, and Resolve builds each one on first request by constructor
 * injection and caches it. A few preset instances take the place of services from other layers.
 * The constructor's order matters: configuration first, then the presets, then the default session
 * template, whose resolution already needs the serialization services. RunDetection plays a whole
 * detection sequence with a simulated listener, and Sessions stores sessions as serializer bytes
 * so that a save followed by a find makes a real round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Detection;
using Norlebex.PhonemeTest.Domain.Infrastructure;
using Norlebex.PhonemeTest.Domain.Serialization.Model;
using Norlebex.PhonemeTest.Domain.Session;

namespace PhonemeTest.Domain.Tests
{
    /// <summary>
    /// The domain as its ContainerConfigurator registers it. The container records the registrations and builds
    /// singletons by constructor injection (PhonemeTest.Infrastructure's container joins later); the application identification and
    /// the repositories stand in for PhonemeTest.Infrastructure and PhonemeTest.ApplicationServices.
    /// </summary>
    sealed class Domain : IContainerRegistration, IContainer
    {
        /// <summary>
        /// Maps each registered service type to the type that Resolve constructs; a type that is
        /// neither mapped here nor preset in _singletons makes Resolve throw KeyNotFoundException.
        /// </summary>
        readonly Dictionary<Type, Type> _map = new Dictionary<Type, Type>();
        readonly Dictionary<Type, Action<object, IContainer>> _init = new Dictionary<Type, Action<object, IContainer>>();
        /// <summary>
        /// Holds built and preset instances; Resolve looks here first, so an entry here wins over
        /// any mapping for the same type.
        /// </summary>
        readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public Domain()
        {
            new ContainerConfigurator().Configure(this);
            // Because Resolve checks _singletons before _map, these instances are what every
            // dependent constructor receives for these three interfaces.
            _singletons[typeof(IAppIdentification)] = new App();
            _singletons[typeof(IPatientRepository)] = new Patients();
            _singletons[typeof(ISessionRepository)] = new Sessions(this);
            // Single throws unless the default configuration holds exactly one session template.
            Template = Resolve<ISessionTemplateConfigurationSerializationService>().DeserializeDefaultConfiguration().SessionTemplateConfigurations.Single();
        }

        public ISessionTemplateConfiguration Template { get; }

        /// <summary>
        /// A second registration for the same TFrom replaces the first mapping.
        /// </summary>
        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => _map[typeof(TFrom)] = typeof(TTo);

        public void RegisterSingleton<TFrom, TTo>(Action<TTo, IContainer> initializeAction) where TTo : TFrom
        {
            RegisterSingleton<TFrom, TTo>();
            _init[typeof(TFrom)] = (o, c) => initializeAction((TTo)o, c);
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        object Resolve(Type type)
        {
            if (_singletons.TryGetValue(type, out var instance)) return instance;
            // Picks the public constructor with the most parameters, with GetConstructors order
            // breaking ties. Each parameter is resolved the same way, so a dependency's whole
            // graph is built and cached as singletons; every parameter type must be registered or
            // preset.
            var ctor = _map[type].GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            instance = _singletons[type] = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            // The instance is cached before its initializer runs, so an initializer that resolves
            // the same type gets this instance rather than a second one.
            if (_init.TryGetValue(type, out var init)) init(instance, this);
            return instance;
        }

        /// <summary>Plays the detection test sequence as PhonemeTest.ApplicationServices's controller does; the listener hears a level at or above his threshold.</summary>
        public IDetection RunDetection(Func<PhonemeType, int> threshold, Dictionary<PhonemeType, List<int>> levels = null)
        {
            var factory = Resolve<IDetectionFactory>();
            var detection = factory.CreateNew(Template.Detection);
            factory.Initialize(Template.Detection, detection);
            detection.TestSequence = factory.CreateTestSequence();
            detection.IsExact = true;
            var items = detection.TestSequence.DetectionItems;
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].VolumeLevel == null) continue;
                var item = detection.TestSequence.GetNextItem(items[i]);
                // Levels are recorded only when a dictionary was passed, and only for items with a
                // level and a real phoneme; the first level seen for a type creates that type's
                // list.
                if (item.VolumeLevel != null && item.PhonemeType != PhonemeType.Empty && levels != null)
                    (levels.TryGetValue(item.PhonemeType, out var l) ? l : levels[item.PhonemeType] = new List<int>()).Add(item.VolumeLevel.Value);
                if (!item.IsToBePresented || item.VolumeLevel == null) continue;
                // The simulated listener answers yes once the level reaches the threshold: with a
                // threshold of 40, levels 45 and 40 give true and 35 gives false, while Empty
                // items always get false.
                item.SetUserReaction(item.PhonemeType != PhonemeType.Empty && item.VolumeLevel >= threshold(item.PhonemeType), 400, 1);
                // When the sequence confirms the item, every later item of the same phoneme is
                // marked not to be presented, so the check above skips them.
                if (detection.TestSequence.ConfirmActualItem(item))
                    foreach (var later in items.Skip(i + 1).Where(x => x.PhonemeType == item.PhonemeType)) later.IsToBePresented = false;
            }
            detection.IsCompleted = true;
            return detection;
        }

        class App : IAppIdentification
        {
            public Version AppVersion => new Version(1, 0);
            public byte AppFamilyCode => 1;
            public string AppFamilyName => "PhonemeTest";
        }

        class Patients : IPatientRepository
        {
            public IEnumerable<IPatient> FindAll() => new IPatient[0];
            public IPatient Find(int patientId) => null;
            public void Save(IPatient patient) { }
            public void Delete(IPatient patient) { }
        }

        /// <summary>Keeps each saved session as the bytes of the domain's session serializer.</summary>
        public class Sessions : ISessionRepository
        {
            readonly IContainer _container;
            public readonly Dictionary<int, byte[]> Saved = new Dictionary<int, byte[]>();
            public Sessions(IContainer container) { _container = container; }
            public IEnumerable<ISessionEnvelope> FindAll(int patientId) => new ISessionEnvelope[0];
            public void FinalSave(ISessionEnvelope sessionEnvelope, int patientId) => Save(sessionEnvelope, patientId);
            public void Delete(ISessionEnvelope sessionEnvelope) => Saved.Remove(sessionEnvelope.Id);

            public void Save(ISessionEnvelope sessionEnvelope, int patientId)
            {
                var stream = new MemoryStream();
                _container.Resolve<ISessionSerializationService>().Serialize(sessionEnvelope.Session, stream);
                Saved[sessionEnvelope.Id] = stream.ToArray();
            }

            /// <summary>
            /// Each Find deserializes a new session from the stored bytes, so the result shows what
            /// survived serialization; an id that was never saved throws KeyNotFoundException.
            /// </summary>
            public ISession Find(int sessionEnvelopeId) =>
                _container.Resolve<ISessionSerializationService>().Deserialize(new MemoryStream(Saved[sessionEnvelopeId]));
        }
    }
}
