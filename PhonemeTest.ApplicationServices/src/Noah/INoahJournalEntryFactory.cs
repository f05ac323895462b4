using System;
using Norlebex.PhonemeTest.ApplicationServices.Noah;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    /// <summary>
    /// Provides instances of <see cref="INoahJournalEntry"/>.
    /// </summary>
    public interface INoahJournalEntryFactory
    {
        /// <summary>
        /// Creates a <see cref="INoahJournalEntry"/>.
        /// </summary>
        /// <param name="notesString">Text to be saved in the journal entry.</param>
        /// <returns>The <see cref="INoahJournalEntry"/>.</returns>
        INoahJournalEntry Create(String notesString);
    }
}
