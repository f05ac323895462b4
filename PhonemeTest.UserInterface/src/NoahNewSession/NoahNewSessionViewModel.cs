/*
 * Starts a new test session from this view. It makes sure a current session exists, clones that
 * session's test conditions, and marks them aided or unaided. It then applies them to a newly
 * created session and starts it. Whether the session is aided is decided once, at construction,
 * from whether any fitting group exists. The fitting, audiogram and current test result properties
 * pass straight through to the injected services.
 */
using System.Collections.Generic;
using System.Linq;
using Norlebex.PhonemeTest.ApplicationServices.Fitting;
using Norlebex.PhonemeTest.ApplicationServices.Session;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution;
using Norlebex.Core;
using Norlebex.Core.Presentation.Collections;
using Norlebex.Core.Presentation.Commands;
using Norlebex.PhonemeTest.Domain.Audiogram;
using Norlebex.PhonemeTest.Domain.Execution.TestConditions;
using Norlebex.PhonemeTest.Domain.Fitting;

namespace Norlebex.PhonemeTest.UserInterface.NoahNewSession
{
    public class NoahNewSessionViewModel
    {
        private readonly ISessionManagementService _sessionManagementService;
        private readonly IFittingManagementService _fittingManagementService;
        private readonly ITestResultsService _testResultsService;
    
        /// <summary>
        /// All three services are required, and a null one fails its guard.
        /// </summary>
        public NoahNewSessionViewModel(ISessionManagementService sessionManagementService, IFittingManagementService fittingManagementService, ITestResultsService testResultsService)
        {
            _fittingManagementService = Guard.ArgumentNotNull(fittingManagementService, "fittingManagementService");
            _sessionManagementService = Guard.ArgumentNotNull(sessionManagementService, "sessionManagementService");
            _testResultsService = Guard.ArgumentNotNull(testResultsService, "testResultsService");
            
            StartCommand = new Command(StartCommandExecute);

            // Ensures a current session exists from construction on; IsAided is then set from
            // whether any fitting group is present and is not recomputed later by this class.
            Initialize();
            IsAided = FittingGroups.Any();
        }

        /// <summary>
        /// The command parameter is cast to a side collection of hearing instruments; a null
        /// parameter gives an empty hearing-aid name.
        /// </summary>
        private void StartCommandExecute(object obj)
        {
            Initialize();
            // The conditions are cloned from the session that is current now, before
            // CreateAndActivateSession replaces it, so the new session starts from the previous
            // conditions.
            var testConditions = (ITestConditions)_sessionManagementService.CurrentSession.Session.TestConditions.Clone();
            if (IsAided)
            {
                testConditions.IsAided = true;
                testConditions.HearingAid = GetHearingInstrumentTypeName((ISideCollection<IHearingInstrument>)obj);
            }
            else
            {
                testConditions.IsAided = false;
                testConditions.HearingAid = "";
            }
            // A missing Settings value is stored as an empty string rather than null.
            if (testConditions.Settings == null)
            {
                testConditions.Settings = "";
            }
            // The order matters: create and activate first, then apply the conditions to the new
            // current session, then run the start command.
            _sessionManagementService.CreateAndActivateSession();
            _sessionManagementService.CurrentSession.Session.SetTestConditions(testConditions);
            _sessionManagementService.CreateAndStartSessionCommand.Execute(null);
        }
        
        private void Initialize()
        {
            if (_sessionManagementService.CurrentSession == null)
            {
                _sessionManagementService.CreateAndActivateSession();
            }
        }
        
        /// <summary>
        /// Joins the instrument type names with " - " in enumeration order: two instruments of
        /// types A and B give "A - B", and an empty collection gives an empty string.
        /// </summary>
        private string GetHearingInstrumentTypeName(IEnumerable<IHearingInstrument> instruments)
        {
            if (instruments == null)
            {
                return string.Empty;
            }
            var typeName = "";
            foreach (var instrument in instruments)
            {
                if (typeName.Length > 0)
                {
                    typeName += " - ";
                }
                typeName += instrument.TypeName;
            }
            return typeName;
        }

        
        public bool IsAided { get; set; }
        
        public Command StartCommand { get; private set; }
        
        public ICollectionView<IFittingGroup> FittingGroups
        {
            get { return _fittingManagementService.FittingGroups; }
        }

        public ICollectionView<IAudiogramGroup> AudiogramGroups
        {
            get { return _fittingManagementService.AudiogramGroups; }
        }

        public ITestResultInfo CurrentTestResult
        {
            get { return _testResultsService.CurrentTestResult; }
        }
    }
}
