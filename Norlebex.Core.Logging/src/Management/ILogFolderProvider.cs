/*
 * Supplies the folder that LogWriterContainer hands to each writer registration.
 */
namespace Norlebex.Core.Logging.Management
{
	public interface ILogFolderProvider
	{
		string LogFolder { get; }
	}
}
