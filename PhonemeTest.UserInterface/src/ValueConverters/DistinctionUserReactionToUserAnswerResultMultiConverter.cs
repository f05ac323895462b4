/*
 * Decides whether one distinction button falls into the answer category set in CompareResult, and
 * returns that as a bool for a binding. The button type, the user's reaction and a bool flag are
 * bound together. The button counts as correct if it was the expected one, as wrong if it was the
 * chosen one, and as None otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    public class DistinctionUserReactionToUserAnswerResultMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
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
            // A wrong type in any slot, or a false flag, classifies the button as None. In that
            // case only a converter whose CompareResult is None returns true.
            if (!(values[0] is DistinctionButtonType) || !(values[1] is DistinctionUserReactionResult) || !(values[2] is bool) || (bool)values[2] == false)
            {
                return UserAnswerResult.None == CompareResult;
            }
            var expected = (DistinctionButtonType)values[0];
            var reaction = (DistinctionUserReactionResult)values[1];
            // Expected is checked before Chosen, so a button that was both expected and chosen
            // counts as a correct answer.
            if (expected == reaction.Expected)
            {
                return UserAnswerResult.CorrectAnswer == CompareResult;
            }
            if (expected == reaction.Chosen)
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
