namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;

    /// <summary>
    /// Service need to be subscribed on Detection State changed
    /// </summary>
    public interface IDetectionStateDispatchHelper
    {
        /// <summary>
        /// Returned unchanged as JSON by DetectionStateController.
        /// </summary>
        DetectionData GetDetectionData();

        DetectionText GetDetectionText();

        /// <summary>
        /// Inform remote (mobile) that user is pushed some button
        /// </summary>
        void ReportUserReaction(IDetectionItem detectionItem);

        event EventHandler DetectionStateChanged;

        /// <summary>
        /// Repeat, StartTest and Cancel are exposed as GET endpoints by DetectionStateController.
        /// </summary>
        void Repeat();

        void StartTest();
        void Cancel();
    }
}
