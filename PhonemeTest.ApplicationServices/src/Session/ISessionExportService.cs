namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
	using Norlebex.Core.Presentation.Commands;

	/// <summary>
	/// Defines the interface of the session export service.
	/// </summary>
	public interface ISessionExportService
	{
		/// <summary>
		/// Gets the command for exporting the <see cref="Norlebex.PhonemeTest.ApplicationServices.Session.ISessionManagementService.CurrentSession">current session</see>.
		/// </summary>
		ICommand<string> ExportSessionCommand { get; }

		/// <summary>
		/// Exports the <see cref="Norlebex.PhonemeTest.ApplicationServices.Session.ISessionManagementService.CurrentSession">current session</see>.
		/// </summary>
		void ExportSession();
	}
}
