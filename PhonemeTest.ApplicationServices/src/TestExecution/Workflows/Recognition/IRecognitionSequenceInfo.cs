/*
 * Holds the observable state of one recognition sequence: the recognition itself, the current user
 * reaction, the playing and reaction-required flags, and the two completion flags. State changes
 * go through the Update methods, each of which returns a bool. INotifyPropertyChanged lets bound
 * views follow these changes.
 */
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition
{
    public interface IRecognitionSequenceInfo : INotifyPropertyChanged
    {
                        IRecognition Recognition { get; }

                RecognitionUserReactionResult CurrentUserReaction { get; }

                bool IsStimulusPlaying { get; }

                /// <summary>
                /// The only property with a setter on this interface.
                /// </summary>
                bool ShowPlayingIndicator { get; set; }

                bool IsUserReactionRequired { get; }

                bool IsCompletedShort { get; }

                bool IsCompletedExact { get; }

                bool Update(bool isCompletedShort, bool isCompletedExact);

                bool UpdateUserReaction(RecognitionUserReactionResult recognitionUserReactionResult);

                bool UpdateIsStimulusPlaying(bool isStimulusPlaying);

                bool UpdateIsUserReactionRequired(bool isUserReactionRequired);
    }
}
