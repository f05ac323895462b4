namespace Norlebex.PhonemeTest.UserInterface.ValueConverters
{
    /// <summary>
    /// Converts the state of the user answer validation result 
    /// into a specific state to control the presentation of the 
    /// test answer controls.
    /// </summary>
    public enum UserAnswerResult
    {
        /// <summary>
        /// User answer validation has not been done for current item.
        /// </summary>
        None,

        /// <summary>
        /// User answer wrong for current item.
        /// </summary>
        WrongAnswer,

        /// <summary>
        /// User answer correct for current item.
        /// </summary>
        CorrectAnswer
    }
}
