/*
 * Describes one answer choice, tagged by LogatomeType and its display name.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    public interface IRecognitionItem
    {
        LogatomeType LogatomeType { get; set; }
        string LogatomeTypeName { get; set; }
        /// <summary>
        /// IsCorrect and IsWrong are separate flags, and nothing here keeps them exclusive, so both
        /// may be false.
        /// </summary>
        bool IsCorrect { get; set; }
        bool IsWrong { get; set; }
        bool IsRemotePressed { get; set; }
    }
}
