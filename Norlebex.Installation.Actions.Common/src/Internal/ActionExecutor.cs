/*
 * Runs one custom action type through a fixed pipeline: check the session's running mode against
 * the modes the action class declares, fill its input properties, call Execute, then write its
 * output properties back. The reader and writer come from the factory and match the captured
 * running mode. Each stage logs its exceptions and turns them into a failure result. The first
 * failing stage stops the pipeline, so the action never runs with unread inputs, and outputs are
 * written only when Execute returned without throwing.
 */
using System;
using System.Reflection;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal class ActionExecutor<TAction>
        where TAction : class, ICustomAction, new()
    {
        private static readonly Type ActionType;
        private static readonly RunningModes SupportedRunningModes;

        private readonly ISession _session;
        private readonly IReaderWriterFactory _readerWriterFactory;
        private readonly TAction _action;
        private readonly RunningMode _currentRunningMode;

        /// <summary>
        /// Runs once per closed generic type, so the attribute lookup is not repeated per
        /// execution; a class without the attribute is treated as supporting both modes.
        /// </summary>
        static ActionExecutor()
        {
            ActionType = typeof(TAction);
            var supportedModeAttribute = (SupportedCustomActionModesAttribute)Attribute.GetCustomAttribute(ActionType, typeof(SupportedCustomActionModesAttribute));
            if (supportedModeAttribute == null)
            {
                SupportedRunningModes = RunningModes.Both;
            }
            else
            {
                SupportedRunningModes = supportedModeAttribute.RunningModes;
            }
        }

        #region Public

        public ActionExecutor(ISession session, IReaderWriterFactory readerWriterFactory, TAction action)
        {
            _session = session.ArgumentNotNull("session");
            _readerWriterFactory = readerWriterFactory.ArgumentNotNull("readerWriterFactory");
            _action = action.ArgumentNotNull("action");

            // The mode is captured once, so the mode check and the choice of reader and writer all
            // see the same value.
            _currentRunningMode = _session.Mode;
        }

        public ActionExecutor(ISession session, IReaderWriterFactory readerWriterFactory)
            : this(session, readerWriterFactory, new TAction())
        {
        }

        public ActionResult Execute()
        {
            _session.DebugFormat("Begin custom action {0}", ActionType.Name);

            if (!IsCorrectRunningMode())
            {
                return ActionResult.Failure;
            }

            if (!ReadParameter())
            {
                return ActionResult.Failure;
            }

            ActionResult result;
            // An action that returns Failure still counts as executed here; only an exception
            // stops the pipeline. In that case its outputs are still written and its own result is
            // returned.
            if (!ExecuteAction(out result))
            {
                return ActionResult.Failure;
            }

            if (!WriteParameter())
            {
                return ActionResult.Failure;
            }

            _session.DebugFormat("End custom action {0}", ActionType.Name);
            // When every stage succeeds, the result is whatever the action returned, which need
            // not be Success.
            return result;
        }

        #endregion Public

        #region Private

        private bool ExecuteAction(out ActionResult result)
        {
            try
            {
                result = _action.Execute(_session);
            }
            catch (Exception exception)
            {
                _session.ErrorFormat("Failed to execute action {0}: {1}", ActionType.Name, exception);
                result = ActionResult.Failure;
                return false;
            }
            return true;
        }

        private bool IsCorrectRunningMode()
        {
            if (!_currentRunningMode.Matches(SupportedRunningModes))
            {
                _session.ErrorFormat("Running mode {0} not supported by this custom action {1}", _currentRunningMode, ActionType.Name);
                return false;
            }
            return true;
        }

        private bool ReadParameter()
        {
            IInputParameterReader reader = _readerWriterFactory.CreateReader(_currentRunningMode);
            try
            {
                _session.DebugFormat("Read input parameters of action {0}", ActionType.Name);
                // A false return means a required parameter was missing, and the reader has
                // already logged which one.
                if (!reader.ReadParameters(_action, _session))
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                _session.ErrorFormat("Failed to read input parameters of action {0}: {1}", ActionType.Name, exception);
                return false;
            }
            return true;
        }

        private bool WriteParameter()
        {
            _session.DebugFormat("Write output parameters of action {0}", ActionType.Name);

            IOutputParameterWriter writer = _readerWriterFactory.CreateWriter(_currentRunningMode);
            try
            {
                writer.WriteParameters(_action, _session);
            }
            catch (Exception exception)
            {
                _session.ErrorFormat("Failed to write output parameters of action {0}: {1}", ActionType.Name, exception);
                return false;
            }
            return true;
        }

        #endregion Private
    }
}
