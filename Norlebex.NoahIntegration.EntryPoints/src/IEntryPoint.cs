namespace Norlebex.NoahIntegration.EntryPoints
{
    /// <summary>
    /// Interface to describe an entry point.
    /// </summary>
    /// <remarks>An implementation of this interface
    /// serves as entry point for both Noah 3 based
    /// container apps and Noah 4 standalone apps.</remarks>
    public interface IEntryPoint
    {
        /// <summary>
        /// Informs the entry point about changing of the GUI context on the
        /// native side.
        /// </summary>
        /// <param name="eventType">Describes the type of the GUI context change</param>
        /// <remarks>This callback is always triggered on the same thread the object
        /// is created from (i.e. the application's UI thread).</remarks>
        void GuiContextChanged(GuiContextEvent eventType);
    }
}
