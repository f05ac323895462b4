using System;

namespace Norlebex.Installation.Libraries.Noah
{
    public interface INoahVersionAdapter
    {
        /// <summary>
        /// try to get the version number of Noah.
        /// </summary>
        bool TryGetNoahVersion(out Version version, NoahGenerations noahGenerations = NoahGenerations.Telvara);

        bool IsSTAThread();
    }

    /// <summary>
    /// The values are fixed because All = 2 may be stored or compared as an int.
    /// </summary>
    public enum NoahGenerations
    {
        Telvara = 0,
        Noah4 = 1,
        All = 2
    }
}
