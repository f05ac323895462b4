/*
 * Central state and command hub for test execution screens. A nested ITestInfo object records
 * which test view is active and whether a test or training is running. That object is changed by
 * the running and not-running setters, by CreateTestScreen and by the reset its returned token
 * triggers. The abort, skip and help commands are enabled only while a callback is registered for
 * them. Each Register method stores its callback and returns a token whose disposal clears it, and
 * CreateTestScreen returns a token that clears the active test.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Norlebex.Core;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

#endregion

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows
{
    public class TestController : ITestControllerManagement, ITestController
    {
        #region -- Fields

        private readonly IViewsController _viewsController;
        private readonly Command _abortSessionCommand;
        private readonly Command _skipTestCommand;
        private readonly Command _showHelpCommand;
        private readonly TestInfomImpl _testInfo = new TestInfomImpl();
        /// <summary>
        /// Null while nothing is registered; each of these three callbacks decides its command's
        /// CanExecute and is replaced, not chained, by a later registration.
        /// </summary>
        private Action _abortSessionCallback = null;
        private Action _skipTestCallback = null;
        private Action _showHelpCallback = null;
        #endregion

        public TestController(IViewsController viewsController)
        {
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
            _abortSessionCommand = new Command(AbortSession, CanAbortSession);
            _skipTestCommand = new Command(SkipTest, CanSkipTest);
            _showHelpCommand = new Command(ShowHelp, CanShowHelp);
        }

        #region Implementation of ITestController

        /// <summary>
        /// Keeps the ActiveTest set by CreateTestScreen and flips only the running flag; called
        /// before any screen is created, ActiveTest stays null.
        /// </summary>
        public void SetContentTestRunning()
        {
            _testInfo.Update(_testInfo.ActiveTest, true);
        }

        public void SetContentNoTestRunning()
        {
            _testInfo.Update(_testInfo.ActiveTest, false);
        }

        public ITestInfo TestInfo
        {
            get { return _testInfo; }
        }

        /// <summary>
        /// Records the test as active but not yet running before asking the views controller to
        /// show it, so ITestInfo already holds the new test when ShowView runs. Disposing the
        /// returned token sets ActiveTest to null and the running flag to false, and doing so after
        /// a later CreateTestScreen call clears that newer test too.
        /// </summary>
        public IDisposable CreateTestScreen<TWizard>(ViewType test, IWizard<TWizard> wizard)
            where TWizard : IWizard<TWizard>
        {
            var disposable = new DelegateDisposable(ResetTest);
            _testInfo.Update(test, false);
            _abortSessionCommand.RaiseCanExecuteChanged();
            _viewsController.ShowView(test, wizard);

            return disposable;
        }

        #endregion

        #region ITestControllerManagement Members

        public ICommand AbortSessionCommand
        {
            get { return _abortSessionCommand; }
        }

        public ICommand SkipTestCommand
        {
            get { return _skipTestCommand; }
        }

        public ICommand ShowHelpCommand
        {
            get { return _showHelpCommand; }
        }

        #endregion

        /// <summary>
        /// Registering replaces any earlier abort callback. The token's disposal sets the callback
        /// to null instead of restoring the previous one: with registrations A then B, disposing
        /// A's token also disables the command that B enabled.
        /// </summary>
        public IDisposable RegisterAbortSessionCallback(Action abortSessionCallback)
        {
            Guard.ArgumentNotNull(abortSessionCallback, "abortSessionCallback");

            UpdateAbortSessionCommand(abortSessionCallback);

            var disposable = new DelegateDisposable(() => UpdateAbortSessionCommand(null));
            return disposable;
        }

        public IDisposable RegisterSkipTestCallback(Action skipTestCallback)
        {
            Guard.ArgumentNotNull(skipTestCallback, "skipTestCallback");

            UpdateSkipTestCommand(skipTestCallback);

            var disposable = new DelegateDisposable(() => UpdateSkipTestCommand(null));
            return disposable;
        }

        public IDisposable RegisterShowHelpCallback(Action showHelpCallback)
        {
            Guard.ArgumentNotNull(showHelpCallback, "showHelpCallback");

            UpdateShowHelpCommand(showHelpCallback);

            var disposable = new DelegateDisposable(() => UpdateShowHelpCommand(null));
            return disposable;
        }

        /// <summary>
        /// The parameter is ignored; enabled state depends only on whether a callback is stored,
        /// and RaiseCanExecuteChanged in the Update methods makes bound controls re-query it.
        /// </summary>
        private bool CanAbortSession(object param)
        {
            if (_abortSessionCallback == null) return false;

            return true;
        }

        /// <summary>
        /// Re-checks the callback because ICommand.Execute can be called without a prior CanExecute
        /// check, so executing with nothing registered does nothing.
        /// </summary>
        private void AbortSession(object param)
        {
            if (!CanAbortSession(param)) return;

            _abortSessionCallback();
        }

        private void UpdateAbortSessionCommand(Action abortSessionCallback)
        {
            _abortSessionCallback = abortSessionCallback;
            _abortSessionCommand.RaiseCanExecuteChanged();
        }

        private bool CanSkipTest(object param)
        {
            if (_skipTestCallback == null) return false;

            return true;
        }

        private void SkipTest(object param)
        {
            if (!CanSkipTest(param)) return;

            _skipTestCallback();
        }

        private bool CanShowHelp(object param)
        {
            if (_showHelpCallback == null) return false;

            return true;
        }

        private void ShowHelp(object param)
        {
            if (!CanShowHelp(param)) return;

            _showHelpCallback();
        }

        private void UpdateSkipTestCommand(Action skipTestCallback)
        {
            _skipTestCallback = skipTestCallback;
            _skipTestCommand.RaiseCanExecuteChanged();
        }

        private void UpdateShowHelpCommand(Action showHelpCallback)
        {
            _showHelpCallback = showHelpCallback;
            _showHelpCommand.RaiseCanExecuteChanged();
        }

        private void ResetTest()
        {
            _testInfo.Update(null, false);

            _abortSessionCommand.RaiseCanExecuteChanged();
        }

        #region Nested Types

        /// <summary>
        /// Holds ActiveTest and IsTestOrTrainingRunning together; Update writes both through
        /// ChangeAndNotify, ActiveTest first, passing the PropertyChanged event and the matching
        /// property name for each.
        /// </summary>
        private class TestInfomImpl : ITestInfo
        {
            #region -- Fields

            private ViewType? _testType;
            private bool _isTestOrTrainingRunning;
            #endregion

            #region Implementation of ITestInfo

            public ViewType? ActiveTest
            {
                get { return _testType; }
            }

            public bool IsTestOrTrainingRunning
            {
                get { return _isTestOrTrainingRunning; }
            }

            public void Update(ViewType? testType, bool isTestOrTrainingRunning)
            {
                PropertyChanged.ChangeAndNotify(ref _testType, testType, this, "ActiveTest");
                PropertyChanged.ChangeAndNotify(ref _isTestOrTrainingRunning, isTestOrTrainingRunning, this, "IsTestOrTrainingRunning");
            }

            #endregion

            #region Implementation of INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion
        }
        #endregion
    }
}
