/*
 * Maps the running mode to a concrete reader and writer. Immediate mode reads and writes session
 * properties. Deferred mode reads custom action data and only logs errors for non-null outputs,
 * since deferred actions cannot set properties. Each call creates a new instance, and any other
 * mode value throws.
 */
using System;

namespace Norlebex.Installation.Actions.Common.Internal
{
    internal class ReaderWriterFactory :IReaderWriterFactory
    {
        public IInputParameterReader CreateReader(RunningMode currentRunningMode)
        {
            switch (currentRunningMode)
            {
                case RunningMode.Immediate:
                    return new ImmediateInputParameterReader();
                case RunningMode.Deferred:
                    return new DeferredInputParameterReader();
                default:
                    throw new ArgumentOutOfRangeException("currentRunningMode");
            }
        }

        public IOutputParameterWriter CreateWriter(RunningMode currentRunningMode)
        {
            switch (currentRunningMode)
            {
                case RunningMode.Immediate:
                    return new ImmediateOutputParameterWriter();
                case RunningMode.Deferred:
                    return new DeferredOutputParameterWriter();
                default:
                    throw new ArgumentOutOfRangeException("currentRunningMode");
            }
        }
    }
}
