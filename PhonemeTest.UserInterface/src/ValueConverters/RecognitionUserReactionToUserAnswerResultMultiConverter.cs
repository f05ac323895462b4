/*
 * Classifies one recognition choice, a logatome type, against the user's reaction, and returns
 * whether that class equals CompareResult. The logatome type, the reaction and a bool flag are
 * bound together. The choice counts as correct when it was expected, as wrong when it was chosen,
 * and as None otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    public class RecognitionUserReactionToUserAnswerResultMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        #region properties

        /// <summary>
        /// The property which indicates which compares should be done.
        /// </summary>
        public UserAnswerResult CompareResult { get; set; }

        #endregion

        #region implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3)
            {
                throw new ArgumentException("Converter expects two parameters.");
            }
            // A wrong type in any slot, or a false flag, maps the choice to None.
            if (!(values[0] is LogatomeType) || !(values[1] is RecognitionUserReactionResult) || !(values[2] is bool) || (bool)values[2] == false)
            {
                return UserAnswerResult.None == CompareResult;
            }
            var expected = (LogatomeType)values[0];
            var reaction = (RecognitionUserReactionResult)values[1];
            // A replay reaction is never scored, so only a converter with CompareResult None
            // returns true for it.
            if (reaction.IsReplay)
            {
                return UserAnswerResult.None == CompareResult;

            }
            // The null checks on Expected and Chosen mean a null side never matches. If a choice
            // matches both, the expected check wins and it counts as correct.
            if ((expected == reaction.Expected && reaction.Expected != null))
            {
                return UserAnswerResult.CorrectAnswer == CompareResult;
            }
            if ((expected == reaction.Chosen && reaction.Chosen != null))
            {
                return UserAnswerResult.WrongAnswer == CompareResult;
            }
            return UserAnswerResult.None == CompareResult;
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
