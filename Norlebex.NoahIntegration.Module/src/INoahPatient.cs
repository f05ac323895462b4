/*
 * Read-only patient details, plus access to the patient's sessions and, through those sessions, to
 * action queries.
 */
using System;

namespace Norlebex.NoahIntegration.Module
{
    public interface INoahPatient
    {
        int Id { get; }
        DateTime CreateDate { get; }
        string FirstName { get; }
        string LastName { get; }
        DateTime BirthDate { get; }
        INoahSessions Sessions { get; }
    }
}
