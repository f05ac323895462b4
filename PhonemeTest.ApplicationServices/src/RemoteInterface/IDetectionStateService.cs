/*
 * Drives a detection test from a remote interface: it starts the test, repeats, cancels, and
 * reports which detection button the user pressed. The resulting state is read through the
 * inherited Settings.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using Norlebex.PhonemeTest.ApplicationServices.Common;
	using Norlebex.PhonemeTest.Domain;

	/// <summary>
	/// This service manages the detection state.
	/// </summary>
	public interface IDetectionStateService : ISettingsService<IDetectionStateSettings>
	{
		void ReportUserReaction(DetectionButtonType detectionButton);

		void Repeat();

		void StartTest();

		void Cancel();
	}
}
