using System.Collections.Generic;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    /// <summary>
    /// Represents all data that are required to display a detection user interface on the internet browser.
    /// </summary>
    public class DetectionData : IDetectionData
    {
        public int Progress { get; set; }
        public bool IsRepeatEnabled { get; set; }
        public IEnumerable<IDetectionItem> Items { get; set; }
        public bool IsSequenceRunning { get; set; }
        /// <summary>
        /// Holds the name of a DetectionTestInfoType value, not the enum itself.
        /// </summary>
        public string InfoType { get; set; }
        public string DetectionEngineStage { get; set; }
    }
}
