using System;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    /// <summary>
    /// Test status message reporting (e.g. sound delivered etc.),
    /// read out state of membervariables like test Iteration.
    /// </summary>
    public interface IRecognitionStateDispatchHelper
    {
        /// <summary>
        /// Returns the concrete classes, so callers can set members the interfaces keep read-only.
        /// </summary>
        RecognitionData GetRecognitionData();
        RecognitionText GetRecognitionText();
        /// <summary>
        /// Passes back the item the user chose as the answer.
        /// </summary>
        void ReportUserReaction(IRecognitionItem recognitionItem);
        /// <summary>
        /// Raised when the state changes; callers then read it again through the two getters.
        /// </summary>
        event EventHandler RecognitionStateChanged;
        void Repeat();
        void StartTraining();
        void StartTest();
        void Cancel();
    }
}
