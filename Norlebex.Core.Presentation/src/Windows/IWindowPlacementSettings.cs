namespace Norlebex.Core.Presentation.Windows
{
    using System.Windows;

    /// <summary>
    /// Interface for loading and saving the windows placement 
    /// </summary>
    public interface IWindowPlacementSettings
    {
        /// <summary>
        /// Saves the window placement.
        /// </summary>
        /// <param name="window">the window which placement must be saved.</param>
        void SaveWindowPlacement(Window window);

        /// <summary>
        /// Tries to load the window placement.
        /// </summary>
        /// <param name="window">the window which placement must be loaded.</param>
        /// <returns>whether the placement has been set or not.</returns>
        bool TryLoadWindowPlacement(Window window);
    }
}
