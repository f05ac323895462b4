namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    /// <summary>Represents type of FlowConnection dash style.</summary>
    public enum DashStyleEnum
    {
        /// <summary>
        /// Line style used to draw a FlowConnection.
        /// </summary>
        Dash,
        Solid
    }
}
