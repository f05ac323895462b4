using System;
using Microsoft.Deployment.WindowsInstaller;
using Norlebex.Installation.Actions.Common;
using Norlebex.Installation.Actions.Common.Localization;

namespace Norlebex.Installation.Actions.General.Media.CompareMediaVersions
{
    /// <summary>
    /// Compare the required and the current version of the Media 
    /// and the required and the current version of the Sounds
    /// </summary>
    [SupportedCustomActionModes(RunningModes.Immediate)]
    public class CompareMediaVersionsAction : ICustomAction
    {
        /// <summary>
        /// The required version of the media determined by update policy
        /// </summary>
        [InputParameter("RequiredMediaVersion", Required = false)]
        public string RequiredMediaVersion { get; set; }

        /// <summary>
        /// The current version of the media
        /// </summary>
        [InputParameter("MEDIAVERSION", Required = false)]
        public string CurrentMediaVersion { get; set; }

        /// <summary>
        /// The status output code
        /// </summary>
        [OutputParameter("MediaStatus")]
        public string MediaStatus { get; set; }

        /// <summary>
        /// The required version of the sounds determined by update policy
        /// </summary>
        [InputParameter("RequiredSoundsVersion", Required = false)]
        public string RequiredSoundsVersion { get; set; }

        /// <summary>
        /// The current version of the sounds
        /// </summary>
        [InputParameter("SOUNDSVERSION", Required = false)]
        public string CurrentSoundsVersion { get; set; }

        /// <summary>
        /// The status output code
        /// </summary>
        [OutputParameter("SoundsStatus")]
        public string SoundsStatus { get; set; }

        /// <summary>
        /// Execute the action.
        /// </summary>
        /// <param name="context">The context for the CA.</param>
        /// <returns>The action result.</returns>
        public ActionResult Execute(IActionContext context)
        {
            try
            { 
                context.Status(LocalizationIds.StatusCompareMediaVersionsActionStart);

                context.InfoFormat("**** Comparing MEDIA versions: ****");
                // Media is compared first. If its version text fails to parse, the exception skips
                // the sounds comparison, so SoundsStatus keeps its previous value.
                MediaStatus = GetStatus(RequiredMediaVersion, CurrentMediaVersion, context);

                context.InfoFormat("**** Comparing SOUNDS versions: ****");
                SoundsStatus = GetStatus(RequiredSoundsVersion, CurrentSoundsVersion, context);
                
                return ActionResult.Success;

            }
            catch (Exception exception)
            {
                // Any exception, including a version parse error, ends up here. Both statuses may
                // then be unset, so the action reports Failure instead of a partial result.
                context.ErrorFormat("CheckMediaVersion failed with exception: {0}", exception);
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Compare the two given versions and return a status
        /// </summary>
        /// <param name="requiredVersion">The required version</param>
        /// <param name="currentVersion">The current version</param>
        /// <param name="context">The ActionContext</param>
        /// <returns>A status code. 0. means not installed. 1 means installed. 2 means installed and up to date</returns>
        private string GetStatus(string requiredVersion, string currentVersion, IActionContext context)
        {
            var defaultVersion = new Version(0, 0, 0);

            // The Version(string) constructor throws on null, empty or badly formed text. These
            // inputs are declared not required, so a missing property is taken as the default version.
            var required = string.IsNullOrEmpty(requiredVersion) ? defaultVersion : new Version(requiredVersion);
            var current = string.IsNullOrEmpty(currentVersion) ? defaultVersion : new Version(currentVersion);

            context.InfoFormat("Required version = {0} <=> Current version = {1}", requiredVersion, currentVersion);

            // Version equality compares every component, and unset build or revision parts are -1.
            // So "0.0" (build -1) is not equal to 0.0.0.
            if (current == defaultVersion)
            {
                context.InfoFormat("Returning status '0', product is not installed.");
                return "0";
            }

            // Missing components count as lower, so 1.2 < 1.2.0. A current of "1.2" against a
            // required "1.2.0" reports status "1".
            if (current < required)
            {
                context.InfoFormat("Returning status '1', product is installed but not up-to-date.");
                return "1";
            }

            // A current version equal to or newer than the required one reports "2". For example,
            // 3.1.0 against 2.9.5 gives "2".
            context.InfoFormat("Returning status '2', product is installed and up-to-date.");
            return "2";
        }

    }
}
