namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Controls
{
    /// <summary>Represents a side of a FlowDecision control to connect a FlowConnection object with.</summary>
    public enum ConnectingSide
    {
        /// <summary>
        /// Side of a FlowDecision control that a connection attaches to.
        /// </summary>
        Top,
        Right,
        Bottom,
        Left
    }
}
