/*
 * Settable overview state for the detection test. On top of IOverviewInfo it adds the accepted and
 * not-accepted phoneme lists, a skip flag, an int time estimate and a self-test start flag. Change
 * notification lets views follow edits.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain.Configuration;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public interface IDetectionOverviewInfo  : IOverviewInfo, INotifyPropertyChanged
    {
                ObservableCollection<IPhonemeInfo> DetectionPhonemes { get; set; }

                ObservableCollection<IPhonemeInfo> DetectionNotAcceptedPhonemes { get; set; }

                bool IsSkipTestAllowed { get; set; }

                        int DetectionTimeExpenseEstimate { get; set; }

                        bool StartInSelfTestMode { get; set; }
    }
}
