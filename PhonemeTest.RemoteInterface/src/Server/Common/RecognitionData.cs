namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Recognition data of the remote interface.
    /// </summary>
    public class RecognitionData : IRecognitionData
    {
        /// <summary>
        /// a value indicating whether a sound sequence is running.
        /// </summary>
        public bool IsSequenceRunning { get; set; }

        /// <summary>
        /// a value indicating whether the test is in the training mode
        /// </summary>
        public bool IsTraining { get; set; }

        /// <summary>
        /// Gets the items of the recognition
        /// </summary>
        public IEnumerable<IRecognitionItem> Items { get; set; }

        /// <summary>
        /// Gets the info type of the test
        /// </summary>
        public string InfoType { get; set; }

        /// <summary>
        /// Recognition engine stage.
        /// </summary>
        public string RecognitionEngineStage { get; set; }

        /// <summary>
        /// A value inticating whether the repeat button is enabled.
        /// </summary>
        public bool IsRepeatEnabled { get; set; }

        /// <summary>
        /// Current progress of recognition.
        /// </summary>
        public int Progress { get; set; }
    }

}
