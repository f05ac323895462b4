/*
 * Checks that the user interface's view models and controllers ask the views controller for the
 * screens they mean, with a recording proxy standing in for each service they depend on. Each test
 * builds its own Fake instances and hands their Object to the code under test. It then reads the
 * recorded Calls, filtered by MethodName such as "ShowView", or seeds Returns under a member's
 * accessor name such as "get_RelevantTestForResults". Event subscriptions are recorded like any
 * call, so a test can take a handler from its "add_" call and raise it itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Norlebex.PhonemeTest.ApplicationServices.Settings;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Detection.Wizard;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.InitialInstruction;
using Norlebex.PhonemeTest.UserInterface.Session;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows;
using Norlebex.PhonemeTest.UserInterface.TestResultsPreview;
using Xunit;

namespace PhonemeTest.UserInterface.Tests
{
    // The screens are asked for through the views controller in PhonemeTest.ApplicationServices's vocabulary; the controller
    // itself builds WPF views, so a recording one stands in for it here.
    public class NavigationTests
    {
        [Fact]
        public void StartPathAndSessionEndAskForTheScreensTheyMean()
        {
            // One fake serves both the instruction view model and the session controller, so its
            // Calls list holds their requests in the order they were made.
            var views = new Fake<IViewsController>();
            new InitialInstructionViewModel(new Fake<IGlobalSettings>().Object, views.Object).ContinueCommand.Execute(null);
            var sessionController = new SessionController(views.Object);
            sessionController.ShowSessionManagement();
            sessionController.ShowSessionResults();

            // Only ShowView calls are compared, by their first argument, in call order: the
            // instruction's continue comes first, then session management, then the results.
            Assert.Equal(new object[] { ViewType.CalibrationInitial, ViewType.SessionManagament, ViewType.TestResults },
                views.Calls.Where(c => c.MethodName == "ShowView").Select(c => c.Args[0]));
        }

        /// <summary>
        /// Each row gives the relevant test the views controller reports and the expected highlight
        /// flags for detection, distinction and recognition; the ViewType.None row expects none of
        /// the three.
        /// </summary>
        [Theory]
        [InlineData(ViewType.Detection, true, false, false)]
        [InlineData(ViewType.Recognition, false, false, true)]
        [InlineData(ViewType.None, false, false, false)]
        public void ResultsPreviewHighlightsTheTestTheSessionEngineNames(ViewType relevantTest, bool detection, bool distinction, bool recognition)
        {
            var views = new Fake<IViewsController>();
            // A property read reaches the fake under its accessor name, so the key must be "get_"
            // plus the property name.
            views.Returns["get_RelevantTestForResults"] = relevantTest;

            var preview = new TestResultsPreviewViewModel(views.Object, new Fake<ITestResultsService>().Object);

            // The fourth flag is expected true only when the other three are false; for the
            // ViewType.None row that gives false, false, false, true.
            Assert.Equal(new[] { detection, distinction, recognition, !(detection || distinction || recognition) },
                new[] { preview.IsDetectionHighlighted, preview.IsDistinctionHighlighted, preview.IsRecognitionHighlighted, preview.IsNothingHighlighted });
        }

        // The preview follows the current test result when it changes while the preview is shown.
        [Fact]
        public void ResultsPreviewAnnouncesANewCurrentTestResult()
        {
            var results = new Fake<ITestResultsService>();
            var preview = new TestResultsPreviewViewModel(new Fake<IViewsController>().Object, results.Object);
            var changed = new List<string>();
            ((INotifyPropertyChanged)preview).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var newResult = new Fake<ITestResultInfo>().Object;
            // The value is seeded only after the preview is built, so until now the fake answered
            // CurrentTestResult with null.
            results.Returns["get_CurrentTestResult"] = newResult;

            ((Delegate)results.Calls.Single(c => c.MethodName == "add_CurrentTestResultChanged").Args[0]).DynamicInvoke(results.Object, null);

            // The handler invoked above is the one the preview subscribed when it was built; it is
            // called with null event args, and the preview must then read the new result back and
            // announce it.
            Assert.Same(newResult, preview.SelectedTestResult);
            Assert.Contains("SelectedTestResult", changed);
        }

        // PhonemeTest.ApplicationServices's test workflows open their screen through the test controller and close it again;
        // abort is possible only while the running workflow has registered how to abort.
        [Fact]
        public void TestScreenIsActiveUntilDisposedAndAbortOnlyWhileRegistered()
        {
            var views = new Fake<IViewsController>();
            var controller = new TestController(views.Object);
            // Counts how often the registered abort callback runs; the test expects exactly one
            // run.
            var aborted = 0;

            using (controller.CreateTestScreen<IDetectionWizard>(ViewType.Detection, null))
            {
                Assert.Equal(ViewType.Detection, controller.TestInfo.ActiveTest);
                // No callback is registered yet, so aborting must be refused.
                Assert.False(controller.AbortSessionCommand.CanExecute(null));
                using (controller.RegisterAbortSessionCallback(() => aborted++))
                {
                    controller.AbortSessionCommand.Execute(null);
                }
                // The registration has been disposed, so this execution must not reach the
                // callback and the count stays at 1.
                controller.AbortSessionCommand.Execute(null);
            }

            // Disposing the screen clears the active test.
            Assert.Null(controller.TestInfo.ActiveTest);
            Assert.Equal(1, aborted);
            // Creating the test screen must have asked for exactly one view, the detection view.
            Assert.Equal(ViewType.Detection, views.Calls.Single(c => c.MethodName == "ShowView").Args[0]);
        }

        // Records the calls made on an interface; answers with the value set for a member, else
        // with the default of its return type.
        class Fake<T> : RealProxy
        {
            /// <summary>
            /// Every call on the proxy is recorded here in order, including property accessors and
            /// event add and remove calls.
            /// </summary>
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            /// <summary>
            /// Keys are compiled member names; a stored value wins even when it is null.
            /// </summary>
            public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();

            public Fake() : base(typeof(T)) {}

            public T Object { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                object value;
                if (!Returns.TryGetValue(call.MethodName, out value))
                {
                    var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                    // Value types get their default, for example false for a bool; reference types
                    // and void get null.
                    value = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                }
                // The message carries no out arguments, so ref and out parameters are left unset.
                return new ReturnMessage(value, null, 0, null, call);
            }
        }
    }
}
