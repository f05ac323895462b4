namespace Norlebex.PhonemeTest.ApplicationServices.SoundSystem.Aurical
{
    /// <summary>
    ///  Represents internal connection status between the Aurical and the PT-app.
    /// </summary>
    public enum InternalConnectionStatus
    {
        /// <summary>
        /// Undefined status which means that pure-tone test does not know if Aurical is available or not,
        /// i.e. PT-app has not started yet to try to connect to Aurical.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Aurical is logged in but not connected to the Hearing Test Box and the Audiometer yet.
        /// Such a status means that Aurical is available.
        /// </summary>
        LoggedIn = 3,

        /// <summary>
        /// Aurical is connected to both the Hearing Test Box and to the Audiometer already.
        /// </summary>
        Connected = 4,

        /// <summary>
        /// Aurical is set to an unavailable state and user should not be able to walk through a pure-tone test.
        /// </summary>
        Unavailable = 6
    }
}
