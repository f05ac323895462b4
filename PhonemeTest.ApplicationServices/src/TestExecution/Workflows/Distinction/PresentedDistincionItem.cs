/*
 * Plain data for one presented distinction item: the phoneme, its level and position, whether the
 * answer was correct, and a nullable answered position.
 */
using Norlebex.PhonemeTest.ApplicationServices.Common;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction
{
    public class PresentedDistincionItem : IPresentedDistincionItem
    {
        public PhonemeType Phoneme { get; set; }
        public int Level { get; set; }
        public int Position { get; set; }
        public bool IsCorrectAnswer { get; set; }
        public int? PositionAnswer { get; set; }
    }
}
