/*
 * Supplies the parameter reader and writer that fit the current running mode.
 */
namespace Norlebex.Installation.Actions.Common.Internal
{
    public interface IReaderWriterFactory
    {
        IInputParameterReader CreateReader(RunningMode currentRunningMode);

        IOutputParameterWriter CreateWriter(RunningMode currentRunningMode);
    }
}
