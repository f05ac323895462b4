using System;

namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    /// This class is used by the repository to transfer all session data between UI/domain
    /// layer and DB.
    /// </summary>
    public class DbSession : IDbSession
    {
        /// <summary>
        /// This is only needed for the DB access.
        /// </summary>
        public int Id { get; set; }                             // Primary Key, autoincrement by the DB
        public DateTime CreationDate { get; set; }
    }
}
