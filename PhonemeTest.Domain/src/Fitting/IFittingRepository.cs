/*
 * Lists fitting groups for a patient id, reports whether fittings can be provided, and raises
 * Changed to signal updates.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.Domain.Fitting
{
    public interface IFittingRepository
    {
        event EventHandler Changed;

        bool CanProvideFittings();

        IEnumerable<IFittingGroup> FindAll(int patientId);
    }
}
