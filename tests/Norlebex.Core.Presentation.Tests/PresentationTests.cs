/*
 * Tests for the presentation library: translation with fallback to the neutral resources, parsing
 * and evaluating math expressions, registering workflows while they run, and finishing background
 * tasks. The doubles at the end let the tests run without a real container, dispatcher or logger.
 * Container builds objects by reflection from the constructor's parameters, DirectDispatcher runs
 * every delegate at once on the caller's thread, NullLog is an ILogService proxy that answers
 * every call with a null result, and EnumKeys builds enum keys in the form "Enums.<type>.<value>".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Infrastructure;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.Threading;
using TaskState = Norlebex.Core.Presentation.Threading.Tasks.TaskState;
using Norlebex.Core.Presentation.ValueConverters.ExpressionConverter;
using Norlebex.Core.Presentation.Workflows;
using Xunit;

namespace Norlebex.Core.Presentation.Tests
{
    public class PresentationTests
    {
        [Fact]
        public void TranslatesTextsAndEnumsForTheLanguageAndFallsBackToTheNeutralResources()
        {
            // The translation provider reads resources from this test assembly, and enum keys come
            // from EnumKeys.
            var manager = new TranslationManager(LocalizationHelper.CreateTranslationProvider(new[] { GetType().Assembly.FullName }), new EnumKeys());
            // Before any language change, the text comes from the neutral resources.
            Assert.Equal("Start test", manager.Translate("Start"));

            manager.ChangeLanguage(CultureInfo.GetCultureInfo("de-DE"));
            Assert.Equal("Test starten", manager.Translate("Start"));
            // "Quit" has no German entry here, so after the language change the neutral text is
            // still returned.
            Assert.Equal("Quit", manager.Translate("Quit"));
            // EnumKeys turns DayOfWeek.Monday into the key "Enums.DayOfWeek.Monday", which the
            // German resources hold.
            Assert.Equal("Montag", manager.TranslateEnum(DayOfWeek.Monday, EnumTranslationType.Normal));
            // A key found in no resources comes back as its own name in brackets rather than
            // throwing.
            Assert.Equal("[Missing]", manager.Translate("Missing"));
        }

        // DoubleMathExpressionMultiConverter is a WPF IMultiValueConverter and does not load under Mono;
        // this is its parse and evaluation, as its Convert calls them (spaces stripped first).
        [Fact]
        public void MathExpressionEvaluatesPlaceholdersByIndex()
        {
            var expression = new ExpressionParser().ParseExpression(new ExpressionScanner("([0]+[1])*2.0-[1]/4.0"));
            // [0] is 1.5 and [1] is 2.0, so the value is (1.5 + 2.0) * 2.0 - 2.0 / 4.0 = 7.0 - 0.5
            // = 6.5, which also shows that * and / bind tighter than + and -.
            Assert.Equal(6.5, expression.EvaluateDouble(new object[] { 1.5, 2.0 }));
        }

        [Fact]
        public void UnclosedPlaceholderIsRejectedInsteadOfScanningForever()
        {
            // The parse runs on a pool task, so a scanner that never finds the closing bracket
            // fails the wait below instead of stalling the test run. If Assert.Throws fails, the
            // task faults and Wait rethrows that failure.
            var parse = Task.Run(() => Assert.Throws<ArgumentException>(() => new ExpressionParser().ParseExpression(new ExpressionScanner("[0+1"))));
            Assert.True(parse.Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void CreatedWorkflowIsRegisteredAsRunningOnlyWhileItRunsAndRunsOnce()
        {
            var container = new Container();
            // The proxy stands in for a real log, so workflow logging calls do nothing and return
            // null.
            container.RegisterSingletonInstance((ILogService)new NullLog().GetTransparentProxy());
            container.RegisterWorkflowInfrastructure();
            var registrations = container.Resolve<IWorkflowRegistrationService>();
            var updates = 0;
            // Counts every change the registration service reports, so the test can check how
            // often the running set changed.
            registrations.WorkflowRegistrationInfoUpdated += (s, e) => updates++;

            var workflow = container.Resolve<IWorkflowFactory>().CreateWorkflow<CountingWorkflow>();
            // Run returns how many running workflows are this one, so 1 proves the workflow was
            // registered while RunInternal ran.
            Assert.Equal(1, workflow.Run());
            Assert.Equal(0, registrations.WorkflowRegistrationInfo.RunningWorkflowsCount);
            // Two updates: one when the workflow joins the running set and one when it leaves it.
            Assert.Equal(2, updates);
            // A workflow runs only once; a second Run is refused.
            Assert.Throws<InvalidOperationException>(() => workflow.Run());
        }

        [Fact]
        public void BackgroundTaskThatPerformedAllItsStepsEndsFinished()
        {
            var container = new Container();
            // With DirectDispatcher, any dispatcher callback the service makes runs at once on the
            // calling thread.
            container.RegisterSingletonInstance<IDispatcher>(new DirectDispatcher());
            container.RegisterBackgroundTasksService<BackgroundLog>();
            var ended = new ManualResetEventSlim();
            var task = container.Resolve<IBackgroundTasksService>().PerformInBackground("Steps", update =>
            {
                // All 49 declared steps are reported as performed before the delegate returns,
                // which is the case the task should end as Finished.
                var steps = update.InitializeSteps(49);
                for (var i = 0; i < 49; i++) steps.StepHasBeenPerformed();
                return null;
            }, finished => ended.Set(), null);
            Assert.True(ended.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(TaskState.Finished, task.State);
        }

        public class CountingWorkflow : WorkflowBase<int>
        {
            readonly IWorkflowRegistrationService _registrations;

            public CountingWorkflow(ILogService logService, IWorkflowRegistrationManagement management, IWorkflowRegistrationService registrations) : base(logService, management)
            {
                _registrations = registrations;
                // The workflow marks itself initialized in its own constructor, so the test can
                // call Run straight after CreateWorkflow.
                SetAsInitialized();
            }

            protected override int RunInternal()
            {
                // Counts reference matches, so a copy or wrapper of this workflow in the running
                // list would not count.
                return _registrations.GetRunningWorkflows().Count(w => w == this);
            }
        }

        /// <summary>Singletons and type mappings, constructor injection by reflection: what Norlebex.Core.Presentation's registrations ask of a container.</summary>
        class Container : IDependencyInjectionContainer
        {
            /// <summary>
            /// Maps a requested type to a function that yields its instance; unmapped types are
            /// built directly by Create.
            /// </summary>
            readonly Dictionary<Type, Func<object>> _registrations = new Dictionary<Type, Func<object>>();

            public void RegisterSingleton<TTo>() { RegisterSingleton<TTo, TTo>(); }
            public void RegisterSingletonInstance<TTo>(TTo instance) { _registrations[typeof(TTo)] = () => instance; }
            public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
            {
                object instance = null;
                // Each registration captures its own instance variable: the first resolve builds
                // TTo by constructor injection and stores it, and every later resolve returns that
                // stored object.
                _registrations[typeof(TFrom)] = () => instance ?? (instance = Create(typeof(TTo)));
            }
            public void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeCallback) where TTo : TFrom { throw new NotSupportedException(); }
            public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeCallback) where TTo : TFrom { throw new NotSupportedException(); }
            /// <summary>
            /// No caching here, so each resolve of TFrom builds or looks up TTo again.
            /// </summary>
            public void RegisterType<TFrom, TTo>() where TTo : TFrom { _registrations[typeof(TFrom)] = () => Resolve(typeof(TTo)); }
            public T Resolve<T>() { return (T)Resolve(typeof(T)); }
            public IChildDependencyInjectionContainer CreateChildContainer() { throw new NotSupportedException(); }

            object Resolve(Type type)
            {
                Func<object> registration;
                return _registrations.TryGetValue(type, out registration) ? registration() : Create(type);
            }

            object Create(Type type)
            {
                // Single() requires exactly one public constructor; each parameter is resolved in
                // turn, so the dependency graph is built depth first.
                var constructor = type.GetConstructors().Single();
                return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }

        class DirectDispatcher : IDispatcher
        {
            /// <summary>
            /// Runs the delegate at once instead of queuing it, so work that is meant to be posted
            /// has finished before BeginInvoke returns.
            /// </summary>
            public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args) { method.DynamicInvoke(args); }
            public object Invoke(Delegate method, DispatcherPriority priority, params object[] args) { return method.DynamicInvoke(args); }
            public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args) { return method.DynamicInvoke(args); }
            public void PushFrame(DispatcherFrame dispatcherFrame) { throw new NotSupportedException(); }
            /// <summary>
            /// Always reporting access means callers never try to hand work over to another thread.
            /// </summary>
            public bool CheckAccess() { return true; }
        }

        class BackgroundLog : IBackgroundTasksLogService
        {
            public void DebugFormat(string format, params object[] args) { }
            public void Debug(object message) { }
            public void Error(object message, Exception t) { }
        }

        class NullLog : RealProxy
        {
            public NullLog() : base(typeof(ILogService)) {}
            /// <summary>
            /// Every ILogService call, whether a method or a property getter, gets a ReturnMessage
            /// with a null return value and no out arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg) { return new ReturnMessage(null, null, 0, null, (IMethodCallMessage)msg); }
        }

        class EnumKeys : IEnumLocalizationKeyProvider
        {
            public string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
            {
                // For DayOfWeek.Monday this gives "Enums.DayOfWeek.Monday"; the translation type
                // and alternative meaning are not used.
                return "Enums." + enumValue.GetType().Name + "." + enumValue;
            }
        }
    }
}
