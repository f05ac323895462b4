using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Web.Http.Controllers;
using System.Windows.Threading;
using Norlebex.Core.IoC;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Infrastructure;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using Norlebex.ModelFramework.Infrastructure;
using Norlebex.Core.Presentation.Collections;
using Norlebex.PhonemeTest.ApplicationServices.Analytics;
using Norlebex.PhonemeTest.ApplicationServices.Fitting;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Fitting;
using Xunit;
using AS = Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using D = Norlebex.PhonemeTest.Domain.Infrastructure;
using RI = Norlebex.PhonemeTest.RemoteInterface.Infrastructure;
using IDependencyInjectionContainer = Norlebex.Core.IoC.IDependencyInjectionContainer;
using PhonemeTest.TestSupport;

namespace PhonemeTest.RemoteInterface.Tests
{
    // What the host (PhonemeTest.Infrastructure) gives the subsystems, in test form: one container of the IoC facade that
    // the Domain, ApplicationServices and RemoteInterface configurators of Program.config fill through
    // adapters, as PhonemeTest.Infrastructure's connectors do; settings in memory with a free port; folders under a temp root;
    // the test thread as the application thread. The remote interface host is resolved and started.
    public sealed class Host : IDisposable
    {
        public readonly IDependencyInjectionContainer Container = DependencyInjectionContainerFactory.CreateDependencyInjectionContainer();
        public readonly Folders Environment = new Folders();
        readonly HttpClient _client = new HttpClient();

        public Host()
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherContext());
            // Each host gets its own copy of the database inside the data folder, and the copy
            // goes when Dispose deletes the root.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Patients.sdf"), Path.Combine(Environment.DataFolder, "Patients.sdf"));
            // Binding to port 0 lets the operating system choose a free loopback port. The
            // listener stops right away so the remote interface host can bind the same number,
            // which also becomes the client's base address.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _client.BaseAddress = new Uri("http://localhost:" + port + "/");
            var settings = new Calls<IApplicationSettings>();
            // The same port goes into the settings the subsystems read, matching the client's base
            // address.
            settings.Values["SecondScreenTabletPortNumber"] = port;
            settings.Values["MaxSystemOutput"] = 92;
            settings.Values["Language"] = CultureInfo.GetCultureInfo("en-US");
            settings.Values["SupportedLanguages"] = new CultureInfo[0];
            var translations = new Calls<ITranslationManager>();
            // The translation manager reports the same culture object as the settings.
            translations.Values["Language"] = settings.Values["Language"];

            Container.RegisterSingletonInstance(new Calls<ILogService>().Object);
            Container.RegisterSingletonInstance(settings.Object);
            Container.RegisterSingletonInstance(translations.Object);
            Container.RegisterSingletonInstance<IDispatcher>(new TestDispatcher());
            // One Folders object serves all three environment interfaces.
            Container.RegisterSingletonInstance<AS.IEnvironment>(Environment);
            Container.RegisterSingletonInstance<D.IEnvironment>(Environment);
            Container.RegisterSingletonInstance<RI.IEnvironment>(Environment);
            Container.RegisterSingletonInstance<IAppIdentification>(new App());
            Container.RegisterSingletonInstance(new Calls<IViewsController>().Object);
            var analytics = new Calls<IAnalyticsProvider>();
            analytics.Values["AvailableTrackers"] = new IAnalyticsTracker[0];
            Container.RegisterSingletonInstance(analytics.Object);
            // The adapter is registered as the remote interface's container, and the workflow
            // infrastructure and background tasks service are registered through it before the
            // configurators run.
            var adapter = new Adapter(Container);
            Container.RegisterSingletonInstance<RI.IContainer>(adapter);
            adapter.RegisterWorkflowInfrastructure();
            adapter.RegisterBackgroundTasksService<BackgroundLog>();
            // Program.config is opened from the output folder as a mapped exe configuration, and
            // each named section is cast to its subsystem's configurator interface.
            var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.config") }, ConfigurationUserLevel.None);
            ((D.IContainerConfigurator)config.GetSection("Domain")).Configure(adapter);
            ((AS.IContainerConfigurator)config.GetSection("ApplicationServices")).Configure(adapter, false);
            ((RI.IContainerConfigurator)config.GetSection("RemoteInterface")).Configure(adapter);
            // PhonemeTest.ApplicationServices's HostingEnvironment reaches WPF's Application.Current and its FittingManagementService
            // and SessionTemplateConfigurationSelectionService keep WPF collection views, which Mono does
            // not have: the host has no shell and no fittings, and the selected configuration is the default.
            Container.RegisterSingleton<IHostingEnvironment, NoShell>();
            Container.RegisterSingleton<IFittingManagementService, NoFittings>();
            var configurations = new Calls<ICollectionView<ISessionTemplateConfiguration>>();
            // Resolving the configuration service here builds it from the configurators'
            // registrations, and the first template of its current set becomes the selection's
            // current item.
            configurations.Values["Current"] = Get<ISessionTemplateConfigurationService>().CurrentConfigurationSet.SessionTemplateConfigurations[0];
            var selection = new Calls<ISessionTemplateConfigurationSelectionService>();
            selection.Values["Configurations"] = configurations.Object;
            Container.RegisterSingletonInstance(selection.Object);

            // Mono has no WPF: the first IsAssignableFrom on a type built on WPF (Norlebex.Core.Presentation's PropertyChangeNotifier,
            // PhonemeTest.Library.Presentation's graph controls ...) throws TypeLoadException, later ones answer false. Web API's controller
            // scan (HttpConfiguration.EnsureInitialized in PhonemeTest.RemoteInterface's WebApiConfig) lets a failing GetTypes pass but
            // not this, so the first, failing, look at each type is taken here, as the scan takes the types.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                // When some types fail to load, ReflectionTypeLoadException still supplies the
                // loaded ones, with nulls in place of the failures; the next line drops those
                // nulls.
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var type in types.Where(t => t != null))
                    try { typeof(IHttpController).IsAssignableFrom(type); } catch (TypeLoadException) { }
            }
            // Started last, once every registration and replacement is in place.
            Container.Resolve<RI.IRemoteInterfaceHost>().Start();
        }

        public T Get<T>() { return Container.Resolve<T>(); }

        public Uri Address { get { return _client.BaseAddress; } }

        // Sends a request as the tablet does, while the application thread runs its dispatcher.
        public HttpResponseMessage Send(HttpMethod method, string path, HttpContent content = null)
        {
            // The request starts without blocking, and the dispatcher is pumped until it completes
            // so that work queued on this thread can run. Result is then already available, and a
            // request still open after ten seconds fails the test.
            var response = _client.SendAsync(new HttpRequestMessage(method, path) { Content = content });
            Until(() => response.IsCompleted);
            return response.Result;
        }

        public string Get(string path)
        {
            // Fails the test on any status other than 200 and returns the body as text.
            var response = Send(HttpMethod.Get, path);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        // Runs the application thread's dispatcher until the condition holds, as the program's message loop would.
        public static void Until(Func<bool> condition)
        {
            // The deadline is ten seconds from now. Each pass pushes a nested frame that a 20 ms
            // background timer ends, so queued work of higher priority runs first and the
            // condition is rechecked about every 20 ms.
            var end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                var frame = new DispatcherFrame();
                var timer = new DispatcherTimer(DispatcherPriority.Background) { Interval = TimeSpan.FromMilliseconds(20) };
                timer.Tick += (s, e) => frame.Continue = false;
                timer.IsEnabled = true;
                Dispatcher.PushFrame(frame);
                timer.IsEnabled = false;
            }
            // Still false at the deadline fails the test here.
            Assert.True(condition());
        }

        public void Dispose()
        {
            // The container goes first and the folder tree last, so the copied database is deleted
            // after everything built on it has been released.
            Container.Dispose();
            _client.Dispose();
            Directory.Delete(Environment.Root, true);
        }
    }

    sealed class NoShell : IHostingEnvironment
    {
        /// <summary>
        /// A zero owner handle; close requests and actions scheduled for after shutdown are
        /// ignored, so those actions never run.
        /// </summary>
        public IntPtr Owner { get { return IntPtr.Zero; } }
        public void RequestClose() { }
        public void ScheduleActionForExecuteAfterShutdown(Action action) { }
    }

    sealed class NoFittings : IFittingManagementService
    {
        public ICollectionView<IFittingGroup> FittingGroups { get; } = new Calls<ICollectionView<IFittingGroup>>().Object;
        public ICollectionView<IAudiogramGroup> AudiogramGroups { get; } = new Calls<ICollectionView<IAudiogramGroup>>().Object;
    }

    // PhonemeTest.Infrastructure's connector adapters in one: the subsystems' registration and container interfaces and
    // Norlebex.Core.Presentation's, over the one container.
    sealed class Adapter : AS.IContainerRegistration, AS.IContainer, D.IContainerRegistration, D.IContainer, RI.IContainerRegistration, RI.IContainer, Norlebex.Core.Presentation.Infrastructure.IDependencyInjectionContainer
    {
        readonly IDependencyInjectionContainer _container;
        public Adapter(IDependencyInjectionContainer container) { _container = container; }
        public T Resolve<T>() { return _container.Resolve<T>(); }
        public object Resolve(Type type) { return _container.Resolve(type); }
        public void RegisterSingleton<TTo>() { _container.RegisterSingleton<TTo>(); }
        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom { _container.RegisterSingleton<TFrom, TTo>(); }
        /// <summary>
        /// The subsystem's initializer gets this adapter as its container, so everything it
        /// resolves goes through the same underlying container.
        /// </summary>
        public void RegisterSingleton<TFrom, TTo>(Action<TTo, AS.IContainer> initialize) where TTo : TFrom { _container.RegisterSingleton<TFrom, TTo>(o => initialize(o, this)); }
        public void RegisterSingleton<TFrom, TTo>(Action<TTo, D.IContainer> initialize) where TTo : TFrom { _container.RegisterSingleton<TFrom, TTo>(o => initialize(o, this)); }
        public void RegisterSingleton<TFrom, TTo>(Action<TTo> initialize) where TTo : TFrom { _container.RegisterSingleton<TFrom, TTo>(initialize); }
        public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initialize) where TTo : TFrom { _container.RegisterSingleton<TFrom, TTo>(name, initialize); }
        public void RegisterType<TFrom, TTo>() where TTo : TFrom { _container.RegisterType<TFrom, TTo>(); }
        public void RegisterSingletonInstance<TTo>(TTo instance) { _container.RegisterSingletonInstance(instance); }
        /// <summary>
        /// Child containers cannot be created through this adapter; any call throws.
        /// </summary>
        public IChildDependencyInjectionContainer CreateChildContainer() { throw new NotSupportedException(); }
    }

    // The application thread's dispatcher. Mono's WindowsBase lacks the Invoke overload that Norlebex.Core.Presentation's
    // DispatcherAdapter calls, so a call from another thread is queued and awaited; its exception
    // comes back to the caller.
    sealed class TestDispatcher : IDispatcher
    {
        readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// The priority moves in front of the delegate to match the dispatcher overload, and the
        /// arguments are passed through DynamicInvoke.
        /// </summary>
        public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args) { _dispatcher.BeginInvoke(priority, new Action(() => method.DynamicInvoke(args))); }
        /// <summary>
        /// The timeout is ignored; the call waits as long as the plain Invoke does.
        /// </summary>
        public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args) { return Invoke(method, priority, args); }
        public void PushFrame(DispatcherFrame dispatcherFrame) { Dispatcher.PushFrame(dispatcherFrame); }
        public bool CheckAccess() { return _dispatcher.CheckAccess(); }

        public object Invoke(Delegate method, DispatcherPriority priority, params object[] args)
        {
            // On the dispatcher's own thread the call runs directly, with no queueing.
            if (CheckAccess()) return method.DynamicInvoke(args);
            object result = null;
            Exception error = null;
            var done = new ManualResetEventSlim();
            _dispatcher.BeginInvoke(priority, new Action(() =>
            {
                // DynamicInvoke wraps the target's exception in TargetInvocationException, so the
                // inner exception is kept to be rethrown to the caller.
                try { result = method.DynamicInvoke(args); }
                catch (TargetInvocationException e) { error = e.InnerException; }
                done.Set();
            }));
            // Waits with no timeout, so it returns only once the application thread pumps its
            // dispatcher, as Until does.
            done.Wait();
            if (error != null) throw error;
            return result;
        }
    }
}

namespace PhonemeTest.TestSupport
{
    partial class Folders : RI.IEnvironment
    {
        /// <summary>
        /// The client archive is read from the test output folder.
        /// </summary>
        public string RemoteInterfaceClientArchive { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClientScreen.zip"); } }
    }
}
