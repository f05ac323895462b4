/*
 * One button entry, built by RecognitionStateSettings.Update, with its logatome type, translated
 * name and correct, wrong or pressed flag.
 */
using Norlebex.PhonemeTest.Domain;

namespace Norlebex.PhonemeTest.ApplicationServices.RemoteInterface
{
    public class RemoteInterfaceRecognitionItem : IRemoteInterfaceRecognitionItem
    {
        public LogatomeType LogatomeType { get; set; }

        public string LogatomeTypeName { get; set; }

        public bool IsCorrect { get; set; }

        public bool IsWrong { get; set; }

        public bool IsRemotePressed { get; set; }
    }
}
