namespace Norlebex.Chinook.Auxiliaries
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Deployment.WindowsInstaller;
    using Microsoft.Win32;
    using Norlebex.Chinook.Helpers;

    /// <summary>
    /// Class Screensaver
    /// </summary>
    public class Screensaver
    {
        /// <summary>
        /// The log marker label
        /// </summary>
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        /// <summary>
        /// Registers a given Screensaver Executable on the PC
        /// </summary>
        /// <remarks>
        /// It will return ActionResult.Success if a screen saver could be found and registered for the current user.
        /// If no screen saver could be found or any other exception occurs, it returns ActionResult.NotExecuted and shows the user an information.
        /// </remarks>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>ActionResult (success, not executed)</returns>
        [CustomAction]
        public static ActionResult ScreenSaverRegistration(Session session)
        {
            try
            {
                session.Log(Label + "Begin ScreenSaverRegistration");
                string strStatusScreensaverregistration = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_SCREENSAVERREGISTRATION", "Registering Screensaver...");
                GeneralHelper.StatusMessage(session, strStatusScreensaverregistration);
                string screenSaverPathShort = string.Empty;
                bool shortPathFound = false;
                // The files are probed in this order, and the first one that exists in the system
                // folder wins.
                string[] screenSaverList = "Spice2_en.scr;Spice2_de.scr;Spice2_fr.scr;Spice2_es.scr".Split(';');

                foreach (string screenSaverFileName in screenSaverList)
                {
                    session.Log(Label + "Probing for " + screenSaverFileName);
                    if (GetShortFileName(session, screenSaverFileName, out screenSaverPathShort))
                    {
                        session.Log(Label + "ScreenSaverRegistration has successfully set the ScreenSaver path: " + screenSaverPathShort);
                        shortPathFound = true;
                        break;
                    }
                }

                // If none of the listed files is found, no registry value is written at all.
                if (shortPathFound)
                {
                    string registryDesktopSubKey = @"Control Panel\Desktop\";
                    session.Log(Label + "Registry path to ScreenSaver settings is: " + registryDesktopSubKey);
                    const string screenSaveExeKey = "SCRNSAVE.EXE";
                    string screenSaveExePath = screenSaverPathShort;
                    string activeSaverKey = "ScreenSaveActive";
                    const string activeSaverValue = "1";

                    RegistryKey rk = Registry.CurrentUser;
                    // This opens the per-user Desktop key for writing. If the key cannot be
                    // opened, the following SetValue throws, and the catch block reports
                    // NotExecuted.
                    rk = rk.OpenSubKey(registryDesktopSubKey, true);

                    session.Log(Label + "Writing ScreenSaver EXE setting (entry name / value): " + screenSaveExeKey + " / " + screenSaveExePath);
                    // The value stored is the short path returned by GetShortPathName, not the
                    // long path.
                    rk.SetValue(screenSaveExeKey, screenSaveExePath);

                    session.Log(Label + "Writing ActiveSaver setting (entry name / value): " + activeSaverKey + " / " + activeSaverValue);
                    // The value is written as the string "1", not as a DWORD.
                    rk.SetValue(activeSaverKey, activeSaverValue);
                    rk.Close();
                    session.Log(Label + "Successfully run ScreenSaverRegistration.");
                }
                else
                {
                    session.Log(Label + "The screensaver could not be activated automatically. Please try to do this manually.");
                    string informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_SCREENSAVERREGISTRATION_NOT_ACTIVATED", "The screensaver could not be activated automatically.\nYou could configure this manually in the Windows 'Display Properties' - 'Screen Saver' control panel.\nThe installation will continues.");
                    session.Log(Label + "Dialog shows information: " + informationMessageTxt);
                    MessageHelper.ShowMessage(session, true, informationMessageTxt, MessageBoxIcon.Information);
                    // This branch means none of the listed screensaver files was found. The action
                    // returns NotExecuted with an information dialog, and nothing is written.
                    return ActionResult.NotExecuted;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    session.Log(Label + "ScreenSaverRegistration failed with exception: " + ex);
                    string informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_SCREENSAVERREGISTRATION_FAILED", "The screensaver could not be registered.\nThe installation continues.");
                    session.Log(Label + "Dialog shows information: " + informationMessageTxt);
                    MessageHelper.ShowMessage(session, true, informationMessageTxt, MessageBoxIcon.Information);

                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End ScreenSaverRegistration");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// UnRegisters a given Screensaver Executable on the PC
        /// </summary>
        /// <remarks>
        /// It will return ActionResult.Success if the screen saver settings of the current user could be reset.
        /// If any exception occurs, it returns ActionResult.NotExecuted and shows the user an information.
        /// </remarks>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <returns>ActionResult (success, not executed)</returns>
        [CustomAction]
        public static ActionResult ScreenSaverUnRegistration(Session session)
        {
            try
            {
                session.Log(Label + "Begin ScreenSaverUnRegistration");
                string strStatusScreensaverregistration = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_SCREENSAVERUNREGISTRATION", "Unregistering Screensaver...");
                GeneralHelper.StatusMessage(session, strStatusScreensaverregistration);

                string registryDesktopSubKey = @"Control Panel\Desktop\";
                const string screenSaveExeKey = "SCRNSAVE.EXE";
                // Writing an empty string clears the configured screensaver.
                string screenSaveExePath = string.Empty;
                string activeSaverKey = "ScreenSaveActive";
                const string activeSaverValue = "0";
                RegistryKey rk = Registry.CurrentUser;
                rk = rk.OpenSubKey(registryDesktopSubKey, true);

                session.Log(Label + "Write ScreenSaver EXE setting (entry name / value): " + screenSaveExeKey + " / " + screenSaveExePath);
                // Both values are overwritten unconditionally, regardless of which screensaver the
                // user currently has set.
                rk.SetValue(screenSaveExeKey, screenSaveExePath);

                session.Log(Label + "Write ActiveSaver setting (entry name / value): " + activeSaverKey + " / " + activeSaverValue);
                // Writing "0" turns the screensaver off for the current user.
                rk.SetValue(activeSaverKey, activeSaverValue);
                rk.Close();
                session.Log(Label + "Successfully run ScreenSaverUnRegistration.");
            }
            catch (Exception ex)
            {
                try
                {
                    session.Log(Label + "ScreenSaverUnRegistration failed with exception: " + ex);
                    string informationMessageTxt = LocalizationHelper.GetLocalizedString(session, true, "STR_SCREENSAVERUNREGISTRATION_FAILED", "The screensaver could not be unregistered.\nThe installation continues.");
                    session.Log(Label + "Dialog shows information: " + informationMessageTxt);
                    MessageHelper.ShowMessage(session, true, informationMessageTxt, MessageBoxIcon.Information);

                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End ScreenSaverUnRegistration");
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Use winapi function call to retrieve the equivalent windows short file name
        /// </summary>
        /// <param name="session">The active session object, given to the CustomAction</param>
        /// <param name="screenSaverFileName">Target file</param>
        /// <param name="screenSaverPath">Short path to the file</param>
        /// <returns>true, if the given file name exists and is mapped to a short path</returns>
        private static bool GetShortFileName(Session session, string screenSaverFileName, out string screenSaverPath)
        {
            session.Log(Label + "Begin GetShortFileName");
            session.Log(Label + "ScreenSaver file name is: " + screenSaverFileName);
            // The candidate files are looked up only directly in the systemFolder entry of
            // CustomActionData.
            string screenSaverPathLocation = Path.Combine(session.CustomActionData["systemFolder"], screenSaverFileName);
            session.Log(Label + "Long ScreenSaverPath is: " + screenSaverPathLocation);

            // The buffer is sized to 255 characters, and its capacity is passed as the size limit
            // to the Win32 call.
            var sb = new StringBuilder(255);
            GetShortPathName(screenSaverPathLocation, sb, sb.Capacity);
            screenSaverPath = string.Empty;
            session.Log(Label + "Short ScreenSaver path is: " + sb);
            // Success is judged by whether the text written into the buffer names an existing
            // file, not by the returned length.
            if (File.Exists(sb.ToString()))
            {
                // The out value stays empty on every path that returns false.
                screenSaverPath = sb.ToString();
                session.Log(Label + "{0} is a valid path", sb);
                session.Log(Label + "End GetShortFileName");
                return true;
            }

            session.Log(Label + "Either the file does not exist or the retrieved short path is invalid.");
            session.Log(Label + "End GetShortFileName");
            return false;
        }

        /// <summary>
        /// Get the equivalent windows short file name
        /// </summary>
        /// <param name="path">Long path of the file</param>
        /// <param name="shortPath">Short path retrieved</param>
        /// <param name="shortPathLength">Length of short path</param>
        /// <returns>Length of the short path if successful, 0 if not</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)]string path, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);
    }
}
