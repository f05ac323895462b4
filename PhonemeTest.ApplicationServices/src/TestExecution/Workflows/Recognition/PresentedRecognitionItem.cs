/*
 * Holds one presented logatome, its level and the optional answer, all immutable. An answer counts
 * as correct when it and the presented logatome reduce to the same base logatome through
 * GetBaseLogatome.
 */
using System;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Recognition
{
    public sealed class PresentedRecognitionItem : IPresentedRecognitionItem
    {
        public PresentedRecognitionItem(LogatomeType logatome, int level, LogatomeType? logatomeAnswer)
        {
            Logatome = logatome;
            Level = level;
            LogatomeAnswer = logatomeAnswer;
        }

        public LogatomeType Logatome { get; private set; }
        public int Level { get; private set; }
        public LogatomeType? LogatomeAnswer { get; private set; }

        /// <summary>
        /// False when there is no answer; otherwise it compares only the base forms, so variants of
        /// the same base logatome count as correct.
        /// </summary>
        public bool IsCorrectAnswer
        {
            get
            {
                return LogatomeAnswer != null &&
                       LogatomeAnswer.Value.GetBaseLogatome().Equals(Logatome.GetBaseLogatome());
            }
        }
    }
}
