/*
 * Keeps the current patient's fitting and audiogram groups in two observable collections, each
 * wrapped in a collection view that is exposed to callers. A change of current patient rebuilds
 * both lists at once through Update. Repository Changed events instead go through the dispatcher
 * to ScheduleUpdate, which starts a task that waits one second and then dispatches Update. The
 * _updateScheduled flag makes further changes during that wait return early, so a burst of changes
 * leads to one rebuild; Update clears the flag again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Norlebex.Core;
using Norlebex.Core.Collections;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.Core.Presentation.Threading;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Fitting;
using Norlebex.PhonemeTest.ApplicationServices.Patient;
using System.Threading.Tasks;
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.Fitting
{
    /// <summary>
    /// Collects all fitting and audiogram groups of the current patient
    /// </summary>
    public class FittingManagementService : IFittingManagementService
    {
        /// <summary>
        /// Delay before a scheduled rebuild; the waiting task blocks its thread for this long.
        /// </summary>
        private static readonly TimeSpan UpdateTimeout = TimeSpan.FromMilliseconds(1000);

        private readonly IFittingRepository _fittingRepository;
        private readonly IAudiogramRepository _audiogramRepository;
        private readonly IPatientManagementService _patientManagementService;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Shared by both repository Changed handlers in their DispatchActionOnce calls.
        /// </summary>
        private readonly DispatchRecord _dispatchRecord = new DispatchRecord();

        private readonly ObservableCollection<IFittingGroup> _fittingGroups;
        private readonly ListCollectionView<IFittingGroup> _fittingGroupsCollection;

        private readonly ObservableCollection<IAudiogramGroup> _audiogramGroups;
        private readonly ListCollectionView<IAudiogramGroup> _audiogramGroupsCollection;

        /// <summary>
        /// True from ScheduleUpdate until the next Update, whichever path calls Update.
        /// </summary>
        private bool _updateScheduled;

        /// <summary>
        /// Initializes a new instance of the <see cref="FittingManagementService"/> class.
        /// </summary>
        public FittingManagementService(IFittingRepository fittingRepository, IAudiogramRepository audiogramRepository, IPatientManagementService patientManagementService, IDispatcher dispatcher)
        {
            _fittingRepository = Guard.ArgumentNotNull(fittingRepository, "fittingRepository");
            _audiogramRepository = Guard.ArgumentNotNull(audiogramRepository, "audiogramRepository");
            _patientManagementService = Guard.ArgumentNotNull(patientManagementService, "patientManagementService");
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");

            _fittingGroups = new ObservableCollection<IFittingGroup>();
            _fittingGroupsCollection = new ListCollectionView<IFittingGroup>(_fittingGroups);

            _audiogramGroups = new ObservableCollection<IAudiogramGroup>();
            _audiogramGroupsCollection = new ListCollectionView<IAudiogramGroup>(_audiogramGroups);
            // Patient changes rebuild immediately, without the delay used for repository changes.
            _patientManagementService.CurrentPatientChanged += (sender, args) => Update();
            _fittingRepository.Changed += (sender, args) => _dispatcher.DispatchActionOnce(_dispatchRecord, DispatchReason.DataChange, ScheduleUpdate);
            _audiogramRepository.Changed += (sender, args) => _dispatcher.DispatchActionOnce(_dispatchRecord, DispatchReason.DataChange, ScheduleUpdate);
        }

        /// <summary>
        /// Gets the fitting groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public ICollectionView<IFittingGroup> FittingGroups
        {
            get { return _fittingGroupsCollection; }
        }

        /// <summary>
        /// Gets the audiogram groups.
        /// </summary>
        /// <value>
        /// The audiogram groups.
        /// </value>
        public ICollectionView<IAudiogramGroup> AudiogramGroups
        {
            get { return _audiogramGroupsCollection; }
        }

        private void ScheduleUpdate()
        {
            // A rebuild is already pending, so this change will be picked up when it runs.
            if (_updateScheduled)
            {
                return;
            }
            _updateScheduled = true;
            Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(UpdateTimeout);
                    // Update is dispatched rather than called directly from the task, since it
                    // changes the collections behind the exposed views.
                    _dispatcher.DispatchAction(DispatchReason.DataChange, Update);
                });
        }

        private void Update()
        {
            _updateScheduled = false;
            // Both lists are cleared first, so with no current patient they stay empty and neither
            // view's Current is assigned.
            _fittingGroups.Clear();
            _audiogramGroups.Clear();
            if (null == _patientManagementService.CurrentPatient)
            {
                return;
            }
            // Groups are added in descending Group order. For example, Group values 1, 3, 2 are
            // listed as 3, 2, 1, and the group with 3 becomes Current. An empty result sets
            // Current to null.
            _fittingRepository.FindAll(_patientManagementService.CurrentPatient.Id)
                            .OrderByDescending(group => group.Group)
                            .Foreach(group => _fittingGroups.Add(group));
            _fittingGroupsCollection.Current = _fittingGroups.FirstOrDefault();
            
            _audiogramRepository.FindAll(_patientManagementService.CurrentPatient.Id)
                            .OrderByDescending(group => group.Group)
                            .Foreach(group => _audiogramGroups.Add(group));
            _audiogramGroupsCollection.Current = _audiogramGroups.FirstOrDefault();
        }
    }
}
