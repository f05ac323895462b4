using System;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    /// <summary>
    /// A journal entry to be saved in Noah.
    /// </summary>
    public interface INoahJournalEntry
    {
        /// <summary>
        /// Format identifier. '17' for ANSI text, '31' for UTF8 text.
        /// </summary>
        short Format { get; }
        
        /// <summary>
        /// Format extension identifier. Always '0' for Norlebex.
        /// </summary>
        short FormatExt { get; }
        
        /// <summary>
        /// Short text describing the content of the body.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// The content.
        /// </summary>
        byte[] Body { get; }
    }
}
