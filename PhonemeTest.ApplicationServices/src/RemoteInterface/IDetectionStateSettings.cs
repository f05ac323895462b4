/*
 * Gives a remote interface a read-only view of a detection sequence: whether it runs, whether a
 * sound plays, whether an answer is due and whether repeat is allowed. It also holds the progress,
 * the engine stage as text and the detection items. The view is observable and validatable.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using System.Collections.Generic;
	using System.ComponentModel;

	using Norlebex.PhonemeTest.Library.Presentation.Common;

	public interface IDetectionStateSettings : IValidatable, INotifyPropertyChanged
	{
		bool IsSequenceRunning { get; }

		IEnumerable<IRemoteInterfaceDetectionItem> DetectionItems { get; }

		bool IsSoundPlaying { get; }

		bool IsUserAnswerRequired { get; }

		bool IsRepeatEnabled { get; }

		int Progress { get; }

		string DetectionEngineStage { get; }
	}
}
