/*
 * Reads the current patient's left and right hearing-instrument fitting actions from the Noah
 * module server and turns them into domain fitting groups. FindAll queries both fitting data types
 * and groups the actions by their ActionGroup timestamp. It then builds one FittingGroup per
 * timestamp, holding per-side fittings and per-side hearing instruments found through each
 * fitting's referenced selection actions. Module, manufacturer and user details for a group come
 * from its first action. The constructor subscribes to the server's action notifications, so
 * Changed is raised whenever the server reports an action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.Core;
using Norlebex.NoahIntegration.Module;
using Norlebex.NoahIntegration.Module.DataStandards;
using Norlebex.PhonemeTest.Domain.Fitting;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class NoahFittingRepository : IFittingRepository
    {
        private readonly INoahModuleSever _moduleSever;

        public NoahFittingRepository(INoahModuleSever moduleSever)
        {
            _moduleSever = Guard.ArgumentNotNull(moduleSever, "moduleSever");
            // Each ActionNotify is forwarded as Changed without looking at which action it
            // concerns.
            _moduleSever.ActionNotify += ModuleSeverOnActionNotify;
        }

        public event EventHandler Changed;

        public bool CanProvideFittings()
        {
            return true;
        }

        /// <summary>
        /// The patientId is not used: the server scopes actions to the current patient.
        /// </summary>
        public IEnumerable<IFittingGroup> FindAll(int patientId)
        {
            // ToArray fixes the result at call time, so later server changes appear only through a
            // new call. A patient with no fitting actions gives an empty array.
            return _moduleSever.CurrentPatient.Sessions.ActionQuery()
                .DataTypeCodes(NoahDataTypeCode.HIFitting_L, NoahDataTypeCode.HIFitting_R).All()
                .GroupBy(action => action.ActionGroup).Select(CreateFittingGroup).ToArray();
        }

        private void ModuleSeverOnActionNotify(object sender, ActionNotifyEventArgs actionNotifyEventArgs)
        {
            Changed.Notify(this, EventArgs.Empty);
        }

        /// <summary>
        /// A group may hold a left action, a right action or both. A side with no matching action
        /// stays null in both side collections, and if a side has several actions only the first is
        /// used.
        /// </summary>
        private FittingGroup CreateFittingGroup(IGrouping<DateTime, INoahAction> group)
        {
            INoahAction leftFittingAction = group.FirstOrDefault(action => action.DataType.Code == NoahDataTypeCode.HIFitting_L);
            INoahAction rightFittingAction = group.FirstOrDefault(action => action.DataType.Code == NoahDataTypeCode.HIFitting_R);
            // Module name, manufacturer and user initials are read from this first action,
            // whichever side it is, so the values on any other action in the group are ignored.
            var referenceAction = group.First();

            var fittings = CreateFittings(leftFittingAction, rightFittingAction);
            var hearingInstruments = CreateHearingInstruments(leftFittingAction, rightFittingAction);

            return new FittingGroup(group.Key, GetModuleName(referenceAction), GetManufacturerName(referenceAction), GetUserInitials(referenceAction), fittings, hearingInstruments);
        }

        private string GetManufacturerName(INoahAction referenceAction)
        {
            // The server's manufacturer list is matched against the code that
            // ModuleId.Manufacturer derives from the action's module id. No match gives an empty
            // string rather than null.
            var noahManufacturer = _moduleSever.Manufacturers.FirstOrDefault(manufacturer => manufacturer.Code == ModuleId.Manufacturer(referenceAction.ModuleId));
            if (noahManufacturer == null)
            {
                return "";
            }
            return noahManufacturer.Name;
        }

        private string GetUserInitials(INoahAction referenceAction)
        {
            return referenceAction.UserInitials;
        }

        private string GetModuleName(INoahAction referenceAction)
        {
            if (referenceAction.Module == null)
            {
                return "";
            }
            return referenceAction.Module.Name;
        }

        private SideCollection<IFitting> CreateFittings(INoahAction leftFittingAction, INoahAction rightFittingAction)
        {
            var fittings = new SideCollection<IFitting>
            {
                Left = CreateFitting(leftFittingAction),
                Right = CreateFitting(rightFittingAction)
            };
            return fittings;
        }

        private SideCollection<IHearingInstrument> CreateHearingInstruments(INoahAction leftFittingAction, INoahAction rightFittingAction)
        {
            INoahAction hiSelectionLeftAction = null;

            if (leftFittingAction != null)
            {
                // Each side's instrument is the first selection action of that same side among the
                // fitting's referenced actions, so a left fitting that references only a right
                // selection gives no left instrument.
                hiSelectionLeftAction = leftFittingAction.ReferencedActions.FirstOrDefault(action => action.DataType.Code == NoahDataTypeCode.HISelection_L);
            }

            INoahAction hiSelectionRightAction = null;
            if (rightFittingAction != null)
            {
                hiSelectionRightAction = rightFittingAction.ReferencedActions.FirstOrDefault(action => action.DataType.Code == NoahDataTypeCode.HISelection_R);
            }

            var hearingInstrument = new SideCollection<IHearingInstrument>
            {
                Left = CreateHearingInstrument(hiSelectionLeftAction),
                Right = CreateHearingInstrument(hiSelectionRightAction)
            };

            return hearingInstrument;
        }

        /// <summary>
        /// Called for both sides. A null action returns null, so that side of the SideCollection
        /// stays empty.
        /// </summary>
        private IFitting CreateFitting(INoahAction leftFittingAction)
        {
            if (leftFittingAction == null)
            {
                return null;
            }
            return new Fitting(leftFittingAction.Id, leftFittingAction.Description);
        }

        private IHearingInstrument CreateHearingInstrument(INoahAction hiSelectionAction)
        {
            if (hiSelectionAction == null)
            {
                return null;
            }
            return new HearingInstrument(hiSelectionAction.Id, hiSelectionAction.Description, GetValidatedTypeName(DeviceAction.TypeName(hiSelectionAction)));
        }

        /// <summary>
        /// Strips a run of one repeated trailing character, such as padding, but only when the name
        /// is longer than 6 characters and its last 5 characters are identical. For example,
        /// "ABCXXXXX" becomes "ABC". Only the trailing run of that character is removed, so
        /// "AXBCXXXXX" becomes "AXBC". Names of 6 characters or fewer are
        /// returned unchanged.
        /// </summary>
        private string GetValidatedTypeName(string typeName)
        {
            var validatedTypeName = typeName;
            if (typeName.Length > 6)
            {
                string repeatingChar = typeName.Substring(typeName.Length - 1, 1);
                bool equal = true;
                for (int i = 0; i < 5; i++)
                {
                    if (typeName.Substring(typeName.Length - 1 - i, 1) != repeatingChar)
                    {
                        equal = false;
                    }
                }
                if (equal)
                {
                    // TrimEnd removes every trailing copy, not just five, so a name made of one
                    // character only, such as "XXXXXXX", becomes an empty string.
                    validatedTypeName = typeName.TrimEnd(repeatingChar[0]);
                }
            }
            return validatedTypeName;
        }
    }
}
