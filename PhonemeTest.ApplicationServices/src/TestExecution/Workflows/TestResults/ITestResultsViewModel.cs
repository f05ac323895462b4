/*
 * Defines the test results view model. It offers a typed collection view over the test results
 * with a current result, and commands to finish, print in a given culture and show a confusion
 * matrix. Two select commands each take a result, and their selections are exposed read-only as
 * the first and second result for comparison. It also provides threshold levels, a translation
 * manager and a settable expander flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.Library.Presentation.Controls.Graph.Custom;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.TestResults
{
    public interface ITestResultsViewModel : INotifyPropertyChanged
    {
                ICollectionView<ITestResultInfo> TestResults { get; }

                        ITestResultInfo CurrentTestResult { get; }

                        ITranslationManager TranslationManager { get; }

                ICommand FinishCommand { get; }

                Norlebex.Core.Presentation.Commands.ICommand<CultureInfo> PrintCommand { get; }

                ICommand ShowConfusionMatrixCommand { get; }
        
        ICommand<ITestResultInfo> SelectFirstSessionCommand { get; }

        ICommand<ITestResultInfo> SelectSecondSessionCommand { get; }

        ICommand OpenListForCompareCommand { get; }

        ITestResultInfo SelectedFirstTestResult { get; }

        ITestResultInfo SelectedSecondTestResult { get; }

                bool IsExpanderSessionsExpanded { get; set; }

                /// <summary>
                /// Exposed as IEnumerable, so callers get no count or index access through this
                /// property.
                /// </summary>
                IEnumerable<ThresholdLevel> ThresholdLevels { get; }
    }
}
