using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.Core.Presentation.ValueConverters;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.PhonemeTest.Domain;
using Norlebex.PhonemeTest.Domain.Configuration;
using Norlebex.PhonemeTest.Domain.Execution.Recognition;
using Norlebex.PhonemeTest.Library.Presentation.Localization;

namespace Norlebex.PhonemeTest.UserInterface.Reporting.ConfusionMatrix
{
    /// <summary>
    /// Converts a collection of recognition trials into a list of rows
    /// of consonant test items.
    /// </summary>
    public class TestResultToCellConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Converts a set of values into a value.
        /// </summary>
        /// <param name="values">The values produced by the binding targets. For more information about how IMultiValueConverter methods are invoked with data binding, see the Remarks section.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The multi-binding must supply the test result first and the translation context
            // second.
            var testResult = values[0] as ITestResultInfo;
            var translationContext = values[1] as ITranslationContext;
            // Returning null leaves the grid empty when there is no result, no recognition
            // sequence or no translation context.
            if( testResult == null || !testResult.RecognitionSequenceInfos.Any() || translationContext == null )
            {
                return null;
            }

            // Only the first recognition sequence is reported. Any further sequences are ignored.
            var recognition = testResult.RecognitionSequenceInfos.First().Recognition;
            var rows = new List<List<BaseCell>>();
            // The header row always comes first. It has one corner cell plus one cell per column
            // type, the same count as every data row.
            var headerRow = CreateHeaderRow( recognition, translationContext );
            rows.Add( headerRow );

            var presentedLogatomeTypes = GetPresentedLogatomeTypes( recognition );
            foreach( var presentedLogatome in presentedLogatomeTypes )
            {
                var  row = CreateRow( translationContext, presentedLogatome, recognition );
                rows.Add( row );
            }

            return rows;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The types to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A collection of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Generates the header row in the result grid.
        /// </summary>
        /// <param name="translationContext">The translation context to use.</param>
        /// <param name="recognition">The recognition for which the report is being generated.</param>
        /// <returns>Elements to be used as result grid header row.</returns>
        private static List<BaseCell> CreateHeaderRow( IRecognition recognition, ITranslationContext translationContext )
        {
            // The corner cell sits above the row labels so the column headings line up with the
            // counts.
            var headerRow = new List<BaseCell> {new TopLeftCell()};

            var baseLogatomes = GetBaseLogatomeTypes( recognition );
            foreach( var baseLogatome in baseLogatomes )
            {
                headerRow.Add( new LeftCell { Text = translationContext.TranslateEnum( baseLogatome )} );
            }

            return headerRow;
        }

        /// <summary>
        /// Generates a row with the content cells.
        /// </summary>
        /// <param name="translationContext">The translation context to use.</param>
        /// <param name="presentedLogatome">The presented logatome type.</param>
        /// <param name="recognition">The recognition for which the report is being created.</param>
        /// <returns>Elements to be used as result grid trial row.</returns>
        private static List<BaseCell> CreateRow( ITranslationContext translationContext, LogatomeType presentedLogatome, IRecognition recognition )
        {
            // This uses the same column list as the header, so each count lands under its own
            // heading.
            var baseLogatomes = GetBaseLogatomeTypes( recognition );
            var presentedLogatomeText = translationContext.TranslateEnum( presentedLogatome );
            // Parentheses are stripped first. If a space follows the first character, the text
            // before the space is kept plus the one character after it. For example, "x (yz)"
            // becomes "x yz", the space is at index 1, Substring(0, 3) gives "x y", and the result
            // is "xy". A leading space is left as is.
            presentedLogatomeText = presentedLogatomeText.Replace("(", "");
            presentedLogatomeText = presentedLogatomeText.Replace(")", "");
            var indexOfSpace = presentedLogatomeText.IndexOf(" ", StringComparison.Ordinal);
            if (indexOfSpace > 0)
                presentedLogatomeText = presentedLogatomeText.Substring(0, indexOfSpace + 2).Replace(" ", "");
            
            var row = new List<BaseCell> { new LeftCell { Text = presentedLogatomeText} };

            foreach( var recognizedLogatome in baseLogatomes)
            {
                // These are the trials presented with this row's type. Trials with no reaction
                // count in no column, so a row total can be smaller than the number of trials.
                var trials = recognition.TestSequence.GetTrials( true, false, presentedLogatome );
                var respondedTrials = trials.Where( x => x.UserReaction != null );

                var count = respondedTrials.Count( item => item.UserReaction != null && item.UserReaction.LogatomeType == recognizedLogatome );

                // A cell is correct when the column matches the presented type's base logatome, so
                // variants count as correct for their base. A zero count is always an empty cell,
                // whatever the column.
                if( presentedLogatome.GetBaseLogatome() != recognizedLogatome && count > 0 )
                {
                    row.Add(new ProblemCell() { Text = CountToText(count) });
                }
                else if( presentedLogatome.GetBaseLogatome() == recognizedLogatome && count > 0 )
                {
                    row.Add(new CorrectCell() { Text = CountToText(count) });
                }
                else
                {
                    row.Add(new EmptyCell() { Text = CountToText(0) });
                }
            }
            return row;
        }

        /// <summary>
        /// Gets sorted logatome types presented during the test.
        /// </summary>
        /// <param name="recognition">The recognition in question.</param>
        /// <returns>List of sorted presented logatome types.</returns>
        private static IEnumerable<LogatomeType> GetPresentedLogatomeTypes( IRecognition recognition )
        {
            // Rows come from items actually presented, each type once, in frequency order.
            var types = recognition.TestSequence.RecognitionItems.Select( x => x.LogatomeType ).Distinct().ToList();

            // Types are compared by their position in LogatomeFrequencyOrder, matched by name.
            // Every name must exist there, or Enum.Parse throws ArgumentException.
            types.Sort((x, y) => ((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), x.ToString())).CompareTo((LogatomeTypeExtensions.LogatomeFrequencyOrder)Enum.Parse(typeof(LogatomeTypeExtensions.LogatomeFrequencyOrder), y.ToString())));   // Sort the list

            return types;
        }

        /// <summary>
        /// Gets sorted logatome types recognized by the subject during the test.
        /// </summary>
        /// <param name="recognition">The recognition in question.</param>
        /// <returns>List of sorted recognized logatome types.</returns>
        private static IEnumerable<LogatomeType> GetBaseLogatomeTypes( IRecognition recognition )
        {
            // Columns come from the response logatomes, not from the presented items. So the grid
            // need not be square.
            var types = recognition.TestSequence.RecognitionLogatomes.Select( x => x.LogatomeType ).Distinct().ToList();
            types.Sort( ( x, y ) => ( ( LogatomeTypeExtensions.LogatomeFrequencyOrder ) Enum.Parse( typeof( LogatomeTypeExtensions.LogatomeFrequencyOrder ), x.ToString() ) ).CompareTo( ( LogatomeTypeExtensions.LogatomeFrequencyOrder ) Enum.Parse( typeof( LogatomeTypeExtensions.LogatomeFrequencyOrder ), y.ToString() ) ) );   // Sort the list
            // Other is appended after sorting, so it is always the last column.
            types.Add( LogatomeType.Other ); // Explicitly add other categoruy, since not all recognition items fall into one of the definded categories
            return types;
        }


        /// <summary>
        /// Create a text to the given counter.
        /// </summary>
        /// <param name="count">The count to be converted into a text</param>
        /// <returns>The text represented by the counter.</returns>
        private static string CountToText( int count )
        {
            // Zero shows as a blank cell. Nonzero counts are formatted independently of the report
            // culture.
            return count == 0 ? string.Empty : count.ToInvariantString();
        }
    }
}
