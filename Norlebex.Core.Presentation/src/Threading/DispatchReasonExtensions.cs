using System.Windows.Threading;
using JetBrains.Annotations;

namespace Norlebex.Core.Presentation.Threading
{
    /// <summary>
    ///     Offers reasons that are bound to dispatcher priorities.
    /// </summary>
    public static class DispatchReasonExtensions
    {
        /// <summary>
        /// DispatchReason values are cast directly, so each reason must share its numeric value
        /// with a DispatcherPriority.
        /// </summary>
        public static DispatcherPriority ToPriority(this DispatchReason reason)
        {
            return (DispatcherPriority)reason;
        }
    }
}
