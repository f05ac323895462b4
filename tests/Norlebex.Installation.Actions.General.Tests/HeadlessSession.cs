/*
 * Lets a test run any action the way the framework runs it and then read the outcome. Run builds a
 * session with the runner and uses reflection to get the framework's non-public ActionExecutor and
 * ReaderWriterFactory. It makes the executor for this session, calls Execute and keeps the
 * ActionResult. All other ISession members pass straight to a SessionWrapper over the same
 * session.
 */
using System;
using System.Reflection;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Internal;
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.Tests
{
    // Runs an action as ActionTableBase.ExecuteAction does (the framework's ActionExecutor with its
    // readers and writers, on the SessionWrapper over a runner-built session), except that a status
    // text is only logged: Status pumps WinForms, which needs an X display under Mono.
    internal sealed class HeadlessSession : ISession
    {
        /// <summary>
        /// The wrapper uses ResourceManagerMock, so messages and log text need no real resources.
        /// </summary>
        private readonly SessionWrapper _wrapper;

        private HeadlessSession(Session session)
        {
            // The raw session is kept so tests can read its properties and LogLines directly.
            Session = session;
            _wrapper = new SessionWrapper(new ResourceManagerMock(), session);
        }

        public Session Session { get; private set; }

        public static HeadlessSession Run<TAction>(params string[] arguments) where TAction : class, ICustomAction, new()
        {
            var session = new HeadlessSession(CustomActionRunner.Program.CreateSession(arguments));
            Assembly framework = typeof(ISession).Assembly;
            // The type is looked up by its name string because it is not public. The "`1" marks
            // its one type parameter, and that parameter is closed with TAction.
            Type executor = framework.GetType("Norlebex.Installation.Actions.Common.Internal.ActionExecutor`1").MakeGenericType(typeof(TAction));
            // The second argument true lets Activator use a non-public constructor.
            object factory = Activator.CreateInstance(framework.GetType("Norlebex.Installation.Actions.Common.Internal.ReaderWriterFactory"), true);
            // The executor gets this HeadlessSession as its ISession, so every status text the
            // action shows goes through the Status method below.
            object instance = Activator.CreateInstance(executor, BindingFlags.Instance | BindingFlags.Public, null, new[] { session, factory }, null);
            // Result is set before Run returns, so callers can read it on the returned session.
            session.Result = (ActionResult)executor.GetMethod("Execute").Invoke(instance, null);
            return session;
        }

        public ActionResult Result { get; private set; }

        public string this[string property]
        {
            // The indexer reads the raw session property and does not go through the wrapper.
            get { return Session[property]; }
        }

        public RunningMode Mode
        {
            get { return _wrapper.Mode; }
        }

        public void Status(LocalizationId localizationId)
        {
            // The status is written to the log as id and fallback text instead of being shown.
            _wrapper.InfoFormat("Status: {0} ({1})", localizationId.Id, localizationId.FallbackText);
        }

        public void ShowMessage(LocalizationId localizationId, MessageIconType iconType, params object[] arguments)
        {
            _wrapper.ShowMessage(localizationId, iconType, arguments);
        }

        public string GetSessionData(string key)
        {
            return _wrapper.GetSessionData(key);
        }

        public bool TryGetSessionData(string key, out string data)
        {
            return _wrapper.TryGetSessionData(key, out data);
        }

        public void SetSessionData(string key, string value)
        {
            _wrapper.SetSessionData(key, value);
        }

        public bool TryGetCustomActionData(string key, out string data)
        {
            return _wrapper.TryGetCustomActionData(key, out data);
        }

        public string GetCustomActionData(string key)
        {
            return _wrapper.GetCustomActionData(key);
        }

        public void DebugFormat(string format, params object[] args)
        {
            _wrapper.DebugFormat(format, args);
        }

        public void InfoFormat(string format, params object[] args)
        {
            _wrapper.InfoFormat(format, args);
        }

        public void WarnFormat(string format, params object[] args)
        {
            _wrapper.WarnFormat(format, args);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            _wrapper.ErrorFormat(format, args);
        }
    }
}
