/*
 * Settable overview state for the recognition test. On top of IOverviewInfo it adds the contained
 * and not-contained logatome collections, an int time estimate and a short-test start flag, and
 * each of these can be replaced as a whole.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain.Configuration.Recognition;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public interface IRecognitionOverviewInfo  : IOverviewInfo, INotifyPropertyChanged
    {
        ObservableCollection<IRecognitionLogatomeInfo> RecognitionLogatomes {
            get;
            set;
        }

        ObservableCollection<IRecognitionLogatomeInfo> RecognitionNotContainedLogatomes
        {
            get;
            set;
        }

        int RecognitionTimeExpenseEstimate {
            get;
            set;
        }
        bool StartInShortTestMode {
            get;
            set;
        }
    }
}
