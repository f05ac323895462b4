namespace Norlebex.PhonemeTest.UserInterface.Window
{
    /// <summary>
    /// Result with which a dialog window was closed.
    /// </summary>
    public enum DialogWindowResult
    {
        /// <summary>
        /// Return value is Ok.
        /// </summary>
        Ok,

        /// <summary>
        /// Return value is Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// Return value is Yes.
        /// </summary>
        Yes,

        /// <summary>
        /// Return value is No.
        /// </summary>
        No,

        /// <summary>
        /// Return value is Close.
        /// </summary>
        Close,
    }
}
