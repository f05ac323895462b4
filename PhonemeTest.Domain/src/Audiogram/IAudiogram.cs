namespace Norlebex.PhonemeTest.Domain.Audiogram
{
    /// <summary>
    /// Minimal audiogram view: a numeric id and a text description.
    /// </summary>
    public interface IAudiogram
    {
        /// <summary>
        /// Gets the id of the audiogram.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the description of the audiogram.
        /// </summary>
        string Description { get; }
    }
}
