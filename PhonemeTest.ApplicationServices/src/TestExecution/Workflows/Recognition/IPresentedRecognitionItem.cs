/*
 * Exposes one presented recognition item read-only, with its logatome, level and answer.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition
{
    public interface IPresentedRecognitionItem
    {
                LogatomeType Logatome { get; }

                        int Level { get; }

                /// <summary>
                /// Nullable, so an item can carry no answer at all.
                /// </summary>
                LogatomeType? LogatomeAnswer { get; }

                        bool IsCorrectAnswer { get; }
    }
}
