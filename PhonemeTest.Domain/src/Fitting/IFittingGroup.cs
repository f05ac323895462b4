/*
 * Groups left and right fittings and instruments under a DateTime key, with module name,
 * manufacturer name and user initials.
 */
using System;

namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public interface IFittingGroup
    {
        DateTime Group { get; }
        string ModuleName { get; }
        string ManufacturerName { get; }
        string UserInitials { get; }

        ISideCollection<IFitting> Fittings { get; }
        ISideCollection<IHearingInstrument> Instruments { get; }

    }
}
