namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    /// Dispatching priorities. It is recommended to define dispatching priorities within higher level namespaces
    /// </summary>
    public enum DispatchReason
    {
        StateSnapshot = 10,
        /// <summary>
        /// Shares value 10 with StateSnapshot, so the two cannot be told apart at runtime.
        /// </summary>
        ActivationTriggerChange = StateSnapshot,

        NodeStructureChange = 9,

        DataChange = 8,

        LazyGuiUpdate = 3,

        SystemIdle = 1
    }
}
