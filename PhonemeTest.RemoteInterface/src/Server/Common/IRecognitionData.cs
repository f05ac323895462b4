/*
 * Describes a snapshot of recognition test state: mode, progress, repeat availability, answer
 * items and current info.
 */
using System;
using System.Collections.Generic;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public interface IRecognitionData
    {
        bool IsTraining { get; set; }
        int Progress { get; set; }
        bool IsRepeatEnabled { get; set; }
        IEnumerable<IRecognitionItem> Items { get; set; }
        /// <summary>
        /// Read-only in this contract; RecognitionData adds a public setter.
        /// </summary>
        bool IsSequenceRunning { get; }
        string InfoType { get; set; }
    }
}
