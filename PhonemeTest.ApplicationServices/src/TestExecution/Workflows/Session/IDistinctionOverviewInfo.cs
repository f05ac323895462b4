/*
 * Settable overview state for the distinction test, adding the distinction sequence templates and
 * an int time estimate to the shared IOverviewInfo flags.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Norlebex.PhonemeTest.Domain.Configuration.Distinction;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public interface IDistinctionOverviewInfo  : IOverviewInfo, INotifyPropertyChanged
    {
                ObservableCollection<IDistinctionSequenceTemplate> DistinctionSequences { get; set; }

                        int DistinctionTimeExpenseEstimate { get; set; }
    }
}
