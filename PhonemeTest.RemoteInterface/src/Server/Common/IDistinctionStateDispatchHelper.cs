namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System;

    /// <summary>
    /// Service need to be subscribed on Distinction State changed
    /// </summary>
    public interface IDistinctionStateDispatchHelper
    {
        DistinctionData GetDistinctionData();

        DistinctionText GetDistinctionText();

        /// <summary>
        /// Inform remote (mobile) that user is pushed some button
        /// </summary>
        void ReportUserReaction(IDistinctionItem distinctionItem);

        event EventHandler DistinctionStateChanged;

        /// <summary>
        /// StartTraining, StartTest, Repeat and Cancel map to GET endpoints of
        /// DistinctionStateController.
        /// </summary>
        void StartTraining();

        void StartTest();

        void Repeat();
        void Cancel();
    }
}
