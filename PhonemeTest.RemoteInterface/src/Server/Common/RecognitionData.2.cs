/*
 * A plain mutable implementation of IRecognitionData, returned by GetRecognitionData, which stores
 * assigned values without validation.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public class RecognitionData : IRecognitionData
    {
        public bool IsTraining { get; set; }

        public int Progress { get; set; }

        public bool IsRepeatEnabled { get; set; }

        /// <summary>
        /// Stays null until a caller assigns a sequence.
        /// </summary>
        public IEnumerable<IRecognitionItem> Items { get; set; }

        /// <summary>
        /// Has a public setter beyond the interface's getter.
        /// </summary>
        public bool IsSequenceRunning { get; set; }

        public string InfoType { get; set; }
    }
}
