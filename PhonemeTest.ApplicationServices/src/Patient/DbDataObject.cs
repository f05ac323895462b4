namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
    /// <summary>
    /// One stored binary blob, keyed by its own id and by the id of the row it belongs to.
    /// </summary>
    public class DbDataObject
    {
        /// <summary>
        /// This is the database id.
        /// </summary>
        public int Id { get; set; }                 // Primary Key
        public int FkId { get; set; }               // Foreign Key
        public byte[] Data { get; set; }
    }
}
