using System.Collections.Generic;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    /// <summary>
    /// Represents all data that are required to display a distinction user interface on the internet browser.
    /// </summary>
    public class DistinctionData : IDistinctionData
    {
        public bool IsSequenceRunning { get; set; }
        public bool IsTraining { get; set; }
        public IEnumerable<IDistinctionItem> Items { get; set; }
        /// <summary>
        /// Position of the current item within the sequence.
        /// </summary>
        public int ActualItem { get; set; }
        public bool IsRepeatEnabled { get; set; }
        /// <summary>
        /// Holds the name of an info type as a string, not the enum itself.
        /// </summary>
        public string InfoType { get; set; }
        public string DistinctionEngineStage { get; set; }
        public int Progress { get; set; }
    }
}
