using Norlebex.PhonemeTest.Domain.Session;
using System;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    /// This class is used by the repository to transfer all patient data between UI and
    /// DB.
    /// </summary>
    public class DbPatient : IDbPatient
    {
        /// <summary>
        /// LastSession is never null on a new instance, so callers can set its fields without
        /// checking first.
        /// </summary>
        public DbPatient()
        {
            LastSession = new DbSession();
        }

        /// <summary>
        /// This is only needed for the DB access. In all other places the id that the
        /// Id property of the PersonalData is used.
        /// </summary>
        public int Id { get; set; }                         // Primary Key, autoincrement by the DB
        public IPersonalData PersonalData { get; set; }
        public IDbSession LastSession { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
