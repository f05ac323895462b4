/*
 * Base overview state shared by the detection, recognition and distinction overviews, holding two
 * settable flags.
 */
using System.ComponentModel;

namespace Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session
{
    public interface IOverviewInfo  : INotifyPropertyChanged
    {
                bool StartInTrainingMode { get; set; }

                bool IsTestCompleted { get; set; }
    }
}
