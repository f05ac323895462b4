/*
 * Immutable record of a timestamped group carrying a module name, a manufacturer name, user
 * initials and ISideCollection collections of fittings and hearing instruments. All values are
 * stored as given and only exposed through getters.
 */
using System;
using Norlebex.Core;
using Norlebex.PhonemeTest.Domain.Fitting;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class FittingGroup : IFittingGroup
    {
        private readonly DateTime _group;
        private readonly ISideCollection<IFitting> _fittings;
        private readonly ISideCollection<IHearingInstrument> _instruments;
        private readonly string _moduleName;
        private readonly string _manufacturerName;
        private readonly string _userInitials;

        public FittingGroup(DateTime group, string moduleName, string manufacturerName, string userInitials, ISideCollection<IFitting> fittings, ISideCollection<IHearingInstrument> instruments)
        {
            _group = group;
            _moduleName = moduleName;
            _manufacturerName = manufacturerName;
            _userInitials = userInitials;
            // Only the two collections are null-checked; the names and initials may be null.
            _fittings = Guard.ArgumentNotNull(fittings, "fittings");
            _instruments = Guard.ArgumentNotNull(instruments, "instruments");
        }

        public DateTime Group
        {
            get { return _group; }
        }

        public string ModuleName
        {
            get { return _moduleName; }
        }

        public string ManufacturerName
        {
            get { return _manufacturerName; }
        }

        public string UserInitials
        {
            get { return _userInitials; }
        }

        public ISideCollection<IFitting> Fittings
        {
            get { return _fittings; }
        }

        public ISideCollection<IHearingInstrument> Instruments
        {
            get { return _instruments; }
        }
    }
}
