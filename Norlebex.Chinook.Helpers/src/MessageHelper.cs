using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;

namespace Norlebex.Chinook.Helpers
{
    /// <summary>
    /// Warning displayer class.
    /// </summary>
    public static class MessageHelper
    {

        #region constants definitions

        /// <summary>
        /// Fixed prefix that makes these entries easy to find in the verbose setup log.
        /// </summary>
        private const string Label = "@@@@ Custom Action MessageHelper: ";
        
        #endregion

        #region public methods

        /// <summary>
        /// Displays a warning with caption welcome message.
        /// </summary>
        /// <param name="session">The msi session.</param>
        /// <param name="deferredCustomAction">True if is deferred custom action, otherwise is false.</param>
        /// <param name="pMessage">The message to display.</param>
        /// <param name="icon">The message icon to display.</param>
        public static void ShowMessage(this Session session, bool deferredCustomAction,  string pMessage, MessageBoxIcon icon)
        {

            // Deferred custom actions cannot read session properties, so the product name must be
            // passed in CustomActionData under "orgProdName".
            var orgProdName = deferredCustomAction
                    ? session.CustomActionData["orgProdName"]
                    : session["OrgProductName"];
            // "Installation" is the fallback when "STR_INSTALLATION" has no localized text.
            var welcomeText = LocalizationHelper.GetLocalizedString(session,deferredCustomAction, "STR_INSTALLATION", "Installation");
            var caption = orgProdName + " " + welcomeText;
            ShowMessage(session,deferredCustomAction, pMessage, caption,icon);

        }
        #endregion

        #region private methods

        /// <summary>
        /// Displays a warning message with given caption.
        /// </summary>
        /// <param name="session">The msi session.</param>
        /// <param name="deferredCustomAction">True if is deferred custom action, otherwise is false.</param>
        /// <param name="pMessage">The message to display.</param>
        /// <param name="pCaption">The message caption to display.</param>
        /// <param name="icon">The message icon to display.</param>
        private static void ShowMessage(Session session,bool deferredCustomAction,string pMessage, string pCaption,MessageBoxIcon icon)
        {
            // The deferred path reads "uILevel" from CustomActionData, so the scheduling action
            // must pass UILevel under that exact key.
            var uiLevel = deferredCustomAction ? session.CustomActionData["uILevel"] : session["UILevel"];
            // UILevel "2" is the Windows Installer value for no UI (silent setup). Any other
            // value, including an empty or missing property, shows a modal box that blocks until
            // OK is pressed.
            if (uiLevel != "2")
            {
                MessageBox.Show(pMessage, pCaption, MessageBoxButtons.OK, icon);
            }
            else
            {
                // Silent setup keeps caption and message in the log.
                session.Log(Label + "WarningDisplayer.ShowWarningMessage called but messages not displayed"
                                           + " because of UI level." + " caption: {0},  message: {1}", pCaption, pMessage);
            }
        }
        #endregion
    }
}
