namespace Norlebex.PhonemeTest.RemoteInterface.Server.Common
{
    using Norlebex.PhonemeTest.Domain;

    /// <summary>
    /// One item of a recognition test.
    /// </summary>
    public class RecognitionItem : IRecognitionItem
    {
        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        public LogatomeType LogatomeType { get; set; }

        /// <summary>
        /// type name of the item
        /// </summary>
        public string LogatomeTypeName { get; set; }

        /// <summary>
        /// a value indicating whether user selected the correct answer.
        /// </summary>
        public bool IsCorrect { get; set; }

        /// <summary>
        /// a value indicating whether user did not selected the correct answer.
        /// </summary>
        public bool IsWrong { get; set; }

        /// <summary>
        /// a value indicating whether remote interface button is pressed or not.
        /// </summary>
        public bool IsRemotePressed { get; set; }
    }

}
