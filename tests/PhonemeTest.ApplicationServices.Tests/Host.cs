/*
 * Builds a Container with the services the configurators expect to find, runs both configurators
 * from Program.config, then overrides a few of their registrations; Get hands out services. Order
 * matters, because each registration overwrites the _map entry for its type. Instances registered
 * before Configure are there for the configurators to use, and those registered after replace the
 * configurators' entries. Each Host copies the patient database and writes files under its own
 * Folders root, which Dispose deletes, so tests share no state on disk. Use lets a test swap in a
 * controller before the service that needs it is first built.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Threading;
using Norlebex.Core.Logging;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.Core.Presentation.Infrastructure;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Fitting;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.Core.Presentation.Collections;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using PhonemeTest.TestSupport;

namespace PhonemeTest.ApplicationServices.Tests
{
    // What the host (PhonemeTest.Infrastructure) and the user interface (PhonemeTest.UserInterface) give the services in the program, in test
    // form: folders under a temp root, settings in memory, the dispatcher of the test thread, and
    // user-interface controllers as recorded proxies or small classes in the tests. The two
    // configurators are loaded from Program.config as the host loads its config sections.
    public sealed class Host : IDisposable
    {
        public readonly Container Container = new Container();
        /// <summary>
        /// Each recorded proxy's Object is registered as the service. A test presets property
        /// answers through Values and reads calls back through Of.
        /// </summary>
        public readonly Calls<ILogService> Log = new Calls<ILogService>();
        public readonly Calls<IApplicationSettings> Settings = new Calls<IApplicationSettings>();
        public readonly Folders Environment = new Folders();
        public readonly Calls<ITranslationManager> Translations = new Calls<ITranslationManager>();
        public readonly Calls<IHostingEnvironment> Shell = new Calls<IHostingEnvironment>();
        public readonly Calls<IViewsController> Views = new Calls<IViewsController>();

        /// <summary>
        /// isRunningInNoah is passed only to the application-services configurator.
        /// </summary>
        public Host(bool isRunningInNoah = false)
        {
            // Installed before any service is resolved, so anything that captures
            // SynchronizationContext.Current during construction captures this one.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new DispatcherContext());
            // Each host works on its own copy of the shipped database in its temp data folder. A
            // test's patients and sessions therefore never reach the file in the output directory
            // or another test.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Patients.sdf"), Path.Combine(Environment.DataFolder, "Patients.sdf"));
            // The calibration test in SoundAndRemoteTests creates its calibration at this same
            // value.
            Settings.Values["MaxSystemOutput"] = 92;
            Settings.Values["Language"] = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            // Supported languages start as an empty array, not null.
            Settings.Values["SupportedLanguages"] = new System.Globalization.CultureInfo[0];
            Container.RegisterSingletonInstance(Log.Object);
            // The same Folders object is registered under both IEnvironment interfaces.
            // Registration keys by the static type TTo, so the explicit type arguments choose the
            // key.
            Container.RegisterSingletonInstance<IEnvironment>(Environment);
            Container.RegisterSingletonInstance<Norlebex.PhonemeTest.Domain.Infrastructure.IEnvironment>(Environment);
            Container.RegisterSingletonInstance(Settings.Object);
            Container.RegisterSingletonInstance<IDispatcher>(new TestDispatcher());
            // The translation manager reports the same language as the settings, and Translate
            // answers with a fixed text.
            Translations.Values["Language"] = Settings.Values["Language"];
            Translations.Values["Translate"] = "Phoneme Test";
            Container.RegisterSingletonInstance(Translations.Object);
            Container.RegisterSingletonInstance(Views.Object);
            Container.RegisterSingletonInstance<IAnalyticsProvider>(new NoAnalytics());
            Container.RegisterSingletonInstance<IAppIdentification>(new App());
            // Background tasks and the workflow infrastructure are registered before the
            // configurators run.
            ServiceInfrastructureHelper.RegisterBackgroundTasksService<BackgroundLog>(Container);
            ServiceInfrastructureHelper.RegisterWorkflowInfrastructure(Container);

            // Program.config is read from the test output directory as a mapped exe configuration.
            // Its Domain and ApplicationServices sections are cast to the two configurator
            // interfaces.
            var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.config") }, ConfigurationUserLevel.None);
            ((Norlebex.PhonemeTest.Domain.Infrastructure.IContainerConfigurator)config.GetSection("Domain")).Configure(Container);
            ((IContainerConfigurator)config.GetSection("ApplicationServices")).Configure(Container, isRunningInNoah);
            // HostingEnvironment reaches WPF's Application.Current and FittingManagementService
            // keeps WPF collection views, which Mono does not have; standalone, the fitting
            // service offers no fittings or audiograms.
            Container.RegisterSingletonInstance(Shell.Object);
            var fittings = new Calls<IFittingManagementService>();
            // Both group collections answer with recorded views, so services reading them get an
            // object, not null.
            fittings.Values["FittingGroups"] = new Calls<ICollectionView<IFittingGroup>>().Object;
            fittings.Values["AudiogramGroups"] = new Calls<ICollectionView<IAudiogramGroup>>().Object;
            Container.RegisterSingletonInstance(fittings.Object);
        }

        public T Get<T>() { return Container.Resolve<T>(); }

        /// <summary>
        /// A controller must be registered before the service that depends on it is first resolved,
        /// because a singleton already built keeps the dependency it got.
        /// </summary>
        public void Use<T>(T controller) { Container.RegisterSingletonInstance(controller); }

        // Runs what the services queued on the dispatcher, as the program's message loop would.
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            // SystemIdle is the lowest priority that still runs. The frame therefore ends only
            // after every operation queued at a higher priority has run, including ones queued in
            // the meantime.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        public void Dispose()
        {
            // Environment is the Folders field here, not System.Environment. Deleting its root
            // removes the copied database and every file the test wrote there.
            Directory.Delete(Environment.Root, true);
        }
    }

    // The dispatcher of the test thread; queues through the BeginInvoke overload Mono's WindowsBase has.
    sealed class TestDispatcher : IDispatcher
    {
        /// <summary>
        /// Captures the dispatcher of the thread that constructs it, which is the test thread
        /// inside the Host constructor.
        /// </summary>
        readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args) { _dispatcher.BeginInvoke(priority, new Action(() => method.DynamicInvoke(args))); }
        /// <summary>
        /// Both Invoke overloads call the delegate directly on the calling thread and ignore
        /// priority and timeout.
        /// </summary>
        public object Invoke(Delegate method, DispatcherPriority priority, params object[] args) { return method.DynamicInvoke(args); }
        public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args) { return method.DynamicInvoke(args); }
        public void PushFrame(DispatcherFrame dispatcherFrame) { Dispatcher.PushFrame(dispatcherFrame); }
        /// <summary>
        /// True only on the thread whose dispatcher was captured.
        /// </summary>
        public bool CheckAccess() { return _dispatcher.CheckAccess(); }
    }

    sealed class NoAnalytics : IAnalyticsProvider
    {
        /// <summary>
        /// GetTracker returns null for every tracker type, and the available list is empty.
        /// </summary>
        public IAnalyticsTracker GetTracker(AnalyticsTrackerType trackerType) { return null; }
        public IEnumerable<IAnalyticsTracker> AvailableTrackers { get { return new IAnalyticsTracker[0]; } }
    }
}
