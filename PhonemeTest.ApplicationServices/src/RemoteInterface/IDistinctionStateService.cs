/*
 * Drives a distinction test from a remote interface: it starts training or the test, repeats,
 * cancels, and reports the distinction button the user pressed. The resulting state is read
 * through the inherited Settings.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.ApplicationServices.Common;
	using Norlebex.PhonemeTest.Domain;

	/// <summary>
	/// This service manages the distinction state.
	/// </summary>
	public interface IDistinctionStateService : ISettingsService<IDistinctionStateSettings>
	{
		void ReportUserReaction(DistinctionButtonType distinctionButtonType);

		void StartTraining();

		void StartTest();

		void Repeat();

		void Cancel();
	}
}
