/*
 * Gives a remote interface a read-only view of a distinction sequence: whether it runs, whether it
 * is training, whether a sound plays, whether an answer is due and whether repeat is allowed. It
 * also holds separate correct and wrong flags, the actual item index, the progress, the engine
 * stage as text and the items. The view is observable and validatable.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
	using System.Collections.Generic;
	using System.ComponentModel;

	using Norlebex.PhonemeTest.Library.Presentation.Common;

	/// <summary>
	/// This contains all required information about the distinction state.
	/// </summary>
	public interface IDistinctionStateSettings : IValidatable, INotifyPropertyChanged
	{
		bool IsSequenceRunning { get; }

		bool IsTraining { get; }

		IEnumerable<IRemoteInterfaceDistinctionItem> DistinctionItems { get; }

		int ActualItem { get; }

		bool IsSoundPlaying { get; }

		bool IsUserAnswerRequired { get; }

		bool IsCorrectAnswer { get; }

		bool IsWrongAnswer { get; }

		bool IsRepeatEnabled { get; }

		int Progress { get; }

		string DistinctionEngineStage { get; }
	}
}
