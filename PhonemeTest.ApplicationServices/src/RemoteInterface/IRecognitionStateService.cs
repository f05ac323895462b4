/*
 * Drives a recognition test from a remote interface: it starts training or the test, repeats,
 * cancels, and reports the logatome type the user chose. The resulting state is read through the
 * inherited Settings.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.ApplicationServices.Common;
	using Norlebex.PhonemeTest.Domain;

	/// <summary>
	/// This service manages the recognition state.
	/// </summary>
	public interface IRecognitionStateService : ISettingsService<IRecognitionStateSettings>
	{
		void ReportUserReaction(LogatomeType logatomeType);

		void StartTraining();

		void StartTest();

		void Repeat();

		void Cancel();
	}
}
