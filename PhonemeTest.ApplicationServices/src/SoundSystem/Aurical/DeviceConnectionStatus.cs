namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    /// <summary>
    /// Represents current connection status between the Aurical and the Phoneme Test app.
    /// </summary>
    public enum DeviceConnectionStatus
    {
        /// <summary>
        /// Undefined status which means that pure-tone test does not know if Aurical is available or not,
        /// i.e. PT-app has not started to try to connect to Aurical yet.
        /// </summary>
        Undefined,

        /// <summary>
        /// Aurical is blocking communication because of unknown error.
        /// </summary>
        CommunicationBlocked,

        /// <summary>
        /// Aurical is available on the PC.
        /// </summary>
        Available,

        /// <summary>
        /// Aurical is logged in.
        /// </summary>
        LoggedIn,

        /// <summary>
        /// Aurical is connected to the Hearing Test Box and the Audiometer.
        /// </summary>
        Connected,

        /// <summary>
        /// Aurical seems to be connected, but we cannot connect to it. Error should be shown.
        /// </summary>
        PossiblyConnected,

        /// <summary>
        /// Aurical is set to an unavailable state and user should not be able to walk through a pure-tone test.
        /// </summary>
        Unavailable,
    }
}
