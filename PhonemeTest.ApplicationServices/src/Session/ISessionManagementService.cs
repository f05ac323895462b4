namespace Norlebex.PhonemeTest.ApplicationServices.Session
{
	using System;
	using System.Collections.ObjectModel;

	using Norlebex.Core;
	using Norlebex.Core.Presentation.Commands;
	using Norlebex.PhonemeTest.Domain.Session;

	/// <summary>
	/// Defines the interface of the Session Management Service.
	/// </summary>
	public interface ISessionManagementService
	{
		/// <summary>
		/// This is raised whenever the current session changes.
		/// </summary>
		event EventHandler<EventArgs<ISessionEnvelope>> CurrentSessionChanged;

		/// <summary>
		/// Gets the <see cref="ObservableCollection{T}">sessions</see>.
		/// </summary>
		ObservableCollection<ISessionEnvelope> Sessions { get; }

		/// <summary>
		/// Gets the command for deleting a session.
		/// </summary>
		ICommand<ISessionEnvelope> DeleteSessionCommand { get; }

		/// <summary>
		/// Gets the command for exporting a session.
		/// </summary>
		ICommand<ISessionEnvelope> ExportSessionCommand { get; }

		/// <summary>
		/// Gets the current session.
		/// </summary>
		ISessionEnvelope CurrentSession { get; set; }

		/// <summary>
		/// Gets the command for creating a session.
		/// </summary>
		Command CreateAndStartSessionCommand { get; }

		/// <summary>
		/// Deletes the specified session.
		/// </summary>
		/// <param name="sessionEnvelope">The session which should be deleted.</param>
		void DeleteSession(ISessionEnvelope sessionEnvelope);

		/// <summary>
		/// Opens a session.
		/// </summary>
		/// <param name="filePath">The path of the file from which to open the session.</param>
		/// <returns>The opened session.</returns>
		ISession OpenSession(string filePath);

		/// <summary>
		/// Saves the specified session.
		/// </summary>
		/// <param name="session">The session to save.</param>
		/// <param name="filePath">The path of the file where to save the session.</param>
		void SaveSession(ISession session, string filePath);

		/// <summary>
		/// Saves the current session.
		/// </summary>
		void SaveSession();

		/// <summary>
		/// Creates a session object and defines them as current session.
		/// </summary>
		void CreateAndActivateSession();

		/// <summary>
		/// Exports the specified session.
		/// </summary>
		/// <param name="session">The session which should be exported.</param>
		/// <param name="filePath">The path of the file where to write the result.</param>
		void ExportSession(ISessionEnvelope session, string filePath);
	}
}
