/*
 * Unique ids drawn from a static counter; Interlocked.Increment gives each Register call a
 * distinct value, starting at 1.
 */
namespace Norlebex.Core.Presentation.Workflows {
    using System.Threading;

    public sealed class WorkflowSourceId : UniqueId<WorkflowSourceId> {
        private WorkflowSourceId(int internalId) : base(internalId) {}

        public static WorkflowSourceId Register() {
            return new WorkflowSourceId(Interlocked.Increment(ref _internalIdGenerator));
        }

        private static int _internalIdGenerator;
    }
}
