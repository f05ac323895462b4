using Norlebex.Installation.Actions.Common.Localization;
using Norlebex.Installation.Libraries.Common;

namespace Norlebex.Installation.Actions.Common
{
    public interface IActionContext : ILogService
    {
        /// <summary>
        /// Updates the status text of the setup
        /// </summary>
        /// <param name="localizationId"></param>
        void Status(LocalizationId localizationId);

        /// <summary>
        /// Displays a MessageBox with the defaut caption, a specific text and an OK button
        /// </summary>
        /// <param name="localizationId"></param>
        /// <param name="iconType"></param>
        /// <param name="arguments"></param>
        void ShowMessage(LocalizationId localizationId, MessageIconType iconType, params object[] arguments);
    }
}
